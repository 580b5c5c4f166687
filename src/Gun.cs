/*
 * The player's gun, under the camera. pullTrigger fires a bullet from the muzzle at speed 30 plus
 * the player's velocity and keeps it in flight until it lands or is purged. Walking bobs the gun
 * and the mouse sways it a little.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Gun : MonoBehaviour
{
    public Transform muzzle;
    public Vector3 parentVelocity;
    public float walkTimer;
    public List<Bullet> inFlight;
    private Vector3 localPosition;
    private int potential;
    
    public Gun ()
    {
        inFlight = new List<Bullet>();
    }
    
    public virtual void Start ()
    {
        localPosition = transform.localPosition;
        mousePotentialChanged();
    }
    
    public virtual void mousePotentialChanged ()
    {
        potential = GameManagerScript.getMousePotential();
    }
    
    public virtual void Update ()
    {
        float bob = Mathf.Sin(walkTimer * 2);
        Vector3 sway = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y") * potential, 0);
        transform.localPosition = localPosition + new Vector3(bob * 0.02f, -Mathf.Abs(bob) * 0.02f, 0) - sway * 0.01f;
    }
    
    public virtual void pullTrigger ()
    {
        Transform from = muzzle != null ? muzzle : transform;
        Bullet bullet = LevelManagerScript.spawnBullet(from.position, from.rotation);
        bullet.GetComponent<Rigidbody>().velocity = from.forward * 30 + parentVelocity;
        inFlight.Add(bullet);
        GameManagerScript.incrementTotalShotsFired();
    }
    
    public virtual void purge ()
    {
        foreach (Bullet bullet in inFlight) {
            Destroy(bullet.gameObject);
        }
        inFlight.Clear();
    }
    
    public virtual void reset ()
    {
        purge();
    }
    
    public virtual bool backButtonPressed ()
    {
        return true;
    }
}
