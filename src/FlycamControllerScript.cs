/*
 * Moves a free camera with the Horizontal and Vertical axes and keeps its height between the
 * level's fall height and ceiling. The input length is capped at 1 and squared, so half-tilted
 * axes give a quarter of full speed. The result is rotated by the camera's facing, and full input
 * moves 0.2 units per frame. After each move, a second Move pushes the height back inside the
 * floor and ceiling.
 */
using UnityEngine;
using System;

[Serializable]
public class FlycamControllerScript : MonoBehaviour
{
    CharacterController controller;
    float floor;
    float ceiling;
    
    
    // Use this for initialization
    public virtual void Awake ()
    {
        controller = (CharacterController) GetComponent(typeof(CharacterController));
    }
    
    public virtual void Start ()
    {
        floor = LevelManagerScript.GetFallHeight();
        ceiling = LevelManagerScript.GetCeiling();
    }
    
    public virtual void Update ()
    {
        Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        if (directionVector != Vector3.zero) {
            float directionLength = directionVector.magnitude;
            directionVector = directionVector / directionLength;
            directionLength = Mathf.Min(1, directionLength);
            //apply gui acceleration curve
            directionLength *= directionLength;
            //multiply unit direction by acceleration
            directionVector *= directionLength;
        }
        controller.Move((transform.rotation * (directionVector)) * 0.2f);
        if (transform.position.y < floor) {
            // The correction moves exactly the overshoot. For example, being 0.3 below floor moves
            // 0.3 up.
            controller.Move(Vector3.up * (floor - transform.position.y));
        }
        if (transform.position.y > ceiling) {
            controller.Move(Vector3.up * (ceiling - transform.position.y));
        }
    }
}
