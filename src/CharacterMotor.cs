/*
 * Walks, falls and jumps the player through its CharacterController. Each frame the horizontal
 * velocity follows inputMoveDirection, gravity lowers the vertical velocity and a jump from the
 * ground sets it to jumpSpeed. Landing on an object sends it "step" with the contact point.
 */
using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection;
    public bool inputJump;
    public float speed;
    public float jumpSpeed;
    public float gravity;
    private CharacterController controller;
    private Vector3 velocity;
    private bool grounded;
    
    public CharacterMotor ()
    {
        speed = 6;
        jumpSpeed = 8;
        gravity = 20;
    }
    
    public virtual void Awake ()
    {
        controller = GetComponent<CharacterController>();
    }
    
    public virtual void Update ()
    {
        Vector3 move = inputMoveDirection;
        move.y = 0;
        move = move * speed;
        velocity.x = move.x;
        velocity.z = move.z;
        velocity.y -= gravity * Time.deltaTime;
        if (grounded && inputJump) {
            velocity.y = jumpSpeed;
        }
        controller.Move(velocity * Time.deltaTime);
        grounded = controller.isGrounded;
        if (grounded && velocity.y < 0) {
            velocity.y = 0;
        }
    }
    
    public virtual bool IsGrounded ()
    {
        return grounded;
    }
    
    public virtual Vector3 GetVelocity ()
    {
        return velocity;
    }
    
    public virtual void FixToGround ()
    {
        controller.Move(Vector3.up * -100);
        grounded = controller.isGrounded;
    }
    
    public virtual void unfreeze ()
    {
        velocity = Vector3.zero;
        inputMoveDirection = Vector3.zero;
    }
    
    public virtual void OnControllerColliderHit (ControllerColliderHit hit)
    {
        // Sent during Move, so grounded still tells whether the player stood before this move.
        if (!grounded && hit.normal.y > 0.5f) {
            hit.gameObject.SendMessage("step", hit.point, SendMessageOptions.DontRequireReceiver);
        }
    }
}
