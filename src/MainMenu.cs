/*
 * Builds and runs the game's main menu as one MonoBehaviour, covering the start screen, the main
 * button list, options, the Continue screen (level grid plus stats), the shop, a shared
 * confirm/message box and a level-loading screen. Start copies saved progress out of GlobalStatics
 * into this object's fields, builds the panels (two of them after a short coroutine delay), and
 * then every tap reaches a handler that routes on the button's userData string. OnConfirmScreen is
 * shared state that blocks most menu handlers while a dialog is open. Picking a level runs
 * LoadLevelAfter, and the Next button then steps through AfterLoadLevel and LoadLevel, which
 * writes the fields back to GlobalStatics and loads a chapter scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Filled in CreateMainPanel in the order Continue, New Game, Options, Exit Game. The slide-in
	/// loops in HideMainMenu use the index to stagger positions.
	/// </summary>
	private UIStateButton[] MainPanelBtns = new UIStateButton[4];
	/// <summary>
	/// Slot i holds the button for level i+1. CreateContinueElement fills the slots and may leave
	/// later ones unset.
	/// </summary>
	private UIStateButton[] ContinuePanelBtns = new UIStateButton[9];
	/// <summary>
	/// Indices 0 to 3 are consumables and 4 to 8 are weapons. BlockBuyBtn edits BuyInfoText[4] to
	/// [8] by this same weapon order.
	/// </summary>
	private UIStateButton[] BuyBtns = new UIStateButton[9];
	private UITextInstance[] MainPanelTextBtn = new UITextInstance[4];
	private UITextInstance[] ContinuePanelTextBtn = new UITextInstance[9];
	private UITextInstance[] BuyInfoText = new UITextInstance[9];
	
	/// <summary>
	/// Index 0 is Music, 1 is BGM and 2 is Vibration. HideOptionsPanel reloads each one's selected
	/// state from the matching bool field.
	/// </summary>
	private UIToggleButton[] OptionBtn = new UIToggleButton[3];
	
	/// <summary>
	/// Parallel to ContinuePanelBtns. Each entry is the level picture parented to the button with
	/// the same index.
	/// </summary>
	private UISprite[] LevelDisplay = new UISprite[9];
	private UISprite[] BuyShows = new UISprite[9];
	/// <summary>
	/// Four background strips stacked behind the volume slider and the three toggles in the options
	/// panel.
	/// </summary>
	private UISprite[] BgOptions = new UISprite[4];
	
    /// <summary>
    /// The single font object behind every text instance in the menu. It must exist before any
    /// addTextInstance call, which is why Start creates it before building panels.
    /// </summary>
    private UIText MyText;
   
    /// <summary>
    /// Read at indices 0 (main), 1 (options), 2 (continue), 3 (shop) and 4 (loading), so the
    /// inspector array needs at least five entries. CurrentPanelPos is reassigned to one of them on
    /// each screen change.
    /// </summary>
    public Transform[] PanelPos;
    public Transform CurrentPanelPos;
    
    /// <summary>
    /// Each layout stacks its children vertically with the spacing passed to its constructor, and
    /// is then positioned as a whole.
    /// </summary>
    private UIVerticalLayout MainPanelBtnsLayout;
    private UIVerticalLayout OptionsPanelBtnsLayout;
    private UIVerticalLayout OptionsPanelBgLayout;
    private UIVerticalLayout ContinueStatsPanelLayout;
    private UIVerticalLayout BuyLayout;
    private UIVerticalLayout BuyLayoutGuns;
    
    /// <summary>
    /// Title text at the top right. Its text changes with the current screen and is emptied on the
    /// loading screen.
    /// </summary>
    private UITextInstance TitleMenu;
    /// <summary>
    /// Reused for the Yes/No box, the OK message box and the final "Loading..." label.
    /// </summary>
    private UITextInstance ConfirmText;
    private UITextInstance OptionsText;
    private UITextInstance BackMainPanelTextBtn;
    private UITextInstance BuyTextBtn;
    private UITextInstance StatsText;
    private UITextInstance MoneyText;
    
    /// <summary>
    /// Label of the first-screen Start button. It is also stored in that button's userData.
    /// </summary>
    private UITextInstance TextStart;
    private UITextInstance NameOfLevel;
    private UITextInstance NextScreenLevelText;
    private UITextInstance TipsLevelText;
   
    /// <summary>
    /// The Back Menu button shared by the Options and Continue screens.
    /// </summary>
    private UIStateButton BackMainPanelBtns;
    /// <summary>
    /// The "Next" button on the loading screen, handled by NextToLoadLevel.
    /// </summary>
    private UIStateButton LoadLevelBnt;

    private UISlider VolumeSlider;
    
    /// <summary>
    /// Full-screen overlay sprite. Black fades it to hide the menu at startup and to dim the screen
    /// behind dialogs.
    /// </summary>
    private UISprite BgMenu;
    private UISprite BgConfirm;
    private UISprite MainLogo;
    private UISprite StatsLF;
    private UISprite StatsLH;
    private UISprite StatsP;
    private UISprite StatsC;
    
    private UIStateButton StartBtn;
    private UIStateButton BuyStuffBtn;
    private UIStateButton YesBtn;
    private UIStateButton NoBtn;
    private UIStateButton OkBtn;
    
    /// <summary>
    /// StartBtnSound plays on most menu and level buttons. ExitBtnSound plays on the Yes, No and OK
    /// buttons.
    /// </summary>
    public AudioClip StartBtnSound;
    public AudioClip ExitBtnSound;
    
    /// <summary>
    /// Set from GlobalStatics at start and by the volume slider. It is written back only through
    /// SaveOptions.
    /// </summary>
    public float MasterVolNum = 1;
    
    /// <summary>
    /// Total medals over all levels, summed in CreateContinuePanel and compared with each level's
    /// NeedTo.
    /// </summary>
    public int MedalsNum = 0;
    /// <summary>
    /// Points available to spend. Shop purchases subtract from it, and LoadLevel copies it to both
    /// score fields in GlobalStatics.
    /// </summary>
    public int ScoreNum = 0;
    public int ContinuesNum = 0;
    /// <summary>
    /// Starting counts of full-life, half-life and power items for the next level. Each purchase
    /// adds one.
    /// </summary>
    public int LFNum = 0;
    public int LHNum = 0;
    public int PNum = 0;
	
	/// <summary>
	/// Set to true when a level button is tapped. This class does not read it.
	/// </summary>
	public bool TempSaveBuyItems = false;
	
	/// <summary>
	/// Weapon ownership flags, in the same order as GlobalStatics.ShowGun. A purchase sets a flag
	/// to true.
	/// </summary>
	public bool GetAk47 = false;
	public bool GetM60 = false;
	public bool GetFlame = false;
	public bool GetVulcan = false;
	public bool GetHiperPunch = false;
    /// <summary>
    /// True from the moment a confirm or message box starts opening until 0.7 s after it starts
    /// closing. The menu, level and buy handlers ignore taps while it is set.
    /// </summary>
    private bool OnConfirmScreen = false;
	
    /// <summary>
    /// Copied from GlobalStatics.EndLevel. When true, the menu opens straight on the Continue
    /// screen.
    /// </summary>
    public bool EndPreviousLevel = false;
	/// <summary>
	/// Set by LoadLevelAfter and AfterLoadLevel once the loading sequence reaches those steps.
	/// Neither is cleared in this class.
	/// </summary>
	public bool OkLoadLevel = false;
	public bool ShowCinema = false;
	
	/// <summary>
	/// Set when a new game is confirmed.
	/// </summary>
	public bool IsStartNewGame = false;
	
	/// <summary>
	/// Tip strings for the loading screen. One is picked at random each time a level is chosen.
	/// </summary>
	public string[] TipsLevel;
	/// <summary>
	/// Holds "L1" to "L9". EnterLevelName writes it, and NextToLoadLevel maps it to a scene name.
	/// </summary>
	public string SetLevelTo = "L1";
	public string MyPress;
	
    /// <summary>
    /// IndexTip is the random tip chosen by LoadLevelAfter. IndexNextTo counts Next presses on the
    /// loading screen.
    /// </summary>
    private int IndexTip = 0;
	private int IndexNextTo = 0;

    /// <summary>
    /// A set of latch flags. A menu action sets Btn*Enabled, and Update turns it into a one-frame
    /// Btn*IsPressed pulse.
    /// </summary>
    public bool BtnAEnabled;
    public bool BtnBEnabled;
    public bool BtnCEnabled;
    public bool BtnAIsPressed;
    public bool BtnBIsPressed;
    public bool BtnCIsPressed;
	
	#region Stars
		
	/// <summary>
	/// The loops here run over LevelsStates.Length while also indexing the nine medal arrays,
	/// IsLevelDone and the nine-slot UI arrays, so it must hold exactly nine entries. IsDone and
	/// CurrentTo are overwritten in ReadGlobalStatics. NeedTo and LevelName are only read here.
	/// </summary>
	public StateLevel[] LevelsStates = new StateLevel[9];
	
	
    /// <summary>
    /// Option flags edited by the toggles. Update applies BGMOptionOn to the root AudioSource, and
    /// SaveOptions stores all three.
    /// </summary>
    public bool MusicOptionOn = true;
    public bool BGMOptionOn = true;
    public bool VibrationOptionOn = true;

    /// <summary>
    /// ReadGlobalStatics replaces this array with a clone, so changing it never alters
    /// GlobalStatics.LevelGoldenStar.
    /// </summary>
    public bool[] IhaveGoldenStars = new bool[9];
		
	#endregion
	
	#region Current Costs
	
	/// <summary>
	/// Prices in points. The shop texts embed them once, when CreateBuyPanel runs, so a later
	/// change to a cost does not update the labels.
	/// </summary>
	private int CostLF = 8000;
	private int CostLH = 3000;
	private int CostP = 4000;
	private int CostC = 12000;
	private int CostAk47 = 8000;
	private int CostM60 = 8000;
	private int CostFlame = 10000;
	private int CostVulcan = 15000;
	private int CostHiperPunch = 20000;
	
	/// <summary>
	/// Golden-star counts needed to unlock each weapon in the shop. BlockBuyBtn compares them with
	/// the number of levels whose golden star is set.
	/// </summary>
	private int SN_Ak47 = 2;
	private int SN_M60 = 4;
	private int SN_Flame = 6;
	private int SN_Vulcan = 7;
	private int SN_HiperPunch = 8;
	
	#endregion
	
	// Use this for initialization
	void Start ()
	{
        // Keeps the screen from dimming while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Dialogs start closed, so the menu handlers accept taps from the first frame.
        OnConfirmScreen = false;

        // The load must come first, or ReadGlobalStatics would copy defaults instead of saved
        // progress.
        GlobalStatics.LoadProgress();
        ReadGlobalStatics();

        // Created before any panel, because every text instance below is added through it.
        MyText = new UIText("fontMain", "fontMain.png");
        CurrentPanelPos = PanelPos[0];

        // The title is built hidden and fading to alpha 0. HideStartBtn or NextLevelChoice later
        // shows it and fades it up to 0.7.
        TitleMenu = MyText.addTextInstance("Main Menu",0,0,0.45f);
        TitleMenu.pixelsFromTopRight(10,20);
        TitleMenu.hidden = true;
        TitleMenu.alphaTo(1.2f, 0, Easing.Linear.easeIn);
        
        // These two panels are built at once. Options and Continue come 0.4 s later, so
        // BackMainPanelBtns, MoneyText, StatsText and BuyStuffBtn stay unset until then, and any
        // code reaching them must run after that.
        CreateStartPanel();
        CreateMainPanel();
        StartCoroutine(CreateOptionsPanelOk());
        StartCoroutine(CreateContinuePanelOk());
        
		// Every shop element is created hidden and at alpha 0, and later shown by
		// HideBuyElements(false).
		CreateBuyPanel();
		
        // At z -4, scaled 16 by 10 and centred, so it covers the screen as an overlay.
        BgMenu = UI.firstToolkit.addSprite("BgMenu.jpg", 0,0,-4);
        BgMenu.centerize();
        BgMenu.pixelsFromCenter(0,0);
        BgMenu.scale = new Vector3(16,10,0);

        // Fades the overlay from view over 1.2 s and then hides it, so the menu appears out of it.
        StartCoroutine(Black(true, 0, 1.2f));
		
		// The dialog box and the loading screen come last. Both start hidden, and their buttons
		// reuse the sound clips assigned in the inspector.
		ConfirmBoxCreate();
		CreateToLevelLoadPanel();
	}
	
    /// <summary>
    /// Fills the menu's fields from the progress, items and options held in GlobalStatics.
    /// </summary>
    void ReadGlobalStatics()
    {
        // One array of secret or medal flags per level, in level order, so Medals[i] lines up with
        // LevelsStates[i].
        bool[][] Medals = {GlobalStatics.RealSecrectIDL1, GlobalStatics.RealSecrectIDL2, GlobalStatics.RealSecrectIDL3,
            GlobalStatics.RealSecrectIDL4, GlobalStatics.RealSecrectIDL5, GlobalStatics.RealSecrectIDL6,
            GlobalStatics.RealSecrectIDL7, GlobalStatics.RealSecrectIDL8, GlobalStatics.RealSecrectIDL9};
        for (int i = 0; i < LevelsStates.Length; i++)
        {
            LevelsStates[i].IsDone = GlobalStatics.IsLevelDone[i];
            // Counts the true flags in the level's array. For example, {true, false, true} gives
            // CurrentTo = 2.
            LevelsStates[i].CurrentTo = System.Array.FindAll(Medals[i], Medal => Medal).Length;
        }
        // IsLevelDone and LevelGoldenStar are both indexed per level, so each needs at least nine
        // entries.
        IhaveGoldenStars = (bool[])GlobalStatics.LevelGoldenStar.Clone();
        EndPreviousLevel = GlobalStatics.EndLevel;
        ScoreNum = GlobalStatics.RealScore;
        LFNum = GlobalStatics.BeginLifeFull;
        LHNum = GlobalStatics.BeginLifeHalf;
        PNum = GlobalStatics.BeginPower;
        ContinuesNum = GlobalStatics.BeginContinues;
        // ShowGun is read as AK47, M60, flamethrower, Vulcan, Hiper Punch. LoadLevel writes a new
        // array back in the same order, so it needs at least five entries here.
        GetAk47 = GlobalStatics.ShowGun[0];
        GetM60 = GlobalStatics.ShowGun[1];
        GetFlame = GlobalStatics.ShowGun[2];
        GetVulcan = GlobalStatics.ShowGun[3];
        GetHiperPunch = GlobalStatics.ShowGun[4];
        MasterVolNum = GlobalStatics.MasterVolume;
        MusicOptionOn = GlobalStatics.IsMusicOn;
        BGMOptionOn = GlobalStatics.IsBGMOn;
        VibrationOptionOn = GlobalStatics.IsVibrationOn;
    }

    /// <summary>
    /// Hands the options set here to GlobalStatics and saves them with the progress.
    /// </summary>
    void SaveOptions()
    {
        GlobalStatics.MasterVolume = MasterVolNum;
        GlobalStatics.IsMusicOn = MusicOptionOn;
        GlobalStatics.IsBGMOn = BGMOptionOn;
        GlobalStatics.IsVibrationOn = VibrationOptionOn;
        // SaveProgress runs after all four option fields are copied, so the save holds the values
        // set here.
        GlobalStatics.SaveProgress();
    }

    void LateUpdate()
    {
        // Escape, Home or Menu quits at once with no confirmation, unlike the Exit Game button
        // which asks first. The check runs each frame, as key-ups last one frame.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home) || Input.GetKeyUp(KeyCode.Menu))
        {
            Application.Quit();
        }
    }


	/// <summary>
	/// To is the target alpha of the overlay, with 0 clear and 1 opaque. For example, Black(false,
	/// 0.4f, 0.2f) shows the overlay and dims the screen to 40% over 0.2 s, while Black(true, 0,
	/// 0.2f) clears it and hides it after 0.2 s.
	/// </summary>
	IEnumerator Black(bool Hide, float To, float TimeTo)
	{
	    // The fade starts before any wait in both branches, so with Hide false the sprite is
	    // unhidden on the same frame its fade begins.
	    BgMenu.alphaTo(TimeTo, To, Easing.Linear.easeIn);
        
	    // With Hide set, the overlay fades to To and is then hidden after the fade. Otherwise it
	    // is shown straight away and fades toward To, which dims the screen behind dialogs.
	    if (Hide)
	    {
	        yield return new WaitForSeconds(TimeTo);
	        BgMenu.hidden = true;
	    }
	    else
	    {
	        BgMenu.hidden = false;
	    }
	}

    /// <summary>
    /// The 0.4 s wait delays building this panel until after Start returns, so fields set on this
    /// object before then, such as the level states, score and EndPreviousLevel, are used.
    /// </summary>
    IEnumerator CreateContinuePanelOk(){

        yield return new WaitForSeconds(0.4f);
        CreateContinuePanel();
        
        // NextLevelChoice uses the Continue panel built just above and, through HideMainMenu and
        // HideBackMainMenu, the Back button that CreateOptionsPanelOk builds at 0.4 s. This extra
        // 0.1 s puts the call after both.
        yield return new WaitForSeconds(0.1f);

        // When returning from a finished level, the menu jumps straight to the Continue screen
        // instead of the start screen.
        if (EndPreviousLevel)
        {
            NextLevelChoice();
        }
    }
    
    /// <summary>
    /// Builds the options panel and the Back Menu button on the same 0.4 s delay as the Continue
    /// panel.
    /// </summary>
    IEnumerator CreateOptionsPanelOk()
    {
        yield return new WaitForSeconds(0.4f);
        CreateOptionsPanel();
    }

    
    //ConfirmBox
    void ConfirmBoxCreate(){
	    // The dialog background at z -6, half the screen wide and 64 px tall.
	    BgConfirm = UI.firstToolkit.addSprite("BgBtns.png",0,0,-6);
	    BgConfirm.centerize();
	    BgConfirm.pixelsFromCenter(0,0);
	    BgConfirm.setSize(Screen.width / 2,64);
	    // Squashes the box to almost zero height so it can later grow open from a thin line.
	    BgConfirm.scaleTo(0.01f, new Vector3(1, 0.0001f, -1), Easing.Linear.easeIn);
	    BgConfirm.hidden = true;
            
	    // At z -8 the text draws in front of the box. It starts at alpha 0 and hidden, and the
	    // open coroutines fade it in.
	    ConfirmText = MyText.addTextInstance("Exit Game? \n\nYES\tNO",0,0,0.4f,-8, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
	    ConfirmText.alphaTo(0.1f, 0, Easing.Linear.easeIn);
	    ConfirmText.hidden = true;
	    ConfirmText.positionCenter();

	    // Yes and No are each 80 px wide and half the screen high, sitting on either side of the
	    // centre, at z -4.
	    YesBtn = UIStateButton.create("BgBtns.png","BgBtnsPress.png",0,0);
        YesBtn.zIndex = -4;
	    YesBtn.centerize();
	    YesBtn.pixelsFromCenter(60,-50);
	    YesBtn.setSize(80, Screen.height / 2);
	    YesBtn.alphaFromTo(0.1f, 0, 0, Easing.Linear.easeIn);
	    YesBtn.hidden = true;
	    
        YesBtn.touchDownSound = ExitBtnSound;
	    // "Exit" is only the starting action. HideConfirmBox(false, ...) overwrites it each time a
	    // Yes/No box opens.
	    YesBtn.userData = "Exit";
	    YesBtn.onTouchDown += ConfirmBtn;
	    
	    NoBtn = UIStateButton.create("BgBtns.png","BgBtnsPress.png",0,0);
        NoBtn.zIndex = -4;
	    NoBtn.centerize();
	    NoBtn.pixelsFromCenter(60,50);
	    NoBtn.setSize(80, Screen.height /2);
	    NoBtn.alphaFromTo(0.1f, 0, 0, Easing.Linear.easeIn);
	    NoBtn.hidden = true;
	    
        NoBtn.touchDownSound = ExitBtnSound;
	    // No and OK both carry "No", which ConfirmBtn handles as a plain close with no other
	    // effect.
	    NoBtn.userData = "No";
	    NoBtn.onTouchDown += ConfirmBtn;

	    // Half the screen wide and half its height, centred, so a tap almost anywhere on the
	    // message box closes it.
	    OkBtn = UIStateButton.create("BgBtns.png","BgBtnsPress.png",0,0);
	    OkBtn.setSize(Screen.width / 2, Screen.height/2);
	    OkBtn.zIndex = -4;
	    OkBtn.centerize();
	    OkBtn.alphaFromTo(0.1f, 0, 0, Easing.Linear.easeIn);
	    OkBtn.hidden = true;
	    
        OkBtn.touchDownSound = ExitBtnSound;
        OkBtn.pixelsFromCenter(0,0);
	    OkBtn.userData = "No";
	    OkBtn.onTouchDown += ConfirmBtn;
		
	}

	/// <summary>
	/// Buying works as a two-step handshake. BlockBuyBtn checks the price and opens the box with a
	/// "Buy..." tag, and this handler applies it. For example, with ScoreNum 9000 and "BuyLF",
	/// LFNum rises by one and ScoreNum falls to 1000, and SetStatsValues then refreshes the labels.
	/// </summary>
	private void ConfirmBtn(UIButton button)
	{
		// The shared handler for the Yes, No and OK buttons. The userData string picks the action,
		// and an unknown string does nothing.
		string myData = button.userData as string;
		
		switch (myData)
		{
		    case "No":
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				break;
			case "BuyLF":
				// Purchases take effect immediately in memory. Nothing in this class writes them
				// to PlayerPrefs.
				LFNum ++;
				ScoreNum -= CostLF;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyLH":
				LHNum ++;
				ScoreNum -= CostLH;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyP":
				PNum ++;
				ScoreNum -= CostP;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyC":
				ContinuesNum ++;
				ScoreNum -= CostC;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyAk47":
				// Weapons are one-time unlocks: the flag is set rather than counted, and
				// BlockBuyBtn shows "Purchased" on later taps.
				GetAk47 = true;
				ScoreNum -= CostAk47;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyM60":
				GetM60 = true;
				ScoreNum -= CostM60;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyFlame":
				GetFlame = true;
				ScoreNum -= CostFlame;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyVulcan":
				GetVulcan = true;
				ScoreNum -= CostVulcan;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			case "BuyHiperPunch":
				GetHiperPunch = true;
				ScoreNum -= CostHiperPunch;
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				SetStatsValues();
				break;
			
			// Wipes every PlayerPrefs key and the progress in memory right away, while the level
			// load starts 0.6 s later in ReallyNewGame.
			case "NewGame":
				// Progress is wiped and re-read at once, before ReallyNewGame reaches its load
				// step. MedalsNum and the already-built Continue buttons keep the values they had
				// before the wipe.
				StartCoroutine(HideConfirmBox(true, "ok", "No"));
				StartCoroutine(ReallyNewGame());
				PlayerPrefs.DeleteAll();
				GlobalStatics.DeleteProgress();
				ReadGlobalStatics();
				
				IsStartNewGame = true;
				break;
			case "Exit":
                // Saves the options set here, then PlayerPrefs explicitly before quitting so pending
                // writes are not lost.
                SaveOptions();
                PlayerPrefs.Save();
                Application.Quit();
				break;
		}
	}
	
	/// <summary>
	/// A new game always begins at level index 0, so SetLevelTo becomes "L1" before the loading
	/// screen appears.
	/// </summary>
	IEnumerator ReallyNewGame()
	{
	    // The delay lets HideConfirmBox finish its 0.2 s + 0.3 s close animation before the load
	    // screen takes over.
	    yield return new WaitForSeconds(0.6f);
        EnterLevelName(0);
	    StartCoroutine(LoadLevelAfter());
	}


	/// <summary>
	/// Shows a one-button message. The OK button appears at once, the box grows from 0.3 s to 0.5
	/// s, and the text then fades in. YesBtn.userData is left as it is.
	/// </summary>
	public IEnumerator ShowMessegeBox(string Message)
	{

		OkBtn.hidden = false;
		
		// Set before the first wait, so taps during the opening animation are already blocked.
		// Closing through OK runs the "No" path, which clears it.
		OnConfirmScreen = true;
		ConfirmText.text = Message + "\n\nOK";
		ConfirmText.zIndex = -8;
	    BgConfirm.hidden = false;

        yield return new WaitForSeconds(0.3f);
        
	    // Grows the box from a flat line to full height over 0.2 s.
	    BgConfirm.scaleFromTo(0.2f, new Vector3(1, 0.0001f, -3), new Vector3(1,1,-3), Easing.Linear.easeIn);
        
        yield return new WaitForSeconds(0.2f);
        
	    ConfirmText.hidden = false;
	    ConfirmText.alphaTo(0.1f, 1, Easing.Linear.easeIn);
	    ConfirmText.zIndex = -8;
		
	}
	
	/// <summary>
	/// With Hide true it closes whichever box is open and ignores Message and YesData, so callers
	/// pass filler values. With Hide false it opens a Yes/No box.
	/// </summary>
	IEnumerator HideConfirmBox(bool Hide, string Message, string YesData){
	    
	    
	    // Hide collapses the box, and OnConfirmScreen is cleared only after the whole 0.7 s
	    // animation. Menu taps stay blocked until then.
	    if (Hide)
	    {
            // Closing timeline: the text fades out at 0 s, the box collapses from 0.2 s, and at
            // 0.5 s the box and text are hidden while the overlay starts to clear. The flag drops
            // at 0.7 s.
            ConfirmText.alphaTo(0.1f, 0, Easing.Linear.easeIn);
	        NoBtn.hidden = true;
	        YesBtn.hidden = true;
	        OkBtn.hidden = true;
            
            yield return new WaitForSeconds(0.2f);
            
	        BgConfirm.scaleFromTo(0.2f, new Vector3(1, 1, -3), new Vector3(1, 0.0001f, -3), Easing.Linear.easeIn);

            yield return new WaitForSeconds(0.3f);

	        // Clears the dimming overlay that the caller turned on when it opened the box.
	        StartCoroutine(Black(true, 0, 0.2f));
	        ConfirmText.hidden = true;
            BgConfirm.hidden = true;
            
	        yield return new WaitForSeconds(0.2f);

	        OnConfirmScreen = false;
	    }
	    else
	    {
	        // Reuses the single Yes button and points it at the action passed in. Whichever
	        // confirm box opened last decides what Yes does.
	        YesBtn.userData = YesData;
	        
		    // Set before the open animation, so taps on menu buttons during the 0.5 s opening are
		    // already ignored.
		    OnConfirmScreen = true;
		    ConfirmText.text = Message + "\n\nYES\tNO";
		    ConfirmText.zIndex = -8;
            BgConfirm.hidden = false;

            yield return new WaitForSeconds(0.3f);
            
            BgConfirm.scaleFromTo(0.2f, new Vector3(1, 0.0001f, -3), new Vector3(1,1,-3), Easing.Linear.easeIn);
            
            yield return new WaitForSeconds(0.2f);

            // Yes and No appear only once the box has finished growing at 0.5 s.
            NoBtn.hidden = false;
	        YesBtn.hidden = false;
	        ConfirmText.hidden = false;
	        ConfirmText.alphaTo(0.1f,1, Easing.Linear.easeIn);
            
	    }
	    
	}

    
	//Start
    void CreateStartPanel()
    {
        // The logo starts at 4% from the left. BlockStartBtn and HideMainMenu later shrink it and
        // move it.
        MainLogo = UI.firstToolkit.addSprite("Logo.png", 0, 0);
        MainLogo.positionFromLeft(0.04f);

        StartBtn = UIStateButton.create("BgBtns.png", "BgBtnsPress.png", 0, 0);
        StartBtn.positionFromLeft(0.4f, 0.04f);
        // The Start button has its own handler and skips the OnConfirmScreen check, because no
        // dialog can be open on the first screen.
        StartBtn.onTouchDown += BlockStartBtn;

        StartBtn.touchDownSound = StartBtnSound;
        StartBtn.setSize(340, 45);

        TextStart = MyText.addTextInstance("Start", 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        TextStart.parentUIObject = StartBtn;
        TextStart.positionCenter();

        // userData here is the label instance, not a string. Unlike the other menu buttons, it is
        // never routed through a string switch.
        StartBtn.userData = TextStart;
    }
    
    void CreateToLevelLoadPanel()
    {
		// Placeholder text. EnterLevelName replaces it with "Level N: name" before it is shown.
		NameOfLevel = MyText.addTextInstance("Level1",0,0,1,-5);
		NameOfLevel.pixelsFromCenter(-200,0);
        NameOfLevel.hidden = true;
        NameOfLevel.alphaTo(0.1f, 0, Easing.Linear.easeIn);
        
		// Filled from TipsLevel by LoadLevelAfter.
		TipsLevelText = MyText.addTextInstance("Tips",0,0,0.4f,-5, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        TipsLevelText.pixelsFromCenter(0,0);
        TipsLevelText.hidden = true;
        
        LoadLevelBnt = UIStateButton.create("BgBtns.png","BgBtnsPress.png",0,0);
        LoadLevelBnt.zIndex = -5;
		// Each press advances the loading sequence, and NextToLoadLevel decides what the press
		// does from IndexNextTo.
		LoadLevelBnt.onTouchDown += NextToLoadLevel;
    	LoadLevelBnt.touchDownSound = StartBtnSound;
        LoadLevelBnt.setSize(340, 45);

        NextScreenLevelText = MyText.addTextInstance("Next", 0, 0, 0.45f, -5, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        NextScreenLevelText.parentUIObject = LoadLevelBnt;
        NextScreenLevelText.positionCenter();
	    // The button is positioned after its label is parented, then both are hidden until
	    // LoadLevelAfter reveals them.
	    LoadLevelBnt.pixelsFromBottomRight(10, 10);
	    LoadLevelBnt.hidden = true;
	    NextScreenLevelText.hidden = true;
    }
    
    /// <summary>
    /// Shrinks the logo to 70% while moving it to the corner, and squashes the Start button to zero
    /// height over 0.2 s.
    /// </summary>
    void BlockStartBtn(UIButton sender)
    {
        MainLogo.scaleTo(0.2f, new Vector3(0.7f, 0.7f, 0), Easing.Linear.easeIn);
        MainLogo.positionTo(0.2f, new Vector3(20, -20, 0), Easing.Linear.easeIn);
        
        StartBtn.scaleTo(0.2f, new Vector3(1, 0, 0), Easing.Linear.easeIn);
        StartCoroutine(HideStartBtn());
    }
    
    /// <summary>
    /// The 0.3 s wait lets the 0.2 s squash finish before the title and main buttons slide in and
    /// the Start button is hidden.
    /// </summary>
    IEnumerator HideStartBtn()
    {
	    StartBtn.hidden = false;
        yield return new WaitForSeconds(0.3f);
	    
	    TitleMenu.hidden = false;
	    TitleMenu.alphaTo(1.2f, 0.7f, Easing.Linear.easeIn);

        HideMainMenu(false);
        TextStart.hidden = true;

        StartBtn.hidden = true;
    }

	//MainPanel
    void CreateMainPanel()
    {
        // A layout spacing of 1 stacks the four buttons almost touching. Their final places come
        // from the positionTo calls below.
        MainPanelBtnsLayout = new UIVerticalLayout(1);
        MainPanelBtnsLayout.positionFromTopLeft(0.3f, 0.05f);

        // These strings are both the button labels and the userData keys that BlockMenuBtn
        // switches on. Renaming a label here without matching the case label breaks that button.
        string[] MainData = new string[4] { "Continue", "New Game", "Options", "Exit Game" };

        for (int j = 0; j < MainPanelBtns.Length; j++)
        {
            MainPanelBtns[j] = UIStateButton.create("BgBtns.png", "BgBtnsPress.png", 0, 0);
            MainPanelBtns[j].userData = MainData[j];
            MainPanelBtnsLayout.addChild(MainPanelBtns[j]);
            MainPanelBtns[j].onTouchDown += BlockMenuBtn;
			
            MainPanelBtns[j].touchDownSound = StartBtnSound;
            MainPanelBtns[j].setSize(340, 45);
        }

        for (int i = 0; i < MainPanelTextBtn.Length; i++)
        {
            MainPanelTextBtn[i] = MyText.addTextInstance(MainData[i], 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
            MainPanelTextBtn[i].parentUIObject = MainPanelBtns[i];
            MainPanelTextBtn[i].positionCenter();
            
            // A near-instant move puts the buttons 450 px off-screen to the left, 55 px apart,
            // ready for HideMainMenu to slide them in.
            MainPanelBtns[i].positionTo(0.0001f, new Vector3(-450, i * -55, 1), Easing.Linear.easeIn);
        }
    }

    /// <summary>
    /// Hide true slides the logo and all four buttons off to the left (x -450) over 0.2 s. Hide
    /// false brings them back, and the Back button is faded out because the main list has no use
    /// for it.
    /// </summary>
    void HideMainMenu(bool Hide)
    {
        if (Hide)
        {
            MainLogo.positionTo(0.2f, new Vector3(-250, -20, 1), Easing.Linear.easeIn);
            
            for (int i = 0; i < MainPanelBtns.Length; i++)
            {
                MainPanelBtns[i].positionTo(0.2f, new Vector3(-450, i * -55, 1), Easing.Linear.easeIn);
            }
        }
        else
        {
            MainLogo.positionTo(0.2f, new Vector3(20, -20, 1), Easing.Linear.easeIn);
            
            for (int i = 0; i < MainPanelBtns.Length; i++)
            {
                // Slides the buttons in on a diagonal, each one 45 px further right and 55 px
                // lower than the one before.
                MainPanelBtns[i].positionTo(0.2f, new Vector3(i * 45, i * -55, 1), Easing.Linear.easeIn);
            }
            StartCoroutine(HideBackMainMenu(true));
        }

    }

    /// <summary>
    /// Fades the Back Menu button and its label over 0.2 s. When showing, the fade runs while the
    /// button is still hidden, and it is unhidden only after the 0.2 s wait.
    /// </summary>
    IEnumerator HideBackMainMenu(bool hide)
    {
        if (hide)
        {
            BackMainPanelBtns.alphaTo(0.2f, 0, Easing.Linear.easeIn);
            BackMainPanelTextBtn.alphaTo(0.2f, 0, Easing.Linear.easeIn);
            
            yield return new WaitForSeconds(0.2f);
            
            BackMainPanelBtns.hidden = true;
            BackMainPanelTextBtn.hidden = true;
        }
        else
        {
            BackMainPanelBtns.alphaTo(0.2f, 1, Easing.Linear.easeIn);
            BackMainPanelTextBtn.alphaTo(0.2f, 1, Easing.Linear.easeIn);
            
            yield return new WaitForSeconds(0.2f);
            
            BackMainPanelBtns.hidden = false;
            BackMainPanelTextBtn.hidden = false;
        }
    }
    
    
    //OptionsPanel

    void CreateOptionsPanel()
    {
        // The controls and their background strips sit in two separate layouts (spacing 40 and
        // 16), offset by 10 px from each other, so each strip sits behind one control row.
        OptionsPanelBtnsLayout = new UIVerticalLayout(40);
        OptionsPanelBgLayout = new UIVerticalLayout(16);

        for (int i = 0; i < BgOptions.Length; i++)
        {
            // Backgrounds use z 5, behind the controls, and start hidden until
            // HideOptionsPanel(false) runs.
            BgOptions[i] = UI.firstToolkit.addSprite("BgBtns.png", 0, 0,5);
            BgOptions[i].centerize();
            BgOptions[i].pixelsFromCenter(0, 0);
            BgOptions[i].setSize(340, 45);
            OptionsPanelBgLayout.addChild(BgOptions[i]);
            BgOptions[i].hidden = true;
        }
        
        VolumeSlider = UISlider.create("SliderKnob.png", "BgSlider.png", 0, 0, UISliderLayout.Horizontal, 2,true);
        VolumeSlider.highlightedTouchOffsets = new UIEdgeOffsets(30, 20, 30, 20);
        VolumeSlider.continuous = true;
        // Volume applies to the AudioListener live while the slider is dragged. It reaches
        // GlobalStatics only when SaveOptions runs on exit or level load.
        VolumeSlider.onChange += delegate(UISlider sender, float val)
        {
            MasterVolNum = val;
            AudioListener.volume = val;
            
        };
        VolumeSlider.value = MasterVolNum;
        
        // Each toggle only writes its bool. Update applies BGM to the root AudioSource, and the
        // Music and Vibration flags go out through SaveOptions.
        OptionBtn[0] = UIToggleButton.create("OnBtn.png", "OffBtn.png", "OnBtn.png", 0, 0);
        OptionBtn[0].setSize(74, 25);
        OptionBtn[0].onToggle += delegate(UIToggleButton sender, bool newValue)
        {
            MusicOptionOn = newValue;
        };
        OptionBtn[0].selected = MusicOptionOn;

        OptionBtn[1] = UIToggleButton.create("OnBtn.png", "OffBtn.png", "OnBtn.png", 0, 0);
        OptionBtn[1].setSize(74, 25);
        OptionBtn[1].onToggle += delegate(UIToggleButton sender, bool newValue)
        {
            BGMOptionOn = newValue;
        };
        OptionBtn[1].selected = BGMOptionOn;

        OptionBtn[2] = UIToggleButton.create("OnBtn.png", "OffBtn.png", "OnBtn.png", 0, 0);
        OptionBtn[2].setSize(74, 25);
        OptionBtn[2].onToggle += delegate(UIToggleButton sender, bool newValue)
        {
            VibrationOptionOn = newValue;
        };
        OptionBtn[2].selected = VibrationOptionOn;

        // The blank lines space the labels so each one lines up with its control row.
        OptionsText = MyText.addTextInstance("Volumen\n\n\nMusic\n\n\nBGM\n\n\nVibration", 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
        OptionsText.parentUIObject = OptionsPanelBtnsLayout;
        OptionsText.pixelsFromTopRight(0, 140);
        
        OptionsPanelBtnsLayout.addChild(VolumeSlider);
        OptionsPanelBtnsLayout.addChild(OptionBtn[0]);
        OptionsPanelBtnsLayout.addChild(OptionBtn[1]);
        OptionsPanelBtnsLayout.addChild(OptionBtn[2]);
        OptionsPanelBtnsLayout.alignMode = UIAbstractContainer.UIContainerAlignMode.Center;
        OptionsPanelBtnsLayout.pixelsFromTopRight(80,110);
        
        OptionsPanelBgLayout.alignMode = UIAbstractContainer.UIContainerAlignMode.Center;
        OptionsPanelBgLayout.pixelsFromTopRight(70, 100);
        
        OptionBtn[0].hidden = true;
        OptionBtn[1].hidden = true;
        OptionBtn[2].hidden = true;
        VolumeSlider.hidden = true;
        OptionsText.hidden = true;

        // Routed through BlockMenuBtn as "Back Menu", which returns to the main list from both
        // Options and Continue.
        BackMainPanelBtns = UIStateButton.create("BgBtns.png", "BgBtnsPress.png", 0, 0);
        BackMainPanelBtns.userData = "Back Menu";
        BackMainPanelBtns.onTouchDown += BlockMenuBtn;
        BackMainPanelBtns.touchDownSound = StartBtnSound;
        BackMainPanelBtns.setSize(340,45);

        BackMainPanelTextBtn = MyText.addTextInstance("Back Menu",0 ,0, 0.45f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        BackMainPanelTextBtn.parentUIObject = BackMainPanelBtns;
        BackMainPanelTextBtn.positionCenter();

        BackMainPanelBtns.pixelsFromBottomRight(10,20);
        // A near-instant fade to alpha 0, so the first show through HideBackMainMenu fades up from
        // invisible.
        BackMainPanelBtns.alphaTo(0.001f, 0, Easing.Linear.easeIn);
        BackMainPanelTextBtn.alphaTo(0.001f, 0, Easing.Linear.easeIn);
        BackMainPanelBtns.hidden = true;
    }
	/// <summary>
	/// Hide fades everything to 0 but hides only the toggles and slider, leaving the backgrounds
	/// and labels unhidden at alpha 0. Showing fades the backgrounds first and the controls 0.2 s
	/// later.
	/// </summary>
	IEnumerator HideOptionsPanel(bool Hide)
	{
		if (Hide)
        {
			for (int i = 0; i < BgOptions.Length; i++)
	        {
	            BgOptions[i].alphaTo(0.2f, 0, Easing.Linear.easeIn);
	        }
            OptionsText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
            OptionBtn[0].alphaTo(0.2f, 0, Easing.Linear.easeIn);
            OptionBtn[1].alphaTo(0.2f, 0, Easing.Linear.easeIn);
            OptionBtn[2].alphaTo(0.2f, 0, Easing.Linear.easeIn);
            VolumeSlider.alphaTo(0.2f, 0, Easing.Linear.easeIn);
            
            yield return new WaitForSeconds(0.2f);
            
            OptionBtn[0].hidden = true;
            OptionBtn[1].hidden = true;
            OptionBtn[2].hidden = true;
            VolumeSlider.hidden = true;
        }
        else
        {
            OptionBtn[0].hidden = false;
            OptionBtn[1].hidden = false;
            OptionBtn[2].hidden = false;
            VolumeSlider.hidden = false;
            OptionsText.hidden = false;

            // The controls are refreshed from the fields each time the panel opens, so they match
            // the values read from GlobalStatics.
            VolumeSlider.value = MasterVolNum;

            OptionBtn[0].selected = MusicOptionOn;
            OptionBtn[1].selected = BGMOptionOn;
            OptionBtn[2].selected = VibrationOptionOn;
            for (int i = 0; i < BgOptions.Length; i++)
	        {
	        	BgOptions[i].hidden = false;
	            BgOptions[i].alphaTo(0.2f, 1, Easing.Linear.easeIn);
	        }
	    
            yield return new WaitForSeconds(0.2f);
	    
            OptionsText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
            OptionBtn[0].alphaTo(0.2f, 1, Easing.Linear.easeIn);
            OptionBtn[1].alphaTo(0.2f, 1, Easing.Linear.easeIn);
            OptionBtn[2].alphaTo(0.2f, 1, Easing.Linear.easeIn);
            VolumeSlider.alphaTo(0.2f, 1, Easing.Linear.easeIn);
        }
	}
   
    //StatsPanel
    void CreateContinuePanel()
    {
       // MedalsNum is added to, not reset, so it holds the sum of CurrentTo over all nine levels
       // only if it starts at zero. For example, levels at 3, 2 and 0 medals give 5 when it starts
       // at 0. This method must run once per scene load or the total doubles.
       for (int i = 0; i < LevelsStates.Length; i++)
        {
            MedalsNum += LevelsStates[i].CurrentTo;
        }
        
        // Level buttons are built in order and stop at the first level whose predecessor is not
        // done. Later slots stay null, so every loop over ContinuePanelBtns must apply the same
        // break rule or it hits a null entry.
        for (int i = 0; i < ContinuePanelBtns.Length; i++)
        {
            if (i > 0)
            {
                // Level i is listed only when level i-1 is done. Whether it opens also depends on
                // the medal total reaching its NeedTo, which CreateContinueElement decides.
                if (LevelsStates[i - 1].IsDone)
                {
                    CreateContinueElement(i, LevelsStates[i].NeedTo, MedalsNum, LevelsStates[i].CurrentTo);
                }
                else
                {
                    break;
                }
            }
            else
            {
                // The first level always gets a need of 0, so it is always unlocked whatever its
                // own NeedTo holds.
                CreateContinueElement(i, 0, MedalsNum, LevelsStates[i].CurrentTo);
            }
        }
        
        // Spacing 13 stacks the four stat icons and the Shop button in one column. StatsText is
        // parented to this layout and its line breaks keep it level with the icons.
        ContinueStatsPanelLayout = new UIVerticalLayout(13);

        // Shows the current ScoreNum. SetStatsValues refreshes it after each purchase.
        MoneyText = MyText.addTextInstance("Points: " + ScoreNum,0,0, 0.45f);
        MoneyText.pixelsFromTopRight(50, 20);
        MoneyText.zIndex = -3;

        StatsText = MyText.addTextInstance("0", 0, 0, 0.45f);
        StatsText.alignMode = UITextAlignMode.Right;
        StatsText.verticalAlignMode = UITextVerticalAlignMode.Middle;
        StatsText.parentUIObject = ContinueStatsPanelLayout;
        StatsText.zIndex = -3;
        
        StatsLF = UI.firstToolkit.addSprite("Chicken.png", 0, 0);
        StatsLF.setSize(56, 50);

        StatsLH = UI.firstToolkit.addSprite("Malteada.png", 0, 0);
        StatsLH.setSize(32, 50);

        StatsP = UI.firstToolkit.addSprite("Power.png", 0, 0);
        StatsP.setSize(50, 50);

        StatsC = UI.firstToolkit.addSprite("Medalla.png", 0, 0);
        StatsC.setSize(32, 50);

		// Routed through BlockMenuBtn, starting as "Buy Stuff". Its userData and label are swapped
		// when the shop opens and when Continue is shown again.
		BuyStuffBtn = UIStateButton.create("BgBtns.png", "BgBtnsPress.png", 0, 0);
		BuyStuffBtn.userData = "Buy Stuff";
		BuyStuffBtn.onTouchDown += BlockMenuBtn;
		BuyStuffBtn.touchDownSound = StartBtnSound;
		BuyStuffBtn.setSize(340,45);
		
		BuyTextBtn = MyText.addTextInstance("Shop",0 ,0, 0.45f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		BuyTextBtn.parentUIObject = BuyStuffBtn;
        BuyTextBtn.positionCenter();
		
        ContinueStatsPanelLayout.addChild(StatsLF);
        ContinueStatsPanelLayout.addChild(StatsLH);
        ContinueStatsPanelLayout.addChild(StatsP);
        ContinueStatsPanelLayout.addChild(StatsC);
        ContinueStatsPanelLayout.addChild(BuyStuffBtn);
        
        ContinueStatsPanelLayout.alignMode = UIAbstractContainer.UIContainerAlignMode.Center;
        ContinueStatsPanelLayout.pixelsFromTopRight(90, 190);

        StatsText.pixelsFromTopLeft(0, 40);
        
        // Fills MoneyText and StatsText with their first values before the panel is faded out.
        SetStatsValues();
        
        // Everything built here is faded to 0 and hidden, so the Continue screen stays closed
        // until HideContinueElements(false).
        MoneyText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsLF.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsLH.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsP.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsC.alphaTo(0.2f, 0, Easing.Linear.easeIn);
    	BuyStuffBtn.alphaTo(0.2f, 0, Easing.Linear.easeIn);
    	BuyTextBtn.alphaTo(0.2f, 0, Easing.Linear.easeIn);
    	HideContinueElements(true);
    }
    
    /// <summary>
    /// Called after every purchase and each time the Continue screen opens, so both labels follow
    /// the fields. {0:} uses the default formatting, so LFNum 2 prints " x 2".
    /// </summary>
    void SetStatsValues()
    {
        MoneyText.text = "Points: " + ScoreNum;
        MoneyText.zIndex = -3;
        
        // The blank lines line each count up with its icon in the stats column, in the order LF,
        // LH, P, continues.
        StatsText.text = string.Format("\n x {0:}\n\n\n x {1:}\n\n\n x {2:}\n\n\n x {3:}", LFNum, LHNum, PNum, ContinuesNum);
        StatsText.zIndex = -3;
    }

    /// <summary>
    /// INeed is the medal total the level needs, IHaveFull the player's total over all levels, and
    /// IHave the medals earned in this level. The level is locked when IHaveFull &lt; INeed.
    /// </summary>
    void CreateContinueElement(int Index, int INeed, int IHaveFull, int IHave)
    {
        ContinuePanelBtns[Index] = UIStateButton.create("BgItemNormal.png", "BgItemOver.png", 0, 0);
        ContinuePanelBtns[Index].zIndex = -2;

        // Level pictures are named Level1.png to Level9.png, taken from the zero-based index plus
        // one.
        LevelDisplay[Index] = UI.firstToolkit.addSprite("Level" + (Index + 1) + ".png", 0, 0, 0);
        LevelDisplay[Index].parentUIObject = ContinuePanelBtns[Index];
        LevelDisplay[Index].positionFromTop(0);
        LevelDisplay[Index].zIndex = -3;
        
        ContinuePanelTextBtn[Index] = MyText.addTextInstance(string.Empty, 0, 0, 0.4f, -3, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Middle);
		
		// "Done" marks a level whose golden star is earned, and "None" is shown otherwise.
		string GolStarsSo = "None";
		
		if (IhaveGoldenStars[Index])
		{
            GolStarsSo = "Done";
		}
		
        // A level is locked when the total medals are below what it needs. Its picture stays
        // hidden, and its userData becomes a "You Need N" text that BlockCantLevelBtn shows
        // instead of loading a level.
        if (IHaveFull < INeed)
        {
            LevelDisplay[Index].hidden = true;
            
            ContinuePanelBtns[Index].userData = "You Need " + INeed;
            ContinuePanelBtns[Index].onTouchDown += BlockCantLevelBtn;
            // LevelName is joined into the format string itself, so any brace in a level name
            // would be read as a format item. For example, a locked level needing 12 with 3 medals
            // shows the name, then "None", "=12" and "3/5".
            ContinuePanelTextBtn[Index].text = string.Format(LevelsStates[Index].LevelName + "\n\n{0:0}\n\n={1:0}\n\n{2:0}/5", GolStarsSo, INeed, IHave);
        }
        else
        {
            // Unlocked buttons carry "L1" to "L9", which BlockLevelBtn maps back to index 0 to 8.
            // This format must match that switch and the one in NextToLoadLevel.
            ContinuePanelBtns[Index].userData = "L" + (Index + 1);
            ContinuePanelBtns[Index].onTouchDown += BlockLevelBtn;
			// Unlocked levels show "Done" where locked ones show the medal need.
			ContinuePanelTextBtn[Index].text = string.Format(LevelsStates[Index].LevelName + "\n\n{0:0}\n\nDone\n\n{1:0}/5", GolStarsSo, IHave);
        }

        ContinuePanelTextBtn[Index].parentUIObject = ContinuePanelBtns[Index];
        ContinuePanelTextBtn[Index].positionFromTopRight(0.3f, 0.15f);

        // Lays the buttons out in a three-by-three grid, three per column. For example, index 4 is
        // column two (260 px from the top) and row one (1*180+10 = 190 px from the left).
        if (Index < 3)
        {
            ContinuePanelBtns[Index].pixelsFromTopLeft(20, (Index) * 180+10);
        }
        else if (2 < Index && Index < 6)
        {
            ContinuePanelBtns[Index].pixelsFromTopLeft(260, (Index - 3) * 180+10);
        }
        else
        {
            ContinuePanelBtns[Index].pixelsFromTopLeft(500, (Index - 6) * 180+10);
        }
     	
    }

    /// <summary>
    /// Hides or shows only the level grid, leaving the stats column and Shop button in place. The
    /// shop opens over the same screen this way.
    /// </summary>
    void HideContinueLevelsElements(bool Hide)
    {
        if (Hide)
        {
            for (int i = 0; i < ContinuePanelBtns.Length; i++)
            {
                if (i > 0)
                {
                    if (LevelsStates[i- 1].IsDone)
                    {
                        ContinuePanelBtns[i].hidden = true;
                        LevelDisplay[i].hidden = true;
                        ContinuePanelTextBtn[i].hidden = true;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    ContinuePanelBtns[i].hidden = true;
                    LevelDisplay[i].hidden = true;
                    ContinuePanelTextBtn[i].hidden = true;
                }

            }
        }
        else
        {
            for (int i = 0; i < ContinuePanelBtns.Length; i++)
            {
                if (i > 0)
                {
                    if (LevelsStates[i - 1].IsDone)
                    {
                        ContinuePanelBtns[i].hidden = false;
                        
                        // The level picture is shown only when the medal total meets the need,
                        // matching the locked rule used when the button was built.
                        if (MedalsNum >= LevelsStates[i].NeedTo)
                        {
                            // Locked levels keep their button and text visible but leave the
                            // picture hidden.
                            LevelDisplay[i].hidden = false;
                        }
                        
                        ContinuePanelTextBtn[i].hidden = false;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    ContinuePanelBtns[i].hidden = false;

                    if (MedalsNum >= LevelsStates[i].NeedTo)
                    {
                        LevelDisplay[i].hidden = false;
                    }
                    
                    ContinuePanelTextBtn[i].hidden = false;
                }

            }
        }
    }

    /// <summary>
    /// Fades the stats column out over 0.2 s, then hides it.
    /// </summary>
    IEnumerator HideFullContinue()
    {
        MoneyText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsLF.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsLH.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsP.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        StatsC.alphaTo(0.2f, 0, Easing.Linear.easeIn);
    	BuyStuffBtn.alphaTo(0.2f, 0, Easing.Linear.easeIn);
    	BuyTextBtn.alphaTo(0.2f, 0, Easing.Linear.easeIn);
    			
        yield return new WaitForSeconds(0.2f);
        
        MoneyText.hidden = true;
        StatsText.hidden = true;
        StatsLF.hidden = true;
        StatsLH.hidden = true;
        StatsP.hidden = true;
        StatsC.hidden = true;
        BuyStuffBtn.hidden = true;
        BuyTextBtn.hidden = true;
    }
    
    /// <summary>
    /// Starts 0.3 s later, after the 0.2 s main-menu slide has ended, then unhides the stats column
    /// and fades it up to full alpha.
    /// </summary>
    IEnumerator ShowFullContinue()
    {
    	
        yield return new WaitForSeconds(0.3f);
    	
        MoneyText.hidden = false;
        StatsText.hidden = false;
        StatsLF.hidden = false;
        StatsLH.hidden = false;
        StatsP.hidden = false;
        StatsC.hidden = false;
        BuyStuffBtn.hidden = false;
        BuyTextBtn.hidden = false;

        MoneyText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
        StatsText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
        StatsLF.alphaTo(0.2f, 1, Easing.Linear.easeIn);
        StatsLH.alphaTo(0.2f, 1, Easing.Linear.easeIn);
        StatsP.alphaTo(0.2f, 1, Easing.Linear.easeIn);
        StatsC.alphaTo(0.2f, 1, Easing.Linear.easeIn);
    	BuyStuffBtn.alphaTo(0.2f, 1, Easing.Linear.easeIn);
    	BuyTextBtn.alphaTo(0.2f, 1, Easing.Linear.easeIn);
    }
    
    /// <summary>
    /// Drives the whole Continue screen: the stats column through the two fade coroutines and the
    /// level grid directly, using the same stop-at-first-unfinished rule as CreateContinuePanel.
    /// </summary>
    void HideContinueElements(bool Hide)
    {
        if (Hide)
        {
            StartCoroutine(HideFullContinue());

            for (int i = 0; i < ContinuePanelBtns.Length; i++)
            {
                if (i > 0)
                {
                    if (LevelsStates[i - 1].IsDone)
                    {
                        ContinuePanelBtns[i].hidden = true;
                        LevelDisplay[i].hidden = true;
                        ContinuePanelTextBtn[i].hidden = true;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    ContinuePanelBtns[i].hidden = true;
                    LevelDisplay[i].hidden = true;
                    ContinuePanelTextBtn[i].hidden = true;
                }

            }
        }
        else
        {
        	// Stats are refreshed first so the column fades in with current counts and points.
        	SetStatsValues();
        	
            StartCoroutine(ShowFullContinue());
            
            for (int i = 0; i < ContinuePanelBtns.Length; i++)
            {
                if (i > 0)
                {
                    if (LevelsStates[i - 1].IsDone)
                    {
                        ContinuePanelBtns[i].hidden = false;

                        if (MedalsNum >= LevelsStates[i].NeedTo)
                        {
                            LevelDisplay[i].hidden = false;
                        }
                        
                        ContinuePanelTextBtn[i].hidden = false;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    ContinuePanelBtns[i].hidden = false;
                    
                    if (MedalsNum >= LevelsStates[i].NeedTo)
                    {
                        LevelDisplay[i].hidden = false;
                    }
                    
                    ContinuePanelTextBtn[i].hidden = false;
                }

            }
        }
    }
    
    //BuyPanel
    void CreateBuyPanel()
    {
		// Two columns with spacing 5: BuyLayout for consumables and BuyLayoutGuns for weapons.
		BuyLayout = new UIVerticalLayout(5);
        BuyLayoutGuns = new UIVerticalLayout(5);

		string[] Sprite =
        {
            "Chicken.png", "Malteada.png", "Power.png", "Medalla.png",
			"ak47.psd","m60.psd","Fire.psd","Vulcan.psd","HiperPunch.psd"
        };

        // Each weapon text lists its star requirement and price. The four consumables list only a
        // price.
        string[] InfoTexts =
        {
            "Buy 70% Energy\n\n\n\nPoints " + CostLF, "Buy 30% Energy\n\n\n\nPoints " + CostLH, "Buy Full Power\n\n\n\nPoints " + CostP,
            "Buy 1 Continue\n\n\n\nPoints " + CostC, 
			"Get Ak47\n\nNeed " + SN_Ak47 + " Stars\n\nPoints " + CostAk47, "Get M60 \n\nNeed " + SN_M60 + " Stars\n\nPoints " + CostM60,
			"Get Flamethrower\n\nNeed " + SN_Flame + " Stars\n\nPoints " + CostFlame, "Get Vulcan Gun\n\nNeed " + SN_Vulcan + " Stars\n\nPoints " + CostVulcan,
			"Get Hiper Punch\n\nNeed " + SN_HiperPunch + " Stars\n\nPoints " + CostHiperPunch
        };

        // Item picture widths in px in Sprite order; all are drawn 50 px high.
        int[] ImgWidths =
        {
           58, 31, 50, 31, 66, 64, 50, 86, 50
        };
        
        // Routing keys read by BlockBuyBtn. Its "Continue" entry belongs to that handler only and
        // is separate from the menu's "Continue" key in BlockMenuBtn.
        string[] BuyBtnTypes =
        {
           "Life Full", "Life Half", "Power", "Continue",
           "ak47","m60","Flame","Vulcan","HiperPunch"
        };
		
		// Sprite, InfoTexts, ImgWidths and BuyBtnTypes are parallel arrays, each indexed by i, so
		// each needs nine entries to match BuyBtns.
		for (int i = 0; i < BuyBtns.Length; i++)
		{
            CreateBuyElement(i, BuyBtnTypes[i], Sprite[i], ImgWidths[i], InfoTexts[i]);
		}

        // The consumable column sits at 1% from the left and the weapon column at 20%.
        BuyLayout.positionFromTopLeft(0.1f,0.01f);
        BuyLayoutGuns.positionFromTopLeft(0.1f,0.2f);
    }
    
    void CreateBuyElement(int Index,string BtnData, string NameImg, int ImgWidth, string InfoTo)
    {
        // The button carries its routing key in userData, with its picture and info text parented
        // to it.
        BuyBtns[Index] = UIStateButton.create("BgBuyStuff.png", "BgBuyPress.png", 0, 0);
        BuyBtns[Index].userData = BtnData;
        BuyBtns[Index].onTouchDown += BlockBuyBtn;
        BuyShows[Index] = UI.firstToolkit.addSprite(NameImg, 0, 0);
        BuyShows[Index].setSize(ImgWidth,50);
        BuyShows[Index].parentUIObject = BuyBtns[Index];
        // The picture sits near the top left of its button and the info text near the top right.
        BuyShows[Index].positionFromTopLeft(0.3f, 0.1f);
        
        BuyInfoText[Index] = MyText.addTextInstance(InfoTo, 0, 0, 0.3f, 0, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Top);
        BuyInfoText[Index].parentUIObject = BuyBtns[Index];
        BuyInfoText[Index].positionFromTopRight(0.04f, 0.05f);
        
        // Every element starts hidden and at alpha 0, so HideBuyElements(false) can fade it up
        // from invisible.
        BuyBtns[Index].hidden = true;
        BuyShows[Index].hidden = true;
        BuyInfoText[Index].hidden = true;
        
        BuyBtns[Index].alphaTo(0.02f, 0, Easing.Linear.easeIn);
        BuyShows[Index].alphaTo(0.02f, 0, Easing.Linear.easeIn);
        BuyInfoText[Index].alphaTo(0.02f, 0, Easing.Linear.easeIn);

        // The first four items are consumables in the left column. The rest are weapons in the
        // second column.
        if (Index < 4)
        {
            BuyLayout.addChild(BuyBtns[Index]);
        }
        else
        {
            BuyLayoutGuns.addChild(BuyBtns[Index]);
        }
    }

    /// <summary>
    /// Showing unhides buttons, pictures and texts and fades them to full alpha over 0.1 s.
    /// </summary>
    void HideBuyElements(bool Hide)
    {
        if (Hide)
        {
            for (int i = 0; i < BuyShows.Length; i++)
            {
            	BuyShows[i].alphaTo(0.1f, 0, Easing.Linear.easeIn);
            	BuyInfoText[i].alphaTo(0.1f, 0, Easing.Linear.easeIn);

                BuyBtns[i].hidden = true;
                // Hiding leaves the item pictures and texts unhidden and fades them to 0. Their
                // alpha makes them invisible, while their buttons are hidden outright.
                BuyShows[i].hidden = false;
            	BuyInfoText[i].hidden = false;
            }
        }
        else
        {
            for (int i = 0; i < BuyShows.Length; i++)
            {
                BuyBtns[i].hidden = false;
                BuyShows[i].hidden = false;
                BuyInfoText[i].hidden = false;
                
            	BuyBtns[i].alphaTo(0.1f, 1, Easing.Linear.easeIn);
            	BuyShows[i].alphaTo(0.1f, 1, Easing.Linear.easeIn);
            	BuyInfoText[i].alphaTo(0.1f, 1, Easing.Linear.easeIn);
            }
        }
    }
    
    
    //BtnEvents

    public IEnumerator LoadLevel(string LevelTo)
    {
        // The level starts with what was bought and the options set here, and they are saved; the
        // weapons bought are kept in memory only.
        GlobalStatics.BeginLifeFull = LFNum;
        GlobalStatics.BeginLifeHalf = LHNum;
        GlobalStatics.BeginPower = PNum;
        GlobalStatics.BeginContinues = ContinuesNum;
        GlobalStatics.ShowGun = new bool[] { GetAk47, GetM60, GetFlame, GetVulcan, GetHiperPunch };
        // The points left after shopping become both RealScore and Score, so the level starts from
        // the value shown here.
        GlobalStatics.RealScore = GlobalStatics.Score = ScoreNum;
        // Clears three state flags, so EndLevel reads false until something else sets it.
        GlobalStatics.PlayerDeath = GlobalStatics.Alert = GlobalStatics.EndLevel = false;
        // SaveOptions also calls GlobalStatics.SaveProgress, so the save runs after all the Begin*
        // and score fields above have been set.
        SaveOptions();
		// The dialog text is reused as a "Loading..." label, moved to the bottom right and faded
		// in over 0.2 s.
		ConfirmText.hidden = false;
		ConfirmText.text = "Loading...";
		ConfirmText.zIndex = -8;
		ConfirmText.positionFromBottomRight(0.05f, 0.05f);
        
        yield return new WaitForSeconds(0.2f);
        
	    ConfirmText.alphaTo(0.1f, 1, Easing.Linear.easeIn);

        yield return new WaitForSeconds(0.2f);
       
        // The await resumes only when loading ends. By then the scene has usually been replaced,
        // so the log line may never run.
        AsyncOperation async = Application.LoadLevelAsync(LevelTo);
        yield return async;
         
        Debug.Log("Loading complete");
    }
    
    
    /// <summary>
    /// Loading-screen timeline: panels are dismissed at once, the level name fades toward 0.3 alpha
    /// from 0.1 s, the tip appears and the overlay fades to opaque at 1.1 s, and the Next button
    /// appears at 1.4 s.
    /// </summary>
    IEnumerator LoadLevelAfter()
    {
		OkLoadLevel = true;

        // Index 4 is the loading-screen position, so PanelPos needs at least five entries.
        CurrentPanelPos = PanelPos[4];
    
        HideMainMenu(true);
        HideContinueElements(true);
        HideBuyElements(true);
        StartCoroutine(HideOptionsPanel(true));
        StartCoroutine(HideBackMainMenu(true));
        
        // The title is emptied rather than hidden, so the loading screen shows no heading.
        TitleMenu.text = string.Empty;
        TitleMenu.zIndex = -1;
        
        // Random.Range with int bounds excludes the upper bound, so any valid tip can be picked.
        // An empty TipsLevel array gives 0, and indexing it later throws.
        IndexTip = Random.Range(0, TipsLevel.Length);

        NameOfLevel.hidden = false;
        
        // Hidden directly here as well as through the fade that HideContinueElements starts.
        BuyStuffBtn.hidden = true;
        
        yield return new WaitForSeconds(0.1f);

        NameOfLevel.alphaTo(0.4f, 0.3f, Easing.Linear.easeIn);
        
        yield return new WaitForSeconds(1);
        
        TipsLevelText.hidden = false;
        TipsLevelText.text = TipsLevel[IndexTip];

        // The overlay fades to fully opaque behind the level name and tip.
        StartCoroutine(Black(false, 1f, 0.2f));
        
        yield return new WaitForSeconds(0.3f);
        
        LoadLevelBnt.hidden = false;
        NextScreenLevelText.hidden = false;
    }
    

    void NextToLoadLevel(UIButton button)
    {
        // The Next button is a two-step sequence. The first press (IndexNextTo 0) fades out the
        // level title and tips, and the second (1) loads the chapter. The counter is never reset,
        // so later presses do nothing.
        if (IndexNextTo == 0)
        {
            // AfterLoadLevel increments IndexNextTo only after a 0.3 s wait, so the check below is
            // still false during this same call, and one press never runs both steps.
            StartCoroutine(AfterLoadLevel());
        }

        if (IndexNextTo == 1)
        {
            LoadLevelBnt.hidden = true;
            NextScreenLevelText.hidden = true;
            
            // The overlay goes fully opaque while the scene loads.
            StartCoroutine(Black(false, 1f, 0.2f));
            
            // Maps "L1" to "L9" to the scene names Chapter01 to Chapter09. Any other SetLevelTo
            // loads nothing.
            switch (SetLevelTo)
            {
                case "L1":
                    StartCoroutine(LoadLevel("Chapter01"));
                    break;
                case "L2":
                    StartCoroutine(LoadLevel("Chapter02"));
                    break;
                case "L3":
                    StartCoroutine(LoadLevel("Chapter03"));
                    break;
                case "L4":
                    StartCoroutine(LoadLevel("Chapter04"));
                    break;
                case "L5":
                    StartCoroutine(LoadLevel("Chapter05"));
                    break;
                case "L6":
                    StartCoroutine(LoadLevel("Chapter06"));
                    break;
                case "L7":
                    StartCoroutine(LoadLevel("Chapter07"));
                    break;
                case "L8":
                    StartCoroutine(LoadLevel("Chapter08"));
                    break;
                case "L9":
                    StartCoroutine(LoadLevel("Chapter09"));
                    break;
                
            }
        }
    }
	
	/// <summary>
	/// Clears the overlay, fades out the level name and hides the tip. It then advances IndexNextTo
	/// at 0.3 s and shows the Next button again at 1.5 s for the second press.
	/// </summary>
	IEnumerator AfterLoadLevel()
	{
		
        ShowCinema = true;
        
        LoadLevelBnt.hidden = true;
        NextScreenLevelText.hidden = true;

        // The overlay fades from opaque to clear and is then hidden.
        StartCoroutine(Black(true, 0f, 0.2f));
        
		NameOfLevel.alphaTo(0.2f, 0, Easing.Linear.easeIn);
        TipsLevelText.hidden = true;
        
        yield return new WaitForSeconds(0.3f);
		
		NameOfLevel.hidden = true;
		IndexNextTo ++;
		
		yield return new WaitForSeconds(1.2f);
		
        LoadLevelBnt.hidden = false;
        NextScreenLevelText.hidden = false;
	}
	
    void Update()
    {
        // Keeps the root AudioSource enabled state in step with the BGM toggle every frame, so
        // flipping the option takes effect on the next frame without a separate callback.
        if (transform.root.audio.enabled != BGMOptionOn)
        {
            // transform.root.audio is the legacy shortcut to the AudioSource on the root object,
            // so one must be there.
            transform.root.audio.enabled = BGMOptionOn;
        }
        
        // Each Btn*Enabled flag is a one-frame latch: a menu action sets it, this frame reports
        // Btn*IsPressed true and clears the flag, and the next frame reports false again. A reader
        // polling IsPressed sees it for exactly one Update.
        if (BtnAEnabled)
        {
            BtnAIsPressed = true;
            BtnAEnabled = false;
        }
        else
        {
            BtnAIsPressed = false;
        }
        
        if (BtnBEnabled)
        {
            BtnBIsPressed = true;
            BtnBEnabled = false;
        }
        else
        {
            BtnBIsPressed = false;
        }
        
        if (BtnCEnabled)
        {
            BtnCIsPressed = true;
            BtnCEnabled = false;
        }
        else
        {
            BtnCIsPressed = false;
        }
        
    }
    
    /// <summary>
    /// Every menu button is ignored while a confirm or message box is open.
    /// </summary>
    void BlockMenuBtn(UIButton button)
    {
        // The string switch routes every main, Back and Shop button. An unknown string skips the
        // switch and only resets the title's z order.
        if (!OnConfirmScreen)
        {
            string BtnType = button.userData as string;
            switch (BtnType)
            {
                // Opens a Yes/No box tagged "NewGame" and dims the screen to 40%. ConfirmBtn does
                // the wipe if Yes is tapped.
                case "New Game":
					StartCoroutine(HideConfirmBox(false, "Are you sure you want to start new game?", "NewGame"));
                    StartCoroutine(Black(false, 0.4f, 0.2f));
                    break;
                // Opens the Continue screen. The Shop button is reset to its "Buy Stuff" state in
                // case the shop was open before.
                case "Continue":
                    HideMainMenu(true);
                    HideBuyElements(true);
                    CurrentPanelPos = PanelPos[2];
                    TitleMenu.text = "Continue";
       				BuyTextBtn.text = "Shop";
                    BuyStuffBtn.userData = "Buy Stuff";
                    HideContinueElements(false);

                    StartCoroutine(HideBackMainMenu(false));
                    
                    // Pulses BtnAIsPressed on the next Update. Options uses B and Exit Game uses C
                    // the same way.
                    BtnAEnabled = true;
  
                    break;
				// This button toggles: its userData swaps between "Buy Stuff" and "Continue" so
				// the same button opens the shop and returns from it.
				case "Buy Stuff":
					CurrentPanelPos = PanelPos[3];
					TitleMenu.text = "Continue / Shop";
					BuyTextBtn.text = "Back Continue Menu";
            		BuyStuffBtn.userData = "Continue";
					HideBuyElements(false);
					// The shop replaces only the level grid, so the stats column and points stay
					// visible while buying.
					HideContinueLevelsElements(true);

                    break;
                case "Trainning":

                    break;
                // Slides the main list out and fades the options controls in, refreshed from the
                // current fields.
                case "Options":
                    HideMainMenu(true);
                    StartCoroutine(HideOptionsPanel(false));
                    CurrentPanelPos = PanelPos[1];
                    TitleMenu.text = "Options";
                    StartCoroutine(HideBackMainMenu(false));
                    
                    BtnBEnabled = true;
  
                    break;
                // Hides every sub-panel whichever one was open. HideMainMenu(false) slides the
                // main list back and also fades out the Back button.
                case "Back Menu":
                    HideMainMenu(false);
                    HideContinueElements(true);
                    HideBuyElements(true);
                    StartCoroutine(HideOptionsPanel(true));
                    CurrentPanelPos = PanelPos[0];
                    TitleMenu.text = "Main Menu";
                    break;
                // Opens a Yes/No box tagged "Exit" and dims the screen. ConfirmBtn saves and quits
                // on Yes.
                case "Exit Game":
                    StartCoroutine(HideConfirmBox(false,"Do you want to exit?", "Exit"));
                    StartCoroutine(Black(false, 0.4f, 0.2f));

                    BtnCEnabled = true;
  
                    break;
            }
            // Runs after every tap that passes the gate, keeping the title in front.
            TitleMenu.zIndex = -1;
        }
    }
    
    /// <summary>
    /// Runs without a tap when returning from a finished level. It replays the Start-button steps
    /// and then the Continue branch of BlockMenuBtn, landing on the Continue screen.
    /// </summary>
    void NextLevelChoice()
    {
        if (!OnConfirmScreen)
        {
            MainLogo.scaleTo(0.2f, new Vector3(0.7f, 0.7f, 0), Easing.Linear.easeIn);
            MainLogo.positionTo(0.2f, new Vector3(20, -20, 0), Easing.Linear.easeIn);
            
            StartBtn.scaleTo(0.2f, new Vector3(1, 0, 0), Easing.Linear.easeIn);
            StartBtn.hidden = false;

            TitleMenu.hidden = false;
            TitleMenu.alphaTo(1.2f, 0.7f, Easing.Linear.easeIn);

            HideMainMenu(false);
            TextStart.hidden = true;

            // StartBtn is shown and then hidden in the same frame, so it ends up hidden.
            StartBtn.hidden = true;

            // The menu is first slid in and then straight out again. Both moves run in the same
            // frame, so the final slide-out is what shows.
            HideMainMenu(true);
            HideBuyElements(true);
            CurrentPanelPos = PanelPos[2];
            TitleMenu.text = "Continue";
            TitleMenu.zIndex = -1;
            BuyTextBtn.text = "Shop";
            BuyStuffBtn.userData = "Buy Stuff";
            
            StartCoroutine(HideBackMainMenu(false));
            // Called twice in a row. Each call starts another fade-in coroutine over the same
            // elements.
            HideContinueElements(false);
            HideContinueElements(false);
            
        }
    }
    
    void EnterLevelName(int Index)
    {
        // Turns a zero-based index into the "L" tag that NextToLoadLevel reads. For example, index
        // 2 becomes "L3".
        SetLevelTo = "L" + (Index + 1);
        // For example, index 2 with the level name "Docks" gives "Level 3: Docks".
        NameOfLevel.text = "Level " + (Index + 1) + ": " + LevelsStates[Index].LevelName;
    }
    
    void BlockLevelBtn(UIButton button)
    {
        if (!OnConfirmScreen)
        {
            string LevelBtnType = button.userData as string;

			TempSaveBuyItems = true;
			
			// The load panel coroutine starts before the switch sets the level name. This works
			// because the coroutine runs to its first wait at once, and the name is only shown
			// through a fade afterwards.
			StartCoroutine(LoadLevelAfter());

            // A userData outside "L1" to "L9" leaves SetLevelTo at its previous value, which
            // starts as "L1".
            switch (LevelBtnType)
            {
                case "L1":
					EnterLevelName(0);
                    break;
                case "L2":
					EnterLevelName(1);
                    break;
                case "L3":
					EnterLevelName(2);
                    break;
                case "L4":
					EnterLevelName(3);
                    break;
                case "L5":
					EnterLevelName(4);
                    break;
                case "L6":
					EnterLevelName(5);
                    break;
                case "L7":
					EnterLevelName(6);
                    break;
                case "L8":
					EnterLevelName(7);
                    break;
                case "L9":
					EnterLevelName(8);
                    break;
            }
        }
    }
    
    /// <summary>
    /// Locked level buttons hold "You Need N" in userData, so the message reads, for example, "You
    /// Need 12 Medalls to open this Level". The screen is dimmed first and cleared when OK closes
    /// the box.
    /// </summary>
    void BlockCantLevelBtn(UIButton button)
    {
        if (!OnConfirmScreen)
        {
            string CantLevelBtnType = button.userData as string;

            StartCoroutine(Black(false, 0.4f, 0.2f));

            StartCoroutine(ShowMessegeBox(CantLevelBtnType + " Medalls to open this Level"));
        }
    }
    
	void BlockBuyBtn(UIButton button)
	{
		if (!OnConfirmScreen)
        {
		    string BuyBtnType = button.userData as string;
		    // The overlay dims before any branch runs. Each branch then opens a box whose close
		    // clears it.
		    StartCoroutine(Black(false, 0.4f, 0.2f));
		
			int GoldenStarsNum = 0;
		
			// Counts the golden stars earned across all levels. The weapon entries compare this
			// count against their SN_* thresholds, so, for example, the M60 needs at least 4
			// stars.
			for (int i = 0; i < IhaveGoldenStars.Length; i++)
			{
                if (IhaveGoldenStars[i])
                {
                    GoldenStarsNum++;
                }
			}
			
		    switch (BuyBtnType)
		    {
		        case "Life Full":
		            // The points check here runs before confirmation only. ConfirmBtn then
		            // subtracts the cost without checking again, so points can change between the
		            // two steps.
		            if (ScoreNum < CostLF)
		            {
						StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
		            }
		            else
		            {
						StartCoroutine(HideConfirmBox(false, "Buy 70% Energy?", "BuyLF"));
		            }
		            break;
		        case "Life Half":
		            if (ScoreNum < CostLH)
		            {
						StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
		            }
		            else
		            {
						StartCoroutine(HideConfirmBox(false, "Buy 30% Energy?", "BuyLH"));
		            }
		            break;
		        case "Power":
		            if (ScoreNum < CostP)
		            {
						StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
		            }
		            else
		            {
						StartCoroutine(HideConfirmBox(false, "Buy Full Power and Stamina?" , "BuyP"));
		            }
		            break;
		        case "Continue":
		            if (ScoreNum < CostC)
		            {
						StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
		            }
		            else
		            {
						StartCoroutine(HideConfirmBox(false,"Buy 1 Continue?", "BuyC"));
		            }
		            break;
			    case "ak47":
					// A weapon already owned only shows "Purchased" and updates its label. The
					// star requirement comes before the points check, so the player is told about
					// stars even when points are also short.
					if (GetAk47)
					{
						StartCoroutine(ShowMessegeBox("Purchased"));
						// The label is replaced only when an owned weapon is tapped, and its cost
						// line becomes "Purchased".
						BuyInfoText[4].text = "AK 47\n\n\n\nPurchased";
					}
					else if( GoldenStarsNum < SN_Ak47)
					 {
						 StartCoroutine(ShowMessegeBox("You Need " + SN_Ak47 + " Stars to Unlock"));
		            }
					else
					{
                        if (ScoreNum < CostAk47)
                        {
                            StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
                        }
                        else
                        {
                            StartCoroutine(HideConfirmBox(false, "Buy Ak47?", "BuyAk47"));
                        }
					}
		            break;
				case "m60":
					if (GetM60)
					{
						StartCoroutine(ShowMessegeBox("Purchased"));
						BuyInfoText[5].text = "M60\n\n\n\nPurchased";
					}
					else if( GoldenStarsNum < SN_M60)
					 {
						 StartCoroutine(ShowMessegeBox("You Need " + SN_M60 + " Stars to Unlock"));
		            }
					else
					{
                        if (ScoreNum < CostM60)
                        {
                            StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
                        }
                        else
                        {
                            StartCoroutine(HideConfirmBox(false, "Buy M60?", "BuyM60"));
                        }
					}
		            break;
				case "Flame":
					if (GetFlame)
					{
						StartCoroutine(ShowMessegeBox("Purchased"));
						BuyInfoText[6].text = "Flamethrower\n\n\n\nPurchased";
					}
					else if( GoldenStarsNum < SN_Flame)
					 {
						 StartCoroutine(ShowMessegeBox("You Need " + SN_Flame + " Stars to Unlock"));
		            }
					else
					{
                        // Only reached once the star count meets SN_Flame. Points are then checked
                        // against CostFlame.
                        if (ScoreNum < CostFlame)
                        {
                            StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
                        }
                        else
                        {
                            StartCoroutine(HideConfirmBox(false, "Buy Flamethrower?", "BuyFlame"));
                        }
					}
		            break;
				case "Vulcan":

					if (GetVulcan)
					{
						StartCoroutine(ShowMessegeBox("Purchased"));
						BuyInfoText[7].text = "Vulcan Gun\n\n\n\nPurchased";
					}
					else if( GoldenStarsNum < SN_Vulcan)
					 {
						 StartCoroutine(ShowMessegeBox("You Need " + SN_Vulcan + " Stars to Unlock"));
		            }
					else
					{
                        if (ScoreNum < CostVulcan)
                        {
                            StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
                        }
                        else
                        {
                            StartCoroutine(HideConfirmBox(false, "Buy Vulcan Gun?", "BuyVulcan"));
                        }
					}
		            break;

				case "HiperPunch":
					// Hiper Punch needs 8 stars, the highest threshold, so it opens only with
					// golden stars on at least eight levels.
					if (GetHiperPunch)
					{
						StartCoroutine(ShowMessegeBox("Purchased"));
						BuyInfoText[8].text = "Hiper Punch Gun\n\n\n\nPurchased";
					}
					else if( GoldenStarsNum < SN_HiperPunch)
					 {
						 StartCoroutine(ShowMessegeBox("You Need " + SN_HiperPunch + " Stars to Unlock"));
		            }
					else
					{
                        if (ScoreNum < CostHiperPunch)
                        {
                            StartCoroutine(ShowMessegeBox("Cannot afford the purchase"));
                        }
                        else
                        {
                            StartCoroutine(HideConfirmBox(false, "Buy Hiper Punch?", "BuyHiperPunch"));
                        }
					}
		            break;
		    }
        }
	}
}
