/*
 * An acid blob that waits until it sees the player's head, is touched, or both (as onSight and
 * onTrigger require). It then jets toward the head through its CharacterController for tankSize
 * seconds of fuel, and afterwards only falls. reset puts it back at its start point, ready again,
 * and Update does nothing unless the level state is gsPlaying.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum RedAcidState {
	rasReady = 0,
	rasJetting = 1,
	rasDead = 2,
}

[System.Serializable]
public class MovingRedAcidScript : MonoBehaviour {
	
	CharacterController controller;
	Vector3 startPoint;
	public Vector3 velocity;
	public bool onTrigger;
	public bool onSight;
	public float tankSize = 4f;
	
	float fuel;
	bool sighted = false;
	bool triggered = false;
	/// <summary>
	/// Shared by every instance and looked up by the name "Head" only once.
	/// </summary>
	[System.NonSerialized]
	public static Transform playerHead;
	
	RedAcidState	state = RedAcidState.rasReady;
	
	Vector3 permaDir = Vector3.zero;
	
	// Use this for initialization
	public virtual void Start () {
		startPoint = transform.position;
		controller = (CharacterController) GetComponent(typeof(CharacterController));
		if (playerHead == null) 
			playerHead = GameObject.Find("Head").transform;
			
		reset ();
	}
	
	public virtual void reset() {
		state = RedAcidState.rasReady;
		transform.position = startPoint;
		// Moves down with collision from the start point, so it settles onto whatever lies below.
		controller.Move(Vector3.up*(-100));
		
		triggered	= false;
		sighted		= false;
		permaDir	= Vector3.zero;
		
		fuel		= tankSize;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (LevelManagerScript.gameState != GameState.gsPlaying) return;

		
		if (state == RedAcidState.rasReady) {
			RaycastHit hit = new RaycastHit();
			// Casts toward the head while ignoring the layers in this mask; the player is seen
			// only if the first hit's root is tagged Player.
			if (Physics.Raycast(transform.position, playerHead.position - transform.position, out hit, Mathf.Infinity, ~1536 ) &&
				(hit.collider.transform.root).tag == "Player") {
				sighted = true;
				checkState();
			}
		}
		if (state == RedAcidState.rasJetting) {
			// Aims at the head plus permaDir, the sum of earlier motion, so past movement keeps
			// pulling its path. Each axis is scaled by velocity, then 9.8 is subtracted from y,
			// e.g. velocity (2,2,2) and dir (0,0,1) give (0,-9.8,2).
			var dir = (playerHead.position - transform.position + permaDir).normalized;
			dir.x *= velocity.x; dir.y *= velocity.y; dir.z *= velocity.z;
			dir.y -= 9.8f;
			controller.Move (dir*Time.deltaTime);
			permaDir += dir*Time.deltaTime;
			fuel -= Time.deltaTime;
			// Fuel is counted in seconds of jetting.
			if (fuel < 0) state = RedAcidState.rasDead;
		}
		if (state == RedAcidState.rasDead) {
			controller.Move(Vector3.up * (-9.8f) * Time.deltaTime);
		}
	}
	
	void checkState() {
		if (state == RedAcidState.rasDead)
			return;

		// If both conditions are enabled, both must have occurred; otherwise either enabled one
		// suffices. With neither enabled it never jets, and a dead blob stays dead.
		if (onSight && onTrigger) {
			if (sighted && triggered) state = RedAcidState.rasJetting;
		}
		else { // need either to work
			if (onSight && sighted) state = RedAcidState.rasJetting;
			if (onTrigger && triggered) state = RedAcidState.rasJetting;
		}
	}
	//==Control Detection==================================================
	public virtual void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Player") trigger();
	}
	public virtual void trigger() {
		triggered = true;
		checkState();
	}
	//==Character Control Collider Detection===============================
	public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
		// On landing, the blob tilts so its up axis matches the ground normal.
		if (hit.normal.y > 0)
			if (hit.moveDirection.y < 0)
				transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
	}
}
