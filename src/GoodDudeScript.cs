/*
 * Drives a character that watches the player until a bullet hits it, then shrinks away and
 * restarts the level. state 1 is alive and 0 is dying; OnCollisionEnter switches to 0 once, saving
 * its facing and a sideways direction toward the hit. While alive, Update raycasts toward the
 * shared player head and faces it when the first hit's root is tagged "Player". While dying, scale
 * drops by 3 per second, about a third of a second in all, as it turns toward swallowDir. At zero
 * it calls restartAfterFailure if the game is still playing.
 */
using System;
using UnityEngine;

[Serializable]
public class GoodDudeScript : MonoBehaviour
{
    private int state = 1;
    [NonSerialized]
    public static Transform playerHead;
    private Vector3 swallowDir;
    private Vector3 deathForward;
    private Vector3 eulers;
    private bool canSeePlayer;
    public AudioClip hurtSound;

    /// <summary>
    /// Restores the rotation captured in Start, so eulers must be set before the first reset.
    /// </summary>
    public virtual void reset() {
        this.state = 1;
        this.canSeePlayer = false;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.localEulerAngles = this.eulers;
    }

    public virtual void Start() {
        GoodDudeScript.playerHead = GameObject.Find("Head").transform;
        this.eulers = this.transform.localEulerAngles;
        this.reset();
    }

    public virtual void Update() {
        if (this.state == 0) {
            if (this.transform.localScale.x > 0f) {
                this.transform.localScale = this.transform.localScale -
                                            new Vector3(1f, 1f, 1f) * Time.deltaTime * 3f;
                // The blend weight 1 - scale goes from 0 to 1 as it shrinks, turning the look from
                // the saved facing toward swallowDir.
                this.transform.LookAt(this.transform.position + Vector3.Lerp(this.deathForward, this.swallowDir, 1f - this.transform.localScale.x));
            } else {
                this.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                // Checking the state means the restart is requested only while the level is in
                // gsPlaying.
                if (LevelManagerScript.gameState == GameState.gsPlaying)
                    LevelManagerScript.restartAfterFailure(CauseOfDeath.codFF);
            }
        } else {
            RaycastHit raycastHit = new RaycastHit();
            Vector3 direction = GoodDudeScript.playerHead.position - this.transform.position;
            if (Physics.Raycast(this.transform.position, direction, out raycastHit, float.PositiveInfinity, ~34304) &&
                raycastHit.collider.transform.root.tag == "Player") {
                this.transform.LookAt(GoodDudeScript.playerHead);
                if (!this.canSeePlayer)
                    this.canSeePlayer = true;
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision) {
        if (collision.collider.tag != "bullet" || this.state != 1)
            return;
        this.state = 0;
        this.deathForward = this.transform.forward;
        Vector3 toCollider = collision.collider.transform.position - this.transform.position;
        // Crossing twice leaves the part of the offset to the bullet that is perpendicular to the
        // facing, scaled to length 5.
        Vector3 up = Vector3.Cross(this.deathForward, toCollider);
        this.swallowDir = Vector3.Normalize(Vector3.Cross(up, this.deathForward)) * 5f;
        this.GetComponent<AudioSource>().clip = this.hurtSound;
        // Follows the shared effects mute set by toggleSFX, even though this object has its own
        // AudioSource.
        if (GameManagerScript.classAudio.mute)
            return;
        this.GetComponent<AudioSource>().Play();
    }
}
