/*
 * Shows a level's scorecard. Three check marks stand for bit flags (1, 2 and 4), the best time is
 * stored in hundredths and shown in seconds, and there is a world-record line. Awake finds the
 * child objects by name, so it has to run before any load call. The world record is fetched at
 * most once. After it has loaded, later loads keep its text. The record line is blanked when Steam
 * is not enabled.
 */
using UnityEngine;

#pragma warning disable 219
#pragma warning disable 414
#pragma warning disable 168

[System.Serializable]
public class ScorecardScript : MonoBehaviour
{
    GameObject CheckNormal;
    GameObject CheckHard;
    GameObject CheckSpecial;
    TextMesh Timer;
    TextMesh WR;
    bool worldRecordLoaded;
    public ScorecardScript()
    {
    }
    public virtual void setText(string text)
    {
        this.Timer.text = text;
    }
    public virtual void loadForLevel(string s)
    {
        // Fills the scorecard from the time and flags saved for the named level.
        int time = GameManagerScript.getTimeForLevel(s);
        int data = GameManagerScript.getDataForLevel(s);
        this.loadForDataAndTime(data, time, -1);
    }
    public virtual void loadForDataAndTime(int data, int time, int wr)
    {
        // All checks are cleared first, so only the bits set in data end up showing.
        this.CheckNormal.SetActive(false);
        this.CheckHard.SetActive(false);
        this.CheckSpecial.SetActive(false);
        if ((data & 1) == 1)
            this.CheckNormal.SetActive(true);
        if ((data & 2) == 2)
            this.CheckHard.SetActive(true);
        if ((data & 4) == 4)
            this.CheckSpecial.SetActive(true);
        // A value of 99999 or more means no time has been recorded. For example, 1234 is shown as
        // "12.34s".
        if (time < 99999)
            this.Timer.text = string.Empty + (time / 100f).ToString("0.00") + "s";
        else
            this.Timer.text = "- / -";
        // Once a record has loaded, its text is kept.
        if (!this.worldRecordLoaded)
            this.WR.text = "WR\n- / -";
        if (!GameManagerScript.IsSteamEnabled())
            this.WR.text = string.Empty;
    }
    public virtual void loadWorldRecord()
    {
        if (this.worldRecordLoaded)
        {
            return;
        }
        int worldRecord = GameManagerScript.getLBWorldRecord();
        // A negative value means no record is available, and the placeholder is shown. The loaded
        // flag stays false, so a later call tries again.
        if (worldRecord > -1)
        {
            this.worldRecordLoaded = true;
            this.WR.text = "WR\n" + (worldRecord / 100f).ToString("0.00") + "s";
        }
        else
            this.WR.text = "WR\n- / -";
        if (!GameManagerScript.IsSteamEnabled())
            this.WR.text = string.Empty;
    }
    public virtual void loadForOpenDataAndTime(bool normal, bool hard, bool special, int time)
    {
        // The booleans are packed into the same bit flags. For example, normal and special give 1
        // + 4 = 5.
        this.loadForDataAndTime((!normal ? 0 : 1) + (!hard ? 0 : 2) + (!special ? 0 : 4), time, 0);
    }
    public virtual void loadForText(string text)
    {
        // Hides every check and puts free text where the time normally goes.
        this.CheckNormal.SetActive(false);
        this.CheckHard.SetActive(false);
        this.CheckSpecial.SetActive(false);
        this.Timer.text = text;
        UnityEngine.Debug.Log("order" + this.CheckNormal.activeSelf + " , " + this.CheckHard.activeSelf + " , " + this.CheckSpecial.activeSelf);
        UnityEngine.Debug.Log("order" + this.CheckNormal.activeInHierarchy + " , " + this.CheckHard.activeInHierarchy + " , " + this.CheckSpecial.activeInHierarchy);
    }
    public virtual void Awake()
    {
        this.CheckNormal = this.transform.Find("CheckNormal").gameObject;
        this.CheckHard = this.transform.Find("CheckHard").gameObject;
        this.CheckSpecial = this.transform.Find("CheckSpecial").gameObject;
        this.Timer = this.transform.Find("Timer").GetComponent("TextMesh") as TextMesh;
        this.WR = this.transform.Find("WR").GetComponent("TextMesh") as TextMesh;
    }
    public virtual void Update()
    {
    }
    public virtual void Main()
    {
    }
}
