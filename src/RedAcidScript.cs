/*
 * An acid blob that swallows the first bullet or the player that touches it. It disables its
 * collider, plays a sound pitched by its size, and over 0.25 s shrinks to zero while sliding
 * toward the contact point. A bullet is then refunded, while the player triggers a restart with an
 * acid death. state 1 means ready and 0 means swallowed. reset() restores the pose captured in
 * Start.
 */
using UnityEngine;

[System.Serializable]
public class RedAcidScript : MonoBehaviour
{
    int state;
    float animTime;
    Vector3 swallowPos;
    Vector3 scale;
    Vector3 position;
    public RedAcidScript()
    {
        // state 1 means ready to swallow.
        this.state = 1;
    }
    public virtual void reset()
    {
        this.state = 1;
        this.transform.localPosition = this.position;
        this.transform.localScale = this.scale;
        this.transform.GetComponent<Collider>().enabled = true;
        this.animTime = 0;
    }
    public virtual void Start()
    {
        // Start captures the initial local pose that reset() and the swallow animation use.
        this.scale = this.transform.localScale;
        this.position = this.transform.localPosition;
        this.reset();
    }
    public virtual void Update()
    {
        if (LevelManagerScript.gameState != GameState.gsPlaying)
            return;
        if (this.state == 0)
        {
            // A rate of 4 per second finishes the animation in 0.25 s. Lerp also clamps t, so any
            // overshoot before the clamp is harmless.
            if (!(this.animTime >= 1))
                this.animTime += Time.deltaTime * 4;
            else
                this.animTime = 1;
            this.transform.localScale = Vector3.Lerp(this.scale, new Vector3(0, 0, 0), this.animTime);
            this.transform.localPosition = Vector3.Lerp(this.position, this.swallowPos, this.animTime);
        }
    }
    public virtual bool swallow(Vector3 pos)
    {
        bool swallowed;
        // Returns false without side effects if the blob has already swallowed something.
        if (this.state == 0)
        {
            swallowed = false;
        }
        else
        {
            this.state = 0;
            // The target is converted into parent space because the animation lerps localPosition.
            if (this.transform.parent != null)
                this.swallowPos = this.transform.parent.InverseTransformPoint(pos);
            else
                this.swallowPos = pos;
            this.transform.GetComponent<Collider>().enabled = false;
            // The mean scale is clamped to the range 1–2 and mapped to a pitch of 2–1, so larger
            // blobs sound lower. A scale of (1.5,1.5,1.5) gives a pitch of 1.5, and anything at or
            // below 1 gives 2.
            this.GetComponent<AudioSource>().pitch = 3 - Mathf.Clamp((this.transform.localScale.x + this.transform.localScale.y + this.transform.localScale.z) / 3, 1, 2);
            if (!GameManagerScript.classAudio.mute)
                this.GetComponent<AudioSource>().Play();
            swallowed = true;
        }
        return swallowed;
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
        // The state check means each blob acts on at most one contact until it is reset.
        if (collision.collider.tag == "bullet" && this.state == 1)
        {
            this.swallow(collision.collider.transform.position);
            LevelManagerScript.attemptRefund(collision.collider.gameObject);
        }
        else
        if (collision.collider.tag == "Player" && this.state == 1)
        {
            this.swallow(collision.collider.transform.position);
            LevelManagerScript.restartAfterFailure(CauseOfDeath.codAcid);
        }
    }
    public virtual void Main()
    {
    }
}
