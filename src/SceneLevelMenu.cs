using UnityEngine;
using System.Collections.Generic;

public class SceneLevelMenu : MonoBehaviour
{
	/// <summary>
	/// Full-size background and skins; each has a matching _720p field below, and every draw call
	/// picks between the pair using screen720p.
	/// </summary>
	public Texture2D levelMenuBG;
    public Texture2D texture_Button_O;
    public GUISkin levelSkin;
	public GUISkin titleSkin;
    public GUISkin scoreSkin;
    public GUISkin summarySkin;
    public GUISkin hintSkin;
    public GUISkin buttonSkin;
    public GUISkin rbcCountSkin;
    public GUISkin statsSkin;
    public GUISkin statsLabelSkin;
    public GUISkin OUYATextureSkin;
    public GUISkin OUYALabelSkin;

    public Texture2D levelMenuBG_720p;
    public GUISkin levelSkin_720p;
    public GUISkin titleSkin_720p;
    public GUISkin scoreSkin_720p;
    public GUISkin summarySkin_720p;
    public GUISkin hintSkin_720p;
    public GUISkin buttonSkin_720p;
    public GUISkin rbcCountSkin_720p;
    public GUISkin statsSkin_720p;
    public GUISkin statsLabelSkin_720p;
    public GUISkin OUYATextureSkin_720p;
    public GUISkin OUYALabelSkin_720p;

    /// <summary>
    /// Set once in Awake and read on every OnGUI call to choose between the full-size and 720p
    /// assets, sizes and spacing.
    /// </summary>
    private bool screen720p;

    /// <summary>
    /// These defaults are the full-size layout in pixels; Awake overwrites them with smaller values
    /// when screen720p is true.
    /// </summary>
    private  float menuGroupHeight = 800;
    private  float menuItemWidth = 800;
    private  float menuYposition = 100;
    private float menuGroupYposition = 140;
    
    private StatisticsLevel ls;
    private StatisticsGame gs;
    private PlayerMove playerMoveScript;

    /// <summary>
    /// The component forwards Update, OnGUI and OnEnable to whichever methods ChangeMenu last
    /// stored in these three delegates.
    /// </summary>
    private delegate void GenericMethod();
    GenericMethod currentGUIMethod;
    GenericMethod currentUpdateMethod;
	GenericMethod currentOnEnableMethod;
    
    private List<string> hintText;
    private List<string> statLevelLabels;
    private List<int> statLevelValues;
    int hintTextIndex;
    
    /// <summary>
    /// BUTTON_O is tested first, so if both buttons go down in the same frame only LevelMenuDone
    /// runs and the pause is skipped.
    /// </summary>
    void LevelMenuUpdate ()
    {
        if (Input.GetKeyDown(PlayerInput.BUTTON_O))
        {
            playerMoveScript.LevelMenuDone();
        }
        else if (Input.GetKeyDown(PlayerInput.BUTTON_U))
        {
            playerMoveScript.PauseGame();
        }
    }
    
    /// <summary>
    /// Only one of three headings is drawn. Zero red blood cells is checked before gs.gameOver, so
    /// a level that ends with no cells shows the loss text even when the game is also over. The
    /// stats grid and the button prompt are drawn in every case.
    /// </summary>
    void LevelMenu ()
    {
        //Place the menu in the center of the screen.
        GUILayout.BeginArea(new Rect(Screen.width *0.5f - menuItemWidth *0.5f, menuYposition, menuItemWidth, menuGroupHeight));

        GUI.DrawTexture(new Rect(0,0, menuItemWidth, menuGroupHeight), screen720p ? levelMenuBG_720p : levelMenuBG);
        // The inner area is relative to the outer one. It starts 30 pixels down and is 50 pixels
        // shorter, which keeps text inside the background texture's border.
        GUILayout.BeginArea(new Rect(0,30,menuItemWidth,menuGroupHeight-50));

        GUILayout.BeginVertical();
        GUI.skin = screen720p ? levelSkin_720p : levelSkin;
        GUILayout.Label("Level " + ls.level);
        if (ls.redBloodCellsCount == 0)
        {
            GUI.skin = screen720p ? titleSkin_720p : titleSkin;
            GUILayout.Label("Game Over");

            GUI.skin = screen720p ? scoreSkin_720p : scoreSkin;
            GUILayout.Label(string.Empty + ls.score);
            
            GUI.skin = screen720p ? summarySkin_720p : summarySkin;
            GUILayout.Label("All of your hosts life giving Red Blood Cells have been destroyed.");

            GUILayout.Space(screen720p ? 28 : 40);

            GUI.skin = screen720p ? rbcCountSkin_720p : rbcCountSkin;
            GUILayout.Label("Try Again");
            GUILayout.Space(screen720p ? 28 : 0);
        }
        else if (gs.gameOver)
        {
            GUI.skin = screen720p ? titleSkin_720p : titleSkin;
            GUILayout.Label("Game Over");

            GUI.skin = screen720p ? scoreSkin_720p : scoreSkin;
            GUILayout.Label(string.Empty + ls.score);
            
            GUI.skin = screen720p ? summarySkin_720p : summarySkin;
            if (OuyaGameObject.Singleton.FullGamePurchased())
            {
            GUILayout.Label("You have protected your host and completed all levels.");	
			}
			else
			{
				GUILayout.Label("You have protected your host and completed all FREE levels.");	
			}
			GUILayout.Space(screen720p ? 28 : 0);
            
            GUI.skin = screen720p ? rbcCountSkin_720p : rbcCountSkin;
            if (OuyaGameObject.Singleton.FullGamePurchased())
            {
            	GUILayout.Label("You are an Awesome BioBot");
			}
			else
			{
				GUILayout.Label("Unlock the Full Game to defeat your enemies");
			}
            GUILayout.Space(screen720p ? 28 : 0);
        }
        else
        {
            GUI.skin = screen720p ? titleSkin_720p : titleSkin;
            GUILayout.Label("Enemies Destroyed");
            
            GUI.skin = screen720p ? scoreSkin_720p : scoreSkin;
            GUILayout.Label(string.Empty + ls.score);
            
            GUI.skin = screen720p ? summarySkin_720p : summarySkin;
            GUILayout.Label("You have protected your hosts life giving Red Blood Cells.");
            
            GUILayout.Space(screen720p ? 28 : 0);
            
            GUI.skin = screen720p ? rbcCountSkin_720p : rbcCountSkin;
            GUILayout.Label(string.Empty + ls.redBloodCellsCount +  "  Red Blood Cells Remaining");
            GUILayout.Space(screen720p ? 28 : 0);
            

            GUI.skin = screen720p ? hintSkin_720p : hintSkin;
            // hintTextIndex is chosen in LevelMenuOnEnable, so the hint stays the same while the
            // menu is shown and changes only when the component is enabled again.
            GUILayout.Label(hintText[hintTextIndex]);

        }

		// Labels are read two at a time into a left and a right column, so statLevelLabels and
		// statLevelValues must both hold an even number of entries. The 12 entries built in
		// LevelMenuOnEnable give 6 rows.
		for(int i=0; i<statLevelLabels.Count; i+=2) 
		{
			GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();

			GUI.skin = screen720p ? statsLabelSkin_720p : statsLabelSkin;
			GUILayout.Label(statLevelLabels[i]);
	        GUI.skin = screen720p ? statsSkin_720p : statsSkin;
	        GUILayout.Label(string.Empty + statLevelValues[i]);

            GUILayout.EndHorizontal();
            GUILayout.EndVertical();


            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
			
			GUI.skin = screen720p ? statsLabelSkin_720p : statsLabelSkin;
			GUILayout.Label(statLevelLabels[i+1]);
	        GUI.skin = screen720p ? statsSkin_720p : statsSkin;
	        GUILayout.Label(string.Empty + statLevelValues[i+1]);

            GUILayout.EndHorizontal();
            GUILayout.EndVertical();

            GUILayout.EndHorizontal();
        }

        GUILayout.EndVertical();
        //Finish Placing the menu in the center of the screen.
		GUILayout.EndArea();

        // This closes the outer centred area. The button prompt below is placed outside it,
        // directly under the panel.
        GUILayout.EndArea();

        // The footer goes just below the panel: at y = 800 + 30 = 830 for the full layout, or 600
        // + 10 = 610 for 720p.
        float extraBit = screen720p ? 10 : 30;
        GUILayout.BeginArea(new Rect(Screen.width *0.5f - menuItemWidth *0.5f, menuGroupHeight + extraBit, menuItemWidth, 40));

        GUILayout.BeginHorizontal();
        
        GUILayout.BeginHorizontal();
        GUI.skin = screen720p? OUYALabelSkin_720p : OUYALabelSkin;
        // An empty label in the footer skin takes up space in the row before the button icon and
        // its text.
        GUILayout.Label(string.Empty);
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        GUI.skin = screen720p? OUYATextureSkin_720p : OUYATextureSkin;
        GUILayout.Label(texture_Button_O);
        GUI.skin = screen720p? OUYALabelSkin_720p : OUYALabelSkin;
        // This uses the same test as the end-of-game branches above, so the prompt reads MAIN MENU
        // exactly when a Game Over heading was drawn. Either way, pressing the button calls
        // LevelMenuDone.
        if (ls.redBloodCellsCount == 0 || gs.gameOver)
        {
        GUILayout.Label("MAIN MENU");
        }
        else
        {
        GUILayout.Label("CONTINUE");
        }
        GUILayout.EndHorizontal();

        GUILayout.EndHorizontal();
        
        GUILayout.EndArea();
    }

    /// <summary>
    /// Runs each time the component is enabled. It fetches fresh statistics from PlayerMove and
    /// rebuilds every list, so the menu shows the level that just ended rather than values from an
    /// earlier one.
    /// </summary>
    void LevelMenuOnEnable()
    {
        ls = playerMoveScript.GetLevelStatistics();
        gs = playerMoveScript.GetGameStatistics();
        
        statLevelLabels = new List<string>();
        statLevelValues = new List<int>();
        
        hintText = new List<string>();
        hintText.Add("HINT: Collecting multiple bonuses generates a new Red Blood Cell.");
        hintText.Add("HINT: Each White Blood Cell collected generates a new Red Blood Cell.");
        hintText.Add("HINT: Get triple BONUS POINTS for each capture and electrocute.");
        hintText.Add("HINT: Some enemies must be captured and electrocuted.");
        hintText.Add("HINT: Target assist targets the closest object in range.");

        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to 4
        // and always falls inside the five hints.
        hintTextIndex = Random.Range(0,hintText.Count);
        
        // Entries are added in display order as left/right pairs. This first pair forms the top
        // row: "Bonus RBC's Earned" on the left, "Enemies Destroyed" on the right.
        statLevelLabels.Add("Bonus RBC's Earned");
        statLevelValues.Add(ls.bonusStoreCount + ls.bonusRedBloodCellCount );
        
        statLevelLabels.Add("Enemies Destroyed");
        // Destroyed enemies are the level's total harmful count minus those still remaining. For
        // example, 20 total with 5 remaining shows 15.
        statLevelValues.Add(ls.totalHarmfulCount - ls.harmfulCount);

        statLevelLabels.Add("Bonuses Collected");
        statLevelValues.Add(ls.bonusMultipleStoreCount);

        
        statLevelLabels.Add("RBC's Destroyed (Enemies)");
        statLevelValues.Add(ls.redBloodCellsDestroyedByHarmfulCount);

        statLevelLabels.Add("Bonuses Missed");
        statLevelValues.Add(ls.bonusMissedCount + ls.bonusMultipleMissedCount);


        statLevelLabels.Add("RBC's Destroyed (You)");
        statLevelValues.Add(ls.redBloodCellsDestroyedByPlayerCount);

        statLevelLabels.Add("Bonus Carryover");
        statLevelValues.Add(ls.bonusMultipleCount);


        statLevelLabels.Add("Other Enemies Destroyed");
        statLevelValues.Add(ls.destroyedOtherByLaser + ls.destroyedOtherByCapture);

        statLevelLabels.Add("Bonuses Destroyed");
        statLevelValues.Add(ls.destroyedBonusByLaser + ls.destroyedBonusMultipleByLaser);


        statLevelLabels.Add("Other Enemies Missed");
        statLevelValues.Add(ls.otherMissed);
        
        statLevelLabels.Add("RBC's Remaining");
        statLevelValues.Add(ls.redBloodCellsCount);
        
        
        statLevelLabels.Add("Destroyed by Capture");
        statLevelValues.Add(ls.destroyedByCapture + ls.destroyedOtherByCapture);

        
    }
    
    
    // Use this for initialization
    void Awake () 
    {
        // This tests the monitor's current resolution height, not the window size. A 720 or 900
        // pixel tall display gets the compact 600×600 layout, while 1080 gets the 800×800 one.
        screen720p = Screen.currentResolution.height < 1000;
        
        if(screen720p)
        {
            menuGroupHeight = 600;
            menuItemWidth = 600;
            menuYposition = 50;
            menuGroupYposition = 200;
        }
        
        // PlayerMove must be on the same GameObject. Every update, draw and enable path
        // dereferences playerMoveScript.
        playerMoveScript = GetComponent(typeof(PlayerMove)) as PlayerMove;
        
        // Awake runs before OnEnable on an enabled component, so the delegates are assigned here
        // before the first OnEnable call invokes currentOnEnableMethod.
        ChangeMenu(LevelMenu, LevelMenuUpdate,LevelMenuOnEnable);
    }
    
    /// <summary>
    /// ChangeMenu only swaps the stored methods. It does not call the new onEnable method, so fresh
    /// data is loaded only on the next OnEnable.
    /// </summary>
    void ChangeMenu(GenericMethod gui, GenericMethod update, GenericMethod onEnable)
    {
        currentGUIMethod = gui;
        currentUpdateMethod = update;
        currentOnEnableMethod = onEnable;
    }
    
    // Update is called once per frame
    void Update ()
    {
        currentUpdateMethod();
    }
	
	public void OnGUI () 
    {
        // Unity can call OnGUI several times per frame, once per GUI event. LevelMenu must
        // therefore issue the same layout calls each time and keep its Begin and End calls
        // balanced.
        currentGUIMethod();
	}
    
    void OnEnable()
    {
        currentOnEnableMethod();
    }
}
