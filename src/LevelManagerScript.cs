/*
 * Runs one level: its state, timer, messages, bullets and look-ahead view. The static members
 * serve the other scripts and act on the level's instance, which Awake records.
 * resetLevel removes the live bullets and has every object of the level run its reset. The first
 * call comes from FPSInputController.Start, when other objects may not have saved their poses
 * yet, so that sweep waits for the first Update of this script.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelManagerScript : MonoBehaviour
{
    public float fallHeight;
    public float ceiling;
    /// <summary>
    /// Finishing within these many seconds earns the hard and the special marks.
    /// </summary>
    public float hardTime;
    public float specialTime;
    public GameObject bulletPrefab;
    public GameObject hitMarkerPrefab;
    public GameObject defeatPrefab;
    public GameObject lookAheadCamera;
    public FFScript whitenessEffect;
    public GUIText messageText;
    public GUIText timerText;
    [NonSerialized]
    public static GameState gameState;
    [NonSerialized]
    public static Gun gun;
    [NonSerialized]
    public static FFScript whiteness;
    [NonSerialized]
    public static List<Bullet> liveBullets = new List<Bullet>();
    [NonSerialized]
    private static LevelManagerScript level;
    private static string[] causeTexts = { "You fell", "You were shot", "Friendly fire", "Acid got you" };
    /// <summary>
    /// Counts the seconds of the current attempt; it only advances in Update while gameState is
    /// gsPlaying, and restart sets it back to 0.
    /// </summary>
    private float timer;
    private Camera playerCamera;
    /// <summary>
    /// Becomes true on this script's first Update. Before that, restart only sets sweepPending so
    /// that reset is not sent to objects that have not started yet.
    /// </summary>
    private bool updated;
    private bool sweepPending;
    
    /// <summary>
    /// These defaults give way to values set on the component; Scenes sets hardTime 4 and
    /// specialTime 2.
    /// </summary>
    public LevelManagerScript ()
    {
        fallHeight = -20;
        ceiling = 40;
        hardTime = 20;
        specialTime = 10;
    }
    
    public virtual void Awake ()
    {
        level = this;
        // Both lookups are by name and only find active objects. The look-ahead camera is inactive
        // and has a different name, so "Main Camera" resolves to the player's camera.
        gun = GameObject.Find("Gun").GetComponent<Gun>();
        whiteness = whitenessEffect;
        playerCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }
    
    public virtual void Start ()
    {
        GameManagerScript.gameMusic.attemptChangeTrack(GameManagerScript.currentWorld);
    }
    
    public virtual void Update ()
    {
        // This block runs once per instance and carries out a restart that came in before any
        // Update of this script.
        if (!updated) {
            // Every object has started by now.
            updated = true;
            if (sweepPending) {
                sweep();
            }
        }
        if (gameState == GameState.gsPlaying) {
            timer += Time.deltaTime;
            // The display setting is read from PlayerPrefs every frame, so toggling it takes
            // effect mid-run, although text already shown is not cleared.
            if (PlayerPrefs.GetInt("timerdisplay", 0) == 1) {
                timerText.text = timer.ToString("0.00");
            }
        }
    }
    
    private void sweep ()
    {
        sweepPending = false;
        // FindObjectsOfType skips inactive objects, so the inactive templates (bullet, effects,
        // look-ahead camera) are not reset. SendMessage reaches every component of each object
        // found.
        foreach (Transform t in FindObjectsOfType<Transform>()) {
            // Bullets are being removed, so they are left alone.
            if (t.GetComponent<Bullet>() == null) {
                t.gameObject.SendMessage("reset", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    
    private void restart (string message)
    {
        // Destroy is deferred, so Bullet.OnDestroy removes entries from this list after the loop
        // and never during enumeration.
        foreach (Bullet bullet in liveBullets) {
            Destroy(bullet.gameObject);
        }
        look(false);
        timer = 0;
        GameManagerScript.incrementTotalAttempts();
        // The PlayerPrefs value defaults to 1, which makes every attempt wait in gsReady for the
        // forward button. A stored 0 starts the clock at once.
        gameState = PlayerPrefs.GetInt("readypause", 1) == 0 ? GameState.gsPlaying : GameState.gsReady;
        if (updated) {
            sweep();
        } else {
            sweepPending = true;
        }
        // A cause text takes precedence; without one, the message is "Ready" when waiting and
        // empty when already playing.
        messageText.text = message != null ? message : gameState == GameState.gsReady ? "Ready" : "";
    }
    
    private void look (bool ahead)
    {
        lookAheadCamera.SetActive(ahead);
        playerCamera.enabled = !ahead;
    }
    
    private static GameObject place (GameObject template, Vector3 pos)
    {
        // Templates are inactive, so the copy starts inactive and has its position set before
        // activation wakes its components.
        GameObject obj = Instantiate(template);
        obj.transform.position = pos;
        obj.SetActive(true);
        return obj;
    }
    
    public static float GetFallHeight ()
    {
        return level.fallHeight;
    }
    
    public static float GetCeiling ()
    {
        return level.ceiling;
    }
    
    /// <summary>
    /// Resetting also counts as an attempt because it goes through restart.
    /// </summary>
    public static void resetLevel ()
    {
        level.restart(null);
    }
    
    public static void playerForwardButton ()
    {
        // Forward leaves the look-ahead view and starts the attempt; on a finished level it loads
        // the next one. While playing, it does nothing.
        if (gameState == GameState.gsReady) {
            level.look(false);
            gameState = GameState.gsPlaying;
            level.messageText.text = "";
        } else {
            if (gameState == GameState.gsFinished) {
                GameManagerScript.gotoNextLevel();
                showLoadingText();
            }
        }
    }
    
    public static void restartAfterFailure (CauseOfDeath cause)
    {
        // Failures reported outside gsPlaying are ignored, as are further failures after the first
        // one when readypause leaves the level in gsReady.
        if (gameState == GameState.gsPlaying) {
            // The cast relies on causeTexts following the order of CauseOfDeath.
            level.restart(causeTexts[(int) cause]);
        }
    }
    
    public static void exitReached ()
    {
        if (gameState != GameState.gsPlaying) {
            return;
        }
        gameState = GameState.gsFinished;
        int time = GameManagerScript.convertToNativeTime(level.timer);
        // Bit 1 marks the level as finished, bit 2 as hard and bit 4 as special, ORed into the
        // saved data so marks are never lost. For example, 1.5 s with hardTime 4 and specialTime 2
        // gives 1|2|4 = 7, and 3 s gives 3.
        int data = GameManagerScript.getDataForCurrentLevel() | 1;
        if (level.timer <= level.hardTime) {
            data |= 2;
        }
        if (level.timer <= level.specialTime) {
            data |= 4;
        }
        GameManagerScript.updateDataForCurrentLevel(data);
        // The stored best time is only replaced by a strictly lower one.
        if (time < GameManagerScript.getTimeForCurrentLevel()) {
            GameManagerScript.updateTimeForCurrentLevel(time);
        }
        GameManagerScript.incrementTotalWins();
        GameManagerScript.CheckAndSaveUpdates();
        level.messageText.text = (time / 100f).ToString("0.00") + " s";
    }
    
    public static void toMainMenu ()
    {
        GameManagerScript.toWorldMenu = false;
        Application.LoadLevel("mainmenu");
    }
    
    public static void showLoadingText ()
    {
        level.messageText.text = "Loading...";
    }
    
    public static void lookButtonPressed ()
    {
        if (gameState == GameState.gsReady) {
            level.look(!level.lookAheadCamera.activeSelf);
        }
    }
    
    public static Bullet spawnBullet (Vector3 pos, Quaternion rot)
    {
        // Rotation is applied after activation; position is already set by place.
        GameObject obj = place(level.bulletPrefab, pos);
        obj.transform.rotation = rot;
        Bullet bullet = obj.GetComponent<Bullet>();
        liveBullets.Add(bullet);
        return bullet;
    }
    
    public static bool attemptRefund (GameObject bulletObject)
    {
        // Only a bullet still in the gun's in-flight list counts as a landed shot. The object is
        // destroyed either way, and a second call for the same bullet returns false.
        bool refunded = gun.inFlight.Remove(bulletObject.GetComponent<Bullet>());
        Destroy(bulletObject);
        if (refunded) {
            GameManagerScript.incrementTotalShotsLanded();
        }
        return refunded;
    }
    
    /// <summary>
    /// Among the living aimables, the one closest to the centre of the view whose ray from the
    /// camera reaches it (or its own parts) first. Layer 9 (trigger zones) does not block.
    /// </summary>
    public static AimableScript autoAimSnap ()
    {
        Transform view = Camera.main.transform;
        AimableScript best = null;
        // -2 is below any possible dot product, so the first visible living aimable is always
        // accepted.
        float bestDot = -2;
        foreach (AimableScript aimable in FindObjectsOfType<AimableScript>()) {
            Vector3 dir = aimable.transform.position - view.position;
            float dot = Vector3.Dot(view.forward, dir.normalized);
            RaycastHit hit;
            // The mask excludes layer 9 so that trigger zones do not block the ray. The direction
            // need not be normalised because the distance is unbounded.
            if (aimable.isalive && dot > bestDot && Physics.Raycast(view.position, dir, out hit, Mathf.Infinity, ~(1 << 9))) {
                Transform hitTransform = hit.collider.transform;
                // The hit counts when the collider belongs to the aimable, to one of its children
                // or to one of its parents, as with DroneTurret under Drone.
                if (related(hitTransform, aimable.transform) || related(aimable.transform, hitTransform)) {
                    best = aimable;
                    bestDot = dot;
                }
            }
        }
        return best;
    }
    
    /// <summary>
    /// Whether ancestor is part or a parent of part.
    /// </summary>
    private static bool related (Transform part, Transform ancestor)
    {
        // The walk goes up the parent chain from part and ends at the root.
        for (Transform t = part; t != null; t = t.parent) {
            if (t == ancestor) {
                return true;
            }
        }
        return false;
    }
    
    public static void hitMarkerAt (Vector3 p)
    {
        place(level.hitMarkerPrefab, p);
    }
    
    public static void defeatAt (Vector3 p)
    {
        place(level.defeatPrefab, p);
    }
}
