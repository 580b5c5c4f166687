/*
 * Rotates the object from mouse plus right-stick input on both axes, yaw only, or pitch only, as
 * axes selects. Yaw is added straight into localEulerAngles, while pitch is kept in rotationY and
 * clamped to minimumY..maximumY. invert and sensitivityModifier come from GameManagerScript
 * settings, read in Start and again whenever potentialChanged or sensitivityChanged is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum RotaionAxes {
	MouseXAndY = 0,
	MouseX = 1,
	MouseY = 2
}

[System.Serializable]
public class MouseLook : MonoBehaviour {
	
	public 	RotaionAxes axes = RotaionAxes.MouseXAndY;
	public  float sensitivityX = 15F;
	public  float sensitivityY = 15F;
	
	public	float minimumX 	= -360F;
	public	float maximumX 	=  360F;
	
	public	float minimumY 	=  -60F;
	public	float maximumY 	=   60F;
	public 	float sensitivityModifier = 1;
	
	public	int	invert = 1;
	 
	private float rotationY 	= 0F;
	
	private float motionX;
	private float motionY;
	
	/// <summary>
	/// Re-reads pitch from the current rotation so Update continues from it. Euler x lies in
	/// 0..360, so x = 330 gives -330, which is shifted to 30.
	/// </summary>
	public virtual void Snap () {
		if (axes == RotaionAxes.MouseXAndY) {
			rotationY = -transform.localEulerAngles.x;
			if (rotationY < -180) rotationY += 360;
		}
		else if (axes ==  RotaionAxes.MouseX)
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
		else {
			// Values in -180..0 are kept; others are wrapped into 0..360 and then clamped, e.g. x
			// = 330 becomes 30.
			rotationY = -transform.localEulerAngles.x;
			if (rotationY < 0 && rotationY >= -180) { }
			else rotationY = Mathf.Repeat(rotationY, 360);
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(-rotationY, 0, 0);
		}
	}
	

	public virtual void Update (){
		motionX = Input.GetAxis("Mouse X");
		motionY = Input.GetAxis("Mouse Y");

		// Stick input is scaled by deltaTime and 50 to act as a rate alongside the per-frame mouse
		// delta.
		motionX += MyStandaloneInputModule.GetAxisLookX()*Time.deltaTime*50;
		motionY += MyStandaloneInputModule.GetAxisLookY()*Time.deltaTime*50;
		
		if (axes == RotaionAxes.MouseXAndY) {
			// Yaw is not clamped.
			float rotationX = transform.localEulerAngles.y + motionX * sensitivityX * sensitivityModifier;
	
			rotationY += motionY * sensitivityY * sensitivityModifier * invert;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
	
			// Pitch is negated on x because a positive Euler x tilts the view downward in Unity.
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes ==  RotaionAxes.MouseX)
			transform.Rotate(0, motionX * sensitivityX * sensitivityModifier, 0);
		else {
			rotationY += motionY * sensitivityY * sensitivityModifier * invert;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			transform.localEulerAngles = new Vector3(-rotationY, 0, 0);
		}
    }
	
	
	
	public virtual void reset() {
		rotationY = 0;
	}

	public virtual void Start (){
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
			
		sensitivityChanged();
		potentialChanged();
	}
	
	public virtual void potentialChanged() {
		invert = GameManagerScript.getMousePotential();
	}
	
	public virtual void sensitivityChanged() {
		// A sensitivity setting of 20 gives a modifier of 1.
		sensitivityModifier = GameManagerScript.getMouseSensitivity()/20f;
	}
}
