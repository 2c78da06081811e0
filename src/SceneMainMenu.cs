/*
 * Runs a controller-driven menu system on Unity's immediate-mode GUI. A pair of delegates holds
 * the draw method and the input method of the current screen. Update calls the input method each
 * frame, OnGUI calls the draw method, and ChangeMenu swaps both at once and clears the focused
 * control. Focus is tracked only by control-name strings: input handlers step focusedControl
 * through a screen's name array, and draw methods name each button with SetNextControlName and
 * then reapply focus with GUI.FocusControl. Option edits go straight into GameSettings static
 * fields, while purchase state and products come from OuyaGameObject.Singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using static OuyaSDK;

/// <summary>
/// Needs a PlayerMove on the same GameObject: Awake reads it with GetComponent and at once asks it
/// for game statistics, so without one Awake throws on the null reference.
/// </summary>
public class SceneMainMenu : MonoBehaviour {
	/// <summary>
	/// Played on every focus move (D-pad or stick up/down), while audioMenuValueClip is played on
	/// selections and value changes.
	/// </summary>
	public AudioClip audioMenuClip;
	public AudioClip audioMenuValueClip;
	public Color normalTitleFontColor = Color.white;
	public Color normalSubTitleFontColor = Color.white;
	public Color normalMenuBuyFontColor = Color.white;
	public Color hoverMenuBuyFontColor = Color.white;
	public Color activeMenuBuyFontColor = Color.white;
	public Color focusedMenuBuyFontColor = Color.white;
	public Color normalMenuFontColor = Color.white;
	public Color hoverMenuFontColor = Color.white;
	public Color activeMenuFontColor = Color.white;
	public Color focusedMenuFontColor = Color.white;
	/// <summary>
	/// Each skin has a _720p twin below; every draw call picks between the pair with screen720p, so
	/// a new skin must be added in both sets.
	/// </summary>
	public GUISkin titleSkin;
	public GUISkin title2Skin;
	public GUISkin subTitleSkin;
	public GUISkin menuSkin;
	public GUISkin menuBUYSkin;
	public GUISkin buySkin;
	public GUISkin buySummarySkin;
	public GUISkin menuSettingsSkin;
	public GUISkin creditsNameSkin;
	public GUISkin creditsSkin;
	public GUISkin creditsCRSkin;
	public GUISkin howToPlaySkin;
	public GUISkin howToPlaySummarySkin;
	public GUISkin OUYATextureSkin;
	public GUISkin OUYALabelSkin;
	/// <summary>
	/// Set once in Awake to menuItemWidth + inputControlWidth: 800 + 200 = 1000 normally, 600 + 200
	/// = 800 on a 720p display; it is used to centre the title and footer areas.
	/// </summary>
	private float menuWidth;
	private StatisticsGame gs;
	private PlayerMove playerMoveScript;
	/// <summary>
	/// Set by ChangeMenu; Update and OnGUI call them without a null check, so Start must assign
	/// them before the first frame's Update.
	/// </summary>
	private GenericMethod currentGUIMethod;
	private GenericMethod currentUpdateMethod;
	/// <summary>
	/// Name of the control that input handlers treat as selected; null right after ChangeMenu until
	/// the current update method fills in a default.
	/// </summary>
	private string focusedControl;
	/// <summary>
	/// Last rounded stick values, shared across all screens so that a held stick counts as one step
	/// rather than one per frame.
	/// </summary>
	private float lastAxisY;
	private float lastAxisX;
	/// <summary>
	/// True when the display height is below 1000 pixels; it chooses the smaller layout values in
	/// Awake and the _720p skins everywhere.
	/// </summary>
	private bool screen720p;
	
	// default sizing - reduced for 720p in Awake
	private float menuGroupHeight = 600;
	private float menuItemWidth = 800;
	
	private float inputControlWidth = 200;
	private float menuTitleYposition = 100;
	private float menuTitleAreaHeight = 160;
	private float menuSubTitleHeight = 40;
	private float menuGroupYposition = 330;
	/// <summary>
	/// Range of the random per-frame jitter applied to the menu groups; the title uses its own
	/// wider range of 2.5.
	/// </summary>
	private float maxShakeOfs = 1; // +/- pixels
	
	// 720p skins - fonts will either stretch too wide or downsize when skin style is active
	public GUISkin titleSkin_720p;
	public GUISkin title2Skin_720p;
	public GUISkin subTitleSkin_720p;
	public GUISkin menuSkin_720p;
	public GUISkin menuBUYSkin_720p;
	public GUISkin buySkin_720p;
	public GUISkin buySummarySkin_720p;
	public GUISkin menuSettingsSkin_720p;
	public GUISkin creditsNameSkin_720p;
	public GUISkin creditsSkin_720p;
	public GUISkin creditsCRSkin_720p;
	public GUISkin howToPlaySkin_720p;
	public GUISkin howToPlaySummarySkin_720p;
	public GUISkin OUYATextureSkin_720p;
	public GUISkin OUYALabelSkin_720p;
	
	// Main Menu
	private string lastFocusedControlMainMenu; // for default on load
	/// <summary>
	/// Refreshed on every MainMenu draw and read by MainMenuUpdate to hide and skip the unlock
	/// entry.
	/// </summary>
	bool haveFullGame;
	/// <summary>
	/// Each value is an index into both mainMenuLabels and mainMenuControlNames, so the enum and
	/// both arrays must stay in the same order.
	/// </summary>
	enum mainMenuENUM { 
		unlockFullGame = 0,
		newGame = 1, 
		resumeGame = 2,
		options = 3,
		howToPlay = 4,
		credits = 5};
	private string[] mainMenuLabels = { 
		"Unlock FULL Game",
		"New Game", 
		"Resume Game", 
		"Options", 
		"How to Play",
		"Credits"};
	private string[] mainMenuControlNames = { 
		"unlockFullGame",
		"newGame",
		"resumeGame",  
		"options", 
		"howToPlay", 
		"credits"};
	
	// Options ENUM   !!! This order sets the menu!!!
	private string lastFocusedControlOptions; // for default on load
	/// <summary>
	/// Same indexing rule as the main menu; the order of optionsMenuControlNames is also the
	/// up/down navigation order used by GetControlName.
	/// </summary>
	enum optionsMenuENUM {
		voiceVolume = 0,
		soundVolume = 1,
		showHints = 2,
		invertLeftYAxis = 3,
		invertRightYAxis = 4,
		rightXAxisSensitivity = 5,
		rightYAxisSensitivity = 6};
	private string[] optionsMenuLabels = {
		"Voice Volume",
		"Heartbeat Volume",
		"Show Hints",
		"Invert Left Y Axis",
		"Invert Right Y Axis",
		"X Axis Sensitivty",
		"Y Axis Sensitivty"};
	// Update names to the above labels.  Names are used in IDs, Labels show on screen
	private string[] optionsMenuControlNames = { 
		"voiceVolume", 
		"soundVolume", 
		"showHints", 
		"invertLeftYAxis", 
		"invertRightYAxis", 
		"rightXAxisSensitivity", 
		"rightYAxisSensitivity" };
	
	// Buy Menu
	private string[] buyMenuLabels;
	/// <summary>
	/// Parallel to buyMenuLabels and buyMenuControlNames; all three are built together in BUYMenu
	/// with one slot more than there are products.
	/// </summary>
	private string[] buyMenuDescriptions;
	private string[] buyMenuControlNames;
	private string lastFocusedControlBUYMenu; // for default on load
	
	// Textures from DPAD (dual joy pad under SELECT with up/down & left/right arrows
	public Texture2D texture_OUYA;
	public Texture2D texture_Button_O;
	public Texture2D texture_Button_U;
	public Texture2D texture_Button_Y;
	public Texture2D texture_Button_A;
	public Texture2D texture_DPAD;
	public Texture2D texture_Left_JS;
	public Texture2D texture_Right_JS;
	public Texture2D texture_Button_R1;
	public Texture2D texture_Button_L1;
	public Texture2D texture_Button_L2;
	
	// Api products for this game
	List<Product> products;
	
	// KEYS - common FOR this menu
	float maxSliderIncrement = 10.0f;
	public Texture2D hoverTexture;
	public Texture2D activeTexture;
	public Texture2D focusedTexture;
	/// <summary>
	/// Selects which neighbour GetControlName returns.
	/// </summary>
	enum ARRAY_POSITION {First, Previous, Next, Last};
	
	// DELEGATE METHOD
	delegate void GenericMethod();
	
	// START
	void Start () {
		// Start runs after OnEnable, so this ChangeMenu clears the focus OnEnable set, but
		// lastFocusedControlMainMenu survives and MainMenuUpdate restores it once the player
		// leaves this screen.
		ChangeMenu(HowToPlayMenu, HowToPlayMenuUpdate); // start on this screen	because the player must hit an action button anyway - SceneBioBot will control displaying the main mennu if not first game
	}
	
	
	// AWAKE - reduce as necessary for performance
	void Awake() {
		
		// Screen.currentResolution is the display mode, not the window size; a 1280x720 display
		// gives true, a 1920x1080 display false.
		screen720p = Screen.currentResolution.height < 1000;
		if (screen720p) {
			menuGroupHeight = 450;
			menuItemWidth = 600;
			menuTitleAreaHeight = 100;
			menuSubTitleHeight = 32;
			menuGroupYposition = 240;
		}
		
		// Awake runs before OnEnable, which depends on playerMoveScript being set here.
		playerMoveScript = this.GetComponent(typeof(PlayerMove)) as PlayerMove;
		gs = playerMoveScript.GetGameStatistics();
		// Computed after the 720p adjustment so the reduced menuItemWidth is included.
		menuWidth = menuItemWidth + inputControlWidth;
	}
	
	
	// METHODS
	// GetControlName
	private string GetControlName(string[] controlNames, ARRAY_POSITION ap) {
		// Starts from the current focus. First and Last ignore it; Previous and Next search for it
		// and step one place, stopping at the ends rather than wrapping. With names [a, b, c],
		// Next from b gives c and Next from c stays c. If focusedControl is null or not in the
		// array, the loop finds no match and the current value comes back unchanged.
		string ret = focusedControl;
		switch (ap) {
			case ARRAY_POSITION.First: {
				ret = controlNames[0];
				break;
			}
			case ARRAY_POSITION.Previous: {
				// cycle through foreach label to set
				for (int i = 0; i < controlNames.Length; i++) {
					if (i != 0 && ret == controlNames[i]) {
						ret = controlNames[i-1];
						break;
					}
				}
				break;
			}
			case ARRAY_POSITION.Next: {
				// cycle through foreach label to set
				for (int i = 0; i < controlNames.Length; i++) {
					if (i != controlNames.Length -1 && ret == controlNames[i]) {
						ret = controlNames[i+1];
						break;
					}
				}
				break;
			}
			case ARRAY_POSITION.Last: {
				ret = controlNames[controlNames.Length-1];
				break;
			}
		}
		return ret;
	}
	
	//PlayAClip
	void PlayAClip(AudioClip ac) {
		
		// Looks up the object named "MainAudio" on every call. Assigning a new clip and calling
		// Play cuts off any clip still sounding, so rapid presses do not overlap.
		AudioSource audioMenu = GameObject.Find("MainAudio").GetComponent<AudioSource>();
		audioMenu.audio.volume = .2f;
		audioMenu.audio.loop = false;
		audioMenu.audio.clip = ac;
		audioMenu.audio.Play();
	}
	
	
	// AddTitleGroup
	void AddTitleGroup(string subTitle) {
		// Draws the two-part title row, jittered by up to ±2.5 pixels each frame, and places the
		// subtitle row directly below it without jitter. Example: Screen.width 1920 and menuWidth
		// 1000 give x = 960 - 500 = 460 before the shake.
		GUI.skin = screen720p ? titleSkin_720p : titleSkin;
		float maxOfs = 2.5f; // Shake
		float shakeWidthOfs = Random.Range(-maxOfs, maxOfs);
		float shakeWidthHeight = Random.Range(-maxOfs, maxOfs);
		GUILayout.BeginArea(new Rect(Screen.width * 0.5f - menuWidth * 0.5f + shakeWidthOfs, menuTitleYposition + shakeWidthHeight, menuWidth , menuTitleAreaHeight));
		GUILayout.BeginHorizontal();
			GUILayout.Label ("BioBot");
			// The skin is switched between the two labels so each half of the title uses its own
			// style within one row.
			GUI.skin = screen720p ? title2Skin_720p : title2Skin;
			GUILayout.Label ("Blood Rules");
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(Screen.width * 0.5f - menuWidth * 0.5f, menuTitleYposition + menuTitleAreaHeight, menuWidth , menuSubTitleHeight));
		GUILayout.BeginHorizontal();
		GUI.skin = screen720p ? subTitleSkin_720p : subTitleSkin;
		GUILayout.Label (subTitle);
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	
	//	AddOUYAGroup
	void AddOUYAGroup(int num = 1, bool includeQuit = false) {
		// Draws the footer of button hints. Its y position is menuGroupHeight + buttonSpace, which
		// is 600 + 300 = 900 normally or 450 + 185 = 635 on 720p. num and includeQuit pick the
		// hints: (1, true) from MainMenu shows SELECT and QUIT; (2) from the buy screen shows
		// SELECT and MAIN MENU; (3) from Options adds MOVE/CHANGE; (1) alone shows only MAIN MENU.
		float buttonSpace = screen720p ? 185 : 300; // Different because changes from menu to menu for two buttons or three
		GUILayout.BeginArea(new Rect(Screen.width * 0.5f - menuWidth * 0.5f, menuGroupHeight + buttonSpace, menuWidth , 40));
		GUILayout.BeginHorizontal();
			GUILayout.BeginHorizontal();
			GUI.skin = screen720p ? OUYALabelSkin_720p : OUYALabelSkin;
			// A blank label as the first item in the row, drawn in every case.
			GUILayout.Label(" ");
			GUILayout.EndHorizontal();
			if (num > 1 || includeQuit) { // < 2 is always on menu, ao don't show this option - hmmm - maybe when playing game again but not left the main menu
		GUILayout.BeginHorizontal();	
			GUI.skin = screen720p ? OUYATextureSkin_720p : OUYATextureSkin;	
			GUILayout.Label(texture_Button_O);
			GUI.skin = screen720p ? OUYALabelSkin_720p : OUYALabelSkin;
			GUILayout.Label("SELECT");
			GUILayout.EndHorizontal();
			}
			if (num > 2) {
		GUILayout.BeginHorizontal();
			GUI.skin = screen720p ? OUYATextureSkin_720p : OUYATextureSkin;
			GUILayout.Label(texture_Left_JS);
			GUILayout.Label(texture_DPAD);
			GUI.skin = screen720p ? OUYALabelSkin_720p : OUYALabelSkin;
			GUILayout.Label("MOVE/CHANGE")	;
		GUILayout.EndHorizontal();
			}
			if (num >= 1 && !includeQuit) {
		GUILayout.BeginHorizontal();	
			GUI.skin = screen720p ? OUYATextureSkin_720p : OUYATextureSkin;
			GUILayout.Label(texture_Button_A);
			GUI.skin = screen720p ? OUYALabelSkin_720p : OUYALabelSkin;
			GUILayout.Label("MAIN MENU");
			GUILayout.EndHorizontal();
			}
			if (includeQuit) {
		GUILayout.BeginHorizontal();	
			GUI.skin = screen720p ? OUYATextureSkin_720p : OUYATextureSkin;
			GUILayout.Label(texture_Button_Y);
			GUI.skin = screen720p ? OUYALabelSkin_720p : OUYALabelSkin;
			GUILayout.Label("QUIT");
			GUILayout.EndHorizontal();
			}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	
	// HowToPLAY
	void HowToPlayMenuUpdate() {
		// Either A or O leaves this screen, so the first screen shown at start accepts whichever
		// button the player presses.
		if (Input.GetKeyDown(PlayerInput.BUTTON_A) || Input.GetKeyDown(PlayerInput.BUTTON_O)) {
			ChangeMenu(MainMenu, MainMenuUpdate);
		}
	}
	void HowToPlayMenu() {
		AddTitleGroup("How to Play");
		
		// Icon size and the vertical step between icon rows: 24 pixels on 720p, 36 otherwise.
		float ySpot =  screen720p ? 24 : 36;
		float groupWidth = screen720p ? 600 : 800;
		// The summary paragraph starts 20 pixels above the usual menu group position.
		float groupYposition = menuGroupYposition - 20;
		float groupLocalSpot = 0; // ZERO and does standard increments
		
		// Explanation Only
		GUILayout.BeginArea (new Rect (Screen.width * 0.5f - groupWidth * 0.5f, groupYposition, groupWidth, 200));
		GUI.skin = screen720p ? howToPlaySummarySkin_720p : howToPlaySummarySkin; // 12 : 16
		GUILayout.Label ("Survive by protecting the Red Blood Cells...harmful enemies will destroy them on contact. Use the laser and capture-electrocute to destroy enemies. The laser will auto-target on the closest enemy in range." +
			"Use capture-store for bonuses. To capture: L1 to extend grippers, then move close to an enemy or bonus. ");
		GUILayout.EndArea ();
		
		// Moves the control list below the summary box, which is given a height of 200.
		groupYposition += screen720p ? 160 : 190; // there is a height of about 150 for the summary text box
		
		// create group
		float groupWidth2 = 400;
		GUILayout.BeginArea (new Rect (Screen.width * 0.5f - groupWidth2 * 0.5f, groupYposition, groupWidth2, menuGroupHeight));
		
		GUI.skin = screen720p ? howToPlaySkin_720p : howToPlaySkin;
		// Icons use GUI.DrawTexture with explicit rectangles in area-local coordinates, while the
		// captions are placed by GUILayout. groupLocalSpot steps by ySpot after each icon, so
		// icons and captions line up only while each label in howToPlaySkin is about ySpot tall.
		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Button_A); groupLocalSpot+= ySpot;
		GUILayout.Label("MAIN MENU");
		
		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_OUYA); groupLocalSpot+= ySpot;
		GUILayout.Label("MAIN MENU During Game Play");

		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Button_O); groupLocalSpot+= ySpot;
		GUILayout.Label("SELECT");
		
		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Button_U); groupLocalSpot+= ySpot;
		GUILayout.Label("Replay Last Voice Prompt");

		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_DPAD); groupLocalSpot+= ySpot;
		GUILayout.Label("Navigate Menus");

		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Left_JS); groupLocalSpot+= ySpot;
		GUILayout.Label("Move Player and Navigate Menus");

		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Right_JS); groupLocalSpot+= ySpot;
		GUILayout.Label("Rotate Player");

		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Button_R1); groupLocalSpot+= ySpot;
		GUILayout.Label("Fire Laser");

		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Button_L1); groupLocalSpot+= ySpot;
		GUILayout.Label("Extend/Retract Grippers");

		// The last icon does not advance groupLocalSpot because nothing follows it.
		GUI.DrawTexture(new Rect(0, groupLocalSpot, ySpot, ySpot), texture_Button_L2);
		GUILayout.Label("Electrocute/Store Captured");
		
		GUILayout.EndArea ();
		
		AddOUYAGroup(1);
	}
	
	
	// CreditsMenu
	void CreditsMenuUpdate() {
		// Only A returns; O does nothing on this screen, which matches the footer drawn by
		// AddOUYAGroup(1).
		if (Input.GetKeyDown(PlayerInput.BUTTON_A)) {
			ChangeMenu(MainMenu, MainMenuUpdate); // for default on the Main
		}
	}
	void CreditsMenu() {
		AddTitleGroup("Credits");
		// Credits start 20 pixels below the standard menu group position.
		float groupYposition = menuGroupYposition + 20;
		
		float maxOfs = maxShakeOfs; // Shake
		float shakeWidthOfs = Random.Range(-maxOfs, maxOfs);
		float shakeWidthHeight = Random.Range(-maxOfs, maxOfs);
		
		GUILayout.BeginArea (new Rect (Screen.width * 0.5f - menuItemWidth * 0.5f + shakeWidthOfs, groupYposition + shakeWidthHeight, menuItemWidth, menuGroupHeight));
		GUI.skin = screen720p ? creditsNameSkin_720p : creditsNameSkin;
		GUILayout.Label ("Sam Rivera");
		GUI.skin = screen720p ? creditsSkin_720p : creditsSkin;
		GUILayout.Label ("Concept, Design, Programming, Web");
		GUILayout.Space(screen720p ? 15 : 25);
		
		GUI.skin = screen720p ? creditsNameSkin_720p : creditsNameSkin;
		GUILayout.Label ("Jordan Rivera");
		GUI.skin = screen720p ? creditsSkin_720p : creditsSkin;
		GUILayout.Label ("Original Graphic Design, Sound Effects");
		GUILayout.Space(screen720p ? 15 : 25);

		GUI.skin = screen720p ? creditsNameSkin_720p : creditsNameSkin;
		GUILayout.Label ("Special Thanks");
		GUI.skin = screen720p ? creditsSkin_720p : creditsSkin;
		GUILayout.Label ("OUYA - So Many Things");
		GUILayout.Label ("Unity Forum - Coding Insights");
		GUILayout.Label ("Fontriver.com - Fonts");
		GUILayout.Space(screen720p ? 15 : 25);
		
		GUI.skin = screen720p ? creditsCRSkin_720p : creditsCRSkin;
		// Any stored purchase receipt is appended to the contact line; an empty string leaves the
		// line as it is.
		string uprNote = Information.getGameData("UserPurchaseReceipt");
		string str = "Visit www.gamestudio.example/biobot to Contact Us";
		if (uprNote.Length > 0) {
			str = str + "   PURCHASE CODE: " + uprNote;
		}
		GUILayout.Label(str);
		GUILayout.Label ("Copyright (c) 2014 Example Game Studio Co.  All Rights Reserved.");
		GUILayout.EndArea ();
		
		AddOUYAGroup(1);
	}
	
	
	// MainMENU =============== update ============
	void MainMenuUpdate() {
		// Rounding the raw axis turns it into -1, 0 or 1, so only a push past half deflection
		// counts as a step.
		float axisY = Mathf.Round(Input.GetAxisRaw(PlayerInput.LSTICK_Y));
		// The else-if chain handles at most one action per frame in this priority: O, D-pad down,
		// D-pad up, a change in the stick, default focus, then Y. Quit is therefore checked only
		// when a control is already focused and nothing else happened in that frame.
		if (Input.GetKeyDown(PlayerInput.BUTTON_O)) {
			PlayAClip(audioMenuValueClip);
			// Screens that lead elsewhere store the current focus so that it comes back on return;
			// new and resume games hand control to PlayerMove and keep this screen set.
			if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.unlockFullGame]) {
				lastFocusedControlMainMenu = focusedControl;
				ChangeMenu(BUYMenu, BUYMenuUpdate);
			}
			else if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.newGame]) {
				playerMoveScript.StartNewGame(); // scene will control the transition and main menu draw
			}
			else if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.resumeGame]) {
				playerMoveScript.ResumePreviousGame(); // scene will control the transition and main menu draw
			}
			else if  (focusedControl == mainMenuControlNames[(int)mainMenuENUM.howToPlay]) {
				lastFocusedControlMainMenu = focusedControl;
				ChangeMenu(HowToPlayMenu, HowToPlayMenuUpdate);
			}
			else if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.options]) {
				lastFocusedControlMainMenu = focusedControl;
				ChangeMenu(OptionsMenu, OptionsMenuUpdate);
			}
			else if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.credits]) {
				lastFocusedControlMainMenu = focusedControl;
				ChangeMenu(CreditsMenu, CreditsMenuUpdate);
			}
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_DOWN)) {
			PlayAClip(audioMenuClip);
			focusedControl = GetControlName(mainMenuControlNames, ARRAY_POSITION.Next);
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_UP)) {
			PlayAClip(audioMenuClip);
			focusedControl = GetControlName(mainMenuControlNames, ARRAY_POSITION.Previous);
			// The unlock entry sits at index 0 and is not drawn once the full game is owned, so
			// moving up onto it is turned back to newGame. Moving down cannot reach it because
			// Next only moves forward.
			if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.unlockFullGame] && haveFullGame) {
				focusedControl = mainMenuControlNames[(int)mainMenuENUM.newGame];
			}
		}
		else if (lastAxisY != axisY) {
			if (axisY == 1) {
				PlayAClip(audioMenuClip);
				focusedControl = GetControlName(mainMenuControlNames, ARRAY_POSITION.Next);
			}
			else if (axisY == -1) {
				PlayAClip(audioMenuClip);
				focusedControl = GetControlName(mainMenuControlNames, ARRAY_POSITION.Previous);
				if (focusedControl == mainMenuControlNames[(int)mainMenuENUM.unlockFullGame] && haveFullGame) {
					focusedControl = mainMenuControlNames[(int)mainMenuENUM.newGame];
				}
			}
			lastAxisY = axisY;
		}
		else if (string.IsNullOrEmpty(focusedControl)) {
			if (string.IsNullOrEmpty(lastFocusedControlMainMenu)) {
				if (haveFullGame) {
					focusedControl = mainMenuControlNames[(int)mainMenuENUM.newGame];
				}
				else {
					focusedControl = mainMenuControlNames[(int)mainMenuENUM.unlockFullGame];
				}
			} else {
				focusedControl = lastFocusedControlMainMenu;
			}
		}
		else if (Input.GetKeyDown(PlayerInput.BUTTON_Y)) {
			Application.Quit();
		}
	}
	// MainMENU =============== gui ============
	void MainMenu() {
		
		// Asked on every OnGUI call, which can be several times per frame, so a completed purchase
		// shows without a screen change.
		haveFullGame = OuyaGameObject.Singleton.FullGamePurchased();

		// A stored high score replaces the subtitle; otherwise the subtitle shows either "Main
		// Menu" or the free-level count from PlayerMove.
		if (gs.gameHighScore > 0) {
			AddTitleGroup("High Score:  " + gs.gameHighScore);			
		}
		else {
			if (haveFullGame) {
				AddTitleGroup("Main Menu");
			}
			else {
				AddTitleGroup("Play " + playerMoveScript.DemoLevels() + " FREE Levels");
			}
		}
		
		float maxOfs = maxShakeOfs; // Shake
		float shakeWidthOfs = Random.Range(-maxOfs, maxOfs);
		float shakeWidthHeight = Random.Range(-maxOfs, maxOfs);
		
		GUILayout.BeginArea (new Rect (Screen.width * 0.5f - menuItemWidth * 0.5f + shakeWidthOfs, menuGroupYposition + shakeWidthHeight, menuItemWidth, menuGroupHeight));
		
		string str;
		// BUY Game / Upgrade game
		GUI.skin = screen720p ? menuBUYSkin_720p : menuBUYSkin;
		// The unlock button is drawn only when the full game is not owned, which is why
		// MainMenuUpdate skips its name in that case.
		if (!haveFullGame) {
			
			GUI.SetNextControlName(mainMenuControlNames[(int)mainMenuENUM.unlockFullGame]);
			str = mainMenuLabels[(int)mainMenuENUM.unlockFullGame];
			
			// Display the price of the FIRST product!
			List<Product> pl = OuyaGameObject.Singleton.ProductList();
			// Only the first product's price is shown. A null or empty list gives 0, and then no
			// suffix is added; a localPrice of 0.99 gives "Unlock FULL Game (0.99)".
			float price = (pl == null || pl.Count == 0) ? 0f : (float)pl[0].localPrice;
			if (price > 0) {
				str += " (" + price.ToString("0.00") + ")";
			}
			
			// The return values of the Button calls are not read; activation comes only from
			// MainMenuUpdate comparing focusedControl with BUTTON_O.
			GUILayout.Button(str);
		}
		
		// New Game
		GUI.skin = screen720p ? menuSkin_720p : menuSkin;
		GUI.SetNextControlName(mainMenuControlNames[(int)mainMenuENUM.newGame]);
		GUILayout.Button(mainMenuLabels[(int)mainMenuENUM.newGame]);
		
		// Resume Last Played Game
		str = mainMenuLabels[(int)mainMenuENUM.resumeGame];
		// The level is shown only for a game still in progress past level 1.
		if (!gs.gameOver && gs.gameLevel > 1) {
			str += " (Level " + gs.gameLevel + ")";
		}
		GUI.SetNextControlName(mainMenuControlNames[(int)mainMenuENUM.resumeGame]);
		GUILayout.Button(str);
		
		// Show Options Menu
		GUI.SetNextControlName(mainMenuControlNames[(int)mainMenuENUM.options]);
		GUILayout.Button(mainMenuLabels[(int)mainMenuENUM.options]);
		
		// Show How to Play
		GUI.SetNextControlName(mainMenuControlNames[(int)mainMenuENUM.howToPlay]);
		GUILayout.Button(mainMenuLabels[(int)mainMenuENUM.howToPlay]);
		
		GUI.SetNextControlName(mainMenuControlNames[(int)mainMenuENUM.credits]);
		GUILayout.Button(mainMenuLabels[(int)mainMenuENUM.credits]);
		
		GUILayout.EndArea();
		
		// Update Selected
		if (!string.IsNullOrEmpty(focusedControl)) {
			GUI.FocusControl(focusedControl);
		}
		// Passing includeQuit shows the Y hint that matches the quit check in MainMenuUpdate.
		AddOUYAGroup(1, true);
	}
	
	
	// OptionsMENU =============== update ============
	void OptionsMenuUpdate() {
		// Step size for each slider change and also the lowest value allowed for sensitivities.
		// Example: voice volume 0.1 - 0.25 becomes -0.15 and is clamped to 0; sensitivity 0.25 -
		// 0.25 becomes 0 and is raised back to 0.25; volume 9.9 + 0.25 becomes 10.15 and is
		// clamped to 10.
		float minToggle = .25f;
		float axisY = Mathf.Round(Input.GetAxisRaw(PlayerInput.LSTICK_Y));
		float axisX = Mathf.Round(Input.GetAxisRaw(PlayerInput.LSTICK_X));
		// O flips only the three on/off settings; on a slider row it plays the sound and changes
		// nothing.
		if (Input.GetKeyDown(PlayerInput.BUTTON_O)) {
			PlayAClip(audioMenuValueClip);
			if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.showHints]) {
				GameSettings.showHints = !GameSettings.showHints;
			} else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertLeftYAxis]) {
				GameSettings.invertLeftYAxis = !GameSettings.invertLeftYAxis;
			} else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertRightYAxis]) {
				GameSettings.invertRightYAxis = !GameSettings.invertRightYAxis;
			}
		}
		else if (Input.GetKeyDown(PlayerInput.BUTTON_A)) {
			// Write Settings to File
			GameSettings.SaveSettings();
			
			PlayAClip(audioMenuValueClip);
			// Remembering the focus lets the Options screen reopen on the same row, through the
			// default branch at the end of this method.
			lastFocusedControlOptions = focusedControl;
			ChangeMenu(MainMenu, MainMenuUpdate); // for A go back to Main Menu
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_LEFT)) {
			if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.voiceVolume]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.voiceVolume -= minToggle;
				if (GameSettings.voiceVolume < 0) {
					GameSettings.voiceVolume = 0;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.soundVolume]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.soundVolume -= minToggle;
				if (GameSettings.soundVolume < 0) {
					GameSettings.soundVolume = 0;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightXAxisSensitivity]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.rightXAxisSensitivity -= minToggle;
				// Sensitivities stop at minToggle rather than 0, while the volumes may reach 0.
				if (GameSettings.rightXAxisSensitivity < minToggle) {
					GameSettings.rightXAxisSensitivity = minToggle;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightYAxisSensitivity]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.rightYAxisSensitivity -= minToggle;
				if (GameSettings.rightYAxisSensitivity < minToggle) {
					GameSettings.rightYAxisSensitivity = minToggle;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.showHints]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.showHints = !GameSettings.showHints;
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertLeftYAxis]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.invertLeftYAxis = !GameSettings.invertLeftYAxis;
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertRightYAxis]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.invertRightYAxis = !GameSettings.invertRightYAxis;
			}
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_RIGHT)) {
			if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.voiceVolume]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.voiceVolume += minToggle;
				if (GameSettings.voiceVolume > maxSliderIncrement) {
					GameSettings.voiceVolume = maxSliderIncrement;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.soundVolume]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.soundVolume += minToggle;
				if (GameSettings.soundVolume > maxSliderIncrement) {
					GameSettings.soundVolume = maxSliderIncrement;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightXAxisSensitivity]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.rightXAxisSensitivity += minToggle;
				if (GameSettings.rightXAxisSensitivity > maxSliderIncrement) {
					GameSettings.rightXAxisSensitivity = maxSliderIncrement;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightYAxisSensitivity]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.rightYAxisSensitivity += minToggle;
				if (GameSettings.rightYAxisSensitivity > maxSliderIncrement) {
					GameSettings.rightYAxisSensitivity = maxSliderIncrement;
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.showHints]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.showHints = !GameSettings.showHints;
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertLeftYAxis]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.invertLeftYAxis = !GameSettings.invertLeftYAxis;
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertRightYAxis]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.invertRightYAxis = !GameSettings.invertRightYAxis;
			}
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_DOWN)) {
			PlayAClip(audioMenuClip);
			focusedControl = GetControlName(optionsMenuControlNames, ARRAY_POSITION.Next);
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_UP)) {
			PlayAClip(audioMenuClip);
			focusedControl = GetControlName(optionsMenuControlNames, ARRAY_POSITION.Previous);
		}
		else if (lastAxisY != axisY) {
			if (axisY == 1) {
				PlayAClip(audioMenuClip);
				focusedControl = GetControlName(optionsMenuControlNames, ARRAY_POSITION.Next);
			}
			else if (axisY == -1) {
				PlayAClip(audioMenuClip);
				focusedControl = GetControlName(optionsMenuControlNames, ARRAY_POSITION.Previous);
			}
			lastAxisY = axisY;
		}
		else if (lastAxisX != axisX) {
			if (axisX == 1) {
				if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.voiceVolume]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.voiceVolume += minToggle;
					if (GameSettings.voiceVolume > maxSliderIncrement) {
						GameSettings.voiceVolume = maxSliderIncrement;
					}
				}
				else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.soundVolume]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.soundVolume += minToggle;
					if (GameSettings.soundVolume > maxSliderIncrement) {
						GameSettings.soundVolume = maxSliderIncrement;
					}
				}
				else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightXAxisSensitivity]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.rightXAxisSensitivity += minToggle;
					if (GameSettings.rightXAxisSensitivity > maxSliderIncrement) {
						GameSettings.rightXAxisSensitivity = maxSliderIncrement;
					}
				}
				else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightYAxisSensitivity]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.rightYAxisSensitivity += minToggle;
					if (GameSettings.rightYAxisSensitivity > maxSliderIncrement) {
						GameSettings.rightYAxisSensitivity = maxSliderIncrement;
					}
				}
			}
			else if (axisX == -1) {
				if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.voiceVolume]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.voiceVolume -= minToggle;
					if (GameSettings.voiceVolume < 0) {
						GameSettings.voiceVolume = 0;
					}
				}
				else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.soundVolume]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.soundVolume -= minToggle;
					if (GameSettings.soundVolume < 0) {
						GameSettings.soundVolume = 0;
					}
				}
				else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightXAxisSensitivity]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.rightXAxisSensitivity -= minToggle;
					if (GameSettings.rightXAxisSensitivity < minToggle) {
						GameSettings.rightXAxisSensitivity = minToggle;
					}
				}
				else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.rightYAxisSensitivity]) {
					PlayAClip(audioMenuValueClip);
					GameSettings.rightYAxisSensitivity -= minToggle;
					if (GameSettings.rightYAxisSensitivity < minToggle) {
						GameSettings.rightYAxisSensitivity = minToggle;
					}
				}
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.showHints]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.showHints = !GameSettings.showHints;
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertLeftYAxis]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.invertLeftYAxis = !GameSettings.invertLeftYAxis;
			}
			else if (focusedControl == optionsMenuControlNames[(int)optionsMenuENUM.invertRightYAxis]) {
				PlayAClip(audioMenuValueClip);
				GameSettings.invertRightYAxis = !GameSettings.invertRightYAxis;
			}
			lastAxisX = axisX; // must be at the bottom here
		}
		else if (string.IsNullOrEmpty(focusedControl)) {
			if (string.IsNullOrEmpty(lastFocusedControlOptions)) {
				focusedControl = optionsMenuControlNames[(int)optionsMenuENUM.voiceVolume];
			} else {
				focusedControl = lastFocusedControlOptions;
			}
		}
	}
	// OptionsMENU =============== gui ============
	void OptionsMenu() {
		AddTitleGroup("Options");
		
		// One skin styles all rows, labels, sliders and toggles alike.
		GUI.skin = screen720p ? menuSettingsSkin_720p : menuSettingsSkin;
		float maxOfs = maxShakeOfs; // Shake
		float shakeWidthOfs = Random.Range(-maxOfs, maxOfs);
		float shakeWidthHeight = Random.Range(-maxOfs, maxOfs);
		GUI.BeginGroup(new Rect(Screen.width * 0.5f - menuItemWidth * 0.5f + shakeWidthOfs, menuGroupYposition + shakeWidthHeight, menuItemWidth, menuGroupHeight));
		
		// Options
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.voiceVolume]);
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.voiceVolume]);
			// The slider both shows the value changed by OptionsMenuUpdate and writes back any
			// change made with a pointer, limited to 0 through maxSliderIncrement.
			GameSettings.voiceVolume = GUILayout.HorizontalSlider (GameSettings.voiceVolume, 0, maxSliderIncrement);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.soundVolume]);
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.soundVolume]);
			GameSettings.soundVolume = GUILayout.HorizontalSlider (GameSettings.soundVolume, 0, maxSliderIncrement);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.showHints]);
			
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.showHints]);
				// Indexed with the bool itself, so false shows OFF and true shows ON.
				string[] onOffLabel = { "OFF", "ON" };
				GameSettings.showHints = GUILayout.Toggle (GameSettings.showHints, onOffLabel[GameSettings.showHints ? 1 : 0]);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.invertLeftYAxis]);
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.invertLeftYAxis]);
					GameSettings.invertLeftYAxis = GUILayout.Toggle (GameSettings.invertLeftYAxis, onOffLabel[GameSettings.invertLeftYAxis ? 1 : 0]);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.invertRightYAxis]);
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.invertRightYAxis]);
			GameSettings.invertRightYAxis = GUILayout.Toggle (GameSettings.invertRightYAxis, onOffLabel[GameSettings.invertRightYAxis ? 1 : 0]);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.rightXAxisSensitivity]);
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.rightXAxisSensitivity]);
			GameSettings.rightXAxisSensitivity = GUILayout.HorizontalSlider (GameSettings.rightXAxisSensitivity, 0, maxSliderIncrement);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
			GUI.SetNextControlName(optionsMenuControlNames[(int)optionsMenuENUM.rightYAxisSensitivity]);
			GUILayout.Button(optionsMenuLabels[(int)optionsMenuENUM.rightYAxisSensitivity]);
			GameSettings.rightYAxisSensitivity = GUILayout.HorizontalSlider (GameSettings.rightYAxisSensitivity, 0, maxSliderIncrement);
		GUILayout.EndHorizontal();
		
		GUI.EndGroup();
		
		// Update Selected
		if (!string.IsNullOrEmpty(focusedControl)) {
			GUI.FocusControl(focusedControl);
		}
		
		// num 3 shows the SELECT, MOVE/CHANGE and MAIN MENU hints.
		AddOUYAGroup(3);
	}
	
	
	// BUY MENU --- update
	void BUYMenuUpdate() {
		// Navigation and purchase work only once products have loaded; until then only A, handled
		// in the outer else, does anything.
		if (products != null && products.Count > 0) {
		float axisY = Mathf.Round(Input.GetAxisRaw(PlayerInput.LSTICK_Y));
		if (Input.GetKeyDown(PlayerInput.BUTTON_O)) {
			lastFocusedControlBUYMenu = focusedControl;
			PlayAClip(audioMenuValueClip);
			// The focused control name is a product identifier, because BUYMenu names each button
			// with products[i].identifier. Resume is preset as the main-menu focus, and since
			// ChangeMenu clears focusedControl, MainMenuUpdate restores it on its next default
			// pass.
			OuyaGameObject.Singleton.AttemptGamePurchase(focusedControl);
			lastFocusedControlMainMenu = mainMenuControlNames[(int)mainMenuENUM.resumeGame]; // for default focus
			ChangeMenu(MainMenu, MainMenuUpdate); // for default on the Main 
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_DOWN)) {
			PlayAClip(audioMenuClip);
			focusedControl = GetControlName(buyMenuControlNames, ARRAY_POSITION.Next);
		}
		else if (Input.GetKeyDown(PlayerInput.DPAD_UP)) {
			PlayAClip(audioMenuClip);
			focusedControl = GetControlName(buyMenuControlNames, ARRAY_POSITION.Previous);
		}
		else if (lastAxisY != axisY) {
			if (axisY == 1) {
				PlayAClip(audioMenuClip);
				focusedControl = GetControlName(buyMenuControlNames, ARRAY_POSITION.Next);
			}
			else if (axisY == -1) {
				PlayAClip(audioMenuClip);
				focusedControl = GetControlName(buyMenuControlNames, ARRAY_POSITION.Previous);
			}
			lastAxisY = axisY;
		}
		else if (Input.GetKeyDown(PlayerInput.BUTTON_A)) {
			PlayAClip(audioMenuValueClip);
			lastFocusedControlBUYMenu = focusedControl;
			ChangeMenu(MainMenu, MainMenuUpdate); // for default on the Main
		}
		else if (string.IsNullOrEmpty(focusedControl)) {
			if (string.IsNullOrEmpty(lastFocusedControlBUYMenu)) {
				focusedControl = buyMenuControlNames[0];
			} else {
				focusedControl = lastFocusedControlBUYMenu;
			}
		}
		}
		else if (Input.GetKeyDown(PlayerInput.BUTTON_A)) { // must be able to leave the BUYMenu even without products
			PlayAClip(audioMenuValueClip);
			lastFocusedControlBUYMenu = focusedControl;
			ChangeMenu(MainMenu, MainMenuUpdate); // for default on the Main
		}
	}
	// BUY MENU -- gui
	void BUYMenu() {
		// do not reload each and every update cycle! Onl the first time!
		if (products == null || products.Count == 0) {
			// Retried on every draw while the list is empty, so products that arrive later fill
			// the arrays on a later frame.
			products = OuyaGameObject.Singleton.ProductList();
			if (products.Count > 0) { // products stored in order created in OuyaGameObject
				buyMenuLabels = new string[products.Count + 1]; // add one for restore purchased option
				buyMenuDescriptions = new string[products.Count + 1];
				buyMenuControlNames = new string[products.Count + 1];
    			for (int i = 0; i < products.Count; i++) {
					// Label is the product name followed by its local price.
					buyMenuLabels[i] = products[i].name + " " + products[i].localPrice;
					buyMenuDescriptions[i] = products[i].description;
					buyMenuControlNames[i] = products[i].identifier;
				}
			}	
		}
		
		// Dereferences products without a null check; this relies on ProductList having returned a
		// list.
		if (products.Count > 0) {
			AddTitleGroup("Unlock Full Game");
			
			float maxOfs = maxShakeOfs; // Shake
			float shakeWidthOfs = Random.Range(-maxOfs, maxOfs);
			float shakeWidthHeight = Random.Range(-maxOfs, maxOfs);
			GUILayout.BeginArea(new Rect(Screen.width * 0.5f - menuItemWidth * 0.5f + shakeWidthOfs, menuGroupYposition - 50 + shakeWidthHeight, menuItemWidth , menuGroupHeight));
			GUI.skin = screen720p ? buySummarySkin_720p : buySummarySkin;
			GUILayout.Label("Each option UNLOCKS the FULL GAME.  Select the option you feel is fair.  For Development Code delivery, see the CREDITS menu for the Support Web Site to Contact Us.");
			
			// A negative space pulls the buttons up toward the summary text: 60 pixels on 720p, 15
			// otherwise.
			float moveUp = screen720p ? -60 : -15;
			GUILayout.Space(moveUp);
			
			GUI.skin = screen720p ? buySkin_720p : buySkin;
			// Loops over the full array length, including the extra slot past the products;
			// descriptions are skipped for that last slot only.
			for (int i = 0; i < buyMenuLabels.Length; i++) {

				GUI.SetNextControlName(buyMenuControlNames[i]);
				GUILayout.Button(buyMenuLabels[i]);
				
				if (i < (buyMenuLabels.Length - 1)) {
					GUILayout.Label(buyMenuDescriptions[i]);
				}
			}
			GUILayout.EndArea();
			
			if (!string.IsNullOrEmpty(focusedControl)) {
				GUI.FocusControl(focusedControl);
			}
			
		} else if(OuyaGameObject.Singleton.haveInternetConnection){
			// The title tells the player whether products are still loading or there is no
			// connection.
			AddTitleGroup("Getting Product List...");
		}else{
			AddTitleGroup("Please connect to the Internet"); //Add for no Internet handling
		}
		// With products the footer offers SELECT and MAIN MENU; without them only MAIN MENU,
		// matching the lone A branch in BUYMenuUpdate.
		if (products != null && products.Count > 0) {
			AddOUYAGroup(2);
		} else {
			AddOUYAGroup(1); // waiting for API data, cannot buy, so only press A to return
		}
	}
	
	
	// ChangeMenu
	void ChangeMenu(GenericMethod gui, GenericMethod update){
		// Clearing focus makes the new screen's update method choose its default focus on a frame
		// with no other input. The GUI and update delegates are always replaced together so that
		// drawing and input stay on the same screen.
		focusedControl = null;
		currentGUIMethod = gui;
		currentUpdateMethod = update;
	}
	
	// UPDATE
	void Update () {
		// Dispatches to the current screen's input handler.
		currentUpdateMethod();
	}
	
	// OnGUI
	void OnGUI() {
		// Dispatches to the current screen's drawing; OnGUI can run several times per frame, so
		// draw methods must not consume input.
		currentGUIMethod();
	}
	
	// OnEnable - main menu is only scene any more, so it will always start here
	void OnEnable() {
		
		// update GS in case it changed and when transitioning back to this scene
		gs = playerMoveScript.GetGameStatistics();
		
		// Statistics are refetched so a game that ended or is in progress changes the preselected
		// entry: newGame after game over, resumeGame otherwise. Both focusedControl and the
		// remembered value are set so the choice survives the ChangeMenu in Start.
		if (gs.gameOver) {
			focusedControl = lastFocusedControlMainMenu = mainMenuControlNames[(int)mainMenuENUM.newGame]; // for default on load
		} else {
			focusedControl = lastFocusedControlMainMenu = mainMenuControlNames[(int)mainMenuENUM.resumeGame]; // for default on load from playing game or a stop
		}
		
		// always initialize theme - was not leaving Title Screen or maybe seee in Life guage not displaying
		AudioDirector.Singleton.PlayAClip(AudioDirector.Singleton.bioBotTitle_AudioClip, true, true);
		
	}
}
