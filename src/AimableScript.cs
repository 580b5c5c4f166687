/*
 * Marks something the auto-aim may snap to while it is alive. It starts dead until reset.
 */
using UnityEngine;
using System;

[Serializable]
public class AimableScript : MonoBehaviour
{
    public bool isalive;
    
    public virtual void reset ()
    {
        isalive = true;
    }
    
    public virtual void kill ()
    {
        isalive = false;
    }
}
