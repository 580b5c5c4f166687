/*
 * A screen overlay with three text lines, a centred transition strip and six control-hint objects.
 * Start calls doShow, which sizes the strip and activates each hint object and sends it a doShow
 * message. Update holds this transform at the world origin every frame.
 */
using UnityEngine;

#pragma warning disable 219
#pragma warning disable 414
#pragma warning disable 168

[System.Serializable]
public class ScreenUIScript : MonoBehaviour
{
#pragma warning disable 649
    public Transform cntMov;
    public Transform cntSel;
    public Transform cntBck;
    public Transform keyMov;
    public Transform keySel;
    public Transform keyBck;
    public GUIText text1;
    public GUIText text2;
    public GUIText text3;
    public GUITexture TransStrip;
#pragma warning restore 649

    public ScreenUIScript()
    {
    }
    public virtual void Start()
    {
        this.doShow();
    }
    public virtual void Update()
    {
        this.transform.position = Vector3.zero;
    }
    public virtual void SetText(string text, int num)
    {
        if (num == 1)
            this.text1.text = text;
        if (num == 2)
            this.text2.text = text;
        if (num == 3)
            this.text3.text = text;
    }
    public virtual void SetTexts(string o1, string o2, string o3)
    {
        this.text1.text = o1;
        this.text2.text = o2;
        this.text3.text = o3;
    }
    public virtual void doShow()
    {
        // The strip is 40% of the screen width, 70 pixels tall and centred horizontally. For
        // example, a width of 1920 gives a strip 768 wide whose left edge is at 960 − 384 = 576.
        // Screen.width / 2 uses integer division.
        float stripWidth = Screen.width * 0.4f;
        this.TransStrip.pixelInset = new Rect(Screen.width / 2 - stripWidth / 2, 0, stripWidth, 70);
        Vector3 stripPosition = this.TransStrip.transform.position;
        // Setting x to 0 means the pixel inset alone decides the strip's horizontal placement.
        stripPosition.x = 0;
        this.TransStrip.transform.position = stripPosition;
        this.cntMov.gameObject.SetActive(true);
        this.cntSel.gameObject.SetActive(true);
        this.cntBck.gameObject.SetActive(true);
        this.keyMov.gameObject.SetActive(true);
        this.keySel.gameObject.SetActive(true);
        this.keyBck.gameObject.SetActive(true);
        // SendMessage requires a receiver by default, so each hint object needs a doShow method,
        // or Unity logs an error.
        this.cntMov.gameObject.SendMessage("doShow");
        this.cntSel.gameObject.SendMessage("doShow");
        this.cntBck.gameObject.SendMessage("doShow");
        this.keyMov.gameObject.SendMessage("doShow");
        this.keySel.gameObject.SendMessage("doShow");
        this.keyBck.gameObject.SendMessage("doShow");
    }
    public virtual void Main()
    {
    }
}
