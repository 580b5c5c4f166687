/*
 * Grows an object uniformly from zero to scaleTo over life seconds, then destroys it. Each frame
 * the x scale is set to elapsed/life × scaleTo and then copied to z and y. For example, life 0.5
 * and scaleTo 4 give a scale of 2 after 0.25 seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class ExplosionScript : MonoBehaviour
{
    float startTime;
    public float life;
    public float scaleTo;
    
    
    public virtual void Start ()
    {
        startTime = Time.time;
    }
    
    public virtual void Update ()
    {
        float currentScale = ((Time.time - startTime) / life) * scaleTo;
        Vector3 transformScale = transform.localScale; transformScale.x = currentScale; transform.localScale = transformScale;
        Vector3 transformScale1 = transform.localScale; transformScale1.z = transform.localScale.x; transform.localScale = transformScale1;
        Vector3 transformScale2 = transform.localScale; transformScale2.y = transform.localScale.z; transform.localScale = transformScale2;
        if (Time.time - startTime > life) {
            Destroy(gameObject);
        }
    }
}
