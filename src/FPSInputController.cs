/*
 * Turns keyboard, mouse and controller input into player actions each frame. This covers motor
 * movement, jumping, firing the Gun, auto-aim snapping, sensitivity and inversion settings, and
 * level navigation. What the fire input does depends on LevelManagerScript.gameState: in the ready
 * and finished states it advances the level, and while playing it pulls the trigger. The right
 * analog trigger becomes a one-frame takeShot flag, which the next Update reads. A bullet hitting
 * the player, or falling below the level's fall height, fails the level.
 */
using UnityEngine;
using System;

/// <summary>
/// This script connects the input axes to the character's motor.
/// </summary>
[AddComponentMenu("Character/FPS Input Controller")]
[Serializable]
[RequireComponent(typeof(CharacterMotor))]
public class FPSInputController : MonoBehaviour
{
    private CharacterMotor motor;
    private Gun gun;
    private GameObject gunObject;
    /// <summary>
    /// Set from the level in Start. The constructor's -100 only applies until then.
    /// </summary>
    private float fallHeight;
    private Vector3 startPosition;
    private float startAngle;
    private Vector3 directionVector;
    private MouseLook mouseLook;
    private MouseLook cameraMouseLook;
    /// <summary>
    /// Latches while the right trigger is held, so one pull gives only one shot.
    /// </summary>
    private bool shotTaken;
    /// <summary>
    /// A one-frame signal set at the end of Update and read by the state checks on the next frame.
    /// </summary>
    private bool takeShot;
    /// <summary>
    /// Marks the auto-aim target. Awake detaches it from the player so it is placed in world space.
    /// </summary>
    public Transform snapTargetCircle;
    private AimableScript snapTargetAimable;
    /// <summary>
    /// Set to 1 on a snap and lowered by 7 per second. It drives the marker's extra size.
    /// </summary>
    private float snapTimer;
    
    public FPSInputController ()
    {
        fallHeight = -100;
    }
    
    public virtual void Start ()
    {
        gunObject = GameObject.Find("Gun");
        gun = gunObject.GetComponent("Gun") as Gun;
        fallHeight = LevelManagerScript.GetFallHeight();
        // reset returns the player to this position and yaw.
        startPosition = transform.position;
        startAngle = transform.eulerAngles.y;
        LevelManagerScript.resetLevel();
    }
    
    // Use this for initialization
    public virtual void Awake ()
    {
        motor = GetComponent("CharacterMotor") as CharacterMotor;
        mouseLook = transform.GetComponent("MouseLook") as MouseLook;
        cameraMouseLook = (transform.Find("Main Camera")).GetComponent("MouseLook") as MouseLook;
        snapTargetCircle.parent = null;
    }
    
    public virtual void reset ()
    {
        snapTargetCircle.localScale = Vector3.zero;
        transform.position = startPosition;
        Vector3 startEulers = transform.eulerAngles; startEulers.y = startAngle; transform.eulerAngles = startEulers;
        motor.FixToGround();
        motor.unfreeze();
        gunObject.SetActive(true);
        gun.reset();
        shotTaken = takeShot = false;
        snapTargetAimable = null;
    }
    
    /// <summary>
    /// Needs a non-null snap target. FromToRotation gives the rotation that would line the gun's
    /// forward up with the target. Applied on top of the current rotation, it gives the goal.
    /// RotateTowards limits each step to deltaTime × 275 degrees, about 4.6 degrees at 60 fps. Body
    /// and camera are turned separately, and each MouseLook is told through Snap.
    /// </summary>
    public virtual void SnapFrame ()
    {
        var rotationToTarget = Quaternion.FromToRotation(gun.transform.forward, snapTargetAimable.transform.position - gun.transform.position);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rotationToTarget * transform.rotation, Time.deltaTime * 275);
        mouseLook.Snap();
        cameraMouseLook.transform.rotation = Quaternion.RotateTowards(cameraMouseLook.transform.rotation, rotationToTarget * cameraMouseLook.transform.rotation, Time.deltaTime * 275);
        cameraMouseLook.Snap();
    }
    
    public virtual void Update ()
    {
        if (Input.GetKey("-") || Input.GetKey(KeyCode.KeypadMinus)) {
            // Holding minus or plus changes sensitivity by 4 per second, and both MouseLook
            // components then reload it.
            GameManagerScript.setMouseSensitivity(GameManagerScript.getMouseSensitivity() - 4 * Time.deltaTime);
            mouseLook.sensitivityChanged();
            cameraMouseLook.sensitivityChanged();
        }
        if (Input.GetKey("=") || Input.GetKey(KeyCode.KeypadPlus)) {
            GameManagerScript.setMouseSensitivity(GameManagerScript.getMouseSensitivity() + 4 * Time.deltaTime);
            mouseLook.sensitivityChanged();
            cameraMouseLook.sensitivityChanged();
        }
        if (Input.GetKeyUp("i")) {
            GameManagerScript.invertMousePotential();
            cameraMouseLook.potentialChanged();
            gun.mousePotentialChanged();
        }
        if (UnityEngine.EventSystems.MyStandaloneInputModule.GetSnapKeyDown()) {
            snapTargetAimable = LevelManagerScript.autoAimSnap();
            if (snapTargetAimable != null) {
                snapTimer = 1;
                SnapFrame();
            }
        }
        // Decays every frame, so about 1/7 second after a snap it reaches 0.
        snapTimer -= Time.deltaTime * 7;
        // Clearing a dead target first means the branch below only handles a live one.
        if (snapTargetAimable != null && !snapTargetAimable.isalive) {
            snapTargetAimable = null;
        }
        if (snapTargetAimable != null && snapTargetAimable.isalive) {
            // Holding the snap key keeps tracking every frame, while a single press turns only one
            // step.
            if (UnityEngine.EventSystems.MyStandaloneInputModule.GetSnapKey()) {
                SnapFrame();
            }
            snapTargetCircle.position = snapTargetAimable.transform.position;
            // The factor is distance × (0.2 + clamp01(snapTimer × 0.4)). It is 0.6 right after a
            // snap and settles at 0.2, so the marker keeps its apparent size at any distance.
            snapTargetCircle.localScale = Vector3.one * Vector3.Distance(snapTargetCircle.position, transform.position) * (0.2f + Mathf.Clamp01(snapTimer * 0.4f));
        } else {
            snapTargetCircle.localScale = Vector3.zero;
        }
        if (UnityEngine.EventSystems.MyStandaloneInputModule.GetTriggerKeyDown()) {
            Screen.lockCursor = true;
        }
        if (UnityEngine.EventSystems.MyStandaloneInputModule.GetBackKeyUp()) {
            if (LevelManagerScript.gameState == GameState.gsPlaying) {
                // While playing, the gun decides whether this back press leaves to the menu.
                if (gun.backButtonPressed()) {
                    LevelManagerScript.toMainMenu();
                }
            } else {
                LevelManagerScript.toMainMenu();
            }
        }
        if (UnityEngine.EventSystems.MyStandaloneInputModule.GetRestartKeyUp()) {
            LevelManagerScript.resetLevel();
        }
        // Skip-back wins over skip-ahead when both are held in the same frame.
        if (UnityEngine.EventSystems.MyStandaloneInputModule.GetSkipBackKey()) {
            if (GameManagerScript.gotoPrevLevel()) {
                LevelManagerScript.showLoadingText();
            }
        } else {
            if (UnityEngine.EventSystems.MyStandaloneInputModule.GetSkipAheadKey()) {
                if (GameManagerScript.gotoNextLevel()) {
                    LevelManagerScript.showLoadingText();
                }
            }
        }
        directionVector.x = directionVector.z = 0;
        gun.parentVelocity = motor.GetVelocity();
        // The walk timer stops when the player is nearly still or airborne. Otherwise it advances
        // by speed, capped at 10.
        if (gun.parentVelocity.magnitude < 0.01f || motor.IsGrounded() == false) {
            gun.walkTimer = 0;
        } else {
            gun.walkTimer += (Time.deltaTime * Mathf.Clamp(gun.parentVelocity.magnitude, 0, 10));
        }
        if (LevelManagerScript.gameState == GameState.gsReady) {
            if (UnityEngine.EventSystems.MyStandaloneInputModule.GetLookKeyUp()) {
                LevelManagerScript.lookButtonPressed();
            }
            if (UnityEngine.EventSystems.MyStandaloneInputModule.GetTriggerKeyDown() || UnityEngine.EventSystems.MyStandaloneInputModule.GetSubmitKey() || takeShot) {
                LevelManagerScript.playerForwardButton();
            }
        } else {
            if (LevelManagerScript.gameState == GameState.gsPlaying) {
                directionVector.x = directionVector.y = 0;
                // Later keys override earlier ones on the same axis. Up and down together give -1,
                // and left and right together give 1.
                if (UnityEngine.EventSystems.MyStandaloneInputModule.GetUpKey()) {
                    directionVector.z = 1;
                }
                if (UnityEngine.EventSystems.MyStandaloneInputModule.GetDownKey()) {
                    directionVector.z = -1;
                }
                if (UnityEngine.EventSystems.MyStandaloneInputModule.GetLeftKey()) {
                    directionVector.x = -1;
                }
                if (UnityEngine.EventSystems.MyStandaloneInputModule.GetRightKey()) {
                    directionVector.x = 1;
                }
                // The analog stick adds twice its value on top of the keys.
                directionVector.x += UnityEngine.EventSystems.MyStandaloneInputModule.GetAxisMoveX() * 2;
                directionVector.z += UnityEngine.EventSystems.MyStandaloneInputModule.GetAxisMoveY() * 2;
                // Only checked while playing, against the height read in Start.
                if (transform.position.y < fallHeight) {
                    GameManagerScript.playKilledByDropSound();
                    LevelManagerScript.restartAfterFailure(CauseOfDeath.codFall);
                }
                if (UnityEngine.EventSystems.MyStandaloneInputModule.GetTriggerKeyDown() || takeShot) {
                    gun.pullTrigger();
                }
            } else {
                if (LevelManagerScript.gameState == GameState.gsFinished) {
                    if (UnityEngine.EventSystems.MyStandaloneInputModule.GetTriggerKeyDown() || UnityEngine.EventSystems.MyStandaloneInputModule.GetSubmitKey() || takeShot) {
                        LevelManagerScript.playerForwardButton();
                    }
                }
            }
        }
        // Normalizes and then caps the length at 1. Diagonal keys (length about 1.41) become 1,
        // and analog input under 1 keeps its size. For example, the right key plus stick 0.5 gives
        // x = 2, which is cut to 1.
        if (directionVector != Vector3.zero) {
            float directionLength = directionVector.magnitude;
            directionVector = directionVector / directionLength;
            directionLength = Mathf.Min(1, directionLength);
            //multiply unit direction by acceleration
            directionVector *= directionLength;
        }
        // Rotated by the player's facing, so input is relative to where the player looks.
        motor.inputMoveDirection = transform.rotation * (directionVector);
        motor.inputJump = UnityEngine.EventSystems.MyStandaloneInputModule.GetJumpKey();
        if (!motor.inputJump) {
            // Holding the left trigger past 0.2 also jumps.
            motor.inputJump = Mathf.Abs(UnityEngine.EventSystems.MyStandaloneInputModule.GetAxisTriggerL()) > 0.2f;
        }
        takeShot = false;
        // Only the first frame of a pull sets takeShot. shotTaken then blocks further shots until
        // the trigger drops below 0.2.
        if (!shotTaken && Mathf.Abs(UnityEngine.EventSystems.MyStandaloneInputModule.GetAxisTriggerR()) > 0.2f) {
            takeShot = shotTaken = true;
        }
        if (Mathf.Abs(UnityEngine.EventSystems.MyStandaloneInputModule.GetAxisTriggerR()) < 0.2f) {
            shotTaken = false;
            takeShot = false;
        }
    }
    
    public virtual void OnCollisionEnter (Collision collision)
    {
        if (LevelManagerScript.gameState != GameState.gsPlaying) {
            // we aren't playing? just go
            return;
        }
        if (collision.collider.tag == "bullet") {
            LevelManagerScript.hitMarkerAt(collision.contacts[0].point);
            // When the bullet that hit the player is refunded, the achievement is awarded before
            // the restart.
            if (LevelManagerScript.attemptRefund(collision.collider.gameObject)) {
                GameManagerScript.awardAchievement("ACH_HARAKIRI");
            }
            LevelManagerScript.restartAfterFailure(CauseOfDeath.codBullet);
        }
    }
    
    public virtual void OnTriggerEnter (Collider collider)
    {
        if (collider.tag == "end") {
            gunObject.SetActive(false);
            LevelManagerScript.exitReached();
        }
    }
}
