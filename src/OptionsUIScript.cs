/*
 * Runs the options menu. It switches between six panels, shows the current settings on button
 * labels, and writes changes to Screen, QualitySettings, PlayerPrefs, the input module and the
 * game managers. Each setting action ends with refresh(), which rebuilds every label from the live
 * state. The exit confirmation label therefore only lasts until the next refresh, and windowedText
 * is not touched by refresh at all. activate() should run first, because it sets selectedRes,
 * which refresh uses to index Screen.resolutions. Rebinding works in three steps: beginRebind
 * opens the input module for a key, Update polls the keyboard, and the first key pressed is handed
 * to Rebind.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class OptionsUIScript : MonoBehaviour
{
#pragma warning disable 649
    public Text windowedText;
    public Text resolutionText;
    public Text vsyncText;
    public Text aaText;
    public Text cuntconfigText;
    public Text framelimitText;
    public Text senseiText;
    public Text invertText;
    public Text musicText;
    public Text sfxText;
    public Text exitText;
    public Text timerDisplayText;
    public Text readyPauseText;
    public Slider senseiSlider;
    public Slider musicSlider;
    public Slider resolutionSlider;
    public Button rebindKeysButton;
    public Button resetKeysButton;
    private int selectedRes;
    public Image bgimage;
    public GameObject optionsMenu;
    public GameObject gameMenu;
    public GameObject controlsMenu;
    public GameObject videoMenu;
    public GameObject creditsMenu;
    public GameObject rebindMenu;
    public Text rebindMessageText;
    /// <summary>
    /// Built lazily by refresh. It holds every Text under the rebind panel, inactive ones included,
    /// whose name starts with "customKey", keyed by that name.
    /// </summary>
    public Dictionary<string, Text> rebindKeysText;
#pragma warning restore 649

    public OptionsUIScript()
    {
    }
    public virtual void switchToMenu(string name)
    {
        // Every panel is hidden first, so exactly one is shown at the end.
        this.optionsMenu.SetActive(false);
        this.gameMenu.SetActive(false);
        this.controlsMenu.SetActive(false);
        this.videoMenu.SetActive(false);
        this.creditsMenu.SetActive(false);
        this.rebindMenu.SetActive(false);
        // The default target is the options panel, so an empty string (as passed by activate) or
        // any unknown name opens the options panel.
        GameObject target = this.optionsMenu.gameObject;
        // "main" leaves rebind mode and deactivates the whole options UI. The options panel is
        // still reactivated underneath, so it is the one showing the next time the UI opens.
        if (name == "main")
        {
            MyStandaloneInputModule.ExitRebindMode();
            this.gameObject.SetActive(false);
        }
        else if (name == "credits")
            target = this.creditsMenu;
        else if (name == "controls")
            target = this.controlsMenu;
        else if (name == "video")
            target = this.videoMenu;
        else if (name == "game")
            target = this.gameMenu;
        else
        if (name == "options")
            target = this.optionsMenu;
        else
        if (name == "rebind")
        {
            target = this.rebindMenu;
            this.rebindMessageText.text = "select key\nto rebind";
        }
        target.SetActive(true);
        Transform child;
        // Gives selection focus to the first direct child, in hierarchy order, that has a Button
        // component. If there is none, the current selection is left as it was.
        IEnumerator children = target.transform.GetEnumerator();
        while (children.MoveNext())
        {
            child = (Transform) children.Current;
            if (child.GetComponent("Button") != null)
            {
                EventSystem.current.SetSelectedGameObject(child.gameObject);
                break;
            }
        }
    }
    public virtual void attemptExit()
    {
        // Exit takes two presses. The first press changes the label, and the second quits. Any
        // refresh in between puts the label back to "exit", which cancels the confirmation.
        if (this.exitText.text == "really exit?")
        {
            UnityEngine.Debug.Log("LP Exit 0");
            UnityEngine.Application.Quit();
        }
        else
        {
            this.refresh();
            this.exitText.text = "really exit?";
        }
    }
    public virtual void activate()
    {
        this.switchToMenu(string.Empty);
        // Picks one of three background colours from the whole seconds of Time.time modulo 3. For
        // example, a time of 7.4 floors to 7, and 7 % 3 = 1 selects the first colour.
        float colorIndex = Mathf.Floor(Time.time) % 3;
        if (colorIndex == 1)
            this.bgimage.color = new Color(0.99607843f, 0.5137255f, 0.5764706f, 0.9607843f);
        else
        if (colorIndex == 2)
            this.bgimage.color = new Color(0.20392157f, 0.6117647f, 0.7529412f, 0.9607843f);
        else
            this.bgimage.color = new Color(0.7607843f, 0.3019608f, 0.34509805f, 0.9607843f);
        // The slider holds sensitivity divided by 5, and changeSensitivity multiplies by 5 again.
        this.senseiSlider.value = GameManagerScript.getMouseSensitivity() / 5;
        this.musicSlider.value = GameManagerScript.gameMusic.getSlider();
        // The label names the mode that toggling would switch to, not the current one.
        if (!Screen.fullScreen)
            this.windowedText.text = "fullscreen";
        else
            this.windowedText.text = "windowed";
        this.selectedRes = 0;
        this.resolutionSlider.minValue = 0;
        // maxValue is one past the last index. changeResolution clamps the value back into range.
        // If the current resolution is not in the list, selectedRes stays 0 and the slider value
        // is left untouched.
        this.resolutionSlider.maxValue = Screen.resolutions.Length;
        for (int i = 0; i < Screen.resolutions.Length; i++)
            if (Screen.resolutions[i].Equals(Screen.currentResolution))
            {
                this.resolutionSlider.value = i;
                this.selectedRes = i;
                break;
            }
        this.refresh();
    }
    public virtual void resetKeysToDefault()
    {
        MyStandaloneInputModule.ResetCustomControls();
        this.refresh();
    }
    public virtual void refresh()
    {
        if (this.rebindKeysText == null)
        {
            this.rebindKeysText = new Dictionary<string, Text>();
            foreach (Text keyText in this.rebindMenu.GetComponentsInChildren<Text>(true))
                if (keyText.name.StartsWith("customKey"))
                    this.rebindKeysText[keyText.name] = keyText;
        }
        this.vsyncText.text = "vsync " + (QualitySettings.vSyncCount > 0 ? "on" : "off");
        this.aaText.text = "anti-aliasing " + QualitySettings.antiAliasing + "x";
        this.cuntconfigText.text = "controller " + (MyStandaloneInputModule.x360ControllerOnPC ? "on" : "off");
        // A target frame rate of -1 means no limit.
        this.framelimitText.text = Application.targetFrameRate == -1 ? "no frame limit" : "frame limit " + Application.targetFrameRate;
        this.senseiText.text = "sensitivity " + Mathf.Floor(GameManagerScript.getMouseSensitivity());
        this.invertText.text = GameManagerScript.getMousePotential() == 1 ? "look normal" : "look inverted";
        // A slider value of 0.1 or less is shown as off. Otherwise the value is shown as a whole
        // percentage, for example 0.456 becomes "music 45%".
        this.musicText.text = GameManagerScript.gameMusic.getSlider() <= 0.1f ? "music off" : "music " + Mathf.Floor(GameManagerScript.gameMusic.getSlider() * 100) + "%";
        this.sfxText.text = "sound effects " + (GameManagerScript.classAudio.mute ? "off" : "on");
        // When nothing is stored, the timer display defaults to off (0) and ready pause defaults
        // to on (1).
        this.timerDisplayText.text = "timer " + (PlayerPrefs.GetInt("timerdisplay", 0) == 1 ? "on" : "off");
        this.readyPauseText.text = "ready pause " + (PlayerPrefs.GetInt("readypause", 1) == 1 ? "on" : "off");
        // Shows the resolution chosen on the slider, which only takes effect once setRes runs.
        this.resolutionText.text = string.Empty + Screen.resolutions[this.selectedRes].width + "x" + Screen.resolutions[this.selectedRes].height;
        // Keys in the key map that have no matching customKey label are skipped.
        foreach (string key in MyStandaloneInputModule.keyMap.Keys)
            if (this.rebindKeysText.ContainsKey("customKey" + key))
                this.rebindKeysText["customKey" + key].text = key + " - " + MyStandaloneInputModule.GetCustomKeyMap(key);
        // Clears any pending exit confirmation.
        this.exitText.text = "exit";
    }
    public virtual void Start()
    {
    }
    public virtual void beginRebind(string key)
    {
        if (MyStandaloneInputModule.StartRebind(key))
        {
            // Shows "?" beside the key while the module waits for a new key.
            this.rebindKeysText["customKey" + key].text = key + " - ?";
            this.rebindMessageText.text = "press key to rebind";
        }
    }
    public virtual void Update()
    {
        // While rebinding is open, every KeyCode value is checked each frame. The first key that
        // is down, in enum order, is used, and the message returned by Rebind is shown.
        if (MyStandaloneInputModule.OpenToRebind())
            foreach (KeyCode keycode in System.Enum.GetValues(typeof(KeyCode)))
                if (Input.GetKeyDown(keycode))
                {
                    this.rebindMessageText.text = MyStandaloneInputModule.Rebind(keycode);
                    this.refresh();
                    break;
                }
    }
    public virtual void toggleReadyPause()
    {
        int readyPause = PlayerPrefs.GetInt("readypause", 1);
        // Flips between 1 and 0. A missing key counts as 1, so the first toggle turns ready pause
        // off.
        if (readyPause == 1)
            readyPause = 0;
        else
            readyPause = 1;
        PlayerPrefs.SetInt("readypause", readyPause);
        this.refresh();
    }
    public virtual void toggleMute()
    {
        // Music above the 0.1 threshold goes to 0, and music at or below it goes to 0.5. Only the
        // slider is set here.
        if (!(GameManagerScript.gameMusic.getSlider() <= 0.1f))
            this.musicSlider.value = 0;
        else
            this.musicSlider.value = 0.5f;
        this.refresh();
    }
    public virtual void toggleWindowedMode()
    {
        // The label is set to the current mode before the flip, so it names the mode the next
        // toggle would switch to, which matches activate.
        if (Screen.fullScreen)
            this.windowedText.text = "fullscreen";
        else
            this.windowedText.text = "windowed";
        Screen.fullScreen = !Screen.fullScreen;
        this.refresh();
    }
    public virtual void toggleX360Controller()
    {
        MyStandaloneInputModule.x360ControllerOnPC = !MyStandaloneInputModule.x360ControllerOnPC;
        // The new state is stored as 1 for on and 0 for off.
        PlayerPrefs.SetInt("x360ControllerOnPC", !MyStandaloneInputModule.x360ControllerOnPC ? 0 : 1);
        this.refresh();
    }
    public virtual void toggleVSYNC()
    {
        // A value other than 0 or 1, such as 2, becomes 1.
        if (QualitySettings.vSyncCount == 0)
            QualitySettings.vSyncCount = 1;
        else
        if (QualitySettings.vSyncCount == 1)
            QualitySettings.vSyncCount = 0;
        else
            QualitySettings.vSyncCount = 1;
        PlayerPrefs.SetInt("vsync", QualitySettings.vSyncCount);
        this.refresh();
    }
    public virtual void toggleTimerDisplay()
    {
        int timerDisplay = PlayerPrefs.GetInt("timerdisplay", 0);
        timerDisplay = 1 - timerDisplay;
        PlayerPrefs.SetInt("timerdisplay", timerDisplay);
        this.refresh();
    }
    public virtual void toggleFrameLimiter(int dir)
    {
        // Starts from the stored value, not the live one. Forward cycles no limit → 30 → 60 → 120
        // → no limit, and backward runs in reverse. An unlisted value goes to no limit going
        // forward and to 60 going backward.
        Application.targetFrameRate = PlayerPrefs.GetInt("targetframerate", -1);
        if (dir > 0)
            if (Application.targetFrameRate == -1)
                Application.targetFrameRate = 30;
            else
            if (Application.targetFrameRate == 30)
                Application.targetFrameRate = 60;
            else
            if (Application.targetFrameRate == 60)
                Application.targetFrameRate = 120;
            else
                Application.targetFrameRate = -1;
        else
        if (Application.targetFrameRate == -1)
            Application.targetFrameRate = 120;
        else
        if (Application.targetFrameRate == 30)
            Application.targetFrameRate = -1;
        else
        if (Application.targetFrameRate == 60)
            Application.targetFrameRate = 30;
        else
            Application.targetFrameRate = 60;
        PlayerPrefs.SetInt("targetframerate", Application.targetFrameRate);
        this.refresh();
    }
    public virtual void toggleYLook()
    {
        GameManagerScript.invertMousePotential();
        this.refresh();
    }
    public virtual void changeMusicSlider()
    {
        GameManagerScript.gameMusic.setSlider(this.musicSlider.value);
        this.refresh();
    }
    public virtual void toggleSFX()
    {
        GameManagerScript.toggleSFX();
        this.refresh();
    }
    public virtual void changeSensitivity()
    {
        GameManagerScript.setMouseSensitivity(this.senseiSlider.value * 5);
        this.refresh();
    }
    public virtual void changeResolution()
    {
        this.selectedRes = (int) Mathf.Clamp(this.resolutionSlider.value, 0, Screen.resolutions.Length - 1);
        this.refresh();
    }
    public virtual void toggleAA()
    {
        // dir is fixed at 1, so only the forward cycle runs: 2 → 4 → 8 → 2. Any other value, such
        // as 0, jumps to 8.
        int dir = 1;
        if (dir > 0)
            if (QualitySettings.antiAliasing == 2)
                QualitySettings.antiAliasing = 4;
            else
            if (QualitySettings.antiAliasing == 4)
                QualitySettings.antiAliasing = 8;
            else
            if (QualitySettings.antiAliasing == 8)
                QualitySettings.antiAliasing = 2;
            else
                QualitySettings.antiAliasing = 8;
        else
        if (QualitySettings.antiAliasing == 8)
            QualitySettings.antiAliasing = 4;
        else
        if (QualitySettings.antiAliasing == 4)
            QualitySettings.antiAliasing = 2;
        else
        if (QualitySettings.antiAliasing == 2)
            QualitySettings.antiAliasing = 8;
        else
            QualitySettings.antiAliasing = 8;
        PlayerPrefs.SetInt("aa", QualitySettings.antiAliasing);
        this.refresh();
    }
    /// <summary>
    /// Returns true only when the top-level options panel is showing, meaning the caller should
    /// close the menu. Otherwise it steps back one level: the rebind panel goes to controls, and
    /// other panels go to options.
    /// </summary>
    public virtual bool backButtonPressed()
    {
        GameManagerScript.playMenuItemBackSound();
        bool result;
        if (this.optionsMenu.activeSelf)
        {
            result = true;
        }
        else
        {
            if (this.rebindMenu.activeSelf)
                this.switchToMenu("controls");
            else
                this.switchToMenu("options");
            result = false;
        }
        return result;
    }
    public virtual void setRes()
    {
        // Applies the chosen resolution and keeps the current fullscreen setting.
        Screen.SetResolution(Screen.resolutions[this.selectedRes].width, Screen.resolutions[this.selectedRes].height, Screen.fullScreen);
        this.resolutionText.text = string.Empty + Screen.resolutions[this.selectedRes].width + "x" + Screen.resolutions[this.selectedRes].height;
        this.refresh();
    }
    public virtual void Main()
    {
    }
}
