/*
 * A hidden ritual. While the player is inside the trigger and the camera looks within 0.37 rad of
 * a fixed direction, a 29.9-second countdown runs. Each time the countdown crosses a two-second
 * boundary, it calls gun.purge. When the countdown drops below zero, the music fades, a sound
 * plays, hidden objects appear, the whiteness effect runs, and the "RITUAL" secret is recorded.
 * reset() must run to set the countdown, because timeLeft starts at 0 and nothing runs before
 * then.
 */
using UnityEngine;

[System.Serializable]
public class RitualScript : MonoBehaviour
{
#pragma warning disable 649
    float timeLeft;
    float lastTime;
    bool inside;
    Vector3 direction;
    public GameObject[] revalables;
#pragma warning restore 649

    public RitualScript()
    {
    }
    public virtual void Start()
    {
        this.direction = new Vector3(0.3f, 0.2f, 0.9f).normalized;
    }
    public virtual void reset()
    {
        this.timeLeft = 29.9f;
        this.inside = false;
        foreach (GameObject revealable in this.revalables)
            revealable.SetActive(false);
    }
    public virtual void Update()
    {
        // Both vectors are unit length, so Acos of their dot product is the angle between them in
        // radians. 0.37 rad is about 21°.
        if (this.inside && !(this.timeLeft <= 0) && !(Mathf.Acos(Vector3.Dot(Camera.main.transform.forward, this.direction)) >= 0.37f))
        {
            this.lastTime = Mathf.Floor(this.timeLeft / 2);
            this.timeLeft -= Time.deltaTime;
            // For example, going from 28.01 to 27.99 changes floor(t/2) from 14 to 13, which
            // causes one purge.
            if (this.lastTime != Mathf.Floor(this.timeLeft / 2))
                LevelManagerScript.gun.purge();
            // This fires once only, because on the next frame timeLeft is no longer above 0 and
            // the outer check fails.
            if (!(this.timeLeft >= 0))
            {
                GameManagerScript.gameMusic.panVolume(0, 3);
                if (!GameManagerScript.classAudio.mute)
                    this.GetComponent<AudioSource>().Play();
                foreach (GameObject revealable in this.revalables)
                    revealable.SetActive(true);
                LevelManagerScript.whiteness.animate();
                GameManagerScript.updateSecretsUnlocked("RITUAL");
            }
        }
    }
    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
            this.inside = true;
    }
    public virtual void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
            this.inside = false;
    }
    public virtual void Main()
    {
    }
}
