/*
 * Shows or hides its GameObject on Start according to the platform the game is running on. The
 * object is active if the current working platform appears in platforms. On Windows or in the
 * editor, when MyStandaloneInputModule.x360ControllerOnPC is true, pcControllerEnable forces the
 * object on; failing that, pcControllerDisable forces it off. pcControllerEnable wins when both
 * are set.
 */
using UnityEngine;
using System;

[Serializable]
public class EnableOnPlatform : MonoBehaviour
{
    public WorkingPlatform[] platforms;
    public bool pcControllerEnable;
    public bool pcControllerDisable;
    
    public virtual void Start ()
    {
        doShow();
    }
    
    public virtual void doShow ()
    {
        bool doEnable = false;
        foreach (WorkingPlatform platform in platforms)
        {
            if (GameManagerScript.workingPlatform == platform) {
                doEnable = true;
            }
        }
        if (GameManagerScript.workingPlatform == WorkingPlatform.platWin || GameManagerScript.workingPlatform == WorkingPlatform.platEditor) {
            if (UnityEngine.EventSystems.MyStandaloneInputModule.x360ControllerOnPC) {
                if (pcControllerEnable) {
                    doEnable = true;
                } else {
                    if (pcControllerDisable) {
                        doEnable = false;
                    }
                }
            }
        }
        gameObject.SetActive(doEnable);
    }
    
    public virtual void Update ()
    {
    }
}
