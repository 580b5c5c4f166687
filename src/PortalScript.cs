/*
 * A linked pair of portals that teleport bullets and the player. On entry, the collider is moved
 * to the linked portal and recorded as that portal's heated collider, so the linked portal's
 * OnTriggerEnter ignores it. OnTriggerStay clears that mark. When the player teleports, both
 * portals are baked: their timers start, they shrink to nothing over half a second, and they stop
 * teleporting until reset() runs.
 */
using UnityEngine;

#pragma warning disable 219
#pragma warning disable 414
#pragma warning disable 168

[System.Serializable]
public class PortalScript : MonoBehaviour
{
#pragma warning disable 649
    public PortalScript linkPortal;
    public AudioClip[] chewSounds;
    public AudioClip playerTPSound;
    public Collider heated;
    private float timer;
    private Vector3 localScale;
#pragma warning restore 649

    public PortalScript()
    {
        // A negative timer means the portal is active. Any value of 0 or more disables
        // teleporting.
        this.timer = -1;
    }
    public virtual void Start()
    {
        this.localScale = this.transform.localScale;
    }
    public virtual void reset()
    {
        this.transform.localScale = this.localScale;
        this.timer = -1;
    }
    public virtual void bake()
    {
        // A small positive value, so Update's check sees it as above zero and starts the shrink.
        this.timer = 0.01f;
    }
    public virtual void OnTriggerStay(Collider collider)
    {
        // Clears the mark while the arriving collider is reported as staying, so only a later
        // fresh entry can teleport it back.
        if (this.heated == collider)
            this.heated = null;
    }
    public virtual void OnTriggerEnter(Collider collider)
    {
        if (!(this.timer >= 0) && this.heated != collider)
            if (collider.tag == "bullet" || collider.tag == "Player")
            {
                this.linkPortal.heated = collider;
                collider.transform.position = this.linkPortal.transform.position;
                if (collider.tag != "Player")
                    this.GetComponent<AudioSource>().clip = this.chewSounds[Random.Range(0, this.chewSounds.Length)];
                else
                {
                    this.GetComponent<AudioSource>().clip = this.playerTPSound;
                    this.bake();
                    this.linkPortal.bake();
                }
                if (!GameManagerScript.classAudio.mute)
                    this.GetComponent<AudioSource>().Play();
                this.GetComponent<ParticleEmitter>().Emit();
            }
    }
    public virtual void Update()
    {
        // Turns the portal to face the main camera every frame.
        this.transform.LookAt(Camera.main.transform.position);
        if (!(this.timer <= 0))
        {
            this.timer += Time.deltaTime;
            // The scale factor is 1 − 2 × timer. At 0.25 s the portal is half size, and from 0.5 s
            // on it stays at zero.
            this.transform.localScale = this.localScale * Mathf.Clamp01(1 - this.timer * 2);
        }
    }
    public virtual void Main()
    {
    }
}
