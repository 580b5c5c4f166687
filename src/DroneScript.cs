/*
 * The drone that carries a turret. destroy turns its collider off and makes it fall and shrink
 * away over about a second. reset puts back the pose that Start saved and the collider.
 */
using UnityEngine;
using System;

[Serializable]
public class DroneScript : MonoBehaviour
{
    private float timer;
    private Vector3 localPosition;
    private Vector3 eulers;
    private Vector3 scale;
    
    public virtual void Start ()
    {
        localPosition = transform.localPosition;
        eulers = transform.localEulerAngles;
        scale = transform.localScale;
        reset();
    }
    
    public virtual void reset ()
    {
        timer = -1;
        transform.localPosition = localPosition;
        transform.localEulerAngles = eulers;
        transform.localScale = scale;
        transform.GetComponent<Collider>().enabled = true;
    }
    
    public virtual void destroy ()
    {
        timer = 0;
        transform.GetComponent<Collider>().enabled = false;
    }
    
    public virtual void Update ()
    {
        if (timer >= 0) {
            timer += Time.deltaTime;
            transform.localPosition = localPosition - Vector3.up * timer * timer * 5;
            transform.localScale = scale * Mathf.Clamp01(1 - timer);
        }
    }
}
