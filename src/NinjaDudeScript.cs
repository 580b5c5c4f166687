/*
 * An enemy that, after keeping the player's head in sight for shyTo seconds in total, turns to
 * face them until stareTo, then calls aimable.kill() and shrinks away. reset restores its look
 * direction, scale, timer and aimable.
 */
using UnityEngine;

[System.Serializable]
public class NinjaDudeScript : MonoBehaviour {
	[System.NonSerialized]
	public static Transform playerHead;
	public float shyTo = 0.10f;
	public float stareTo = 2.00f;
	float timer = 0f;
	
	Vector3 originalLookDir;
	Vector3 targetDir;
	
	public AimableScript aimable;
	
	public virtual void reset() {
		aimable.reset();
		timer = 0;
		transform.LookAt(transform.position + originalLookDir);
		transform.localScale = new Vector3(1,1,1);
	}
	
	public virtual void Start () {
		if (playerHead == null) 
			playerHead = GameObject.Find("Head").transform;
		
		originalLookDir = (transform.forward).normalized;
		reset ();
	}
	// Update is called once per frame
	public virtual void Update () {
		
		// The timer advances only on frames with line of sight; the facing direction is fixed at
		// the moment it reaches shyTo.
		if (timer < shyTo) { //if time < shy, look for player.
			RaycastHit hit = new RaycastHit();
			var dir = playerHead.position - transform.position;
			int layerMask = 1536;
			
			if (Physics.Raycast(transform.position, dir, out hit, Mathf.Infinity, ~layerMask ) && 
				(hit.collider.transform.root).tag == "Player") {
				timer += Time.deltaTime;
				if (timer >= shyTo)
					targetDir = dir.normalized;
			}
		}
		else if (timer < stareTo) { //if time not > shy but < stare (staring time), then stare at player.
			timer += Time.deltaTime;
			// Turn fraction runs from 0 to 1 between shyTo and stareTo, e.g. with 0.1 and 2.0,
			// timer 1.05 is halfway.
			transform.LookAt(transform.position + Vector3.Lerp(originalLookDir, targetDir, (timer - shyTo)/(stareTo - shyTo)));
			if (timer >= stareTo) aimable.kill();
		}
		else {
			timer += Time.deltaTime;
			// Scale falls to zero within a third of a second after stareTo.
			transform.localScale = Vector3.one*(1 - Mathf.Clamp01(3*(timer - stareTo)));
		}
	}
}
