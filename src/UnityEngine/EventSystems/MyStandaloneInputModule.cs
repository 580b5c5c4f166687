/*
 * Turns keyboard, Xbox 360 pad and Fire TV input into one set of static queries, and uses them to
 * drive Unity UI navigation as an event-system input module. Static state is shared by every
 * caller: the action-to-key map, the active platform, the controller flag and the rebind state.
 * Initialize must run before anything reads keyMap. Rebinding runs in a fixed order: StartRebind
 * names the action, OpenToRebind gates capture until the cooldown ends, and Rebind validates the
 * key, stores it and saves it to PlayerPrefs. Each frame, Process sends update, move and
 * submit/cancel events to the selected UI object.
 */
using System.Collections.Generic;
using UnityEngine;




namespace UnityEngine.EventSystems
{
    [AddComponentMenu("Event/My Standalone Input Module")]
    public class MyStandaloneInputModule : PointerInputModule
    {
        /// <summary>
        /// Move events may repeat this many times per second; at 10, SendMoveEventToSelectedObject
        /// allows the next held-stick move 0.1 seconds later.
        /// </summary>
        private static float m_InputActionsPerSecond = 10f;
        /// <summary>
        /// Seconds left before Process handles input again. Process counts it down while it is
        /// positive. It starts at -1, so OpenToRebind is not held back before the first rebind
        /// call.
        /// </summary>
        private static float cooldown = -1f;
        /// <summary>
        /// Name of the action waiting for a new key. The empty string means no rebind is in
        /// progress.
        /// </summary>
        private static string rebinding = "";

        /// <summary>
        /// Maps action names such as "Jump" to their key. It is null until Initialize runs, and
        /// every PC getter that indexes it needs the fixed action names to be present.
        /// </summary>
        public static Dictionary<string, KeyCode> keyMap;
        /// <summary>
        /// Selects which input branch each getter uses. Any platform value a switch does not list
        /// gives false or 0.
        /// </summary>
        public static WorkingPlatform workingPlatform;
        /// <summary>
        /// On PC, also accept the 360 pad's sticks, triggers and buttons next to the keyboard.
        /// </summary>
        public static bool x360ControllerOnPC;
        /// <summary>
        /// Remembers whether the Fire TV right trigger was past 0.5 last time GetTriggerKeyDown
        /// ran, so a held trigger fires only once.
        /// </summary>
        public static bool triggerHeld = false;
        public static AudioClip menuItemSound;
        /// <summary>
        /// Nothing in this class assigns it. It must be set before Rebind, Process or the move and
        /// submit senders play a sound.
        /// </summary>
        public static AudioSource classAudio;

        /// <summary>
        /// Unscaled time after which a held stick may send the next move event.
        /// </summary>
        private float m_NextAction;

        protected MyStandaloneInputModule()
        {
        }

        /// <summary>
        /// Loads the menu sound and clears rebind mode, which also starts the 0.4 s cooldown. It
        /// then builds the default bindings and replaces each one with any saved value. Calling it
        /// a second time builds a fresh map.
        /// </summary>
        public static void Initialize()
        {
            menuItemSound = Resources.Load("menuButton", typeof(AudioClip)) as AudioClip;
            ExitRebindMode();
            keyMap = new Dictionary<string, KeyCode>();
            keyMap.Add("Up", KeyCode.W);
            keyMap.Add("Down", KeyCode.S);
            keyMap.Add("Right", KeyCode.D);
            keyMap.Add("Left", KeyCode.A);
            keyMap.Add("Jump", KeyCode.Space);
            keyMap.Add("Fire", KeyCode.Mouse0);
            keyMap.Add("Restart", KeyCode.R);
            keyMap.Add("Back", KeyCode.Q);
            keyMap.Add("Look",  KeyCode.F);
            // Loops over a copy of the keys so the dictionary can be written during the loop. Each
            // saved value is read from "customKey" + action name, the same pattern
            // SaveCustomControls writes, and the default is used when nothing is saved.
            foreach (string k in new List<string>(keyMap.Keys))
                keyMap[k] = (KeyCode)PlayerPrefs.GetInt("customKey" + k, (int)keyMap[k]);
            // The platform and the controller flag are fixed here, so any other setting must be
            // made after Initialize.
            workingPlatform = WorkingPlatform.FIRETV;

            x360ControllerOnPC = true;
            
        }

        /// <summary>
        /// Returns the enum name of the key bound to action k, for example "Space" for "Jump" by
        /// default. An unknown action returns "!".
        /// </summary>
        public static string GetCustomKeyMap(string k)
        {    
            if ( keyMap.ContainsKey(k) ){         
                return "" + (System.Enum.GetName(typeof(KeyCode), keyMap[k])   );
            }
            return "!";
        }

        /// <summary>
        /// Puts back the same defaults that Initialize uses and saves them. The two lists must stay
        /// in step.
        /// </summary>
        public static void ResetCustomControls()
        {
            keyMap["Up"] = KeyCode.W;
            keyMap["Down"] = KeyCode.S;
            keyMap["Right"] = KeyCode.D;
            keyMap["Left"] = KeyCode.A;
            keyMap["Jump"] = KeyCode.Space;
            keyMap["Fire"] = KeyCode.Mouse0;
            keyMap["Restart"] = KeyCode.R;
            keyMap["Back"] = KeyCode.Q;
            keyMap["Look"] = KeyCode.F;
            SaveCustomControls();
        }
        /// <summary>
        /// Writes each binding under "customKey" + action name, the keys that Initialize reads
        /// back. An action missing from keyMap would throw here.
        /// </summary>
        public static void SaveCustomControls()
        {
            PlayerPrefs.SetInt("customKeyUp", (int)keyMap["Up"] );
            PlayerPrefs.SetInt("customKeyDown", (int)keyMap["Down"]);
            PlayerPrefs.SetInt("customKeyRight", (int)keyMap["Right"]);
            PlayerPrefs.SetInt("customKeyLeft", (int)keyMap["Left"]);
            PlayerPrefs.SetInt("customKeyJump", (int)keyMap["Jump"]);
            PlayerPrefs.SetInt("customKeyFire", (int)keyMap["Fire"]);
            PlayerPrefs.SetInt("customKeyRestart", (int)keyMap["Restart"]);
            PlayerPrefs.SetInt("customKeyBack", (int)keyMap["Back"]);
            PlayerPrefs.SetInt("customKeyLook", (int)keyMap["Look"]);
        }

        /// <summary>
        /// Only known actions can be rebound. EnterRebindMode also sets a 0.4 s cooldown, so the
        /// press that chose the action is not captured as the new key.
        /// </summary>
        public static bool StartRebind(string key)
        {
            if(keyMap.ContainsKey(key) )
            {
                EnterRebindMode(key);
                return true ;
            }
            return false;

        }

        /// <summary>
        /// Checks the pressed key in a fixed order and returns the text to show. None or a joystick
        /// button keeps waiting; reserved keys and keys owned by another action are refused; Escape
        /// restores all defaults; any other key is bound and saved. Only the Escape and success
        /// paths leave rebind mode.
        /// </summary>
        public static string Rebind(KeyCode keycode)
        {
            // These keys stay fixed because other code here uses them directly: Return for submit,
            // the arrows for navigation, Tab and BackQuote for skipping. Binding them would give
            // one key two jobs.
            bool reserved = false;

            if (keycode == KeyCode.None)
            {
                return "press key to rebind";
            }

            if(keycode == KeyCode.Return)
            {
                reserved = true;
            }
            if (keycode == KeyCode.F1)
            {
                reserved = true;
            }
            if (keycode == KeyCode.RightArrow)
            {
                reserved = true;
            }
            if (keycode == KeyCode.LeftArrow)
            {
                reserved = true;
            }
            if (keycode == KeyCode.DownArrow)
            {
                reserved = true;
            }
            if (keycode == KeyCode.UpArrow)
            {
                reserved = true;
            }
            if(keycode == KeyCode.Plus)
            {
                reserved = true;
            }
            if(keycode == KeyCode.Minus)
            {
                reserved = true;
            }
            if (keycode == KeyCode.KeypadPlus)
            {
                reserved = true;
            }
            if (keycode == KeyCode.KeypadMinus)
            {
                reserved = true;
            }
            if (keycode == KeyCode.I)
            {
                reserved = true;
            }
            if (keycode == KeyCode.C)
            {
                reserved = true;
            }
            if (keycode == KeyCode.Quote)
            {
                reserved = true;
            }
            if (keycode == KeyCode.Semicolon)
            {
                reserved = true;
            }
            if (keycode == KeyCode.Tab)
            {
                reserved = true;
            }
            if (keycode == KeyCode.BackQuote)
            {
                reserved = true;
            }

            if (reserved)
            {
                return "" + keycode + "\nreserved";
            }

            // Any KeyCode whose enum value lies between JoystickButton0 and Joystick4Button19 is
            // ignored, so pad buttons cannot become bindings and the prompt stays up.
            if (keycode >= KeyCode.JoystickButton0 && keycode <= KeyCode.Joystick4Button19)
            {
                return "press key to rebind";
            }

            // Refuses a key that another action already uses. Re-pressing the action's own key
            // passes. For example, rebinding "Jump" while "Right" holds D returns "D\nalready
            // assigned", but pressing Space for "Jump" rebinds Space and saves.
            if( keyMap.ContainsValue(keycode)  && keyMap[Rebinding()] != keycode)
            {
                return "" + keycode + "\nalready assigned";
            }

            // Escape is not bound. It resets every action to its default, saves, and ends rebind
            // mode.
            if(keycode == KeyCode.Escape)
            {
                classAudio.PlayOneShot(menuItemSound);
                ResetCustomControls();
                ExitRebindMode();
                return "select key\nto rebind";
            }
          
            // Reads Rebinding() before ExitRebindMode clears it. The returned text pairs the
            // action name with the new key, for example "Jump\nE".
            keyMap[Rebinding()] = keycode;
            
            string s = Rebinding() + "\n" + keycode;

            
            classAudio.PlayOneShot(menuItemSound);
            SaveCustomControls();
            ExitRebindMode();
            return s;       

        }

        /// <summary>
        /// Horizontal move axis for the platform. On PC it reads the pad axis only when the
        /// controller flag is set, and otherwise returns 0.
        /// </summary>
        public static float GetAxisMoveX()
        {
            float f = 0f;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    if (x360ControllerOnPC)
                    {
                        f = Input.GetAxis("PC360MoveX");
                    }
                    break;
                case WorkingPlatform.X360:
                    f = Input.GetAxis("PC360MoveX");
                    break;
                case WorkingPlatform.FIRETV:
                    f = Input.GetAxis("AndroidMoveX");
                    break;
            }
            
            return f;
        }

        public static float GetAxisMoveY()
        {
            float f = 0f;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    if (x360ControllerOnPC)
                    {
                        f = Input.GetAxis("PC360MoveY");
                    }
                    break;
                case WorkingPlatform.X360:
                    f = Input.GetAxis("PC360MoveY");
                    break;
                case WorkingPlatform.FIRETV:
                    // The Fire TV vertical axis is negated so that up gives the same sign as the
                    // PC and 360 axis.
                    f = -Input.GetAxis("AndroidMoveY");
                    break;
            }
           

            return f;
        }

        public static float GetAxisLookX()
        {
            float f = 0f;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    if (x360ControllerOnPC)
                    {
                        f = Input.GetAxis("PC360LookX");
                    }
                    break;
                case WorkingPlatform.X360:
                    f = Input.GetAxis("PC360LookX");
                    break;
                case WorkingPlatform.FIRETV:
                    f = Input.GetAxis("AndroidLookX");
                    break;
            }

            return f;
        }

        public static float GetAxisLookY()
        {
            float f = 0f;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    if (x360ControllerOnPC)
                    {
                        f = Input.GetAxis("PC360LookY");
                    }
                    break;
                case WorkingPlatform.X360:
                    f = Input.GetAxis("PC360LookY");
                    break;
                case WorkingPlatform.FIRETV:
                    // Negated for the same sign agreement as GetAxisMoveY.
                    f = -Input.GetAxis("AndroidLookY");
                    break;
            }

            return f;
        }

        public static float GetAxisTriggerR()
        {
            float f = 0f;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    if (x360ControllerOnPC)
                    {
                        f = Input.GetAxis("PC360TriggerR");
                    }
                    break;
                case WorkingPlatform.X360:
                    f = Input.GetAxis("PC360TriggerR");
                    break;
                case WorkingPlatform.FIRETV:
                    f = Input.GetAxis("AndroidTriggerR");
                    break;
            }
            
            
            return f;
        }

        public static float GetAxisTriggerL()
        {
            float f = 0f;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    if (x360ControllerOnPC)
                    {
                        f = Input.GetAxis("PC360TriggerL");
                    }
                    break;
                case WorkingPlatform.X360:
                    f = Input.GetAxis("PC360TriggerL");
                    break;
                case WorkingPlatform.FIRETV:
                    f = Input.GetAxis("AndroidTriggerL");
                    break;
            }

            return f;
        }

        /// <summary>
        /// PC uses the rebindable "Left" binding. Every other platform uses the arrow key.
        /// </summary>
        public static KeyCode GetLeftKeyCode()
        {
            KeyCode k;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    k = keyMap["Left"];
                    break;
                default:
                    k = KeyCode.LeftArrow;
                    break;
            }

            return k;
        }

        public static KeyCode GetRightKeyCode()
        {
            KeyCode k;

            switch (workingPlatform)
            {              
                case WorkingPlatform.PC:
                    k = keyMap["Right"];
                    break;
                default:
                    k = KeyCode.RightArrow;
                    break;
            }

            return k;
        }

        public static KeyCode GetUpKeyCode()
        {
            KeyCode k;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    k = keyMap["Up"];
                    break;
                default:
                    k = KeyCode.UpArrow;
                    break;
            }

            return k;
        }

        public static KeyCode GetDownKeyCode()
        {
            KeyCode k;

            switch (workingPlatform)
            {
                case WorkingPlatform.PC:
                    k = keyMap["Down"];
                    break;
                default:
                    k = KeyCode.DownArrow;
                    break;
            }

            return k;
        }
        /// <summary>
        /// Each direction check also accepts the arrow key itself, so the arrows work on PC even
        /// when that direction is rebound to a letter.
        /// </summary>
        public static bool GetUpKeyUp()
        {
            if (GameInputActive())
            {
                return (Input.GetKeyUp(GetUpKeyCode())
                            || Input.GetKeyUp(KeyCode.UpArrow));    
            }
            
            return false;
        }

        public static bool GetLeftKeyUp()
        {
            if (GameInputActive())
            {
                return (Input.GetKeyUp(GetLeftKeyCode())
                            || Input.GetKeyUp(KeyCode.LeftArrow));
            }
            return false;
        }

        public static bool GetUpKey()
        {
            if (GameInputActive())
            {
                return (Input.GetKey(GetUpKeyCode())
                            || Input.GetKey(KeyCode.UpArrow));
            }
            return false;
        }

        public static bool GetLeftKey()
        {
            if (GameInputActive())
            {
                return (Input.GetKey(GetLeftKeyCode())
                            || Input.GetKey(KeyCode.LeftArrow));
            }
            return false;
        }

        public static bool GetRightKeyUp()
        {
            if (GameInputActive())
            {
                return (Input.GetKeyUp(GetRightKeyCode())
                            || Input.GetKeyUp(KeyCode.RightArrow));
            }
            return false;
        }

        public static bool GetDownKeyUp()
        {
            if (GameInputActive())
            {
                return (Input.GetKeyUp(GetDownKeyCode())
                            || Input.GetKeyUp(KeyCode.DownArrow));
            }
            return false;
        }

        public static bool GetRightKey()
        {
            if (GameInputActive())
            {
                return (Input.GetKey(GetRightKeyCode())
                            || Input.GetKey(KeyCode.RightArrow));
            }
            return false;
        }

        public static bool GetDownKey()
        {
            if (GameInputActive())
            {
                return (Input.GetKey(GetDownKeyCode())
                            || Input.GetKey(KeyCode.DownArrow));
            }
            return false;
        }

        /// <summary>
        /// On PC, the rebound Restart key, plus pad button 2 when the controller flag is set. On
        /// 360, button 2 only. On Fire TV, the "AndroidRestart" input button.
        /// </summary>
        public static bool GetRestartKeyUp()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyUp(keyMap["Restart"]);
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKeyUp(KeyCode.JoystickButton2);
                        }
                        break;
                    case WorkingPlatform.X360:
                        b = Input.GetKeyUp(KeyCode.JoystickButton2);
                        break;
                    case WorkingPlatform.FIRETV:
                        b = Input.GetButtonUp("AndroidRestart");
                        break;
                }
            }

            return b;
        }

        /// <summary>
        /// Release of Back. On PC, Escape always counts too. On Fire TV, the keyboard Back binding
        /// is also accepted next to the "AndroidCancel" button.
        /// </summary>
        public static bool GetBackKeyUp()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyUp(keyMap["Back"]) || Input.GetKeyUp(KeyCode.Escape);
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKeyUp(KeyCode.JoystickButton1);
                        }
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKeyUp(KeyCode.JoystickButton1);
                        break;

                    case WorkingPlatform.FIRETV:
                        b = Input.GetButtonUp("AndroidCancel");
                        b = b || Input.GetKeyUp(keyMap["Back"]);
                        break;
                }
            }

            return b;
        }

        /// <summary>
        /// The press-down twin of GetBackKeyUp. The cancel event and module activation use this
        /// one.
        /// </summary>
        public static bool GetBackKeyDown()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyDown(keyMap["Back"]) || Input.GetKeyDown(KeyCode.Escape);
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKeyDown(KeyCode.JoystickButton1);
                        }
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKeyDown(KeyCode.JoystickButton1);
                        break;

                    case WorkingPlatform.FIRETV:
                        b = Input.GetButtonDown("AndroidCancel");
                        b = b || Input.GetKeyDown(keyMap["Back"]);
                        break;
                }
            }

            return b;
        }
        /// <summary>
        /// Held, not edge-triggered. On Fire TV, jump counts when the "AndroidTrigger" axis is
        /// below -0.5 or the left trigger axis is above 0.5.
        /// </summary>
        public static bool GetJumpKey()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKey(keyMap["Jump"]) ;
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKey(KeyCode.JoystickButton9) || Input.GetKey(KeyCode.JoystickButton8);
                        break;

                    case WorkingPlatform.FIRETV:                       
                        b = Input.GetAxis( "AndroidTrigger") < -0.5f
                            || Input.GetAxis("AndroidTriggerL") > 0.5f;
                        break;
                }
            }
            return b;
        }


        /// <summary>
        /// True only on the frame fire starts. On Fire TV the right trigger is turned into a press
        /// by tracking triggerHeld: axis values 0.8, 0.9, 0.2, 0.7 on four calls give true, false,
        /// false, true. There is no 360 branch, so that platform returns false.
        /// </summary>
        public static bool GetTriggerKeyDown()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyDown(keyMap["Fire"]) ;
                        break;

                    case WorkingPlatform.FIRETV:

                        if(Input.GetAxis("AndroidTriggerR") > 0.5f )
                        {
                            if (!triggerHeld)
                            {
                                b = true;
                            }
                            // The state is updated on every Fire TV call, so calling this more
                            // than once in a frame would use up the press on the first call.
                            triggerHeld = true;
                        }
                        else
                        {
                            triggerHeld = false;
                        }
                        
                        b = b || Input.GetButtonDown("AndroidShoulderR");
                        b = b || Input.GetKeyDown(keyMap["Fire"]);
                        break;
                }
            }

            return b;
            
        }

        /// <summary>
        /// Only PC has a skip key (Tab). Tab is reserved in Rebind, so no action can take it.
        /// </summary>
        public static bool GetSkipAheadKey()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyDown(KeyCode.Tab) ;
                        break;

                    case WorkingPlatform.X360:
                        break;

                }
            }

            return b;
        }

        /// <summary>
        /// PC only, on BackQuote, which is also reserved in Rebind.
        /// </summary>
        public static bool GetSkipBackKey()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyDown(KeyCode.BackQuote);
                        break;

                    case WorkingPlatform.X360:
                        break;

                }
            }

            return b;
        }
        /// <summary>
        /// Snap has no keyboard key. On PC it fires only with the controller flag and pad button 4.
        /// </summary>
        public static bool GetSnapKeyDown()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:                        
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKeyDown(KeyCode.JoystickButton4);
                        }
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKeyDown(KeyCode.JoystickButton4);
                        break;

                    case WorkingPlatform.FIRETV:
                        b = Input.GetButtonDown("AndroidShoulderL");
                        break;
                }
            }

            return b;
        }

        public static bool GetSnapKey()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:                        
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKey(KeyCode.JoystickButton4);
                        }
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKey(KeyCode.JoystickButton4);
                        break;                   

                    case WorkingPlatform.FIRETV:
                        b = Input.GetButton("AndroidShoulderL");
                        break;
                }
            }

            return b;
        }

        /// <summary>
        /// Press-down of submit. On PC, the Fire binding and Return both count, so the fire key
        /// also activates UI buttons.
        /// </summary>
        public static bool GetSubmitKey()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyDown(keyMap["Fire"]) || Input.GetKeyDown(KeyCode.Return);
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKeyDown(KeyCode.JoystickButton0);
                        }
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKeyDown(KeyCode.JoystickButton0);
                        break;

                    case WorkingPlatform.FIRETV:
                        b = Input.GetButtonDown("AndroidSubmit");
                        break;
                }
            }

            return b;
        }

        /// <summary>
        /// Despite the name, the 360 and Fire TV branches test press-down, while the PC branch
        /// tests release.
        /// </summary>
        public static bool GetLookKeyUp()
        {
            bool b = false;

            if (GameInputActive())
            {
                switch (workingPlatform)
                {
                    case WorkingPlatform.PC:
                        b = Input.GetKeyUp(keyMap["Look"]) ;
                        if (x360ControllerOnPC)
                        {
                            b = b || Input.GetKeyUp(KeyCode.JoystickButton3);
                        }
                        break;

                    case WorkingPlatform.X360:
                        b = Input.GetKeyDown(KeyCode.JoystickButton3);
                        break;

                    case WorkingPlatform.FIRETV:
                        b = Input.GetButtonDown("AndroidLookAhead");
                        break;
                }
            }

            return b;
        }

        /// <summary>
        /// True only while an action is waiting for a key and the cooldown has passed below zero.
        /// Callers should check this before passing a key to Rebind.
        /// </summary>
        public static bool OpenToRebind()
        {
            return (rebinding != "" && cooldown < 0);
        }

        /// <summary>
        /// It returns true in every case, so every getter's GameInputActive guard passes and the
        /// early return in Process never happens.
        /// </summary>
        public static bool GameInputActive()
        {
            return true;
           
        }

        public static string Rebinding()
        {
            return rebinding;
        }

        /// <summary>
        /// Both entering and leaving rebind mode reset the cooldown to 0.4 s, so Process ignores
        /// input for that long after either change.
        /// </summary>
        public static void EnterRebindMode(string key)
        {
            cooldown = 0.4f;
            rebinding = key;
        }
        public static void ExitRebindMode()
        {        
            cooldown = 0.4f;
            rebinding = "";
        }

        public override void UpdateModule() {
        }

        /// <summary>
        /// The module reports itself as supported only when Unity detects a mouse.
        /// </summary>
        public override bool IsModuleSupported()
        {
            return Input.mousePresent;
        }

        /// <summary>
        /// After the base check passes, it asks to take over when submit or back is pressed this
        /// frame or either move axis is not approximately zero.
        /// </summary>
        public override bool ShouldActivateModule()
        {
            if (!base.ShouldActivateModule())
                return false;

            bool shouldActivate = GetSubmitKey();
            shouldActivate |= GetBackKeyDown();
            shouldActivate |= !Mathf.Approximately(GetAxisMoveX(), 0.0f);
            shouldActivate |= !Mathf.Approximately(GetAxisMoveY(), 0.0f);

            return shouldActivate;
        }

        /// <summary>
        /// Picks the current selection, else the last one, else the first one. Clearing the
        /// selection and then setting it again makes the object get a fresh select event even if it
        /// was already selected.
        /// </summary>
        public override void ActivateModule()
        {
            base.ActivateModule();

            var toSelect = eventSystem.currentSelectedGameObject;
            if (toSelect == null)
                toSelect = eventSystem.lastSelectedGameObject;
            if (toSelect == null)
                toSelect = eventSystem.firstSelectedGameObject;
           
            eventSystem.SetSelectedGameObject(null, GetBaseEventData());
            eventSystem.SetSelectedGameObject(toSelect, GetBaseEventData());
        }

        public override void DeactivateModule()
        {
            base.DeactivateModule();
            ClearSelection();
        }

        /// <summary>
        /// Returns early while the cooldown is positive, counting it down by frame time. It stops
        /// at the first value at or below zero, then handles input from the next frame on.
        /// </summary>
        public override void Process() {


            if (cooldown > 0)
            {
                cooldown-= Time.deltaTime;
                return;
            }

            

            if (!GameInputActive())
            {
                return;
            }

           
            // Events go in order: update first, then move only if update did not use the event,
            // then submit/cancel only if neither did. With sendNavigationEvents off, move and
            // submit are skipped but the update event still goes out.
            bool usedEvent = SendUpdateEventToSelectedObject();
            

            if (eventSystem.sendNavigationEvents)
            {
                if (!usedEvent)
                    usedEvent |= SendMoveEventToSelectedObject();                

                if (!usedEvent)
                    SendSubmitEventToSelectedObject();
 

            }

            ProcessMouseEvent();
        }

        /// <summary>
        /// Submit fires on the submit keys or a left mouse press. Cancel is checked separately, so
        /// both can fire on the same frame using the same event data.
        /// </summary>
        private bool SendSubmitEventToSelectedObject() {
            if (eventSystem.currentSelectedGameObject == null) {
                return false;
            }
            
            BaseEventData data = GetBaseEventData();
            if (GetSubmitKey() || Input.GetMouseButtonDown(0))
            {
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
                classAudio.PlayOneShot(menuItemSound);
            }

            if (GetBackKeyDown())
            {
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
            }

            return data.used;
        }

        /// <summary>
        /// A released direction key always lets a move through at once. Otherwise a move waits
        /// until the unscaled time passes m_NextAction.
        /// </summary>
        private bool AllowMoveEventProcessing(float time) {
            bool allow = GetUpKeyUp() || GetDownKeyUp();
            allow |= GetRightKeyUp() || GetLeftKeyUp();

            allow |= (time > m_NextAction);
            return allow;
        }

        /// <summary>
        /// Stick values are doubled before the dead-zone test. A key release then replaces the
        /// vector with a unit step, and later checks win: releasing Up and Left on the same frame
        /// gives (-1, 0).
        /// </summary>
        private Vector2 GetRawMoveVector() {
            Vector2 move = Vector2.zero;

            move.x = GetAxisMoveX() * 2f;
            move.y = GetAxisMoveY() * 2f;
            

            if (GetUpKeyUp()) {
                move.x = 0;
                move.y = 1;
            }
            if (GetDownKeyUp()) {
                move.x = 0;
                move.y = -1;
            }
            if (GetRightKeyUp()) {
                move.x = 1;
                move.y = 0;
            }
            if (GetLeftKeyUp()) {
                move.x = -1;
                move.y = 0;
            }

            return move;
        }

        private bool SendMoveEventToSelectedObject() {
            // Unscaled time is used so menu navigation still works when Time.timeScale is zero.
            float time = Time.unscaledTime;

            if (!AllowMoveEventProcessing(time))
                return false;

            Vector2 movement = GetRawMoveVector();

           
            // 0.6 is passed as the dead zone used to pick the move direction. Because the stick
            // was doubled, a raw 0.25 becomes 0.5 and falls under it.
            var axisEventData = GetAxisEventData(movement.x, movement.y, 0.6f);
            // The menu sound plays whenever the vertical component is not approximately zero, even
            // if the move is then used or ignored.
            if (!Mathf.Approximately(axisEventData.moveVector.y, 0f))
            {
                classAudio.PlayOneShot(menuItemSound);
            }
            if (!Mathf.Approximately(axisEventData.moveVector.x, 0f)
                || !Mathf.Approximately(axisEventData.moveVector.y, 0f))
            {
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
            }

             

            // The next allowed time is set after every allowed pass, even when no move was sent.
            // At 10 actions per second that is now + 0.1 s.
            m_NextAction = time + 1f / m_InputActionsPerSecond;
            return axisEventData.used;
        }

        

        private void ProcessMouseEvent()
        {            
        }

        /// <summary>
        /// It returns false whatever its arguments.
        /// </summary>
        private static bool UseMouse(bool pressed, bool released, PointerEventData pointerData) {
            return false;
        }

        /// <summary>
        /// Sends updateSelected to the selected object each frame. Its used flag decides whether
        /// move and submit run.
        /// </summary>
        private bool SendUpdateEventToSelectedObject() {
            if (eventSystem.currentSelectedGameObject == null)
                return false;

            var data = GetBaseEventData();
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.updateSelectedHandler);
            return data.used;
        }

        private void ProcessMousePress(MouseButtonEventData data) {
        }


    }
}
