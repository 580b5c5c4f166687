/*
 * Plays a short fall. animate shows the renderer and starts the timer. Update then drops the
 * object from its starting local position by timer² × speed and rolls it timer × 90 degrees about
 * z. Once the timer passes 1/speed, reset hides the object. A timer at or below zero means idle.
 */
using UnityEngine;
using System;

[Serializable]
public class FFScript : MonoBehaviour
{
    float timer;
    public float speed;
    
    private Vector3 eulers;
    private Vector3 localPosition;
    
    public FFScript ()
    {
        timer = -1;
        speed = 1;
    }
    
    public virtual void Start ()
    {
        eulers = transform.localEulerAngles;
        localPosition = transform.localPosition;
        reset();
    }
    
    public virtual void reset ()
    {
        transform.GetComponent<Renderer>().enabled = false;
        timer = -1;
    }
    
    public virtual void animate ()
    {
        transform.GetComponent<Renderer>().enabled = true;
        // A value above zero is what Update treats as running.
        timer = 0.02f;
    }
    
    public virtual void Update ()
    {
        if (timer > 0) {
            timer += Time.deltaTime;
            transform.localPosition = localPosition - Vector3.up * timer * timer * speed;
            Vector3 localEulers = transform.localEulerAngles; localEulers.z = timer * 90; transform.localEulerAngles = localEulers;
        }
        // With speed 1 the fall ends after about one second, having dropped about 1 unit and
        // rolled 90 degrees.
        if (timer > 1f / speed) {
            reset();
        }
    }
}
