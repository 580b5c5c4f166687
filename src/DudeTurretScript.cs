/*
 * Controls a turret enemy that looks at the player's head and fires bullets while it has a clear
 * line of sight. When killed, it shrinks and swirls away. While state is 1, Update raycasts toward
 * the head each frame. If the first collider hit has a root tagged Player and the shot interval
 * has passed, the turret spawns a bullet through LevelManagerScript, then tints, scales and
 * launches it. kill ends the turret, and OnCollisionEnter calls it for bullet hits. The player
 * head and motor are static and are found once by the first instance to start.
 */
using UnityEngine;
using System;

[Serializable]
public class DudeTurretScript : MonoBehaviour
{
    /// <summary>
    /// Scales the base 0.4-second gap between shots. For example, 2 limits firing to once every 0.8
    /// seconds.
    /// </summary>
    public float intervalMultiplier;
    /// <summary>
    /// Scales the base bullet speed of 30.
    /// </summary>
    public float speedMultiplier;
    /// <summary>
    /// Scales both the bullet size and how far in front of the turret it spawns.
    /// </summary>
    public float bulletScale;
    /// <summary>
    /// Copied to each bullet. Homing bullets also get their aimable reset and are never given an
    /// owner.
    /// </summary>
    public bool homing;
    /// <summary>
    /// The turret only fires when the player is farther away than this along the ray.
    /// </summary>
    public float proximityDistance;
    /// <summary>
    /// When a friendly turret finishes its death animation, the level fails with codFF. Its bullets
    /// get no owner.
    /// </summary>
    public bool friendly;
    private DudeTurretScript self;
    public AimableScript aimable;
    private int state;
    private float interval;
    private float lastShot;
    [NonSerialized]
    public static  Transform playerHead;
    [NonSerialized]
    public static  CharacterMotor playerMotor;
    /// <summary>
    /// While dying, the facing blends from deathForward to this direction as the scale drops from 1
    /// to 0.
    /// </summary>
    private Vector3 swallowDir;
    private Vector3 deathForward;
    private Vector3 eulers;
    private DroneScript attachedDrone;
    public AudioClip[] hurtSounds;
    /// <summary>
    /// Radius of the random spread added to the unit forward direction before it is normalized.
    /// </summary>
    public float randomDeviation;
    
    public DudeTurretScript ()
    {
        intervalMultiplier = 1;
        speedMultiplier = 1;
        bulletScale = 1;
        state = 1;
        interval = 0.4f;
    }
    
    public virtual void reset ()
    {
        if (aimable != null) {
            aimable.reset();
        }
        // Starting far in the past makes the first interval check pass right after a reset.
        lastShot = -999;
        if (transform.GetComponent<Light>() != null) {
            transform.GetComponent<Light>().range = 10;
        }
        state = 1;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localEulerAngles = eulers;
        transform.GetComponent<Collider>().enabled = true;
        if (transform.parent != null) {
            // A turret mounted under a drone remembers it so that kill can destroy the drone too.
            attachedDrone = transform.parent.GetComponent("DroneScript") as DroneScript;
        }
    }
    
    public virtual void Start ()
    {
        if (playerHead == null) {
            playerHead = GameObject.Find("Head").transform;
            playerMotor = GameObject.Find("Player").GetComponent("CharacterMotor") as CharacterMotor;
        }
        self = (transform.gameObject.GetComponent("DudeTurretScript") as DudeTurretScript);
        eulers = transform.localEulerAngles;
        reset();
    }
    
    public virtual void Update ()
    {
        if (state == 0) {
            if (transform.localScale.x > 0) {
                // Shrinks by 3 per second, so the death lasts about a third of a second. The light
                // range shrinks with the scale.
                transform.localScale = transform.localScale - new Vector3(1, 1, 1) * Time.deltaTime * 3;
                transform.LookAt(transform.position + Vector3.Lerp(deathForward, swallowDir, 1 - transform.localScale.x));
                if (transform.GetComponent<Light>() != null) {
                    transform.GetComponent<Light>().range = 10 * transform.localScale.x;
                }
            } else {
                transform.localScale = new Vector3(0, 0, 0);
            }
        }
        if (LevelManagerScript.gameState != GameState.gsPlaying) {
            return;
        }
        if (state == 0) {
            if (friendly) {
                // Only reached while the level is playing, once the scale has hit zero.
                if (transform.localScale.x <= 0) {
                    LevelManagerScript.restartAfterFailure(CauseOfDeath.codFF);
                }
            }
        } else {
            RaycastHit hit = new RaycastHit();
            Vector3 dir = (playerHead.position - transform.position);
            // The mask selects layers 8, 9, 10 and 15. The raycast below uses its inverse, so it
            // hits every other layer.
            int mask = (1 << 8) | (1 << 9) | (1 << 10) | (1 << 15);
            if (Physics.Raycast(transform.position, dir, out hit, Mathf.Infinity, ~mask)) {
                // Walls block shots because only a first hit inside the player's hierarchy counts.
                if (((hit.collider.transform.root.tag) == "Player")) {
                    transform.LookAt(playerHead.position);
                    // With interval 0.4 and multiplier 1, a shot at time 2.0 allows the next one
                    // after time 2.4.
                    if ((Time.time - lastShot > interval * intervalMultiplier)) {
                        if (proximityDistance < hit.distance) {
                            lastShot = Time.time;
                            // The random offset is added in world x and y to the unit forward
                            // vector. For example, a deviation of 0.1 tilts the direction by up to
                            // 0.1 before normalizing.
                            Vector3 randPos = (Vector3) UnityEngine.Random.insideUnitCircle * randomDeviation;
                            Vector3 vel = transform.forward + new Vector3(randPos.x, randPos.y, 0);
                            vel = vel.normalized * 30 * speedMultiplier;
                            // Spawns 1.1 plus 0.282 per unit of bulletScale along forward, so
                            // bigger bullets start farther out.
                            Bullet newObj = LevelManagerScript.spawnBullet(transform.position + transform.forward * (1.1f + bulletScale * 0.282f), transform.rotation);
                            newObj.GetComponent<Renderer>().material.color = new Color(0.53f, 0, 0.54f, 1f);
                            newObj.homing = homing;
                            if (homing) {
                                newObj.aimable.reset();
                            }
                            newObj.transform.localScale = newObj.transform.localScale * bulletScale;
                            newObj.speed = 30 * speedMultiplier;
                            newObj.GetComponent<Rigidbody>().velocity = vel;
                            // Points the bullet along its actual velocity, which includes the
                            // random spread.
                            newObj.transform.LookAt(newObj.transform.position + vel);
                            if (!friendly) {
                                if (!homing) {
                                    newObj.owner = self;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Acts only while state is 1. cross(forward, toHit) gives an axis, and crossing that axis back
    /// with forward gives the part of toHit perpendicular to forward. That part is normalized and
    /// set to length 5, so the turret turns toward the side it was hit from as it shrinks.
    /// </summary>
    public virtual void kill (Vector3 pos)
    {
        if (state == 1) {
            if (aimable != null) {
                aimable.kill();
            }
            state = 0;
            transform.GetComponent<Collider>().enabled = false;
            if (attachedDrone != null) {
                attachedDrone.destroy();
            }
            deathForward = transform.forward;
            Vector3 toCollider = pos - transform.position;
            Vector3 up = Vector3.Cross(deathForward, toCollider);
            swallowDir = Vector3.Normalize(Vector3.Cross(up, deathForward)) * 5;
            // With int arguments, Random.Range excludes the upper bound, so the index runs from 0
            // to Length-1.
            GetComponent<AudioSource>().clip = hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)];
            GetComponent<AudioSource>().pitch = 1.2f;
            if (!GameManagerScript.classAudio.mute) {
                GetComponent<AudioSource>().Play();
            }
            LevelManagerScript.defeatAt(transform.position + Vector3.up);
        }
    }
    
    public virtual void OnCollisionEnter (Collision collision)
    {
        if (collision.collider.tag == "bullet") {
            if (state == 1) {
                // The refund is attempted before kill changes the state.
                LevelManagerScript.attemptRefund(collision.collider.gameObject);
                kill(collision.collider.transform.position);
            }
        }
    }
}
