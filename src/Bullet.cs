/*
 * A bullet of the gun or of a turret. It is removed when it hits anything solid. A homing bullet
 * flies toward the player's head at its speed, and another bullet hitting it is a parry. A bullet
 * never hits the turret that fired it.
 */
using UnityEngine;
using System;

[Serializable]
public class Bullet : MonoBehaviour
{
    public bool homing;
    public AimableScript aimable;
    public float speed;
    private DudeTurretScript shooter;
    [NonSerialized]
    public static Transform playerHead;
    
    public DudeTurretScript owner
    {
        get { return shooter; }
        set {
            shooter = value;
            Physics.IgnoreCollision(GetComponent<Collider>(), value.GetComponent<Collider>());
        }
    }
    
    public virtual void Update ()
    {
        if (homing) {
            if (playerHead == null) {
                playerHead = GameObject.Find("Head").transform;
            }
            Vector3 vel = (playerHead.position - transform.position).normalized * speed;
            GetComponent<Rigidbody>().velocity = vel;
            transform.LookAt(transform.position + vel);
        }
    }
    
    public virtual void OnCollisionEnter (Collision collision)
    {
        if (homing && collision.collider.tag == "bullet") {
            aimable.kill();
            GameManagerScript.incrementTotalHardParries();
        }
        // Other objects hit in the same step may still ask for a refund, so the lists are only
        // cleaned in OnDestroy.
        Destroy(gameObject);
    }
    
    public virtual void OnDestroy ()
    {
        LevelManagerScript.liveBullets.Remove(this);
        LevelManagerScript.gun.inFlight.Remove(this);
    }
}
