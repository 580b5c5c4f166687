/*
 * A hidden emitter that fires one homing bullet at the player once the player has been in its line
 * of sight for longer than timeout seconds of play. With triggeredOnly set, it waits for trigger()
 * before it starts counting, and reset() re-arms it. The static playerHead is shared by every
 * instance and is looked up once, by the object name "Head".
 */
using UnityEngine;

[System.Serializable]
public class OneShotScript : MonoBehaviour
{
#pragma warning disable 649
    public float speedMultiplier;
    public float bulletScale;
    public bool triggeredOnly;
    private bool triggered;
    private bool fired;
    public float timeout;
    private float timer;
    [System.NonSerialized]
    public static Transform playerHead;
#pragma warning restore 649

    public OneShotScript()
    {
        this.speedMultiplier = 1;
        this.bulletScale = 1;
    }
    public virtual void reset()
    {
        this.timer = 0;
        // When triggeredOnly is false, the emitter is armed right away, with no trigger() call
        // needed.
        this.triggered = !this.triggeredOnly;
        this.fired = false;
    }
    public virtual void Start()
    {
        // The renderer is turned off, so the emitter itself is never visible.
        this.transform.GetComponent<Renderer>().enabled = false;
        if (OneShotScript.playerHead == null)
        {
            OneShotScript.playerHead = GameObject.Find("Head").transform;
        }
        this.reset();
    }
    public virtual void Update()
    {
        if (LevelManagerScript.gameState != GameState.gsPlaying)
        {
            return;
        }
        if (this.triggered && !this.fired)
        {
            RaycastHit hit = new RaycastHit();
            Vector3 toHead = OneShotScript.playerHead.position - this.transform.position;
            // Layers 9 and 10 are left out so the ray passes through them. A hit only counts when
            // the root of the struck collider's hierarchy is tagged Player.
            int ignoreMask = (1 << 9) | (1 << 10);
            bool didHit = Physics.Raycast(this.transform.position, toHead, out hit, Mathf.Infinity, ~ignoreMask);
            if (didHit && hit.collider.transform.root.tag == "Player")
            {
                // The timer only runs while the player is in sight and is never cleared when sight
                // is lost, so sightings add up. With a timeout of 0, the emitter fires on the
                // first frame the player is seen.
                this.timer += Time.deltaTime;
                if (!(this.timer <= this.timeout))
                {
                    this.fired = true;
                    Vector3 velocity = this.transform.forward;
                    // The launch velocity is 30 × speedMultiplier along this object's forward
                    // axis, not toward the player. Homing then takes over the steering.
                    velocity = velocity.normalized * 30 * this.speedMultiplier;
                    Bullet bullet = LevelManagerScript.spawnBullet(this.transform.position, this.transform.rotation);
                    bullet.GetComponent<Renderer>().material.color = new UnityEngine.Color(0.53f, 0f, 0.54f, 1f);
                    bullet.homing = true;
                    bullet.aimable.reset();
                    bullet.transform.localScale *= this.bulletScale;
                    bullet.speed = 30 * this.speedMultiplier;
                    bullet.GetComponent<Rigidbody>().velocity = velocity;
                    bullet.transform.LookAt(bullet.transform.position + velocity);
                }
            }
        }
    }
    public virtual void trigger()
    {
        // After the shot has fired, calling trigger does nothing until reset() runs.
        if (!this.fired)
        {
            this.triggered = true;
        }
    }
    public virtual void Main()
    {
    }
}
