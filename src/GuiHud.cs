/*
 * Builds and runs the touch HUD for a level. It covers the health, power and stamina bars, the
 * joystick and A/B/C buttons, a pause menu with item, combo and option panels, game-over and
 * end-of-level stats screens, a timed button-sequence strip and a dialogue panel. Start creates
 * nearly every UI object at once, most of them hidden. Update then polls public flags set by other
 * scripts (ImDeath, IsKinematic, ShowSecuence, HiddeBossBar, IfSeePlayer) against private or
 * paired latch flags, so each change starts its show or hide routine once. Timed transitions run
 * as coroutines that share PauseGame, IsWorkingMenuTo and the full-screen fade sprite BgMenu.
 */
using UnityEngine;
using System.Collections;

public class GuiHud : MonoBehaviour 
{
	/// <summary>
	/// Bound to the three option toggles in Menu_OptionCreate, and pushed back into them each time
	/// the options panel is shown.
	/// </summary>
	public bool			MusicOptionOn = true;
	/// <summary>
	/// Update copies this onto the root AudioSource's enabled state every frame. It also gates the
	/// time-attack tick sound.
	/// </summary>
	public bool			BGMOptionOn = true;
	public bool			VibraOptionOn = true;
	public bool			LifeMaxRestrict = true;
	/// <summary>
	/// Chooses which pause panel ChangeMenu shows. BtnDo sets it from a menu button's userData, so
	/// it must match "Items", "Combos" or "Options" to have an effect.
	/// </summary>
	public string		CurrentPanel = "Items";
	/// <summary>
	/// Appended with ".png" to name the medal sprite, both at creation and again 0.3 s later in
	/// ApplyCurrentPlayerMedal.
	/// </summary>
	public string		PlayerName = "SrMedal";

	private UIText		MyText;
	private UIText		HitMyText;
	private UIText		CountMyText;
	/// <summary>
	/// Text instances made from MyText, HitMyText or CountMyText; the font object decides which
	/// glyph sheet each one uses.
	/// </summary>
	private UITextInstance	SubTitleText;
	private UITextInstance	HitText;
	private UITextInstance	GiveScore;
	private UITextInstance	CounterTxt;
	private UITextInstance	CounterTimeAttackTxt;
	private UITextInstance	ScoreText;
	private UITextInstance	GameOverTxt;
	private UITextInstance	ConfirmText;
	private UITextInstance	HaveGunText;
	private UITextInstance	CombosMainText;
	private UITextInstance	OptionsText;
	private UITextInstance	ExitGameText;

	private UITextInstance	StatsTitleTxt;
	private UITextInstance	StatsInfoTxt;
	private UITextInstance	StatsResultsTxt;
	private UITextInstance	NextLevelTxt;

	public UITextInstance	SaveProgressText;
	public Color			SubTitleColor;

	/// <summary>
	/// BtnAIsPressed and BtnBIsPressed are true for one Update pass after a touch. BtnCIsPressed is
	/// set by its touch handler and is not reset by Update.
	/// </summary>
	public bool				BtnAIsPressed;
	public bool				BtnBIsPressed;
	public bool				BtnCIsPressed;
	/// <summary>
	/// While true, Update stops reading the buttons and joystick, LevelTime stops growing and the
	/// time-attack clock stops counting down.
	/// </summary>
	public bool				PauseGame;
	/// <summary>
	/// IsKinematic is the request and IsPlayKinematic the latch. Update compares them so
	/// GoKinematic starts only once per change.
	/// </summary>
	public bool				IsKinematic;
	public bool				IsPlayKinematic;
	/// <summary>
	/// ShowSecuence is the request and IsShowSecuence the latch that resets the countdown and shows
	/// the strip once when the request turns on.
	/// </summary>
	public bool				ShowSecuence;
	public bool				IsShowSecuence;
	/// <summary>
	/// BadBtnSecuence is raised when an entered button mismatches. BadSecuence is raised by the
	/// final check; this class only ever sets either one to true.
	/// </summary>
	public bool				BadBtnSecuence;
	public bool				BadSecuence;
	/// <summary>
	/// ImDeath is read each frame and paired with the private PlayerDeath latch. ImLive is raised
	/// by ImAliveTo when the player takes a continue.
	/// </summary>
	public bool				ImDeath;
	public bool				ImLive;
	/// <summary>
	/// One-shot trigger: Update shows SeePlayerVoices[NumPlayEnemiesVoice] for 1.5 s and clears it.
	/// </summary>
	public bool				IfSeePlayer;
	/// <summary>
	/// HiddeBossBar is the request: true shows the boss bars through ShowBossBarTo(true), false
	/// hides them. ShowBossBar is the latch Update flips so each change applies once.
	/// </summary>
	public bool				ShowBossBar;
	public bool				HiddeBossBar;
	public bool				HaveGun;
	public bool				ExitToMainMenu;

	public bool				GoldStar;

	/// <summary>
	/// Each entry is "BtnA" or "BtnB". MySecuence is the target; MyCurrentSecuence is what has been
	/// entered so far and may be shorter.
	/// </summary>
	public string[]			MySecuence;
	public string[]			MyCurrentSecuence;
	public string[]			SeePlayerVoices;
	public string			GunName;
	/// <summary>
	/// Built once in Menu_ComboCreate by appending every ComboGroup's Name and Btns; AddComboList
	/// shows one of the two.
	/// </summary>
	public string			ComboListAFull;
	public string			ComboListBFull;

	/// <summary>
	/// Set by the touch callbacks and consumed by the next Update, which turns them into the
	/// one-pass IsPressed flags.
	/// </summary>
	private bool			BtnAEnabled;
	private bool			BtnBEnabled;
	/// <summary>
	/// True while the game-over screen is up; it keeps Update from starting ShownDeathScreen again
	/// each frame ImDeath stays true.
	/// </summary>
	private bool			PlayerDeath;
	private bool			BtnPauseEnabled;

	/// <summary>
	/// The on-screen buttons. The three Yes buttons share one image and position and differ only in
	/// their touch handler.
	/// </summary>
	private UIStateButton	UIBtnA;
	private UIStateButton	UIBtnB;
	private UIStateButton	UIBtnC;
	private UIStateButton	UIBtnPause;
	private UIStateButton 	YesBtn;
	private UIStateButton	YesBtn2;
	private UIStateButton	YesBtn3;
	private UIStateButton 	NoBtn;
	private UIStateButton 	OkBtn;
	private UIStateButton	ExitBtn;
	private UIStateButton	NextLevelBtn;

	/// <summary>
	/// Fixed sizes that the creation loops rely on: five item slots, four menu tabs, two combo
	/// tabs, four option plates, three toggles and five sequence slots.
	/// </summary>
	private UIStateButton[] ItemBtn = new UIStateButton[5];
	private UIStateButton[] MenuBtn = new UIStateButton[4];
	private UIStateButton[] ComboShowBtn = new UIStateButton[2];
	private UISprite[]		ItemIcon = new UISprite[5];
	private UISprite[]		ComboImg = new UISprite[2];
	private UISprite[]		BgOptions = new UISprite[4]; 
	private UITextInstance[]ItemTextInfo = new UITextInstance[5];
	private UITextInstance[]MenuBtnName = new UITextInstance[4];
	private UITextInstance[]ComboBtnName = new UITextInstance[2];
	private UIToggleButton[]OptionBtn = new UIToggleButton[3];
	private UISprite[]		SecBtns = new UISprite[5];
	public UIUVRect 		highlightedUVframe = UIUVRect.zero;

	private UITextInstance 	MenuTitle;
	private UITextInstance 	ItemsInfo;

	private UIHorizontalLayout itemLayout;
	private UIHorizontalLayout menuBtnLayout;
	private UIHorizontalLayout secuenceLayoutBtns;
	private UIHorizontalLayout comboLayout;
	private UIVerticalLayout   OptionsPanelBtnsLayout;
	private UIVerticalLayout   OptionsPanelBgLayout;

	private UISlider 		VolumeSlider;
	private UIProgressBar 	HealthBar;
	private UIProgressBar 	PowerBar;
	private UIProgressBar 	StaminaBar;
	private	UIProgressBar 	HealthBossABar;
	private	UIProgressBar 	StaminaBossBar;

	public AudioClip		PauseSound;
	public AudioClip		UseSound;
	public AudioClip		OkSound;
	public AudioClip		LevelCompletedSound;
	public AudioClip		GoldStarSound;
	public AudioClip		ChangeScreenSound;
	public AudioClip[]		EnemiesSounds;

	/// <summary>
	/// HealthTo, PowerTo and StaminaTo point at the same objects as HealthBar, PowerBar and
	/// StaminaBar; Update writes the values through them.
	/// </summary>
	private UIJoystick 		leftJoystick;
	private UIProgressBar 	HealthTo;
	private UIProgressBar 	PowerTo;
	private UIProgressBar 	StaminaTo;
	/// <summary>
	/// BgMenu is the full-screen fade sprite used by Black. BgKU and BgKD are the top and bottom
	/// bars that GoKinematic opens and closes.
	/// </summary>
	private UISprite		BgMenu;
	private UISprite		BgKU;
	private UISprite		BgKD;
	private UISprite 		BgBar;
	private UISprite 		BgPlayerMedal;
	private UISprite 		BgBossBar;
	private UISprite		BgHits;
	private UISprite		BgConfirm;
	private UISprite		BgStats;
	private UISprite		StatsMedalGet;
	private UISprite		StatsStartGet;

	/// <summary>
	/// Stepped joystick axes: -1, 0 or 1 per axis, refreshed only while not paused.
	/// </summary>
	public	float			JoyVertical;
	public  float			JoyHorizontal;

	/// <summary>
	/// Written into the bars each frame. The item handlers treat 0.999 or more as full.
	/// </summary>
	public	float			HealthValue;
	public	float			PowerValue;
	public	float			StaminaValue;
	/// <summary>
	/// The boss health bar shows HealthBossValue divided by HealthBossValueFull, e.g. 30 of 120
	/// fills a quarter.
	/// </summary>
	public	float			HealthBossValue;
	public	float			HealthBossValueFull;
	public	float			StaminaBossValue;

	/// <summary>
	/// Seconds left on the button-sequence countdown. It is reset to 2.5 and lowered by 0.1 every
	/// 0.1 s of real time.
	/// </summary>
	public	float 			TimeToMakeCinematic;
	public	float			MasterVolNum;
	/// <summary>
	/// Tick sounds per second in the last 50 s of time attack; 2 gives one tick every 0.5 s.
	/// </summary>
	public	float			AFrec = 2f;
	/// <summary>
	/// Time-attack seconds remaining. 600 shows as "10.00", in minutes and seconds.
	/// </summary>
	public	float			TimeAttackNum = 600f;

	/// <summary>
	/// Real-time stamp of the last sequence countdown tick. It uses realtimeSinceStartup, so time
	/// scale does not slow it.
	/// </summary>
	private float 			LastTimeToMakeCinematic;
	/// <summary>
	/// Starts at -1 so the first time-attack tick plays at once.
	/// </summary>
	private float 			lastPlayTime = -1F;

	public	int				ScoreValue;
	/// <summary>
	/// HitNum is the running combo. TempHitNum holds the last shown combo until HitsChange turns it
	/// into a score popup. HighestHit is the best combo and feeds the stats medal tiers.
	/// </summary>
	public	int				HitNum;
	public	int 			TempHitNum;
	public	int 			HighestHit;

	/// <summary>
	/// Item stock shown and spent in the item panel; ContNum and SecretNum are display-only there.
	/// </summary>
	public	int				LifeFullNum;
	public	int				LifeHalfNum;
	public	int				PowerNum;
	public	int				ContNum;
	public	int				ContUsed;
	public	int				SecretNum;
	public	int				NumPlayEnemiesVoice;

	/// <summary>
	/// The gun percentage is CurrentBullet * 100 / IniBullet in integer arithmetic, so IniBullet
	/// must be non-zero while HaveGun is true.
	/// </summary>
	public	int				CurrentBullet;
	public	int				IniBullet;

	public int				DefeatedEnemies;

	/// <summary>
	/// Must be assigned before Start; Menu_ComboCreate walks both arrays to build the combo text.
	/// </summary>
	public ComboGroup[]		MyCombosListA;
	public ComboGroup[]		MyCombosListB;

	/// <summary>
	/// Only when true is CounterTimeAttackTxt created, and every use of it is guarded by this flag.
	/// </summary>
	public bool				TimeAttack;
	/// <summary>
	/// Keeps an expired bonus level from starting the stats screen more than once.
	/// </summary>
	private bool			BonusEnd;
	public bool				IfBonusLevel;
	/// <summary>
	/// Set by ShowBossBarTo so the clock stops while a boss bar is up.
	/// </summary>
	public bool				PauseTimeAttack;
	public string			BonusStageName = "Bonus";

	public AudioClip		CounterSound;
	/// <summary>
	/// Blocks PauseWork while a menu open or close is running. It stays true until AppearMenu's
	/// last 0.2 s wait ends.
	/// </summary>
	private bool			IsWorkingMenuTo;
	/// <summary>
	/// Marks the last level: SetStats then forces 5 medals, hides the medals row and sends Next to
	/// FinalLoadLevel.
	/// </summary>
	public bool				RealEndGameFull;
	public bool				IsEndingLevel;
	/// <summary>
	/// Scaled seconds spent unpaused, shown as mm:ss on the stats screen.
	/// </summary>
	public float			LevelTime;

	/// <summary>
	/// CurrentDialogIndex picks the dialogue group to play. SetPerso indexes SetObjs for the
	/// current speaker's name, placement and camera focus.
	/// </summary>
	public DialogueGroup[]	TheDialogues;
	public bool				ShowDialogs;
	public int				CurrentDialogIndex;
	public DialogueGroupUsed[] SetObjs;
	private GameObject		CurrentFocus;

	public bool				ShowStartDialogue;
	public bool				DialogEndLevelGame;
	/// <summary>
	/// Its camera is enabled while dialogue shows, and Update moves it toward the speaker's Focus.
	/// </summary>
	public Transform		DialogCam;
	int						SetPerso;
	string					CurrentDialog = string.Empty;

	private UIStateButton	SkipDialogBtn;
	private UIStateButton	NextDialogBtn;
	private UITextInstance	DialogsText;

	// Use this for initialization
	void Start () 
	{
		// Whatever the width, the height alone picks the mode: 800 or taller gives fullscreen
		// 1280x800, anything shorter gives 1280x720.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (Screen.width > 1280)
			if (Screen.height >= 800)
				Screen.SetResolution(1280, 800, true);
			else
				Screen.SetResolution(1280, 720, true);
		else
			if (Screen.height >= 800)
				Screen.SetResolution(1280, 800, true);
			else
				Screen.SetResolution(1280, 720, true);
		// Each UIText wraps one font sheet and creates the text instances drawn with it.
		MyText		 	 = new UIText("fontMain", "fontMain.png");
		HitMyText 	 	 = new UIText("Hitsfont", "Hitsfont.png");
		CountMyText	 	 = new UIText("CountFont", "CountFont.png");
		IsKinematic 	 = false;
		// Seeds the sequence-countdown clock so the first tick waits a full 0.1 s.
		LastTimeToMakeCinematic = Time.realtimeSinceStartup;
		// Order matters. MenuCreate starts Black, which touches the pause button, A/B buttons and
		// joystick made in HUDCreate. CreateDialoguePanel must come last because it hides or shows
		// nearly everything made before it, including the time-attack counter.
		HUDCreate();
		MenuCreate();
		SecuencesBtnsCreate();
		GameOverCreate();
		GameFinalStatsCreate();
		BtnPauseEnabled = true;
		if (TimeAttack)
		{
			// The time-attack clock goes in the top-right corner, where the sequence counter also
			// sits; Update rewrites the placeholder text each frame.
			CounterTimeAttackTxt 			= CountMyText.addTextInstance("10.00", 0, 0);
			CounterTimeAttackTxt.pixelsFromTopRight(10, 10);
			CounterTimeAttackTxt.textScale 	= 0.8f;
		}
		CreateDialoguePanel();
	}

	void LateUpdate ()
	{
		// Escape or Home quits the application outright. The Menu key goes through PauseGameBtn,
		// which ignores it during dialogue or death.
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home))
		{
			Application.Quit();
		}

		if (Input.GetKeyUp(KeyCode.Menu))
		{
			PauseGameBtn();
		}
	}

	/// <summary>
	/// Fades BgMenu's alpha to To over TimeTo seconds. With Show true it reveals the controls at
	/// once and hides BgMenu after the fade. With Show false it shows BgMenu and hides the controls
	/// at once, without waiting. Callers pass To 1 for full black and 0.42 for the pause dim.
	/// </summary>
	IEnumerator Black(bool Show, float To, float TimeTo)
	{
		BgMenu.alphaTo(TimeTo, To, Easing.Linear.easeIn);
		if (Show)
		{
			UIBtnPause.hidden 		= false;
			UIBtnA.hidden 			= false;
			UIBtnB.hidden 			= false;
			leftJoystick.hidden 	= false;
			yield return new WaitForSeconds (TimeTo);
			BgMenu.hidden 			= true;
			BgMenu.hidden 			= true;
			Debug.Log("Bg Gone");
		} 
		else 
		{
			BgMenu.hidden			= false;
			UIBtnPause.hidden 		= true;
			UIBtnA.hidden 			= true;
			UIBtnB.hidden 			= true;
			leftJoystick.hidden 	= true;
			leftJoystick.___hidden 	= true;
		}
	}
	
	/// <summary>
	/// Builds the in-play HUD: subtitle, combo text, score, save notice, gun text, score popup,
	/// A/B/C and pause buttons, joystick, the player bars under the medal sprite, and then the boss
	/// bars.
	/// </summary>
	void HUDCreate()
	{
		SubTitleText 				= MyText.addTextInstance(string.Empty, 0, 0);
		SubTitleText.pixelsFromBottom(20);
		SubTitleText.textScale 		=  0.65f;  
		SubTitleText.zIndex 		= -8;
		HitText 					= HitMyText.addTextInstance(string.Empty, 0, 0);
		// Stays hidden until Hits reports more than two hits.
		HitText.pixelsFromRight(-30, 30);
		HitText.textScale 			=  1.3f;  
		HitText.zIndex 				= -3;
		HitText.hidden 				= true;
		ScoreText					= MyText.addTextInstance(string.Empty, 0, 0);
		ScoreText.textScale 		=  0.5f; 
		// Writes the initial "Points: 0000000000" before the first Update.
		Score(0);
		SaveProgressText			= MyText.addTextInstance("Saving Progress", 0, 0);
		SaveProgressText.zIndex		= -9;
		SaveProgressText.textScale  = 0.4f; 
		SaveProgressText.pixelsFromTopLeft(30, 30);
		SaveProgressText.hidden 	= true;
		HaveGunText					= MyText.addTextInstance("AK-47 100%", 0, 0);
		HaveGunText.pixelsFromTopLeft(186, 186);
		HaveGunText.textScale  		=  0.7f; 
		HaveGunText.hidden 			= true;
		GiveScore					= MyText.addTextInstance(string.Empty, 0, 0);
		GiveScore.positionFromRight(0.1f);
		GiveScore.textScale 		=  0.5f; 
		// Faded to zero almost at once, so the popup stays invisible until HitsChange fades it in.
		GiveScore.alphaTo(0.001f, 0f, Easing.Linear.easeIn);
		// The touch handlers only set latches; Update turns them into one-pass presses.
		UIBtnA 					= UIStateButton.create("BtnANormal.png", "BtnAPress.png");
		UIBtnA.pixelsFromBottomRight(92, 25);
		UIBtnA.onTouchDown 		+= this.BtnADown;
		UIBtnA.zIndex			= -6;
		UIBtnB 					= UIStateButton.create("BtnBNormal.png", "BtnBPress.png");
		UIBtnB.pixelsFromBottomRight(10, 162);
		UIBtnB.onTouchDown 		+= this.BtnBDown; 
		UIBtnB.zIndex			= -6;
		UIBtnC 					= UIStateButton.create("BtnCNormal.png", "BtnCPress.png", 0, 0);
		UIBtnC.pixelsFromBottomRight(247, 10); 
		UIBtnC.onTouchDown 		+= this.BtnCDown;
		UIBtnPause 				= UIStateButton.create("BtnPauseNormal.png", "BtnPausePress.png", 0, 0);
		UIBtnPause.positionFromTop(0.03f);
		UIBtnPause.onTouchDown	+= BtnPauseDown;
		UIBtnPause.touchDownSound = PauseSound;
		// The joystick's touch area spans half the screen width and is 350 px tall. Its placement
		// is derived from the screen size, e.g. 1280 wide gives a horizontal offset of 182.
		leftJoystick 			= UIJoystick.create("Arrow.png", new Rect(0, Screen.height / 2, Screen.width / 2, 350), 
													Screen.width / 7, -Screen.height/4);
		leftJoystick.deadZone 	= new Vector2(0.1f, 0.1f);
		leftJoystick.addBackgroundSprite("BaseArrow.png");
		leftJoystick.zIndex		= -4;
		// BgBar and ScoreText are parented to the medal sprite, and the bar layout to BgBar, so
		// later positions are relative to the medal.
		BgBar					= UI.firstToolkit.addSprite("BgBars.png", 0, 0);
		BgPlayerMedal			= UI.firstToolkit.addSprite(PlayerName + ".png", 0, 0);
		HealthBar				= UIProgressBar.create("HealthBar.png", 0, 0);
		// Only the power bar resizes its texture as the value changes; health and stamina keep a
		// fixed texture size.
		HealthBar.resizeTextureOnChange = false;
		HealthTo				= HealthBar;
		PowerBar				= UIProgressBar.create("PowerBar.png", 0, 0);
		PowerBar.resizeTextureOnChange = true;
		PowerTo					= PowerBar;
		StaminaBar				= UIProgressBar.create("StaminaBar.png", 0, 0);
		StaminaBar.resizeTextureOnChange = false;
		StaminaTo				= StaminaBar;
		BgBar.parentUIObject			= BgPlayerMedal;
		ScoreText.parentUIObject		= BgPlayerMedal;
		// Stacks the three bars with 2 px spacing inside BgBar.
		UIVerticalLayout MainLayout = new UIVerticalLayout(2);
		MainLayout.addChild(HealthBar, PowerBar, StaminaBar);
		MainLayout.parentUIObject 		= BgBar;
		MainLayout.positionFromTopLeft(0.12f, 0.04f);
		BgBar.positionFromTopLeft(0.2f, 0.9f);
		ScoreText.positionFromTopLeft(0.01f, 1f);
		HUDBossCreate();

		// Sets the medal image again after 0.3 s, so a PlayerName set by another script just after
		// Start still takes effect.
		StartCoroutine(ApplyCurrentPlayerMedal());
	}

	IEnumerator ApplyCurrentPlayerMedal()
	{
		yield return new WaitForSeconds (0.3f);
		BgPlayerMedal.setSpriteImage(PlayerName + ".png");
	}

	/// <summary>
	/// Builds the boss bars full (value 1) and hidden. Update overwrites their values every frame,
	/// and ShowBossBarTo shows or hides them.
	/// </summary>
	void HUDBossCreate()
	{
		BgBossBar					= UI.firstToolkit.addSprite("BgBarsBoss.png", 0, 0);
		HealthBossABar				= UIProgressBar.create("HealthBarBoss.png", 0, 0);
		HealthBossABar.resizeTextureOnChange 	= false;
		HealthBossABar.value = 1;
		StaminaBossBar				= UIProgressBar.create("StaminaBar.png", 0, 0);
		StaminaBossBar.setSize(1, 42);
		StaminaBossBar.resizeTextureOnChange= false;
		StaminaBossBar.value = 1;
		UIVerticalLayout MainBossLayout = new UIVerticalLayout(2);
		MainBossLayout.addChild(HealthBossABar, StaminaBossBar);
		MainBossLayout.parentUIObject 		= BgBossBar;
		MainBossLayout.positionFromTopLeft(0.12f, 0.04f);
		BgBossBar.positionFromTopRight(0.05f, 0.01f);
		BgBossBar.hidden 			= true;
		HealthBossABar.hidden 		= true;
		StaminaBossBar.hidden 		= true;
	}

	/// <summary>
	/// Builds the confirm strip, the GAME OVER and confirm texts, and five invisible touch areas
	/// placed over the words of the prompts.
	/// </summary>
	void GameOverCreate()
	{
		BgConfirm 					= UI.firstToolkit.addSprite("BgConfirm.png", 0, 0, -5);
		BgConfirm.centerize();
		BgConfirm.pixelsFromCenter(-5, 0);
		BgConfirm.setSize(Screen.width / 2, 64);
		// Flattened to almost zero height; ShownDeathScreen opens it by scaling the height back to
		// 1.
		BgConfirm.scaleTo(0.01f, new Vector3(1, 0.0001f, -5), Easing.Linear.easeIn);
		BgConfirm.hidden 			= true;
		GameOverTxt 				= MyText.addTextInstance("GAME OVER", 0, 0, 1f, -8, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		GameOverTxt.positionCenter();
		GameOverTxt.alphaTo(0.01f, 0, Easing.Linear.easeIn);
		GameOverTxt.hidden 			= true;
		GameOverTxt.zIndex			= -8;
		// Built with ContNum as it is at Start; ShownDeathScreen and the exit prompts replace the
		// text before it is shown.
		ConfirmText 				= MyText.addTextInstance("Continues " + ContNum + "\n\nYES\tNO", 0, 0, 0.4f, -8, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		ConfirmText.pixelsFromCenter(80, 0);
		ConfirmText.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		ConfirmText.hidden 			= true;
		// Alpha 0, so only the prompt text is seen. In the death prompt "YES NO" this spot is YES.
		// In the exit prompts, which read "NO YES", YesBtn2 and YesBtn3 sit at the same spot and
		// act as NO, while NoBtn acts as YES and exits.
		YesBtn 						= UIStateButton.create("BgConfirm.png", "BgConfirm.png");
		YesBtn.zIndex				= -4;
		YesBtn.centerize();
		YesBtn.pixelsFromCenter(60, -50);
		YesBtn.setSize(80, Screen.height / 2);
		YesBtn.alphaFromTo(0.1f, 0f, 0f, Easing.Linear.easeIn);
		YesBtn.hidden 				= true;
		YesBtn.touchDownSound 		= OkSound;
		YesBtn.onTouchDown 			+= this.ContinueGameBtn;
		YesBtn2 					= UIStateButton.create("BgConfirm.png", "BgConfirm.png");
		YesBtn2.zIndex				= -4;
		YesBtn2.centerize();
		YesBtn2.pixelsFromCenter(60, -50);
		YesBtn2.setSize(80, Screen.height / 2);
		YesBtn2.alphaFromTo(0.1f, 0f, 0f, Easing.Linear.easeIn);
		YesBtn2.hidden 				= true;
		YesBtn2.touchDownSound 		= OkSound;
		YesBtn2.onTouchDown 		+= this.ContinueOptionsBtn;
		YesBtn3 					= UIStateButton.create("BgConfirm.png", "BgConfirm.png");
		YesBtn3.zIndex				= -4;
		YesBtn3.centerize();
		YesBtn3.pixelsFromCenter(60, -50);
		YesBtn3.setSize(80, Screen.height / 2);
		YesBtn3.alphaFromTo(0.1f, 0f, 0f, Easing.Linear.easeIn);
		YesBtn3.hidden 				= true;
		YesBtn3.touchDownSound 		= OkSound;
		YesBtn3.onTouchDown 		+= this.BtnPauseDown;
		NoBtn 						= UIStateButton.create("BgConfirm.png", "BgConfirm.png");
		NoBtn.zIndex				= -4;
		NoBtn.centerize();
		NoBtn.pixelsFromCenter(60, 50);
		NoBtn.setSize(80, Screen.height / 2);
		NoBtn.alphaFromTo(0.1f, 0f, 0f, Easing.Linear.easeIn);
		NoBtn.hidden 				= true;
		NoBtn.touchDownSound 		= OkSound;
		NoBtn.onTouchDown 			+= this.ExitGameBtn;
		// A half-screen touch area used when no continues are left; any tap on it exits.
		OkBtn 						= UIStateButton.create("BgConfirm.png", "BgConfirm.png");
		OkBtn.setSize(Screen.width / 2, Screen.height / 2);
		OkBtn.alphaFromTo(0.1f, 0f, 0f, Easing.Linear.easeIn);
		OkBtn.centerize();
		OkBtn.pixelsFromCenter(0, 0);
		OkBtn.touchDownSound 		= OkSound;
		OkBtn.onTouchDown 			+= this.ExitGameBtn;
		OkBtn.zIndex				= -4;
		OkBtn.hidden 				= true;
	}

	/// <summary>
	/// Builds the level-complete panel hidden. Next starts with ExitGameBtn, which SetStats may
	/// swap for another handler.
	/// </summary>
	void GameFinalStatsCreate()
	{
		BgStats 					= UI.firstToolkit.addSprite("BgItemNormal.png", 0, 0);
		BgStats.centerize();
		BgStats.pixelsFromCenter(0, 0);
		BgStats.setSize(Screen.width / 3f, Screen.height / 2f);
		BgStats.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		StatsTitleTxt 				= MyText.addTextInstance("LEVEL COMPLETED!", 0, 0);
		StatsTitleTxt.positionFromCenter(0f, 0f);
		StatsTitleTxt.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		StatsInfoTxt 				= MyText.addTextInstance(string.Empty, 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
		StatsResultsTxt 			= MyText.addTextInstance(string.Empty, 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Top);
		StatsInfoTxt.parentUIObject		= BgStats;
		StatsResultsTxt.parentUIObject	= BgStats;
		StatsInfoTxt.positionFromTopLeft(0.1f, 0.1f);
		StatsResultsTxt.positionFromTopRight(0.1f, 0.1f);
		StatsMedalGet 				= UI.firstToolkit.addSprite("Ciervo.psd", 0, 0);
		StatsMedalGet.parentUIObject= BgStats;
		StatsMedalGet.positionFromBottomRight(-0.05f, 0.1f);
		StatsStartGet 				= UI.firstToolkit.addSprite("Start.psd", 0, 0);
		StatsStartGet.parentUIObject= BgStats;
		StatsStartGet.positionFromBottomLeft(-0.05f, 0.1f);
		NextLevelBtn 				= UIStateButton.create("BgConfirm.png", "BgBtnsPress.png");
		NextLevelBtn.setSize(340, 45);
		NextLevelBtn.touchDownSound	= OkSound;
		NextLevelBtn.onTouchDown 	+= this.ExitGameBtn;
		NextLevelTxt 				= MyText.addTextInstance("Next Level", 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		NextLevelTxt.parentUIObject	= NextLevelBtn;
		NextLevelTxt.positionCenter();
		NextLevelBtn.pixelsFromBottom(20);
		BgStats.hidden 				= true;
		StatsTitleTxt.hidden 		= true;
		StatsInfoTxt.hidden 		= true;
		StatsResultsTxt.hidden 		= true;
		StatsMedalGet.hidden 		= true;
		StatsStartGet.hidden 		= true;
		NextLevelBtn.hidden			= true;
		NextLevelTxt.hidden 		= true;
	}

	/// <summary>
	/// Plays the level-complete tally. It hides the play texts, shows the title, waits, then
	/// reveals one stats row every 0.8–1 s with a counter sound, and shows the Next button last.
	/// </summary>
	IEnumerator SetStats()
	{
		ConfirmText.hidden 			= true;
		HaveGunText.hidden 			= true;
		HitText.hidden 				= true;
		GameOverTxt.hidden 			= true;
		if (IfBonusLevel)
			StatsTitleTxt.text 		= "BONUS COMPLETED!";
		// On the last level all five medals count as collected.
		if (RealEndGameFull)
			SecretNum 				= 5;
		StatsTitleTxt.hidden 		= false;
		StatsTitleTxt.alphaTo(0.1f, 0.5f, Easing.Linear.easeIn);
		transform.root.audio.PlayOneShot(LevelCompletedSound);
		IsEndingLevel 				= true;
		yield return new WaitForSeconds(1f);
		// Medal tiers. Gold needs at most 2 continues, 5 medals and a best combo of 50 or more,
		// and also sets GoldStar. Second tier needs at most 4 continues, over 2 medals and 30 or
		// more. Otherwise the "Ciervo.psd" image from creation stays. Example: 3 continues, 5
		// medals, best 60 fails gold on continues and gets "Bufalo.psd".
		if (ContUsed <= 2 && SecretNum > 4 && HighestHit >= 50)
		{
			StatsMedalGet.setSpriteImage("Lion.psd");
			GoldStar			 	= true;
		}else
		if (ContUsed <= 4 && SecretNum > 2 && HighestHit >= 30)
		{
			StatsMedalGet.setSpriteImage("Bufalo.psd");
		}
		// Slides the title toward the top, e.g. x about 388 on a 1280-wide screen.
		StatsTitleTxt.positionTo(0.3f, new Vector3 (Screen.width / 3.3f, -70, 0f), Easing.Linear.easeIn);
		yield return new WaitForSeconds(0.3f);
		BgStats.hidden 				= false;
		BgStats.alphaTo(0.2f, 0.3f, Easing.Linear.easeIn);
		yield return new WaitForSeconds(0.2f);
		StatsInfoTxt.hidden 		= false;
		StatsResultsTxt.hidden 		= false;
		StatsInfoTxt.text 			= "Points:\n\n";
		StatsResultsTxt.text 		= string.Format("{0:0}\n\n", ScoreValue);
		transform.root.audio.PlayOneShot(CounterSound);
		// Bonus levels show only points. An extra handler takes the place on NextLevelBtn of the
		// ExitGameBtn added at creation.
		if (!IfBonusLevel)
		{
			// Cases: last level gives FinalLoadLevel only; not last with 0 continues gives
			// BonusLoadLevel only; 1 or more continues keeps ExitGameBtn, which goes to the main
			// menu.
			if (RealEndGameFull || ContUsed < 1)
				NextLevelBtn.onTouchDown -= this.ExitGameBtn;
			if (RealEndGameFull)
				NextLevelBtn.onTouchDown += this.ExitGameBtnEndFullGame;
			else
			if (ContUsed < 1)
				NextLevelBtn.onTouchDown += this.ExitGameBtnToLoadBonus;
			yield return new WaitForSeconds(0.8f);
			StatsInfoTxt.text 		+= "Continues:\n\n";
			StatsResultsTxt.text 	+= string.Format("{0:0}\n\n", ContUsed);
			transform.root.audio.PlayOneShot(CounterSound);
			yield return new WaitForSeconds(0.8f);
			StatsInfoTxt.text 		+= "Time:\n\n";
			// Example: LevelTime 125.7 gives Minutes 2 and Seconds 5, shown as "02:05".
			int Minutes 			 = Mathf.FloorToInt(LevelTime / 60);
			int Seconds 			 = Mathf.FloorToInt(LevelTime - Minutes * 60);
			StatsResultsTxt.text 	+= string.Format("{0:00}:{1:00}\n\n", Minutes, Seconds);
			transform.root.audio.PlayOneShot(CounterSound);
			// The medals row is skipped on the last level, whose count was forced to 5.
			if (!RealEndGameFull)
			{
				yield return new WaitForSeconds(0.8f);
				StatsInfoTxt.text 		+= "Medals:\n\n";
				StatsResultsTxt.text 	+= string.Format("{0:0}/5\n\n", SecretNum);
				transform.root.audio.PlayOneShot(CounterSound);
			}
			yield return new WaitForSeconds(0.8f);
			StatsInfoTxt.text 		+= "Highest Hit:\n\n";
			StatsResultsTxt.text 	+= string.Format("{0:0}\n\n", HighestHit);
			transform.root.audio.PlayOneShot(CounterSound);
			yield return new WaitForSeconds(1f);
			StatsInfoTxt.text 		+= "Defeated Enemies:";
			StatsResultsTxt.text 	+= string.Format("{0:0}", DefeatedEnemies);
			transform.root.audio.PlayOneShot(CounterSound);
			yield return new WaitForSeconds(1.5f);
			// The medal pops from 10% to full size in 0.2 s; the star follows 1 s later only for
			// the gold tier.
			StatsMedalGet.hidden 	= false;
			StatsMedalGet.scaleFromTo(0.2f, new Vector3(0.1f, 0.1f, 1), new Vector3(1, 1 ,1), Easing.Linear.easeIn);
			transform.root.audio.PlayOneShot(PauseSound);
			if (GoldStar)
			{
				yield return new WaitForSeconds(1f);
				StatsStartGet.hidden = false;
				StatsStartGet.scaleFromTo(0.2f, new Vector3(0.1f, 0.1f, 1), new Vector3(1, 1 ,1), Easing.Linear.easeIn);
				transform.root.audio.PlayOneShot(GoldStarSound);
			}
		}
		// Next is shown only after the tally, so it cannot be tapped early. On bonus levels it
		// appears 0.5 s after the points row.
		yield return new WaitForSeconds(0.5f);
		NextLevelBtn.hidden			= false;
		NextLevelTxt.hidden 		= false;
	}

	/// <summary>
	/// Five sequence-slot sprites in a horizontal layout, plus the countdown text. Both start
	/// hidden, and the "03.30" placeholder is replaced by ButtomTimeSet.
	/// </summary>
	void SecuencesBtnsCreate()
	{
		secuenceLayoutBtns = new UIHorizontalLayout(5);
		CounterTxt						= CountMyText.addTextInstance("03.30", 0, 0);
		CounterTxt.pixelsFromTopRight(10, 10);
		CounterTxt.textScale 			=  0.8f; 
		CounterTxt.hidden 				= true;
		CounterTxt.zIndex				= -8;
		for(int i = 0; i < SecBtns.Length; i++)
		{
			SecBtns[i]				= UI.firstToolkit.addSprite("SecBtn_A.png", 0, 0);
			SecBtns[i].hidden 		= true;
			SecBtns[i].zIndex		= -8;
			secuenceLayoutBtns.addChild(SecBtns[i]);
		}
		secuenceLayoutBtns.pixelsFromTopLeft(10, 10);
	}

	/// <summary>
	/// Show true shows the buttons (not during dialogue); false hides them. MySecuence needs at
	/// least five entries, one per button.
	/// </summary>
	void ShowSecuenceBtns(bool Show)
	{
		// Hiding also covers the countdown text. While dialogue is up, a show request does
		// nothing.
		if (!Show)
		{
			for(int i = 0; i < SecBtns.Length; i++)
			{
				SecBtns[i].hidden 	= true;
			}
			CounterTxt.hidden 		= true;
		} else
			if (!ShowDialogs)
		{
			// Each slot is redrawn from MySecuence, which also undoes any "_None" dimming from
			// earlier correct presses.
			for(int i = 0; i < SecBtns.Length; i++)
			{
				SecBtns[i].hidden 	= false;
				SetSecBtnsImage(MySecuence[i], i);
			}
			CounterTxt.hidden 	= false;
			UIBtnB.hidden 		= false;
			UIBtnA.hidden 		= false;
		}
	}

	/// <summary>
	/// Maps a sequence code to its slot image; "_None" codes get the disabled image. Any other code
	/// leaves the slot unchanged.
	/// </summary>
	void SetSecBtnsImage(string Compare, int To)
	{
		switch(Compare)
		{
		case "BtnA":
				SecBtns[To].setSpriteImage("SecBtn_A.png");
				break;
		case "BtnA_None": 
				SecBtns[To].setSpriteImage("SecBtn_A_Disabled.png");
				break;
		case "BtnB":
				SecBtns[To].setSpriteImage("SecBtn_B.png");
				break;
		case "BtnB_None":
				SecBtns[To].setSpriteImage("SecBtn_B_Disabled.png");
				break;
		}
	}

	/// <summary>
	/// Checks only positions already entered. A match dims that slot; a mismatch redraws the whole
	/// strip and raises BadBtnSecuence.
	/// </summary>
	void SetCurrentSecBtnsImageGood(int Num)
	{
		if (MyCurrentSecuence.Length > Num)
			if (MyCurrentSecuence[Num] == MySecuence[Num])
			{
				SetSecBtnsImage(MySecuence[Num] + "_None", Num);
			}
			else
			{
				ShowSecuenceBtns(true);
				BadBtnSecuence 	= true;
			}
	}

	/// <summary>
	/// Raises BadSecuence for a mismatch at Num, or whenever fewer than five entries were made. So
	/// four correct presses still fail, e.g. A,B,A,A against A,B,A,A,B.
	/// </summary>
	void CheckGoodCinematic(int Num)
	{
		if (MyCurrentSecuence.Length > Num)
			if (MyCurrentSecuence[Num] != MySecuence[Num])
			{
				BadSecuence 	= true;
			}
		if (MyCurrentSecuence.Length < 5)
			BadSecuence 	= true;
	}

	/// <summary>
	/// Runs the slot check for positions 0 to 4 in order. Example: target A,B,A,A,B and entered
	/// A,A,A: slot 0 dims, slot 1 mismatches and redraws all five, then slot 2 matches and dims
	/// again.
	/// </summary>
	public void SetCurrentSecBtnsImage()
	{
		SetCurrentSecBtnsImageGood(0);
		SetCurrentSecBtnsImageGood(1);
		SetCurrentSecBtnsImageGood(2);
		SetCurrentSecBtnsImageGood(3);
		SetCurrentSecBtnsImageGood(4);
	}

	void MenuCreate()
	{
		// Scales the fade sprite by screen size over 16 in integer steps, e.g. 1280x720 gives
		// 80x45.
		BgMenu 					= UI.firstToolkit.addSprite("BgMenu.jpg", 0, 0);
		BgMenu.centerize();
		BgMenu.pixelsFromCenter(0, 0);
		BgMenu.scale			= new Vector3((Screen.width / 16), (Screen.height / 16), 0f);
		// The level opens black and fades in over 1.3 s.
		StartCoroutine			(Black (true, 0, 1.3f));
		// Letterbox bars start almost flat and at 0.7 alpha; GoKinematic scales their height to 8
		// to open them.
		BgKU					= UI.firstToolkit.addSprite("BgMenu.jpg", 0, 0);
		BgKU.scale				= new Vector3((Screen.width / 16), 0.01f, 1f);
		BgKU.pixelsFromTopLeft(-10, -100);
		BgKU.alphaTo(0.01f, 0.7f, Easing.Linear.easeIn);
		BgKU.zIndex				= 5;
		BgKD					= UI.firstToolkit.addSprite("BgMenu.jpg", 0, 0);
		BgKD.scale				= new Vector3((Screen.width / 16), 0.01f, 1f);
		BgKD.pixelsFromBottomLeft(-10, -100);
		BgKD.alphaTo(0.01f, 0.7f, Easing.Linear.easeIn);
		BgKD.zIndex				= 5;
		MenuTitle 				= MyText.addTextInstance("Item Menu", 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Right, UITextVerticalAlignMode.Top);
		MenuTitle.pixelsFromTopRight(20, 20);
		MenuTitle.hidden 		= true;
		// Each tab's name is both its label and its userData. Tabs 0–2 call BtnDo to switch
		// panels; tab 3, Resume, toggles pause.
		menuBtnLayout 							= new UIHorizontalLayout(4);
		string[] Names							= new string[4] {"Items", "Combos", "Options", "Resume"};
		for(int i = 0; i < MenuBtn.Length; i++)
		{
			CreateMenuElement(i, Names[i]);
		}
		MenuBtn[3].onTouchDown 					+= this.BtnPauseDown;
		MenuBtn[3].touchDownSound				= PauseSound;
		menuBtnLayout.positionFromBottomLeft(0.1f, 0.01f);
		menuBtnLayout.zIndex					= -2;
		Menu_ItemCreate();
		Menu_ComboCreate();
		// The options panel is built 0.4 s later, after Start has returned, so its controls are
		// null until then and AppearCurrentMenu leaves it alone.
		StartCoroutine (CreateOptionsPanelOk());
	}

	IEnumerator CreateOptionsPanelOk()
	{
		yield return new WaitForSeconds(0.4f);
		Menu_OptionCreate();
	}
	
	/// <summary>
	/// Five item slots built from parallel arrays by index. Only the first three get use handlers;
	/// Continues and Medals are display-only.
	/// </summary>
	void Menu_ItemCreate()
	{
		ItemsInfo					= MyText.addTextInstance("Gun: No Gun\n", 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
		ItemsInfo.pixelsFromLeft(50, 20);
		ItemsInfo.hidden 			= true;
		itemLayout					= new UIHorizontalLayout(2);
		string[] ImgItem 			= new string[5] 	{"Chicken.png", "Malteada.png", "Power.png", "Medalla.png", "Secrets.png"}; 
		string[] InfoItem 			= new string[5] 	{"70% Energy\n\nx 00\n\nTap-Use", "30% Energy\n\nx 00\n\nTap-Use", 
														"300% Power\n\nx 00\n\nTap-Use", "Continues\n\nx 00", "Medals\n\nx 00 / 05"};
		int[] NumImgWidth			= new int[5] 		{98, 51, 80, 56, 80};
		string[] BtnDataArray		= new string[5] 	{"Life Full", "Life Half", "Power", "Continue", "Medal"};
		for(int i = 0; i < ItemBtn.Length; i++)
		{
			CreateItemElement(i, BtnDataArray[i], ImgItem[i], NumImgWidth[i], InfoItem[i]);
		}
		// With stock and health under 0.999, one item is spent and 0.7 health is added, e.g. 0.2
		// becomes 0.9. At full health nothing is spent. SetItemValues then refreshes the slot's
		// count, caption and images.
		ItemBtn[0].onTouchDown 		+= (sender) =>
		{
			if (LifeFullNum > 0)
			{
				if (HealthValue >= 0.999f)
				{	
					HealthValue			= 1f;
					ItemBtn[0].setSpriteImage("BgItemOver.png");
				}
				else
				{
					LifeFullNum--;
					HealthValue 		+= 0.7f;
				}
			}
			else
			{
				ItemBtn[0].setSpriteImage("BgItemOver.png");
			}
			SetItemValues(LifeFullNum, "LF");
		};
		// Same rule as the first slot, but adds 0.3 health.
		ItemBtn[1].onTouchDown 		+= (sender) =>
		{
			if (LifeHalfNum > 0)
			{
				if (HealthValue >= 0.999f)
				{	
					HealthValue			= 1f;
					ItemBtn[1].setSpriteImage("BgItemOver.png");
				}
				else
				{
					LifeHalfNum--;
					HealthValue			+= 0.3f;
				}
			}
			else
			{
				ItemBtn[1].setSpriteImage("BgItemOver.png");
			}
			SetItemValues(LifeHalfNum, "LH");
		};
			// One power item refills both power and stamina to 1. It is spent only when either one
			// is below 0.999.
			ItemBtn[2].onTouchDown 		+= (sender) =>
			{
				if (PowerNum > 0)
				{
					if (PowerValue >= 0.999f && StaminaValue >= 0.999f)
					{	
						PowerValue			= 1f;
						StaminaValue		= 1f;
						ItemBtn[2].setSpriteImage("BgItemOver.png");
					}
					else
					{
						PowerNum--;
						PowerValue			= 1f;
						StaminaValue		= 1f;
					}
				}
				else
				{
					ItemBtn[2].setSpriteImage("BgItemOver.png");
				}
				SetItemValues(PowerNum, "P");
			};
		itemLayout.alignMode 		= UIAbstractContainer.UIContainerAlignMode.Center;
		itemLayout.positionFromLeft(-0.35f, 0.01f);
		itemLayout.zIndex			= -2;
	}

	/// <summary>
	/// Two tabs switch a shared text block between the A and B combo lists. The text is parented to
	/// a background sprite that joins the layout after the tabs.
	/// </summary>
	void Menu_ComboCreate()
	{
		comboLayout					= new UIHorizontalLayout(2);
		string[] ImgItem 			= new string[2] 	{"BtnANormal.png", "BtnBNormal.png"}; 
		string[] InfoItem 			= new string[2] 	{"Combo List\nfor A Buttom\n\nTap-Check", "Combo List\nfor B Buttom\n\nTap-Check"};
		int[] NumImgWidth			= new int[2] 		{90, 90};
		string[] BtnDataArray		= new string[2] 	{"ListA", "ListB"};
		for(int i = 0; i < ComboShowBtn.Length; i++)
		{
			CreateComboElement(i, BtnDataArray[i], ImgItem[i], NumImgWidth[i], InfoItem[i]);
		}
		ComboShowBtn[0].onTouchDown 		+= (sender) =>
		{
			AddComboList("A");
		};
		ComboShowBtn[1].onTouchDown 		+= (sender) =>
		{
			AddComboList("B");
		};
		UISprite TextImg 				= new UISprite();
		TextImg 						= UI.firstToolkit.addSprite("BgItemOver.png", 0, 0);
		CombosMainText				= MyText.addTextInstance(string.Empty, 0, 0, 0.4f, 0, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
		// Each entry becomes the name, a blank line, a tab-indented button string and another
		// blank line. String concatenation treats an unset field as empty.
		for (int i = 0; i < MyCombosListA.Length; i++)
		{
			ComboListAFull 			+= MyCombosListA[i].Name + "\n\n \t" + MyCombosListA[i].Btns + "\n\n";
		}
		for (int i = 0; i < MyCombosListB.Length; i++)
		{
			ComboListBFull 			+= MyCombosListB[i].Name + "\n\n \t" + MyCombosListB[i].Btns + "\n\n" ;
		}
		// Sets the initial text to list A, but this also unhides it, so it is hidden again below.
		AddComboList("A");
		CombosMainText.parentUIObject		= TextImg;
		CombosMainText.positionFromTop(-0.1f, 1.4f);
		CombosMainText.hidden 			= true;
		comboLayout.alignMode 		= UIAbstractContainer.UIContainerAlignMode.Left;
		comboLayout.positionFromLeft(-0.35f, 0.01f);
		comboLayout.zIndex			= -2;
		comboLayout.addChild(TextImg);
		TextImg.hidden 				= true;
	}

	/// <summary>
	/// "A" or "B" picks the list. Any other value only unhides the current text.
	/// </summary>
	void AddComboList(string Show)
	{
		if (Show == "A")
		{
			CombosMainText.text 		= ComboListAFull;
		}
		if (Show == "B")
		{
			CombosMainText.text 		= ComboListBFull;
		}
		CombosMainText.hidden 			= false;
	}

	/// <summary>
	/// Builds the options panel: four background plates and the Exit button stacked 16 px apart,
	/// and the volume slider and three toggles stacked 40 px apart on top. All start hidden.
	/// </summary>
	void Menu_OptionCreate()
	{
		OptionsPanelBtnsLayout		= new UIVerticalLayout(40);
		OptionsPanelBgLayout		= new UIVerticalLayout(16);
		for(int i = 0; i < BgOptions.Length; i++)
		{
			BgOptions[i]					= UI.firstToolkit.addSprite("BgConfirm.png", 0, 0);
			BgOptions[i].centerize();
			BgOptions[i].pixelsFromCenter(0, 0);
			BgOptions[i].setSize(340, 45);
			OptionsPanelBgLayout.addChild(BgOptions[i]);
			BgOptions[i].hidden 			= true;
		}

		VolumeSlider 					= UISlider.create("SliderKnob.png", "BgSlider.png", 0, 0, UISliderLayout.Horizontal, -2);
		VolumeSlider.highlightedTouchOffsets = new UIEdgeOffsets(30, 20, 30, 20);
		VolumeSlider.continuous 		= true;
		// With continuous set, dragging updates the stored volume and the global listener volume
		// as it moves.
		VolumeSlider.onChange 			+= (sender, val) =>
		{
			MasterVolNum 				= val;
			AudioListener.volume 		= val;
		};

		VolumeSlider.value				= MasterVolNum;
	
		// The three toggles write straight into MusicOptionOn, BGMOptionOn and VibraOptionOn.
		OptionBtn[0] 					= UIToggleButton.create("OnBtn.png", "OffBtn.png", "OnBtn.png", 0, 0);
		OptionBtn[0].setSize(74, 25);
		OptionBtn[0].onToggle 			+= (sender, newValue) =>
		{
			MusicOptionOn 				=	newValue;
		};
		OptionBtn[0].selected 			= MusicOptionOn;
		OptionBtn[0].zIndex				= -2;
		OptionBtn[1] 					= UIToggleButton.create("OnBtn.png", "OffBtn.png", "OnBtn.png", 0, 0);
		OptionBtn[1].setSize(74, 25);
		OptionBtn[1].onToggle 			+= (sender, newValue) =>
		{
			BGMOptionOn				 	=	newValue;
		};
		OptionBtn[1].selected 			= BGMOptionOn;
		OptionBtn[1].zIndex				= -2;
		OptionBtn[2] 					= UIToggleButton.create("OnBtn.png", "OffBtn.png", "OnBtn.png", 0, 0);
		OptionBtn[2].setSize(74, 25);
		OptionBtn[2].onToggle 			+= (sender, newValue) =>
		{
			VibraOptionOn			 	=	newValue;
		};
		OptionBtn[2].selected 			= VibraOptionOn;
		OptionBtn[2].zIndex				= -2;
		OptionsText                 	= MyText.addTextInstance ("Volumen\n\n\nMusic\n\n\nBGM\n\n\nVibration", 0, 0, 
																		0.45f, 0, 
																		Color.white, UITextAlignMode.Right, 
																		UITextVerticalAlignMode.Middle);
		OptionsText.parentUIObject      = OptionsPanelBtnsLayout;
		OptionsText.pixelsFromTopRight(0, 140);
		// Opens the exit confirmation through ExitGameScreen.
		ExitBtn 						= UIStateButton.create("BgConfirm.png", "BgBtnsPress.png");
		ExitBtn.userData				= "Back Menu";
		ExitBtn.onTouchDown			 	+= this.ExitGameScreen;
		ExitBtn.touchDownSound			= OkSound;
		ExitBtn.zIndex					= -2;
		ExitBtn.setSize(340, 45);
		ExitGameText					= MyText.addTextInstance("Exit Level", 0, 0, 0.45f, -2, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		ExitGameText.parentUIObject		= ExitBtn;
		ExitGameText.positionCenter();
		OptionBtn[0].hidden				= true;
		OptionBtn[1].hidden				= true;
		OptionBtn[2].hidden				= true;
		OptionsText.hidden				= true;
		VolumeSlider.hidden				= true;
		ExitBtn.hidden					= true;
		ExitGameText.hidden				= true;
		// Added to the plate layout, so Exit stacks as a fifth plate below the four backgrounds.
		OptionsPanelBgLayout.addChild(ExitBtn);
		OptionsPanelBtnsLayout.addChild(VolumeSlider, OptionBtn[0], OptionBtn[1], OptionBtn[2]);
		OptionsPanelBtnsLayout.alignMode= UIAbstractContainer.UIContainerAlignMode.Center;
		OptionsPanelBtnsLayout.pixelsFromCenter(-120, 10);
		OptionsPanelBgLayout.alignMode	= UIAbstractContainer.UIContainerAlignMode.Center;
		OptionsPanelBgLayout.pixelsFromCenter(-130, 0);
	}
	
	/// <summary>
	/// Slots above index 2 use the same image for both states and get no userData or sound, since
	/// they are never used.
	/// </summary>
	void CreateItemElement(int Index, string BtnData, string NameImg, int ImgWidth, string InfoTo)
	{
		if (Index > 2)
		{
			ItemBtn[Index]					= UIStateButton.create("BgItemOver.png", "BgItemOver.png");
		}
		else
		{
			ItemBtn[Index]					= UIStateButton.create("BgItemNormal.png", "BgItemOver.png");
			ItemBtn[Index].userData 		= BtnData;
			ItemBtn[Index].touchDownSound	= UseSound;
		}
		ItemIcon[Index]						= UI.firstToolkit.addSprite(NameImg, 0, 0);
		ItemIcon[Index].setSize(ImgWidth, 85);
		ItemIcon[Index].parentUIObject 		= ItemBtn[Index];
		ItemIcon[Index].positionFromTop(0.03f);
		ItemTextInfo[Index] 				= MyText.addTextInstance(InfoTo, 0, 0, 0.4f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Top);
		ItemTextInfo[Index].parentUIObject	= ItemBtn[Index];
		ItemTextInfo[Index].positionFromTop(0.45f);
		ItemBtn[Index].hidden 				= true;
		ItemIcon[Index].hidden 				= true;
		ItemTextInfo[Index].hidden 			= true;
		itemLayout.addChild(ItemBtn[Index]);
	}

	void CreateComboElement(int Index, string BtnData, string NameImg, int ImgWidth, string InfoTo)
	{
		ComboShowBtn[Index]					= UIStateButton.create("BgItemNormal.png", "BgItemOver.png");
		ComboShowBtn[Index].userData 		= BtnData;
		ComboShowBtn[Index].touchDownSound	= OkSound;
		ComboImg[Index]						= UI.firstToolkit.addSprite(NameImg, 0, 0);
		ComboImg[Index].setSize(ImgWidth, 85);
		ComboImg[Index].parentUIObject 		= ComboShowBtn[Index];
		ComboImg[Index].positionFromTop(0.03f);
		ComboBtnName[Index] 				= MyText.addTextInstance(InfoTo, 0, 0, 0.4f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Top);
		ComboBtnName[Index].parentUIObject	= ComboShowBtn[Index];
		ComboBtnName[Index].positionFromTop(0.45f);
		ComboShowBtn[Index].hidden 			= true;
		ComboImg[Index].hidden 				= true;
		ComboBtnName[Index].hidden 			= true;
		comboLayout.addChild(ComboShowBtn[Index]);
	}

	/// <summary>
	/// Tabs are 195x35 and hidden until AppearMenu shows them.
	/// </summary>
	void CreateMenuElement(int Index, string BtnData)
	{
		MenuBtn[Index]						= UIStateButton.create("BgConfirm.png", "BgBtnsPress.png");
		MenuBtn[Index].userData 			= BtnData;
		MenuBtn[Index].setSize(195, 35);
		MenuBtn[Index].touchDownSound		= OkSound;
		if (Index < 3)
			MenuBtn[Index].onTouchDown 		+= this.BtnDo;
		MenuBtnName[Index] 					= MyText.addTextInstance(BtnData, 0, 0, 0.45f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		MenuBtnName[Index].parentUIObject	= MenuBtn[Index];
		MenuBtnName[Index].positionCenter();
		menuBtnLayout.addChild(MenuBtn[Index]);
		MenuBtn[Index].hidden 				= true;
		MenuBtnName[Index].hidden 			= true;
	}

	void Update () 
	{
		// Keeps the root AudioSource's enabled state in step with the BGM option.
		if (transform.root.audio.enabled != BGMOptionOn)
			transform.root.audio.enabled	= BGMOptionOn;
		if (!PauseGame)
		{
			// A touch sets the latch, the next Update turns it into a press and clears it, and the
			// Update after that reports false.
			if (BtnAEnabled)
			{
				BtnAIsPressed 				= true;
				BtnAEnabled 				= false;
			}else{
				BtnAIsPressed 				= false;
			}
			if (BtnBEnabled)
			{
				BtnBIsPressed 				= true;
				BtnBEnabled 				= false;
			}else{
				BtnBIsPressed 				= false;
			}
			// Rounding away from zero turns any positive axis value into 1 and any negative one
			// into -1, so vertical and horizontal read as steps rather than analog amounts; e.g.
			// 0.3 gives 1 and -0.3 gives -1.
			JoyVertical						= leftJoystick.joystickPosition.y < 0 ? Mathf.Floor(leftJoystick.joystickPosition.y) : Mathf.Ceil(leftJoystick.joystickPosition.y);
			JoyHorizontal					= leftJoystick.joystickPosition.x < 0 ? Mathf.Floor(leftJoystick.joystickPosition.x) : Mathf.Ceil(leftJoystick.joystickPosition.x);
		}
		// IsPlayKinematic starts false, so with IsKinematic false the first Update runs
		// GoKinematic(false) once. That pass either restores the HUD or keeps the bars open for
		// dialogue.
		if (IsKinematic)
		{
			if (IsPlayKinematic)
			{
				StartCoroutine(GoKinematic(true));
				IsPlayKinematic 		= false;
			}
		}
		else
		if (!IsPlayKinematic)
		{
			StartCoroutine(GoKinematic(false));
			IsPlayKinematic 			= true;
		}
		// NumPlayEnemiesVoice must index SeePlayerVoices.
		if (IfSeePlayer)
		{
			StartCoroutine(ShowSubTitle(SeePlayerVoices[NumPlayEnemiesVoice], 1.5f));
			IfSeePlayer				= false;
		}
		// On the first frame of a sequence the countdown resets to 2.5 and the strip appears.
		// After that, every 0.1 s of real time shows the value and lowers it by 0.1, so it reaches
		// below zero after about 26 ticks.
		if (ShowSecuence)
		{
			if (IsShowSecuence)
			{
				TimeToMakeCinematic	= 2.5f;
				ShowSecuenceBtns(true);
				IsShowSecuence 		= false;
			}
			float t					= Time.realtimeSinceStartup;
			if (t > LastTimeToMakeCinematic + 0.1f)
			{
				if (TimeToMakeCinematic >= 0f)
					ButtomTimeSet(TimeToMakeCinematic);
				TimeToMakeCinematic -= 0.1f;
				LastTimeToMakeCinematic = t;
			}
			// Once below zero, the counter shows 0.00 and the five checks run each frame until one
			// of them raises BadSecuence.
			if (TimeToMakeCinematic < 0f)
			{
				ButtomTimeSet(0f);
				if (!BadSecuence)
				{
					CheckGoodCinematic(0);
					CheckGoodCinematic(1);
					CheckGoodCinematic(2);
					CheckGoodCinematic(3);
					CheckGoodCinematic(4);
				}
			}
		}
		else
		if (!IsShowSecuence)
		{
			TimeToMakeCinematic		= 2.5f;
			ShowSecuenceBtns(false);
			IsShowSecuence 			= true;
		}
		if (!HiddeBossBar)
		{
			if (!ShowBossBar)
			{
				ShowBossBarTo(false);
				ShowBossBar			= true;
			}
		}
		else
		if (ShowBossBar)
		{
			ShowBossBarTo(true);
			ShowBossBar				= false;
		}
		// The boss health bar shows a ratio; the stamina bar takes the raw value.
		HealthBossABar.value		= HealthBossValue / HealthBossValueFull;
		StaminaBossBar.value		= StaminaBossValue;
		HealthTo.value 				= HealthValue;
		PowerTo.value 				= PowerValue;
		StaminaTo.value 			= StaminaValue;
		ScoreSimple(ScoreValue);
		// Opens the game-over screen once per death and hides the time-attack clock; it is shown
		// again when ImDeath clears.
		if (ImDeath)
		{
			if (!PlayerDeath)
			{
				StartCoroutine (ShownDeathScreen(true, true));
				PlayerDeath			= true;
				if (TimeAttack)
					CounterTimeAttackTxt.hidden 	= true;
			}
		}
		else
		if (PlayerDeath)
		{
			if (TimeAttack)
				CounterTimeAttackTxt.hidden 	= false;
			PlayerDeath				= false;
		}
		// "PauseBtn" is an Input Manager button; it takes the same gated path as the Menu key.
		if (Input.GetButtonDown("PauseBtn"))
		{
			PauseGameBtn();
		}
		if (!PauseGame)
			LevelTime				+= Time.deltaTime;
		// Time attack runs only while unpaused and while no boss bar is up.
		if (TimeAttack)
		if (!PauseGame && !PauseTimeAttack)
		{
			// When time runs out, a bonus level goes once to the stats screen. Otherwise health
			// and continues drop to 0 and the clock is set to 0, so later frames do not count it
			// down again.
			if (TimeAttackNum < 0f)
			{
				if (IfBonusLevel)
				{
					if (!BonusEnd)
					{
						StartCoroutine(ExitGameScreenPart("Full"));
						BonusEnd = true;
					}
				}
				else
				{
					HealthValue 			= 0;
					ContNum					= 0;
					TimeAttackNum 			= 0;
				}
			}
			else
			if (HealthValue > 0f)
			{
				// Example: 125.4 s left shows "02.05". The value is shown before this frame's
				// decrement.
				int Minutes 				 = Mathf.FloorToInt(TimeAttackNum / 60);
				int Seconds 				 = Mathf.FloorToInt(TimeAttackNum - Minutes * 60);
				CounterTimeAttackTxt.text 	 = string.Format("{0:00}.{1:00}", Minutes, Seconds);
				TimeAttackNum				-= Time.deltaTime;
				if (BGMOptionOn)
				{
					// Under 50 s left, the counter sound ticks AFrec times per second when BGM is
					// on.
					if (TimeAttackNum < 50f)
						if (Time.time > lastPlayTime + 1/AFrec)
						{
							transform.root.audio.PlayOneShot (CounterSound);
							lastPlayTime = Time.time;
						}
				}
			}
		}
		if (ShowDialogs)
		{
			// Eases the dialogue camera toward the speaker's Focus by deltaTime*5 of the gap each
			// frame, about 8% at 60 fps. With no Focus the camera stays put.
			CurrentFocus 			= SetObjs[SetPerso].Focus;
			if (CurrentFocus)
				DialogCam.position 	= Vector3.Lerp(DialogCam.position, CurrentFocus.transform.position, Time.deltaTime * 5);
		}
	}
	
	/// <summary>
	/// Touch callbacks; each only sets a latch.
	/// </summary>
	void BtnADown(UIButton sender)
	{
		BtnAEnabled 				= true;
	}

	void BtnBDown(UIButton sender)
	{
		BtnBEnabled 				= true;
	}

	void BtnCDown(UIButton sender)
	{
		BtnCIsPressed 				= true;
	}

	/// <summary>
	/// Hiding fades the C button out over 0.1 s and then hides it, so input stops after the fade.
	/// Showing unhides it before fading it in.
	/// </summary>
	public void HideBtnC(bool IsHide)
	{
		if (IsHide)
		{
			UIBtnC.alphaTo(0.1f, 0, Easing.Linear.easeIn);
			StartCoroutine(HideBtnCFull());
		}
		else
		{
			UIBtnC.hidden 			= false;
			UIBtnC.alphaTo(0.1f, 1, Easing.Linear.easeIn);
		}
	}

	IEnumerator HideBtnCFull()
	{
		yield return new WaitForSeconds(0.1f);
		UIBtnC.hidden 				= true;
	}
	
	/// <summary>
	/// Sets the pause button's visibility to Hide and flips BtnPauseEnabled on each call.
	/// </summary>
	public void HideBtnPause(bool Hide)
	{
		if (BtnPauseEnabled)
		{ 
			if (BtnPauseEnabled) 
			{
				UIBtnPause.hidden 	= Hide;
				BtnPauseEnabled 	= false;
			}
		}else
		{
			UIBtnPause.hidden 		= Hide;
			BtnPauseEnabled 		= true;
		}
	}
	
	/// <summary>
	/// Cashes in the current combo first. It then toggles pause, unless a menu transition is
	/// running. Opening hides the play controls and starts AppearMenu(true). Closing dismisses any
	/// prompt and restores the controls, and AppearMenu(false) clears PauseGame 0.2 s later.
	/// </summary>
	private void PauseWork()
	{
		HitsChange();
		if (!IsWorkingMenuTo)
		{
			if (!PauseGame)
			{
				PauseGame			= true;
				UIBtnPause.hidden 	= true;
				UIBtnA.hidden 		= true;
				UIBtnB.hidden 		= true;
				leftJoystick.hidden = true;
				leftJoystick.___hidden = true;
				StartCoroutine		(AppearMenu(true));
				if (TimeAttack)
					CounterTimeAttackTxt.hidden = true;
			}
			else
			{
				UIBtnPause.hidden 	= false;
				StartCoroutine		(AppearMenu(false));
				if (TimeAttack)
					CounterTimeAttackTxt.hidden = false;
				ConfirmText.hidden 	= true;
				YesBtn.hidden 		= true;
				YesBtn2.hidden 		= true;
				YesBtn3.hidden 		= true;
				NoBtn.hidden 		= true;
				OkBtn.hidden 		= true;
				UIBtnA.hidden 		= false;
				UIBtnB.hidden 		= false;
				leftJoystick.hidden = false;
			}
		}
		// Left true whether or not a toggle ran; only AppearMenu's final step clears it.
		IsWorkingMenuTo 			= true;
	}

	/// <summary>
	/// Ungated toggle, used by the pause button, the Resume tab and YesBtn3.
	/// </summary>
	void BtnPauseDown(UIButton sender)
	{
		PauseWork();
	}

	void PauseGameBtn()
	{
		// Hardware pause is ignored during dialogue, on the death screen or at zero health.
		if (!ShowDialogs && !PlayerDeath && HealthValue > 0f)
		{
			PauseWork();
			transform.root.audio.PlayOneShot (PauseSound);
		}
	}
	
	/// <summary>
	/// Switches to the panel named in the tab's userData.
	/// </summary>
	void BtnDo(UIButton sender)
	{
		CurrentPanel 				= sender.userData as string;
		ChangeMenu();
	}
	
	/// <summary>
	/// Takes a continue: raises ImLive, collapses the confirm strip and fades out the texts over
	/// 0.2 s, then fades the scene back in after another 0.3 s. It does not touch ImDeath, so the
	/// death latch resets only when another script clears it.
	/// </summary>
	IEnumerator ImAliveTo()
	{
		ImLive 						= true;
		YesBtn.hidden 				= true;
		NoBtn.hidden 				= true;
		OkBtn.hidden 				= true;
		ConfirmText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
		BgConfirm.scaleTo(0.2f, new Vector3(1, 0.0001f, -5), Easing.Linear.easeIn);
		GameOverTxt.alphaTo(0.2f, 0, Easing.Linear.easeIn);
		yield return new WaitForSeconds(0.2f);
		GameOverTxt.hidden 			= true;
		ConfirmText.hidden 			= true;
		UIBtnPause.hidden 			= false;
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(Black(true, 0, 0.2f));
		BgConfirm.hidden 			= true;
	}
	
	/// <summary>
	/// Begin true blacks out the screen, opens the strip, shows GAME OVER, and after 2.4 s in all
	/// offers YES/NO if continues remain or a single EXIT otherwise. Begin false closes the strip.
	/// HideBg false keeps GAME OVER and the black screen, which the exit path uses while loading.
	/// </summary>
	IEnumerator ShownDeathScreen(bool Begin, bool HideBg)
	{
		if (Begin)
		{
			HaveGunText.hidden 		= true;
			HitText.hidden 			= true;
			StartCoroutine(Black(false, 1f, 0.2f));
			yield return new WaitForSeconds(0.2f);
			BgConfirm.hidden 		= false;
			BgConfirm.scaleTo(0.2f, new Vector3(1, 1, -5), Easing.Linear.easeIn);
			yield return new WaitForSeconds (0.2f);
			GameOverTxt.alphaTo(0.2f, 1, Easing.Linear.easeIn);
			GameOverTxt.hidden 		= false;
			yield return new WaitForSeconds (2f);
			if (ContNum > 0)
			{
				YesBtn.hidden 		= false;
				NoBtn.hidden 		= false;
				ConfirmText.text 	= "Continues " + ContNum + "\n\nYES\tNO";
			}else{
				OkBtn.hidden 		= false;
				ConfirmText.text 	= "Continues " + ContNum + "\n\nEXIT";
			}
			ConfirmText.zIndex		= -8;
			UIBtnPause.hidden 		= true;
			ConfirmText.hidden 		= false;
			ConfirmText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
		}
		else
		{
			YesBtn.hidden 			= true;
			NoBtn.hidden 			= true;
			OkBtn.hidden 			= true;
			if (HaveGun)
				HaveGunText.hidden = false;
			if (HideBg)
				ConfirmText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
			BgConfirm.scaleTo(0.2f, new Vector3(1, 0.0001f, -5), Easing.Linear.easeIn);
			if (HideBg)
				GameOverTxt.alphaTo(0.2f, 0, Easing.Linear.easeIn);
			yield return new WaitForSeconds (0.2f); 
			if (HideBg)
				GameOverTxt.hidden 		= true;
			ConfirmText.hidden 		= true;
			UIBtnPause.hidden 		= false;
			if (HideBg)
				StartCoroutine(Black(true, 0, 0.2f));
			BgConfirm.hidden 		= true;
		}
	}

	/// <summary>
	/// Opened from the Exit button. It dims the screen fully, hides every tab and the options
	/// panel, and shows the exit prompt with YesBtn2 returning to options and NoBtn exiting.
	/// </summary>
	void ExitGameScreen(UIButton sender)
	{
		StartCoroutine(Black(false, 1f, 0.2f));
		MenuTitle.text 				= "Exit Game"; 
		for(int i = 0; i < MenuBtn.Length; i++)
		{
			MenuBtn[i].hidden 		= true;
			MenuBtnName[i].hidden 	= true;
		}
		AppearCurrentMenu("Options", false);
		// Hiding the options panel re-shows its own tab, so the tab is hidden again here.
		MenuBtn[2].hidden			= true;
		YesBtn2.hidden 				= false;
		NoBtn.hidden 				= false;
		ConfirmText.text 			= "Do you want to exit?\n\nNO\tYES";
		ConfirmText.zIndex			= -8;
		ConfirmText.hidden 			= false;
		ConfirmText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
	}

	/// <summary>
	/// Level-end entry point. It pauses, hides the pause button and clock, waits 1.5 s, then fades
	/// to black. "Full" plays the stats screen. Any other value shows the medals slot and a confirm
	/// prompt, where YesBtn3 resumes play through the pause toggle, since PauseGame is already
	/// true.
	/// </summary>
	public IEnumerator ExitGameScreenPart(string State)
	{
		PauseGame 					= true;
		UIBtnPause.hidden 			= true;
		if (TimeAttack)
			CounterTimeAttackTxt.hidden = true;
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(Black(false, 1f, 0.2f));
		if (State == "Full")
		{
			StartCoroutine(SetStats());
		}
		else
		{
			MenuTitle.text 				= "Exit Game"; 
			for(int i = 0; i < MenuBtn.Length; i++)
			{
				MenuBtn[i].hidden 		= true;
				MenuBtnName[i].hidden 	= true;
			}
			ItemBtn[4].hidden 			= false;
			ItemIcon[4].hidden 			= false;
			ItemTextInfo[4].hidden 		= false;
			ViewItemValues();
			AppearCurrentMenu("Options", false);
			MenuBtn[2].hidden			= true;
			YesBtn3.hidden 				= false;
			NoBtn.hidden 				= false;
			ConfirmText.text 			= "Did you Collect all the Medals? Do you want to exit?\n\nNO\tYES";
			ConfirmText.zIndex			= -8;
			ConfirmText.hidden 			= false;
			ConfirmText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
		}
	}

	/// <summary>
	/// Begin hides the play HUD and opens the letterbox bars 0.2 s later. Otherwise, without
	/// dialogue it closes the bars and restores the HUD 0.5 s later. During dialogue it keeps the
	/// HUD hidden and snaps the bars open.
	/// </summary>
	IEnumerator GoKinematic (bool Begin)
	{
		if (Begin)
		{
			leftJoystick.hidden 		= true;
			leftJoystick.___hidden 		= true;
			HealthBar.hidden 			= true;
			PowerBar.hidden 			= true;
			StaminaBar.hidden 			= true;
			BgBar.hidden 				= true;
			BgPlayerMedal.hidden 		= true;
			ScoreText.hidden 			= true;
			UIBtnPause.hidden 			= true;
			HaveGunText.hidden 			= true;
			UIBtnA.hidden 				= true;
			UIBtnB.hidden 				= true;
			yield return new WaitForSeconds(0.2f);
			BgKU.scaleTo(				0.3f, new Vector3((Screen.width / 16), 8, 1), Easing.Linear.easeIn);
			BgKD.scaleTo(				0.3f, new Vector3((Screen.width / 16), 8, 1), Easing.Linear.easeIn);
		}
		else
		if (!ShowDialogs)
		{
			BgKU.scaleTo(				0.3f, new Vector3((Screen.width / 16), 0.001f, 1), Easing.Linear.easeIn);
			BgKD.scaleTo(				0.3f, new Vector3((Screen.width / 16), 0.001f, 1), Easing.Linear.easeIn);
			yield return new WaitForSeconds (0.5f);
			leftJoystick.hidden 		= false;
			HealthBar.hidden 			= false;
			PowerBar.hidden 			= false;
			StaminaBar.hidden 			= false;
			BgBar.hidden 				= false;
			BgPlayerMedal.hidden 		= false;
			ScoreText.hidden 			= false;
			UIBtnPause.hidden 			= false;
			if (HaveGun)
				HaveGunText.hidden 		= false;
			UIBtnA.hidden 				= false;
			UIBtnB.hidden 				= false;
		}
		else
		{
			leftJoystick.hidden 		= true;
			leftJoystick.___hidden 		= true;
			HealthBar.hidden 			= true;
			PowerBar.hidden 			= true;
			StaminaBar.hidden 			= true;
			BgBar.hidden 				= true;
			BgPlayerMedal.hidden 		= true;
			ScoreText.hidden 			= true;
			UIBtnPause.hidden 			= true;
			HaveGunText.hidden 			= true;
			UIBtnA.hidden 				= true;
			UIBtnB.hidden 				= true;
			BgKU.scaleTo(				0.01f, new Vector3((Screen.width / 16), 8, 1), Easing.Linear.easeIn);
			BgKD.scaleTo(				0.01f, new Vector3((Screen.width / 16), 8, 1), Easing.Linear.easeIn);
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Hides or restores the play HUD without the letterbox bars, including the C button, combo
	/// text and boss bars.
	/// </summary>
	void HiddeMainPanel(bool Begin)
	{
		if (Begin)
		{
			leftJoystick.hidden 		= true;
			leftJoystick.___hidden 		= true;
			HealthBar.hidden 			= true;
			PowerBar.hidden 			= true;
			StaminaBar.hidden 			= true;
			BgBar.hidden 				= true;
			BgPlayerMedal.hidden 		= true;
			ScoreText.hidden 			= true;
			UIBtnPause.hidden 			= true;
			HaveGunText.hidden 			= true;
			UIBtnA.hidden 				= true;
			UIBtnB.hidden 				= true;
			UIBtnC.hidden 				= true;
			// Hiding the boss bars this way also shows the time-attack clock and clears
			// PauseTimeAttack, so callers hide the clock again afterwards.
			ShowBossBarTo(false);
			HitText.hidden 				= true;
		}
		else
		{
			leftJoystick.hidden 		= false;
			HealthBar.hidden 			= false;
			PowerBar.hidden 			= false;
			StaminaBar.hidden 			= false;
			BgBar.hidden 				= false;
			BgPlayerMedal.hidden 		= false;
			ScoreText.hidden 			= false;
			UIBtnPause.hidden 			= false;
			if (HaveGun)
				HaveGunText.hidden 		= false;
			UIBtnA.hidden 				= false;
			UIBtnB.hidden 				= false;
			UIBtnC.hidden 				= false;
			// The boss bars come back only while a boss is still requested.
			if (HiddeBossBar)
				ShowBossBarTo(true);
		}
	}
	
	/// <summary>
	/// Opening dims to 0.42 alpha and shows the tabs and the CurrentPanel panel after 0.2 s.
	/// Closing hides every panel and tab, fades back in after 0.2 s and unpauses. Both paths end
	/// with another 0.2 s before menu input is accepted again.
	/// </summary>
	IEnumerator AppearMenu(bool Begin)
	{
		IsWorkingMenuTo				= true;
		if (Begin)
		{
			StartCoroutine(Black(false, 0.42f, 0.2f));
			yield return new WaitForSeconds (0.2f);
			for(int i = 0; i < MenuBtn.Length; i++)
			{
				MenuBtn[i].hidden 	= false;
				MenuBtnName[i].hidden 	= false;
			}
			ChangeMenu();
			MenuTitle.hidden 		= false;
		}else{
			// Hiding a panel re-shows its tab, so the loop after this hides all tabs again.
			AppearCurrentMenu("Items", false);
			AppearCurrentMenu("Combos", false);
			AppearCurrentMenu("Options", false);
			for(int i = 0; i < MenuBtn.Length; i++)
			{
				MenuBtn[i].hidden 	= true;
				MenuBtnName[i].hidden 	= true;
			}
			MenuTitle.hidden 		= true;
			yield return new WaitForSeconds (0.2f);
			StartCoroutine(Black(true, 0, 0.2f));
			PauseGame 				= false;
		}
		yield return new WaitForSeconds (0.2f);
		IsWorkingMenuTo				= false;
	}
	
	/// <summary>
	/// Shows one panel and hides the other two. Showing a panel hides its own tab, so the active
	/// tab disappears from the row. Other values change nothing.
	/// </summary>
	void ChangeMenu()
	{
		switch(CurrentPanel)
		{
			case "Items":
				AppearCurrentMenu("Items", true);
				AppearCurrentMenu("Combos", false);
				AppearCurrentMenu("Options", false);
				MenuTitle.text 			= "Item Menu";
				break;
			case "Combos":
				AppearCurrentMenu("Items", false);
				AppearCurrentMenu("Combos", true);
				AppearCurrentMenu("Options", false);
				MenuTitle.text 			= "Combos Menu";
				break;
			case "Options":
				AppearCurrentMenu("Items", false);
				AppearCurrentMenu("Combos", false);
				AppearCurrentMenu("Options", true);
				MenuTitle.text 			= "Options Menu";
				break;
		}
	}
	
	void AppearCurrentMenu(string MyCurrentPanel, bool Show)
	{
		// The options controls do not exist until 0.4 s after Start, so Options requests are
		// skipped until then.
		if (MyCurrentPanel == "Options" && VolumeSlider == null)
			return;
		if (Show)
		{
			switch(MyCurrentPanel)
			{
			case "Items":
				for(int i = 0; i < ItemBtn.Length; i++)
				{
					ItemBtn[i].hidden			= false;
					ItemIcon[i].hidden			= false;
					ItemTextInfo[i].hidden		= false;
				}
				ItemsInfo.hidden 				= false;
				MenuBtn[0].hidden				= true;
				ViewItemValues();
				break;
			case "Combos":
				for(int i = 0; i < ComboShowBtn.Length; i++)
				{
					ComboShowBtn[i].hidden		= false;
					ComboImg[i].hidden			= false;
					ComboBtnName[i].hidden		= false;
				}
				CombosMainText.hidden			= false;
				MenuBtn[1].hidden				= true;
				break;
			case "Options":
				for(int i = 0; i < BgOptions.Length; i++)
				{
					BgOptions[i].hidden			= false;
				}
				OptionBtn[0].hidden 			= false;
				OptionBtn[1].hidden 			= false;
				OptionBtn[2].hidden 			= false;
				OptionsText.hidden 				= false;
				VolumeSlider.hidden 			= false;
				ExitBtn.hidden 					= false;
				ExitGameText.hidden 			= false;
				MenuBtn[2].hidden				= true;
				// Each time the panel opens, the controls are synced from the stored settings.
				VolumeSlider.value				= MasterVolNum;
				OptionBtn[0].selected 			= MusicOptionOn;
				OptionBtn[1].selected 			= BGMOptionOn;
				OptionBtn[2].selected 			= VibraOptionOn;
				break;
			}
		}
		else
		{
			switch(MyCurrentPanel)
			{
			case "Items":
				for(int i = 0; i < ItemBtn.Length; i++)
				{
					ItemBtn[i].hidden			= true;
					ItemIcon[i].hidden			= true;
					ItemTextInfo[i].hidden		= true;
				}
				MenuBtn[0].hidden				= false;
				ItemsInfo.hidden 				= true;
				break;
			case "Combos":
				for(int i = 0; i < ComboShowBtn.Length; i++)
				{
					ComboShowBtn[i].hidden		= true;
					ComboImg[i].hidden			= true;
					ComboBtnName[i].hidden		= true;
				}
				CombosMainText.hidden			= true;
				MenuBtn[1].hidden				= false;
				break;
			case "Options":
				for(int i = 0; i < BgOptions.Length; i++)
				{
					BgOptions[i].hidden			= true;
				}
				OptionBtn[0].hidden 			= true;
				OptionBtn[1].hidden 			= true;
				OptionBtn[2].hidden 			= true;
				OptionsText.hidden 				= true;
				VolumeSlider.hidden 			= true;
				ExitBtn.hidden 					= true;
				ExitGameText.hidden 			= true;
				MenuBtn[2].hidden				= false;
				break;
			}
		}
	}

	/// <summary>
	/// Codes: LF, LH, P use Count; C and S ignore Count and read ContNum and SecretNum. Unknown codes
	/// do nothing.
	/// </summary>
	public void SetItemValues(int Count, string To)
	{
		switch(To)
		{
		case "LF":
				SetItemData(0, Count, "70% Energy\n\nx {0:00}\n\n", "Chicken.png", "ChickenDisabled.png", true);
				break;
		case "LH":
				SetItemData(1, Count, "30% Energy\n\nx {0:00}\n\n", "Malteada.png", "MalteadaDisabled.png", true);
				break;
		case "P":
				SetItemData(2, Count, "300% Power\n\nx {0:00}\n\n", "Power.png", "PowerDisabled.png", true);
				break;
		case "C":
				SetItemData(3, ContNum, "Continues\n\nx {0:00}", string.Empty, string.Empty, false);
				break;
		case "S":
				SetItemData(4, SecretNum, "Medals\n\nx {0:0} / 5", string.Empty, string.Empty, false);
				break;
		}
	}

	/// <summary>
	/// For usable slots, a positive count shows the normal images and "Tap - Use"; zero shows the
	/// disabled images and "Empty". The caption is appended before formatting, e.g. 0 gives "70%
	/// Energy", "x 00", "Empty". Display-only slots get just the count and keep their images.
	/// </summary>
	void SetItemData(int Index, int Compare, string Text, string Img, string NoneImg, bool UseBtn)
	{
		string TextTo					= string.Empty;
		if (UseBtn)
		{
			if (Compare > 0)
			{
				TextTo 					= "Tap - Use";
				ItemIcon[Index].setSpriteImage(Img);
				ItemBtn[Index].setSpriteImage("BgItemNormal.png");
			}else
			{
				TextTo 					= "Empty";
				ItemBtn[Index].setSpriteImage("BgItemOver.png");
				ItemIcon[Index].setSpriteImage(NoneImg);
			}
		}
		ItemTextInfo[Index].text 		= string.Format(Text + TextTo, Compare);
	}

	/// <summary>
	/// Refreshes all five slots and the gun line. Example: 37 of 50 bullets gives 3700 / 50 = 74,
	/// shown as "74%".
	/// </summary>
	void ViewItemValues()
	{
		SetItemData(0, LifeFullNum, "70% Energy\n\nx {0:00}\n\n", "Chicken.png", "ChickenDisabled.png", true);
		SetItemData(1, LifeHalfNum, "30% Energy\n\nx {0:00}\n\n", "Malteada.png", "MalteadaDisabled.png", true);
		SetItemData(2, PowerNum, "300% Power\n\nx {0:00}\n\n", "Power.png", "PowerDisabled.png", true);
		SetItemData(3, ContNum, "Continues\n\nx {0:00}", string.Empty, string.Empty, false);
		SetItemData(4, SecretNum, "Medals\n\nx {0:0} / 5", string.Empty, string.Empty, false);
		if (HaveGun)
		{
			ItemsInfo.text				= string.Format("Gun: " + GunName + " {0:0}%", ((CurrentBullet * 100) / IniBullet));
		}else{
			ItemsInfo.text				= "Gun: No Gun";
		}
	}

	/// <summary>
	/// Shows a subtitle and clears it after TimeTo seconds.
	/// </summary>
	public IEnumerator ShowSubTitle(string Txt, float TimeTo)
	{
		SubTitle(Txt);
		yield return new WaitForSeconds(TimeTo);
		SubTitle(string.Empty);
	}

	void SubTitle(string Txt)
	{
		SubTitleText.text			= Txt;
		// New text gets the configured colour applied to every letter.
		SubTitleText.setColorForAllLetters(SubTitleColor);
		SubTitleText.zIndex			= -8;
		SubTitleText.refreshPosition();
	}

	/// <summary>
	/// The counter appears only above two hits. Its text uses Count while the checks use HitNum;
	/// e.g. Hits(5) with HitNum 5 shows "5HITS" and raises HighestHit to 5 if it was lower.
	/// </summary>
	public void Hits(int Count)
	{
		if (HitNum > 2)
		{
			HitText.hidden			= false;
			HitText.text			= Count + "HITS";
			TempHitNum				= HitNum;
			if (HitNum > HighestHit)
				HighestHit 			= HitNum;
			HitText.scaleFromTo(0.1f, new Vector3(0.2f, 0.2f, 1), new Vector3(1, 1, 1), Easing.Bounce.easeInOut);
		}else
		{
			HitText.hidden			= true;
		}
		HitText.zIndex				= -3;
		HitText.refreshPosition();
	}
	
	/// <summary>
	/// Turns the last shown combo into a popup of ten points per hit, e.g. 7 shows "+70", which
	/// slides and fades over 1.3 s. It adds nothing to ScoreValue here. It then resets HitNum, and
	/// TempHitNum is cleared once the fade ends.
	/// </summary>
	public void HitsChange()
	{
		if (TempHitNum > 2)
		{
			GiveScore.text			= "+" + (TempHitNum * 10);
			GiveScore.positionTo(0.2f, new Vector3(200, 0, 0), Easing.Linear.easeIn);
			GiveScore.alphaFromTo(1.3f, 1, 0f, Easing.Linear.easeInOut);
			StartCoroutine			(ResetHits());
		}
		HitText.hidden				= true;
		HitNum						= 0;
	}
	IEnumerator ResetHits()
	{
		yield return new WaitForSeconds(1.3f);
		TempHitNum					= 0;
	}
	
	void ButtomTimeSet(float Num)
	{
		// Example: 1.2 shows "01.20".
		CounterTxt.text				= string.Format("{0:00.00}", Num);
		CounterTxt.zIndex			= -8;
	}

	public void ShowGun(bool Hidde)
	{
		HaveGunText.hidden			= Hidde;
		// True hides the text and clears HaveGun.
		HaveGun						= !Hidde;
	}

	public void GunReferer()
	{
		// A negative percentage is shown as 0, e.g. -3 of 30 gives -10, shown as "0%".
		int Percent						= ((CurrentBullet *100) / IniBullet);
		if (Percent < 0)
			Percent						= 0;
		HaveGunText.text				= string.Format(GunName + " {0:0}%", Percent);
	}
	
	void ScoreSimple (int Num)
	{
		// Pads to ten digits, e.g. 1234 shows "Points: 0000001234".
		ScoreText.text 				= string.Format("Points: {0:0000000000}", Num);
	}
	
	void Score (int Num)
	{
		ScoreText.text 				= string.Format("Points: {0:0000000000}", Num);
	}

	void ContinueGameBtn(UIButton sender)
	{
		StartCoroutine(ImAliveTo());
	}

	/// <summary>
	/// The NO choice of the options exit prompt: it re-dims to the pause level, restores the tabs
	/// and reopens the options panel.
	/// </summary>
	void ContinueOptionsBtn(UIButton sender)
	{
		StartCoroutine(Black(false, 0.42f, 0.2f));
		for(int i = 0; i < MenuBtn.Length; i++)
		{
			MenuBtn[i].hidden 		= false;
			MenuBtnName[i].hidden 	= false;
		}
		YesBtn2.hidden 				= true;
		NoBtn.hidden 				= true;
		ConfirmText.hidden 			= true;
		ConfirmText.alphaTo(0.2f, 0, Easing.Linear.easeIn);
		AppearCurrentMenu("Options", true);
	}
	
	/// <summary>
	/// Closes the death screen but keeps the black background and GAME OVER, then loads the main
	/// menu. The next two handlers differ only in the scene they load.
	/// </summary>
	void ExitGameBtn(UIButton sender)
	{
		ConfirmText.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		GameOverTxt.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		StartCoroutine(ShownDeathScreen(false, false));
		StartCoroutine			(LoadLevel());
	}

	void ExitGameBtnToLoadBonus(UIButton sender)
	{
		ConfirmText.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		GameOverTxt.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		StartCoroutine(ShownDeathScreen(false, false));
		StartCoroutine			(BonusLoadLevel());
	}

	void ExitGameBtnEndFullGame(UIButton sender)
	{
		ConfirmText.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		GameOverTxt.alphaTo(0.1f, 0, Easing.Linear.easeIn);
		StartCoroutine(ShownDeathScreen(false, false));
		StartCoroutine			(FinalLoadLevel());
	}
	
	/// <summary>
	/// Flags ExitToMainMenu, shows a small "Loading..." at the bottom right, waits 1.2 s in total,
	/// and then loads the scene asynchronously, waiting until it finishes.
	/// </summary>
	public IEnumerator LoadLevel ()
	{
		ExitToMainMenu 					= true;
		MenuTitle.hidden 				= false;
		ItemBtn[4].hidden 				= true;
		ItemIcon[4].hidden 				= true;
		ItemTextInfo[4].hidden 			= true;
		MenuTitle.text 					= "Loading...";
		MenuTitle.textScale 			= 0.3f;
		MenuTitle.pixelsFromBottomRight(10, 10);
		yield return new WaitForSeconds(0.2f);
		ConfirmText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
		yield return new WaitForSeconds(1.0f);
		AsyncOperation async 			= Application.LoadLevelAsync("MainMenu");
		yield return async;
		Debug.Log("Loading complete");
	}

	public IEnumerator BonusLoadLevel ()
	{
		ExitToMainMenu 					= true;
		MenuTitle.hidden 				= false;
		ItemBtn[4].hidden 				= true;
		ItemIcon[4].hidden 				= true;
		ItemTextInfo[4].hidden 			= true;
		MenuTitle.text 					= "Loading...";
		MenuTitle.textScale 			= 0.3f;
		MenuTitle.pixelsFromBottomRight(10, 10);
		yield return new WaitForSeconds(0.2f);
		ConfirmText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
		yield return new WaitForSeconds(1.0f);
		// The scene name comes from BonusStageName, "Bonus" unless it is set elsewhere.
		AsyncOperation async 			= Application.LoadLevelAsync(BonusStageName);
		yield return async;
		Debug.Log("Loading complete");
	}

	public IEnumerator FinalLoadLevel ()
	{
		ExitToMainMenu 					= true;
		MenuTitle.hidden 				= false;
		ItemBtn[4].hidden 				= true;
		ItemIcon[4].hidden 				= true;
		ItemTextInfo[4].hidden 			= true;
		MenuTitle.text 					= "Loading...";
		MenuTitle.textScale 			= 0.3f;
		MenuTitle.pixelsFromBottomRight(10, 10);
		yield return new WaitForSeconds(0.2f);
		ConfirmText.alphaTo(0.2f, 1, Easing.Linear.easeIn);
		yield return new WaitForSeconds(1.0f);
		AsyncOperation async 			= Application.LoadLevelAsync("FinalGame");
		yield return async;
		Debug.Log("Loading complete");
	}

	/// <summary>
	/// While the boss bar is up the time-attack clock is
	/// hidden and stopped, and it resumes when the bar goes away.
	/// </summary>
	private void ShowBossBarTo(bool Show)
	{
		if (!Show)
		{
			BgBossBar.hidden 			= true;
			HealthBossABar.hidden 		= true;
			StaminaBossBar.hidden 		= true;
			if (TimeAttack)
			{
				CounterTimeAttackTxt.hidden = false;
				PauseTimeAttack 		= false;
			}
		}else
		{
			BgBossBar.hidden 			= false;
			HealthBossABar.hidden 		= false;
			StaminaBossBar.hidden 		= false;
			if (TimeAttack)
			{
				CounterTimeAttackTxt.hidden = true;
				PauseTimeAttack 		= true;
			}
		}
	}
	
	/// From here is just for the Dialogues
	
	private void CreateDialoguePanel()
	{
		// Skip and Next share one handler and are told apart by userData. Both are created
		// visible.
		SkipDialogBtn 					= UIStateButton.create("SkipBtn.png", "OkBtn.png");
		SkipDialogBtn.pixelsFromTopRight(10, 10);
		SkipDialogBtn.onTouchDown 		+= this.WorkDialogues;
		SkipDialogBtn.userData 			= "Skip";
		SkipDialogBtn.touchDownSound	= ChangeScreenSound;
		// Next Button
		NextDialogBtn 					= UIStateButton.create("NextBtn.png", "OkBtn.png");
		NextDialogBtn.pixelsFromBottomLeft(10, 10);
		NextDialogBtn.onTouchDown 		+= this.WorkDialogues;
		NextDialogBtn.userData 			= "Next";
		NextDialogBtn.touchDownSound	= ChangeScreenSound;
		DialogsText 					= MyText.addTextInstance("Hello!", 0, 0, 0.65f);
		DialogsText.pixelsFromCenter(0, 0);
		DialogsText.zIndex				= -9;
		// Each speaker entry prepares its image before any line is shown.
		for (int i = 0; i < SetObjs.Length; i++)
		{
			SetObjs[i].SetImage();
		}
		// A start dialogue pauses play, swaps to the dialogue camera, sets the main camera's far
		// clip plane to 0 and hides the HUD. The Skip and Next buttons are already visible from
		// creation. Otherwise the main camera's far clip plane is raised to at least 1350 and the
		// dialogue controls are hidden.
		if (ShowStartDialogue)
		{
			PauseGame 					= true;
			ShowDialogs 				= true;
			DialogCam.camera.enabled 	= true;
			if (Camera.main.farClipPlane > 0)
				Camera.main.farClipPlane 	= 0;
			HiddeMainPanel(true);
			DialogsText.hidden 			= false;
			DialogsText.zIndex			= -9;
			ShowDialog();
			if (TimeAttack)
				CounterTimeAttackTxt.hidden = true;
		}
		else
		{
			DialogCam.camera.enabled 	= false;
			if (Camera.main.farClipPlane < 1350)
				Camera.main.farClipPlane 	= 1350;
			SkipDialogBtn.hidden 			= true;
			NextDialogBtn.hidden 			= true;
			ShowDialogs 					= false;
			DialogsText.hidden 				= true;
			if (TimeAttack)
				CounterTimeAttackTxt.hidden = false;
		}
	}

	/// <summary>
	/// Public way to start a dialogue mid-level. Unlike the start path, it must unhide Skip and
	/// Next, because closing a dialogue hides them.
	/// </summary>
	public void DialogsInGame()
	{
		PauseGame 					= true;
		ShowDialogs 				= true;
		DialogCam.camera.enabled 	= true;
		if (Camera.main.farClipPlane > 0)
			Camera.main.farClipPlane 	= 0;
		HiddeMainPanel(true);
		DialogsText.hidden 			= false;
		DialogsText.zIndex			= -9;
		SkipDialogBtn.hidden 		= false;
		NextDialogBtn.hidden 		= false;
		ShowDialog();
		if (TimeAttack)
			CounterTimeAttackTxt.hidden = true;
	}

	private void WorkDialogues(UIButton sender)
	{
		string CurrentName 		= sender.userData as string;
		switch (CurrentName)
		{
			case "Skip":
			{
				HiddeDialog();
				break;
			}
			case "Next":
			{
				ShowDialog();
				break;
			}
		}
	}

	/// <summary>
	/// Closes the dialogue, restores the main camera and fades in over 1.3 s. An end-of-level
	/// dialogue goes on to the stats screen and stays paused. Otherwise play resumes, the HUD
	/// returns and the group's index resets so it can play again.
	/// </summary>
	private void HiddeDialog()
	{
		ShowDialogs 				= false;
		SkipDialogBtn.hidden 		= true;
		NextDialogBtn.hidden 		= true;
		DialogsText.hidden 			= true;
		DialogCam.camera.enabled 	= false;
		if (Camera.main.farClipPlane < 1350)
			Camera.main.farClipPlane 	= 1350;
		StartCoroutine(Black(true, 0, 1.3f));
		if (DialogEndLevelGame)
		{
			StartCoroutine(ExitGameScreenPart("Full"));
		}
		else
		{
			BgMenu.hidden				= false;
			BgMenu.alphaFromTo(0.3f, 1, 0f, Easing.Linear.easeIn);
			PauseGame = false;
			HiddeMainPanel(false);
			TheDialogues[CurrentDialogIndex].ResetIndex();
			if (TimeAttack)
				CounterTimeAttackTxt.hidden = false;
		}
	}

	/// <summary>
	/// Plays the next line of the current group. It reads the speaker index and text, writes
	/// "Name", a blank line and the line, places the text by the speaker's PosOfSee, fades it in
	/// and advances the index. When CheckIndex reports no more lines, the dialogue closes.
	/// </summary>
	private void ShowDialog()
	{
		if (TheDialogues[CurrentDialogIndex].CheckIndex())
		{
			int Current 			= TheDialogues[CurrentDialogIndex].GetIndex();
			SetPerso 				= TheDialogues[CurrentDialogIndex].DialogsTo[Current].PersoTo;
			CurrentDialog 			= TheDialogues[CurrentDialogIndex].DialogsTo[Current].CurrentDialog;
			DialogsText.text 		= SetObjs[SetPerso].PersoName + "\n\n" + CurrentDialog;
			// "L" and "R" shift the left-aligned text 200 px either way and "C" centres it. Any
			// other value keeps the previous alignment and position.
			switch (SetObjs[SetPerso].PosOfSee)
			{
				case "L":
				{
					DialogsText.alignMode 	= UITextAlignMode.Left;
					DialogsText.pixelsFromCenter(0, 200);
					break;
				}
				case "R":
				{
					DialogsText.alignMode 	= UITextAlignMode.Left;
					DialogsText.pixelsFromCenter(0, -200);
					break;
				}
				case "C":
				{
					DialogsText.alignMode 	= UITextAlignMode.Center;
					DialogsText.pixelsFromCenter(0, 0);
					break;
				}
			}
			DialogsText.alphaFromTo(0.2f, 0, 1, Easing.Linear.easeIn);
			TheDialogues[CurrentDialogIndex].AddIndex();
		}
		else
		{
			HiddeDialog();
		}
	}
}
