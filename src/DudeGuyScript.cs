/*
 * Makes an enemy turn to face the main camera while it is alive, and play a shrink-and-twist death
 * when a bullet hits it. State 1 means alive and 0 means dying. OnCollisionEnter switches to 0
 * only once. Update then shrinks the scale by 2 per second, so the death lasts about half a
 * second. The death animation runs in any game state, but the enemy only turns toward the camera
 * while the level is playing. reset restores the rotation that Start saved.
 */
using UnityEngine;
using System;

[Serializable]
public class DudeGuyScript : MonoBehaviour
{
    public int state;
    public AimableScript aimable;
    /// <summary>
    /// Up axis captured once in Start. OrthoNormalize keeps it and bends the facing direction to be
    /// perpendicular to it, so the enemy only turns about this axis.
    /// </summary>
    private Vector3 up;
    /// <summary>
    /// Either +1 or -1. It picks which way the body twists while shrinking.
    /// </summary>
    private int deathDir;
    
    private Vector3 eulers;
    
    public DudeGuyScript ()
    {
        state = 1;
    }
    
    public virtual void reset ()
    {
        aimable.reset();
        state = 1;
        transform.localEulerAngles = eulers;
        transform.localScale = new Vector3(1, 1, 1);
        transform.GetComponent<Collider>().enabled = true;
        deathDir = 1;
    }
    
    public virtual void Start ()
    {
        up = transform.up;
        eulers = transform.localEulerAngles;
        reset();
    }
    
    public virtual void Update ()
    {
        if (state == 0) {
            if (transform.localScale.x > 0) {
                // The twist grows as the scale falls. For example, at scale 0.5 the look target
                // moves sideways by deathDir × deltaTime × 80 × 0.5 × 0.5, which is deathDir ×
                // deltaTime × 20.
                transform.localScale = transform.localScale - new Vector3(1, 1, 1) * Time.deltaTime * 2;
                transform.LookAt(transform.position + transform.forward - deathDir * Time.deltaTime * 80 * transform.right * 0.5f * (1 - transform.localScale.x), transform.up);
            } else {
                // Clamps the overshoot from the last step so the scale never goes negative.
                transform.localScale = new Vector3(0, 0, 0);
            }
        }
        if (LevelManagerScript.gameState != GameState.gsPlaying) {
            return;
        }
        if (state != 0) {
            Vector3 newForward = Camera.main.transform.position - transform.position;
            Vector3.OrthoNormalize(ref up, ref newForward);
            transform.LookAt(transform.position + newForward, transform.up);
        }
    }
    
    public virtual void OnCollisionEnter (Collision collision)
    {
        if (collision.collider.tag == "bullet") {
            // Only the first bullet counts, because state 0 ignores later hits.
            if (state == 1) {
                aimable.kill();
                state = 0;
                if (!GameManagerScript.classAudio.mute) {
                    GetComponent<AudioSource>().Play();
                }
                LevelManagerScript.defeatAt(transform.position + Vector3.up);
                transform.GetComponent<Collider>().enabled = false;
                // The sign of the local y of cross(bullet forward, bullet-to-enemy offset) tells
                // which side the bullet passed on, and that side picks the twist direction.
                deathDir = transform.InverseTransformDirection(Vector3.Cross(collision.collider.transform.forward, collision.collider.transform.position - transform.position)).y > 0 ? 1 : -1;
                LevelManagerScript.attemptRefund(collision.collider.gameObject);
            }
        }
    }
}
