/*
 * Runs the level-select screen, where a camera glides between the items of several MenuScript
 * rows: one row of worlds and one row of levels for each world. Start fills menusHashtable,
 * unlocks items from saved progress and opens the starting row. Every change of selection goes
 * through cursorMoveBy, which moves the highlight, recomputes selectionID and refreshes the
 * scorecards, button captions and leaderboard countdown. Update turns stick deflection into single
 * clicks, runs the leaderboard fetch, handles submit, back and options input, and eases the camera
 * and info panels toward cursorTarget. GameManagerScript.currentWorld names the active row and is
 * used directly as a key into menusHashtable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class MainMenuScript : MonoBehaviour {
	
	/// <summary>
	/// Position of the highlighted item; cursor and modeTextCursor chase it at different rates in
	/// Update.
	/// </summary>
	private Vector3 cursorTarget;
	/// <summary>
	/// Smoothed focus point; the camera sits at a fixed offset from it and looks at it.
	/// </summary>
	private Vector3 cursor = new Vector3 (0, 0, 0);
	/// <summary>
	/// Slower follower (0.7 of cameraSpeed) that positions ModeMonitor, so the level panel trails
	/// the camera.
	/// </summary>
	private Vector3 modeTextCursor = new Vector3(0,0,0);
	/// <summary>
	/// Look offset built up from mouse and right-stick input; it decays every frame, so the view
	/// springs back when input stops.
	/// </summary>
	private Vector3 mousePush = new Vector3 (0, 0, 0);
	/// <summary>
	/// Each unit of pull moves the camera 5 units further back along z in Update.
	/// </summary>
	private float cameraPull = 0;
	/// <summary>
	/// Easing rate: each frame, cursor closes deltaTime*cameraSpeed of its gap, e.g. 0.02 s * 5 =
	/// 10% of the remaining distance.
	/// </summary>
	public float cameraSpeed = 5;
	public Color[] menuColors;
	/// <summary>
	/// True while the world row is active; it chooses between world and level captions, scorecards
	/// and submit behaviour.
	/// </summary>
	private bool inWorldMenu = true;
	/// <summary>
	/// Seconds a cheat key has been held; it is set to -1 after an action fires, so a continued
	/// hold needs four more seconds.
	/// </summary>
	private float cheatCoding = 0;
	/// <summary>
	/// Name of the highlighted world (in the world row) or level (in a world's row); it drives
	/// captions, scorecard, leaderboard and what submit loads.
	/// </summary>
	private string selectionID;
	/// <summary>
	/// Leaderboard countdown: a fetch is requested when it drops through 2 and results are
	/// displayed when it drops through 0.
	/// </summary>
	private float lbTimer = 5;
	public Transform menuLB;
	public TextMesh leaderboardText;
	public TextMesh leaderboardData;
	public TextMesh leaderboardName;

	/// <summary>
	/// Keyed by "world" plus the five world names that GameManagerScript uses for currentWorld.
	/// </summary>
	public Dictionary<string, MenuScript> menusHashtable;
	
	// World menu
	public ParticleEmitter unlockedParticles;
	
	// Mode Menu
	public GameObject ModeMonitor;
	public TextMesh LevelText;
	public OptionsUIScript OptionsMenu;
	public ScorecardScript Scorecard;
	public ScorecardScript wcsScorecard;
	public ScreenUIScript ScreenUI;
	/// <summary>
	/// Shows the unlock hint, placed over the first locked world item.
	/// </summary>
	public TextMesh ProgressIndicator;


	//=Gamepad============
	public float joyClickTimer;
	/// <summary>
	/// These four flags are true for at most one frame per registered stick click.
	/// </summary>
	public bool joyClickLeft;
	public bool joyClickRight;
	public bool joyClickUp;
	public bool joyClickDown;
	/// <summary>
	/// True until the rank for the current selection has been shown; while true, the 'c' refresh
	/// key is ignored.
	/// </summary>
	private bool freshLB = true;
	//====================


	// Use this for initialization
	public virtual void Start () {
		
		Cursor.visible = false;

		menusHashtable = new Dictionary<string, MenuScript>();

		// Each row is found by scene object name; the key is the world name, so currentWorld can
		// index this table.
		menusHashtable.Add("world", 		GameObject.Find ("WorldMenu").GetComponent("MenuScript") as MenuScript);
		menusHashtable.Add("city", 			GameObject.Find ("World1").GetComponent("MenuScript") as MenuScript);
		menusHashtable.Add("village", 		GameObject.Find ("World2").GetComponent("MenuScript") as MenuScript);
		menusHashtable.Add("forest", 		GameObject.Find ("World3").GetComponent("MenuScript") as MenuScript);
		menusHashtable.Add("swamp", 		GameObject.Find ("World4").GetComponent("MenuScript") as MenuScript);
		menusHashtable.Add("mountains", 	GameObject.Find ("World5").GetComponent("MenuScript") as MenuScript);

		// Only the first world is shown until the checks below unlock more; setActiveLength clamps
		// any value to the row size.
		menusHashtable["world"].setActiveLength(1);
		
		GameManagerScript.checkWorldCompletion(); // Done before progression checks.
		GameManagerScript.checkAndAwardAchievements();
		
		// Developer mode shows every world; 100 is clamped to the row's item count.
		if (GameManagerScript.developermode) 		menusHashtable["world"].setActiveLength(100);
		else {
			ProgressIndicator.text = string.Empty;
			// While the city is incomplete (status 0), its row shows one level more than
			// completed, e.g. 3 completed levels give 4 items, with the next unplayed level
			// included.
			if (GameManagerScript.getWorldCompletionStatus("city") == 0) 
				menusHashtable["city"].setActiveLength(GameManagerScript.getWorldCompletionCount("city") + 1);
			
			// Past cityUnlocksAt completed levels the whole city row opens and worlds unlock in
			// order: item i appears only if world i-1 has progressed. Setting i to 100 ends the
			// loop at the first world that has not. Example: city and village progressed, forest
			// not: length becomes 2, then 3, and the hint sits over item 3.
			if (GameManagerScript.getWorldCompletionCount("city") > GameManagerScript.cityUnlocksAt) {
				menusHashtable["city"].setActiveLength(100);
				
				for (var i = 1; i < 5; i ++) {
					if (GameManagerScript.getWorldProgressed(GameManagerScript.getWorldFromWorldIndex(i - 1))) 	menusHashtable[	"world"].setActiveLength(i + 1);
					else {
						ProgressIndicator.text = GameManagerScript.getWorldUnlockString(GameManagerScript.getWorldFromWorldIndex(i - 1));
						ProgressIndicator.transform.position = menusHashtable["world"].getItemPosition(i);
						i = 100;
					}
				}
			}
		}
		
		GameManagerScript.gameMusic.panVolume(0.9f, 1);
		
		OptionsMenu.activate();
		OptionsMenu.gameObject.SetActive(false);
		
		// After a world is completed, or when toWorldMenu is set, the world row opens on that
		// world; the flag is cleared so this happens only once. Otherwise the player returns to
		// their current world's row at the last level played.
		if (GameManagerScript.celebrateWorld != string.Empty || GameManagerScript.toWorldMenu) {
			GameManagerScript.toWorldMenu = false;
			if (GameManagerScript.celebrateWorld != string.Empty)
				switchToMenu("world", GameManagerScript.getWorldIndexFromWorld(GameManagerScript.celebrateWorld));
			else
				switchToMenu("world", GameManagerScript.getWorldIndexFromWorld(GameManagerScript.currentWorld));
		}
		else
			switchToMenu(GameManagerScript.currentWorld, GameManagerScript.currentLevelName);
		
		// Without Steam the leaderboard widgets are hidden.
		if (!GameManagerScript.IsSteamEnabled()) {
			leaderboardText.gameObject.SetActive(false);
			menuLB.gameObject.SetActive(false);
		}
	
		GameManagerScript.storeStats(); // save all data at this point
		
		// cursorTarget was just set by switchToMenu to the celebrated world's item, so the
		// particle burst appears over it.
		if (GameManagerScript.celebrateWorld != string.Empty) {
			unlockedParticles.gameObject.transform.position = cursorTarget;
			unlockedParticles.Emit ();
			GameManagerScript.gameMusic.setVolume(0.1f);
			GameManagerScript.gameMusic.panVolume(0.9f, 4f);
			GameManagerScript.playEndJingle();
		}
		else
			GameManagerScript.playEnterMainMenuSound();
	}

	/// <summary>
	/// Records and saves the world only; the displayed row and cursor are left unchanged.
	/// </summary>
	public virtual void loadWorld(string world) {
		GameManagerScript.currentWorld = world;
		PlayerPrefs.SetString("currentWorld", GameManagerScript.currentWorld);
	}
	
	/// <summary>
	/// In the world row the highlight index maps to a world name; in any other row it maps to a
	/// level name within currentWorld.
	/// </summary>
	public virtual void updateSelectionID() {
		if (GameManagerScript.currentWorld == "world")
			selectionID = GameManagerScript.getWorldFromWorldIndex(menusHashtable["world"].getHighlight());
		else
			selectionID = GameManagerScript.getLevelNameAtIndex(GameManagerScript.currentWorld, menusHashtable[GameManagerScript.currentWorld].getHighlight());
	}
	
	/// <summary>
	/// Shared tail of the switchToMenu overloads, which set the highlight and cursorTarget first.
	/// It saves the row as currentWorld and refreshes the scorecard and stars. The final
	/// cursorMoveBy(0) then repeats the normal refresh without moving the highlight or playing a
	/// sound.
	/// </summary>
	public virtual void _switchToMenu (string w) {
		GameManagerScript.currentWorld = w;
		PlayerPrefs.SetString("currentWorld", GameManagerScript.currentWorld);
	
		if (w != "world") { // entering a different world
			inWorldMenu = false;
			Scorecard.loadForLevel(GameManagerScript.getLevelNameAtIndex(GameManagerScript.currentWorld, menusHashtable[GameManagerScript.currentWorld].getHighlight()));
			setLevelText();
			// Star slot j belongs to secrets[j-1]. A slot inside the array shows its dark outline,
			// plus the bright star if that secret is unlocked; slots past the array hide both. For
			// example, 2 secrets give outlines 1-2 and hidden slots 3-6. Objects named "starN" and
			// "starNDark" must exist for N = 1 to 6.
			for (var j = 1; j <= 6; j++) {
				if (menusHashtable[GameManagerScript.currentWorld].secrets.Length > j - 1) {
					GameObject.Find("star" + j + "Dark").transform.GetComponent<Renderer>().enabled = true;
					var secrID = menusHashtable[GameManagerScript.currentWorld].secrets[j-1];
					if (GameManagerScript.getSecretUnlocked(secrID) != 0)
	                	GameObject.Find("star" + j).transform.GetComponent<Renderer>().enabled = true;
					else
	                	GameObject.Find("star" + j).transform.GetComponent<Renderer>().enabled = false;
				}
				else { // delete all possible meshes
					GameObject.Find("star" + j + "Dark").transform.GetComponent<Renderer>().enabled = false;
					GameObject.Find("star" + j).transform.GetComponent<Renderer>().enabled = false;
				}
			}
		}
		else {
			// In the world row the world scorecard shows the completion status of the highlighted
			// world.
			wcsScorecard.loadForDataAndTime(GameManagerScript.getWorldCompletionStatus(GameManagerScript.getWorldFromWorldIndex(menusHashtable["world"].getHighlight())), 0, 0);
			inWorldMenu = true;
		}
		
		updateSelectionID();
		cursorMoveBy(0);
	}
		
	/// <summary>
	/// Keeps whatever highlight the row already has.
	/// </summary>
	public virtual void switchToMenu (string w) {
		cursorTarget = menusHashtable[w].getSelectedItemPosition();
		_switchToMenu(w);	
	}
	
	/// <summary>
	/// setHighlight ignores k outside the active range, leaving the previous highlight in place.
	/// </summary>
	public virtual void switchToMenu (string w, int k) {
		menusHashtable[w].setHighlight(k);
		cursorTarget = menusHashtable[w].getSelectedItemPosition();
		_switchToMenu(w);	
	}
	
	/// <summary>
	/// The level name is turned into an index; an index outside the active range is ignored, as
	/// above.
	/// </summary>
	public virtual void switchToMenu (string w, string l) {
		menusHashtable[w].setHighlight(GameManagerScript.getLevelIndexInWorld(w, l));
		cursorTarget = menusHashtable[w].getSelectedItemPosition();
		_switchToMenu(w);	
	}
	
	public virtual void setLevelText() {
		// Shows world and level numbers counted from 1, e.g. world index 2 and highlight 4 give
		// "3-5".
		LevelText.text = string.Empty + (GameManagerScript.getWorldIndexFromWorld(GameManagerScript.currentWorld) + 1) + "-" + (menusHashtable[GameManagerScript.currentWorld].getHighlight() + 1);
	}
	
	public virtual void cursorMoveBy(int dx) {
		// A sound plays only if MenuScript reports the move stayed in range and dx is nonzero, so
		// bumping an end is silent and dx = 0 just refreshes.
		if (menusHashtable[GameManagerScript.currentWorld].cursorMoveBy(dx) && dx != 0) GameManagerScript.playMenuItemSound();
		cursorTarget = menusHashtable[GameManagerScript.currentWorld].getSelectedItemPosition();
		updateSelectionID();
		if (inWorldMenu) {
			if (!OptionsMenu.gameObject.activeSelf)
				ScreenUI.SetTexts("Options", "Move", "Goto World");
			
			wcsScorecard.loadForDataAndTime(GameManagerScript.getWorldCompletionStatus(selectionID), 0, 0);
		}
		else {
			// Restarting at 4 gives about 2 seconds before the fetch and another 2 before the
			// results are displayed, so scrolling quickly through levels triggers no fetches.
			lbTimer = 4;
			freshLB = true;
			leaderboardText.text = "-";
			leaderboardData.text = "-";

			OptionsMenu.gameObject.SetActive(false);
			// Some special levels get their own submit caption; all others read "Play".
			switch(selectionID){
			case "balcony":
				ScreenUI.SetTexts("Back", "Move", "Goto Balcony");
				break;
			case "smallgallery":
				ScreenUI.SetTexts("Back", "Move", "Meet Wizard");
				break;
			case "courtyard":
				ScreenUI.SetTexts("Back", "Move", "Rescue Pilot");
				break;
			case "distract":
				ScreenUI.SetTexts("Back", "Move", "Goto Party");
				break;
			case "bringtherain":
				ScreenUI.SetTexts("Back", "Move", "Try");
				break;
			case "tolovelyplanet":
				ScreenUI.SetTexts("Back", "Move", "Depart");
				break;
			default:
				ScreenUI.SetTexts("Back", "Move", "Play");
				break;
			}
			
			
			setLevelText();
			Scorecard.loadForLevel(selectionID);
		}
	}
	
	
	
	// Update is called once per frame
	public virtual void Update () {
		//=Joystick=========================================
		joyClickUp = joyClickDown = joyClickLeft = joyClickRight = false;
		// Timer builds while either stick axis is past ±0.5 and resets when the stick is released.
		if (MyStandaloneInputModule.GetAxisMoveX() > 0.50f || MyStandaloneInputModule.GetAxisMoveX() < -0.50f ||
			MyStandaloneInputModule.GetAxisMoveY() > 0.50f || MyStandaloneInputModule.GetAxisMoveY() < -0.50f) {
			joyClickTimer += Time.deltaTime;
		}
		else joyClickTimer = 0;
		
		// On the first frame past the threshold the timer is above 0 and a click fires; the -0.2
		// reset then repeats clicks about every 0.2 s while held.
		if (joyClickTimer > 0.0f) {
			joyClickTimer = -0.2f; // delay so user doesn't accidentally register double inputs
		
			// Only one direction registers per click, checked in the order right, left, up, down.
			if (MyStandaloneInputModule.GetAxisMoveX() > 0.50f) joyClickRight = true;
			else if (MyStandaloneInputModule.GetAxisMoveX() < -0.50f) joyClickLeft = true;
			else if (MyStandaloneInputModule.GetAxisMoveY() > 0.50f) joyClickUp = true;
			else if (MyStandaloneInputModule.GetAxisMoveY() < -0.50f) joyClickDown = true;
		}
		
		
		// Developer cheat mode: type the right code
		if (!GameManagerScript.developermode && Input.GetKey(";")) { // currently type ; 3 seconds, it unlocks everything
			cheatCoding += Time.deltaTime;
			if (cheatCoding > 3) {
				GameManagerScript.developermode = true;
				menusHashtable["world"].setActiveLength(100);
				// 999 is clamped to the city row's size, opening all of its levels.
				menusHashtable["city"].setActiveLength(999);
				switchToMenu("world");
				ProgressIndicator.text = string.Empty;
				unlockedParticles.gameObject.transform.position = cursorTarget;
				unlockedParticles.Emit();
				GameManagerScript.playGongSound();
				cheatCoding = -1;
			}
		}
		else if (Input.GetKey("'")) { // erase 3 second hold to fresh x360 controller setups
			cheatCoding += Time.deltaTime;
            if (cheatCoding > 3) {
				MyStandaloneInputModule.x360ControllerOnPC = false;
                MyStandaloneInputModule.ResetCustomControls();
            	GameManagerScript.playMenuItemSound();
                cheatCoding = -1;
			}
		}
		else cheatCoding = 0;
		
		// Menu navigation works only while the options menu is closed.
		if (!OptionsMenu.gameObject.activeSelf) {
			if (MyStandaloneInputModule.GetLeftKeyUp() || joyClickLeft) {
				cursorMoveBy(-1);
			}
			if (MyStandaloneInputModule.GetRightKeyUp() || joyClickRight) {
				cursorMoveBy(1);
			}
			
			// Skip keys jump 5 items; MenuScript clamps the jump at either end.
			if (MyStandaloneInputModule.GetSkipBackKey()) cursorMoveBy(-1 * 5);
			else if (MyStandaloneInputModule.GetSkipAheadKey()) cursorMoveBy(5);
			
			if (!inWorldMenu) { // song leaderboard check
				// Two phases: above 2 it counts down to the fetch request, then from 2 to 0 it
				// waits before reading results. The rank is filled in only the first time for a
				// selection (freshLB); the data text is filled in every time.
				if (lbTimer > 2.0f) {
					lbTimer -= Time.deltaTime;
					if (lbTimer <= 2.0f) {
						leaderboardText.text = "Loading Rank...";
						leaderboardData.text = "Loading Leaderboard...";
						GameManagerScript.setMainMenuLB(selectionID, freshLB);
						leaderboardName.text = GameManagerScript.getLBName();
					}
				}
				else if (lbTimer > 0.0f) {
					lbTimer -= Time.deltaTime;
					if (lbTimer <= 0.0f) { // Let's always refresh when we look at a new song
						if (freshLB) {
							if (GameManagerScript.getLBRank() >= 0) leaderboardText.text			= "Rank" + "\n" + GameManagerScript.getLBRank();
							else 										leaderboardText.text			= "-";
							freshLB = false;
						}
						leaderboardData.text		= GameManagerScript.getLBText();
					}
				}
			}
			// After the rank is shown, 'c' requests the board again with freshLB false and sets
			// the timer to 1.9, so only the display phase runs.
			if (Input.GetKeyUp("c") && !freshLB) {
				lbTimer = 1.9f;
				GameManagerScript.setMainMenuLB(selectionID, false);
				leaderboardName.text = GameManagerScript.getLBName();
				leaderboardData.text = "-";
			}
			
			if (MyStandaloneInputModule.GetTriggerKeyDown() || MyStandaloneInputModule.GetSubmitKey()) {
				Screen.lockCursor = true;
				if (inWorldMenu) {
					// World item 0 can always be entered; item k needs world k-1 to have
					// progressed unless developer mode is on. selectionID is then a world name, so
					// the switch opens that world's row.
					if (menusHashtable["world"].getHighlight() == 0 || GameManagerScript.developermode)
						switchToMenu(selectionID); 
					else if (GameManagerScript.getWorldProgressed(GameManagerScript.getWorldFromWorldIndex(menusHashtable["world"].getHighlight()-1)))
						switchToMenu(selectionID);
				}
				else {
				// Transition level starts here
					switch (selectionID){
					// These levels load their world's intro scene; all others go through
					// GameManagerScript.loadLevel.
					case("jumping"): Application.LoadLevel("world1Intro"); break;
					case("jumpad"): Application.LoadLevel("world2Intro"); break;
					case("torpedointro"): Application.LoadLevel("world3Intro"); break;
					case("portals"): Application.LoadLevel("world4Intro"); break;
					case("hetro"): Application.LoadLevel("world5Intro"); break;
					default: GameManagerScript.loadLevel(selectionID); break;
					}
			
					GameManagerScript.playMenuItemSound();
				}
			}
			
			if (MyStandaloneInputModule.GetLookKeyUp() && inWorldMenu) OptionsMenuOn();
			// From the world row, back opens options; from a level row it returns to the world row
			// with the current world highlighted.
			if (MyStandaloneInputModule.GetBackKeyUp()) {
    			if (inWorldMenu) OptionsMenuOn();
    			else {
    				GameManagerScript.playMenuItemBackSound();
    				switchToMenu("world", GameManagerScript.getWorldIndexFromWorld(GameManagerScript.currentWorld));
    			}
			}
		}
		else {
			// Back closes options only when backButtonPressed returns true. cursorMoveBy(0) then
			// restores the scorecard before the bar is shown again.
			if (OptionsMenu.gameObject.activeSelf && MyStandaloneInputModule.GetBackKeyUp() && OptionsMenu.backButtonPressed()) {
				OptionsMenu.gameObject.SetActive(false);
				cursorMoveBy(0);
				ScreenUI.gameObject.SetActive(true);
				ScreenUI.SetTexts("Options", "Move", "Goto World");
				ScreenUI.doShow();
			}
		}	
			
		// Vertical look uses the getMousePotential factor, the same value MouseLook uses as
		// invert.
		mousePush.x += (Input.GetAxis("Mouse X") / 4);
		mousePush.y += GameManagerScript.getMousePotential()*Input.GetAxis("Mouse Y")/4;
		//=Joystick====================
		mousePush.x += (50 * Time.deltaTime * MyStandaloneInputModule.GetAxisLookX()) / 4;
		mousePush.y += GameManagerScript.getMousePotential()*(50*Time.deltaTime * MyStandaloneInputModule.GetAxisLookY())/4;
		
		
		// The decay is applied per frame, not per second.
		mousePush *= 0.98f;
		cursor += Time.deltaTime*cameraSpeed*(cursorTarget - cursor);
		modeTextCursor += Time.deltaTime*0.7f*cameraSpeed*(cursorTarget - modeTextCursor);
		
		
		// The world scorecard snaps just below the target, while the level panel follows the
		// slower modeTextCursor.
		if (inWorldMenu) wcsScorecard.transform.position = cursorTarget + new Vector3 (0, -1, -1);
		else ModeMonitor.transform.position = modeTextCursor + new Vector3 (7, 8, 30);

		// The camera keeps a fixed offset from cursor and aims at cursor shifted by mousePush.
		transform.position = cursor + new Vector3 (-5, 3, -10 - cameraPull*5);
		transform.LookAt(cursor + mousePush);
	}
	
	
	/// <summary>
	/// Hides the bottom bar while options are open; the close path in Update re-enables it and
	/// shows it again.
	/// </summary>
	public virtual void OptionsMenuOn() {
		OptionsMenu.gameObject.SetActive(true);
		OptionsMenu.activate();
		ScreenUI.gameObject.SetActive(false);
	}
	

}
