/*
 * Controls an enemy that turns to watch the player's head while it has line of sight, and shrinks
 * away after step is called with a contact point. Update does nothing unless the level is playing,
 * so the death animation pauses in other states. Start saves the rotation and calls reset. reset
 * restores full scale, rotation, light range and a solid collider.
 */
using UnityEngine;
using System;

[Serializable]
public class ForestDudeScript : MonoBehaviour
{
    [NonSerialized]
    public static  Transform playerHead;
    [NonSerialized]
    public static  CharacterMotor playerMotor;
    private int state;
    private Vector3 swallowDir;
    private Vector3 deathForward;
    private Vector3 eulers;
    /// <summary>
    /// True while the last raycast reached the player. reset clears it.
    /// </summary>
    private bool canSeePlayer;
    public AudioClip[] hurtSounds;

    public ForestDudeScript ()
    {
        state = 1;
    }
    
    public virtual void reset ()
    {
        if (transform.GetComponent<Light>() != null) {
            transform.GetComponent<Light>().range = 10;
        }
        state = 1;
        canSeePlayer = false;
        transform.localScale = new Vector3(1, 1, 1);
        transform.localEulerAngles = eulers;
        transform.GetComponent<Collider>().isTrigger = false;
    }
    
    public virtual void Start ()
    {
        if (playerHead == null) {
            playerHead = GameObject.Find("Head").transform;
            playerMotor = GameObject.Find("Player").GetComponent("CharacterMotor") as CharacterMotor;
        }
        eulers = transform.localEulerAngles;
        reset();
    }
    
    public virtual void Update ()
    {
        if (LevelManagerScript.gameState != GameState.gsPlaying) {
            return;
        }
        if (state == 0) {
            if (transform.localScale.x > 0) {
                // Shrinks by 3 per second, so the death lasts about a third of a second while the
                // facing blends toward swallowDir.
                transform.localScale = transform.localScale - new Vector3(1, 1, 1) * Time.deltaTime * 3;
                transform.LookAt(transform.position + Vector3.Lerp(deathForward, swallowDir, 1 - transform.localScale.x));
            } else {
                transform.localScale = new Vector3(0, 0, 0);
            }
        } else {
            RaycastHit hit = new RaycastHit();
            Vector3 dir = (playerHead.position - transform.position);
            // The inverse of this mask is used, so the ray ignores layers 9, 10 and 15 and hits
            // all others.
            int mask = (1 << 9) | (1 << 10) | (1 << 15);
            // Watches the player only when the first collider hit belongs to a hierarchy whose
            // root is tagged Player.
            if (Physics.Raycast(transform.position, dir, out hit, Mathf.Infinity, ~mask) && ((hit.collider.transform.root.tag) == "Player")) {
                transform.LookAt(playerHead.position);
                if (!canSeePlayer) {
                    canSeePlayer = true;
                }
            } else {
                if (canSeePlayer == true) {
                    canSeePlayer = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Has no state check, so every call sets up the death again. swallowDir is the part of the
    /// direction to pos perpendicular to forward, set to length 5.
    /// </summary>
    public virtual void step (Vector3 pos)
    {
        state = 0;
        // As a trigger, the dying body no longer collides physically.
        transform.GetComponent<Collider>().isTrigger = true;
        deathForward = transform.forward;
        Vector3 toCollider = pos - transform.position;
        Vector3 up = Vector3.Cross(deathForward, toCollider);
        swallowDir = Vector3.Normalize(Vector3.Cross(up, deathForward)) * 5;
        // With int arguments, Random.Range excludes the upper bound, so the index runs from 0 to
        // Length-1.
        GetComponent<AudioSource>().clip = hurtSounds[UnityEngine.Random.Range(0, hurtSounds.Length)];
        GetComponent<AudioSource>().Play();
        LevelManagerScript.defeatAt(transform.position + Vector3.up);
    }
}
