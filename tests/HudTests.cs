/*
 * Tests the in-level HUD by loading a scene with Play.Scene and adjusting GuiHud, GlobalStatics or
 * level objects. Each then advances time with Play.Run and drives input through Play.Press,
 * Play.Tap, Input axes and raw toolkit taps. Assertions check HUD fields, visible texts and
 * sprites, Engine.LoadedLevels and the audio log. The Hud and Player properties call Play.Get on
 * every read, so nothing is cached across the several scene loads some tests make. RunUntil and
 * Punch poll a condition between fixed time steps and stop early once it holds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J8-J13: the in-level HUD (GuiHud) in the sample level, with PlayerCharacter, the enemy, EntityGetting and
// EntityActiveDialos as the level joins them, driven by frames, buttons and touches.
public class HudTests
{
	/// <summary>
	/// Because the property is not cached, it resolves the HUD of whichever scene was loaded most
	/// recently.
	/// </summary>
	static GuiHud Hud { get { return Play.Get<GuiHud>("HUDGUI"); } }
	static PlayerCharacter Player { get { return Play.Get<PlayerCharacter>("Player"); } }

	// The game-over and exit prompts keep YES/NO inside one text; GuiHud puts their buttons
	// 60 px below the screen's centre, 50 px to the left and to the right.
	internal const float Left = -50, Right = 50, ButtonsY = 60;

	/// <summary>
	/// Offsets are from the screen centre, with y added to the half height; on a 1280x720 screen,
	/// (Left, ButtonsY) taps (590, 420). The 0.02 s run lets the tap be handled before the caller
	/// asserts.
	/// </summary>
	internal static void TapFromCentre(float x, float y)
	{
		UI.firstToolkit.tap(new Vector2(Screen.width / 2 + x, Screen.height / 2 + y));
		Play.Run(0.02f);
	}

	// A visible text that contains part.
	static bool ShowsText(string part)
	{
		// Matches any substring, so "HITS" also catches "3HITS"; that makes it suited to negative
		// checks that no such text is visible at all.
		return UI.firstToolkit.visibleObjects.OfType<UITextInstance>().Any(t => t.text.Contains(part));
	}

	static UISprite Sprite(string image)
	{
		// Returns null when no visible sprite has that image, which the tests use to assert that a
		// sprite is hidden.
		return UI.firstToolkit.visibleObjects.OfType<UISprite>().FirstOrDefault(s => s.imageName == image);
	}

	static void RunUntil(Func<bool> done, float seconds)
	{
		// The condition is checked before each 0.1 s step, so at most seconds / 0.1 steps run (80
		// for 8 s). The helper gives up silently; callers assert afterwards.
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			Play.Run(0.1f);
	}

	// Presses A every 0.2 s until done or the time is up.
	static void Punch(Func<bool> done, float seconds)
	{
		// The counter advances 0.22 per pass while only 0.2 s is run, so a 10 s budget makes about
		// 46 presses covering about 9.2 s of play.
		for (float t = 0; t < seconds && !done(); t += 0.22f)
		{
			Play.Press("BtnA");
			Play.Run(0.2f);
		}
	}

	static void WalkForward(float seconds)
	{
		// The axis is reset afterwards so later steps of the test do not keep moving the player.
		Input.SetAxis("Horizontal", 1);
		Play.Run(seconds);
		Input.SetAxis("Horizontal", 0);
	}

	internal static void OpenPauseMenu()
	{
		// Needs the pause sprite to be visible; otherwise Sprite returns null and reading
		// screenCenter throws.
		UI.firstToolkit.tap(Sprite("BtnPauseNormal.png").screenCenter);
		Play.Run(0.5f);
	}

	// J8: after the enemy's blow and a 3-hit chain the bars, the hit counter, the pop-up and the score
	// follow (subtitles: the checkpoint's, in the J12 test).
	[Fact]
	public void BarsScoreLineAndHitCounterFollowAFight()
	{
		Play.Scene("Chapter01");
		GameObject.FindWithTag("Enemy").GetComponent<EntityHealth>().Life = 20; // lasts past 3 hits
		// Waits for the enemy's blow so the health bar has already moved before the chain starts.
		RunUntil(() => Hud.HealthValue < 1, 8);
		Punch(() => Hud.HitNum >= 2, 10);
		Assert.Equal(2, Hud.HitNum);
		// Two hits raise HitNum but show no hit text; the pop-up appears only at three.
		Assert.False(ShowsText("HITS"));
		Punch(() => Hud.HitNum >= 3, 5);
		Assert.True(Play.Shows("3HITS"));
		// After 1.6 s the hit pop-up has given way to the points pop-up, and the score line is
		// zero-padded to ten digits (30 for this chain).
		Play.Run(1.6f);
		Assert.True(Play.Shows("+30"));
		Assert.False(ShowsText("HITS"));
		Assert.True(Play.Shows("Points: 0000000030"));
		Assert.InRange(Hud.HealthValue, 0.1f, 0.99f);
		Assert.InRange(Hud.PowerValue, 0.01f, 0.99f);
		Assert.InRange(Hud.StaminaValue, 0.01f, 0.999f);
		// The bars must show exactly the HUD's values, so the cast expects these sprites to be
		// progress bars.
		Assert.Equal(Hud.HealthValue, ((UIProgressBar)Sprite("HealthBar.png")).value);
		Assert.Equal(Hud.PowerValue, ((UIProgressBar)Sprite("PowerBar.png")).value);
		Assert.Equal(Hud.StaminaValue, ((UIProgressBar)Sprite("StaminaBar.png")).value);
	}

	// J9: a hurt player with one of each item pauses with the on-screen button.
	[Fact]
	public void PauseMenuUsesItemsShowsCombosSetsOptionsAndResumes()
	{
		Play.Scene("Chapter01");
		// One of each item: full life, half life and power.
		GlobalStatics.BeginLifeFull = GlobalStatics.BeginLifeHalf = GlobalStatics.BeginPower = 1;
		Hud.HealthValue = 0.2f;
		Play.Run(1.5f);
		OpenPauseMenu();
		Assert.True(Hud.PauseGame);
		Assert.True(Play.Shows("Item Menu"));
		Play.Tap("Life Full");
		// Life Full adds 0.7: 0.2 becomes 0.9, and its count then reads "x 00".
		Assert.Equal(0.9f, Hud.HealthValue, 3);
		Assert.True(ShowsText("70% Energy\n\nx 00\n\nEmpty"));
		Assert.True(ShowsText("Medals\n\nx 0 / 5"));
		Play.Tap("Life Half");
		// Life Half adds 0.3, taking health to 1.2 while paused; after Resume the test expects it
		// back at 1.
		Assert.Equal(1.2f, Hud.HealthValue, 3);
		Play.Tap("Power");
		Assert.Equal(1, Hud.PowerValue);
		Assert.Equal(0, Hud.PowerNum);
		// The enemy's z staying fixed over 2 s shows that the pause freezes the enemy as well.
		float enemyZ = GameObject.FindWithTag("Enemy").transform.position.z;
		Play.Run(2);
		Assert.Equal(enemyZ, GameObject.FindWithTag("Enemy").transform.position.z);

		Play.Tap("Combos");
		Assert.True(Play.Shows("Combos Menu"));
		Play.Tap("ListB");
		Assert.True(ShowsText("Kick"));
		Assert.False(ShowsText("Punch"));
		Play.Tap("ListA");
		Assert.True(ShowsText("Punch"));

		Play.Tap("Options");
		UISlider volume = UI.firstToolkit.visibleObjects.OfType<UISlider>().Single();
		// Tapping a quarter of the slider's width from its left edge sets 0.25, which must reach
		// both AudioListener.volume and MasterVolume.
		UI.firstToolkit.tap(new Vector2(volume.screenRect.x + volume.width / 4, volume.screenCenter.y));
		// The second toggle turns background music off while the other music flag stays on.
		UI.firstToolkit.tap(UI.firstToolkit.visibleObjects.OfType<UIToggleButton>().ElementAt(1).screenCenter);
		Play.Run(0.1f);
		Assert.Equal(0.25f, AudioListener.volume, 2);
		Assert.Equal(0.25f, GlobalStatics.MasterVolume, 2);
		Assert.False(GlobalStatics.IsBGMOn);
		Assert.True(GlobalStatics.IsMusicOn);

		Play.Tap("Resume");
		Play.Run(0.6f);
		Assert.False(Hud.PauseGame);
		Assert.False(Play.Shows("Options Menu"));
		Assert.Equal(1, Hud.HealthValue);
		Assert.NotNull(Sprite("BtnPauseNormal.png"));
	}

	[Fact]
	public void ExitLevelAsksNoGoesBackYesLoadsTheMainMenu()
	{
		Play.Scene("Chapter01");
		Play.Run(1.5f);
		OpenPauseMenu();
		Play.Tap("Options");
		Play.Tap("Exit Level");
		// This prompt puts NO on the left and YES on the right, the reverse of the game-over
		// prompt.
		Assert.True(Play.Shows("Do you want to exit?\n\nNO\tYES"));
		TapFromCentre(Left, ButtonsY);
		Assert.True(Play.Shows("Exit Level"));
		Assert.False(ShowsText("Do you want to exit?"));
		Play.Tap("Exit Level");
		TapFromCentre(Right, ButtonsY);
		Play.Run(1.5f);
		// Exactly one load is logged, for MainMenu.
		Assert.Equal(new[] { "MainMenu" }, Engine.LoadedLevels);
	}

	// The sample level with a weak player: the enemy's first blow kills him; then the game-over prompt.
	static void KillInChapter01(int continues)
	{
		Play.Scene("Chapter01");
		GlobalStatics.BeginContinues = continues;
		// At 0.05 health the enemy's first blow is enough to reach zero.
		Hud.HealthValue = 0.05f;
		Play.Run(0.5f);
		WalkForward(0.2f);
		RunUntil(() => Hud.HealthValue <= 0, 8);
	}

	static void DieInChapter01(int continues)
	{
		KillInChapter01(continues);
		RunUntil(() => ShowsText("Continues"), 8);
	}

	[Fact]
	public void PauseBtnAndMenuKeyPauseButNotInADialogueAtZeroHealthOrOnTheDeathScreen()
	{
		Play.Scene("Chapter01");
		// A one-line start dialogue spoken by a speaker without a portrait.
		Hud.TheDialogues = new[] { Lines((0, "Hello")) };
		Hud.SetObjs = new[] { Scenes.Filled(new DialogueGroupUsed { PersoName = "Boss", IfSetImg = false }) };
		Hud.ShowStartDialogue = true;
		Play.Run(1.5f);
		// During a dialogue the pause button still sets PauseGame, but the item menu stays closed.
		Play.Press("PauseBtn");
		Play.Run(0.5f);
		Assert.True(Hud.PauseGame);
		Assert.False(Play.Shows("Item Menu"));
		Play.Tap("Skip");
		Play.Press("PauseBtn");
		Play.Run(0.5f);
		Assert.True(Play.Shows("Item Menu"));
		// Releasing the Menu key closes the menu the button opened.
		Input.ReleaseKey(KeyCode.Menu);
		Play.Run(0.5f);
		Assert.False(Hud.PauseGame);

		// Reloads the level and kills the player; at zero health neither the button nor the Menu
		// key pauses, and the death screen hides the pause sprite.
		KillInChapter01(1);
		Play.Press("PauseBtn");
		Play.Run(0.5f);
		Assert.False(Hud.PauseGame);
		RunUntil(() => ShowsText("Continues"), 8);
		Input.ReleaseKey(KeyCode.Menu);
		Play.Run(0.5f);
		Assert.False(Hud.PauseGame);
		Assert.Null(Sprite("BtnPauseNormal.png"));
	}

	// J10
	[Fact]
	public void GameOverYesSpendsAContinueAndRestartsAtTheLevelStart()
	{
		DieInChapter01(1);
		Assert.True(Play.Shows("GAME OVER"));
		Assert.True(Play.Shows("Continues 1\n\nYES\tNO"));
		// Checked first so the later equality proves the continue moved the player back.
		Assert.NotEqual(new Vector3(0, 1, 0), Player.transform.position);
		// On the game-over prompt the left button is YES.
		TapFromCentre(Left, ButtonsY);
		Play.Run(0.6f);
		Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
		Assert.Equal(1, Hud.HealthValue);
		// The continue is spent (1 to 0) and counted as used (0 to 1), without any level load.
		Assert.Equal(0, Hud.ContNum);
		Assert.Equal(1, Hud.ContUsed);
		Assert.False(ShowsText("GAME OVER"));
		Assert.Empty(Engine.LoadedLevels);
	}

	[Fact]
	public void GameOverNoOrExitWithoutContinuesLoadsTheMainMenu()
	{
		DieInChapter01(1);
		TapFromCentre(Right, ButtonsY);
		Play.Run(1.5f);
		Assert.Equal(new[] { "MainMenu" }, Engine.LoadedLevels);

		// The second death reloads the level, and the load list again holds a single entry.
		DieInChapter01(0);
		Assert.True(Play.Shows("Continues 0\n\nEXIT"));
		// With no continues left, only EXIT is offered, at the centre of the screen.
		TapFromCentre(0, 0);
		Play.Run(1.5f);
		Assert.Equal(new[] { "MainMenu" }, Engine.LoadedLevels);
		Assert.Equal("MainMenu", Scenes.Current);
	}

	// J11: a 50-hit chain earlier in the level and the four medals saved before give the top medal.
	[Fact]
	public void FullFinishCountsTheStatsAwardsMedalAndStarThenNextLevelLoadsTheBonus()
	{
		Play.Scene("Chapter01");
		// Marks medals 1 to 4 as saved; the stats then expect 5/5.
		for (int i = 1; i < 5; i++)
			GlobalStatics.RealSecrectIDL1[i] = true;
		Hud.HighestHit = 50;
		RunUntil(() => Hud.HealthValue < 1, 8);
		// One defeated enemy becomes the last stats value.
		Punch(() => Hud.DefeatedEnemies > 0, 10);
		Play.Run(2);
		WalkForward(3);
		Play.Run(12);
		Assert.True(Play.Shows("LEVEL COMPLETED!"));
		Assert.True(Play.Shows("Points:\n\nContinues:\n\nTime:\n\nMedals:\n\nHighest Hit:\n\nDefeated Enemies:"));
		// The time is shown as "00:" plus two-digit seconds, so this check assumes the run takes
		// under a minute.
		string time = ((int)Hud.LevelTime).ToString("00");
		Assert.True(Play.Shows(GlobalStatics.Score + "\n\n0\n\n00:" + time + "\n\n5/5\n\n50\n\n1"));
		// Lion is the top medal sprite; Start and LevelGoldenStar[0] mark the golden star for this
		// first level.
		Assert.NotNull(Sprite("Lion.psd"));
		Assert.NotNull(Sprite("Start.psd"));
		Assert.True(GlobalStatics.LevelGoldenStar[0]);
		Play.Tap("Next Level");
		Play.Run(1.5f);
		Assert.Equal(new[] { "Bonus" }, Engine.LoadedLevels);
		Assert.Equal("Bonus", Scenes.Current);
	}

	// Reaches a finish line put 3 units ahead, with the continues, medals and best chain of earlier play.
	static void FinishChapter(string scene, int continuesUsed, int medals, int highestHit)
	{
		Play.Scene(scene);
		GameObject.Find("EndLevel").transform.position = new Vector3(0, 1, 3);
		Hud.ContUsed = continuesUsed;
		Hud.HighestHit = highestHit;
		Play.Run(0.5f);
		// Unlike the other values, the medal count is set only after the first half second has
		// run.
		Hud.SecretNum = medals;
		WalkForward(0.3f);
		Play.Run(10);
	}

	[Fact]
	public void MedalTiersAndNextLevelAfterAContinueOrTheLastLevel()
	{
		// Three continues used, two medals and a 30-hit best give the Bufalo medal with no star,
		// and Next Level goes to MainMenu.
		FinishChapter("Chapter02", 3, 2, 30);
		Assert.NotNull(Sprite("Bufalo.psd"));
		Assert.Null(Sprite("Start.psd"));
		Play.Tap("Next Level");
		Play.Run(1.5f);
		Assert.Equal(new[] { "MainMenu" }, Engine.LoadedLevels);

		// Five continues, four medals and a 90-hit best give Ciervo, still without a golden star.
		FinishChapter("Chapter03", 5, 4, 90);
		Assert.NotNull(Sprite("Ciervo.psd"));
		Assert.False(Hud.GoldStar);

		FinishChapter("Chapter09", 0, 0, 0);
		// Chapter09's stats leave out the Medals line, and its Next Level loads FinalGame.
		Assert.True(Play.Shows("Points:\n\nContinues:\n\nTime:\n\nHighest Hit:\n\nDefeated Enemies:"));
		Play.Tap("Next Level");
		Play.Run(1.5f);
		Assert.Equal(new[] { "FinalGame" }, Engine.LoadedLevels);
		Assert.Equal("FinalGame", Scenes.Current);
	}

	static DialogueGroup Lines(params (int who, string line)[] lines)
	{
		// The who value picks the speaker by index into the HUD's SetObjs array.
		return new DialogueGroup { DialogsTo = lines.Select(l => new DialogueGroup.SelfDialogueGroup { PersoTo = l.who, CurrentDialog = l.line }).ToArray() };
	}

	// Two speakers (the first with a portrait) and two dialogues on the HUD.
	static void AddDialogues()
	{
		// A textured Face object under the HUD, which the first speaker's portrait is applied to.
		GameObject face = Scenes.Render(Scenes.Obj("Face", Hud.transform), "Face");
		Hud.SetObjs = new[] {
			Scenes.Filled(new DialogueGroupUsed { PersoName = "Rodriguez", Render = face.renderer, MatApply = Scenes.Tex("RodriguezFace"), PosOfSee = "L" }),
			Scenes.Filled(new DialogueGroupUsed { PersoName = "Boss", PosOfSee = "R", IfSetImg = false }) };
		Hud.TheDialogues = new[] { Lines((0, "Where am I?"), (1, "In my city.")), Lines((1, "Stop right there!")) };
	}

	// J12: a start-of-level dialogue, then a checkpoint dialogue trigger 3 units ahead.
	[Fact]
	public void DialoguesPauseShowEachSpeakerAndACheckpointMovesTheRespawn()
	{
		Play.Scene("Chapter01");
		AddDialogues();
		Hud.ShowStartDialogue = true;
		// The trigger is 20 wide and 1 deep, placed across the player's path 3 units ahead, and it
		// plays dialogue 1 as a checkpoint.
		GameObject trigger = Scenes.Obj("CheckPoint", null, 0, 1, 3);
		Scenes.Box(trigger, new Vector3(20, 4, 1), true);
		EntityActiveDialos talk = Scenes.Add<EntityActiveDialos>(trigger);
		talk.IndexOfDialog = 1;
		talk.IfCheckPoint = true;
		Play.Run(2);
		Assert.True(Play.Shows("Rodriguez\n\nWhere am I?"));
		Assert.False(ShowsText("Points:"));
		// While the start dialogue runs, the camera's far plane is 0 and the enemy stays at z 10;
		// once it ends, the far plane becomes 1350.
		Assert.Equal(0, Camera.main.farClipPlane);
		Assert.Equal(10, GameObject.FindWithTag("Enemy").transform.position.z);
		Assert.Equal("RodriguezFace", GameObject.Find("Face").renderer.material.mainTexture.name);
		Play.Tap("Next");
		Assert.True(Play.Shows("Boss\n\nIn my city."));
		Play.Tap("Next");
		Assert.False(Hud.PauseGame);
		Assert.False(ShowsText("In my city."));
		Assert.True(ShowsText("Points:"));
		Assert.Equal(1350, Camera.main.farClipPlane);

		Input.SetAxis("Horizontal", 1);
		// Walks only until the trigger opens the dialogue, so the player stops inside the trigger.
		RunUntil(() => Hud.ShowDialogs, 1);
		Input.SetAxis("Horizontal", 0);
		Play.Run(0.1f);
		Assert.True(Hud.PauseGame);
		Assert.True(Play.Shows("Boss\n\nStop right there!"));
		Assert.True(Play.Shows("CHECK POINT"));
		// The checkpoint moves the respawn point to the trigger's position.
		Assert.Equal(trigger.transform.position, Player.IniGamePos);
		Play.Tap("Skip");
		Assert.False(Hud.PauseGame);
		Assert.False(ShowsText("Stop right there!"));
		// The trigger switches itself off after use, so it cannot fire again.
		Assert.False(trigger.activeSelf);
		Play.Run(2);
		Assert.False(ShowsText("CHECK POINT"));
	}

	[Fact]
	public void AnEndOfLevelDialogueLeadsToTheStats()
	{
		Play.Scene("Chapter01");
		AddDialogues();
		GameObject end = GameObject.Find("EndLevel");
		end.transform.position = new Vector3(0, 1, 3);
		end.GetComponent<EntityGetting>().ShowDialogsAfterEnd = true;
		// The test expects dialogue 1's line, in step with MySecretIndex set to 1.
		end.GetComponent<EntityGetting>().MySecretIndex = 1;
		Play.Run(0.5f);
		WalkForward(0.5f);
		Play.Run(0.5f);
		Assert.True(Play.Shows("Boss\n\nStop right there!"));
		Play.Tap("Next");
		Play.Run(2);
		Assert.True(Play.Shows("LEVEL COMPLETED!"));
	}

	// J13
	[Fact]
	public void TimeAttackCountsDownTicksUnder50SecondsAndTimeOutEndsTheBonus()
	{
		Play.Scene("Bonus");
		// 50.5 s gives "00.50" after 0.4 s and "00.48" after 2 more, with no counter tick while
		// above 50 and three or four ticks below it.
		Hud.TimeAttackNum = 50.5f;
		Play.Run(0.4f);
		Assert.True(Play.Shows("00.50"));
		Assert.Null(Sprite("BgBarsBoss.png"));
		Assert.DoesNotContain("PlayOneShot Counter", Engine.AudioLog);
		Play.Run(2);
		Assert.True(Play.Shows("00.48"));
		Assert.InRange(Engine.AudioLog.Count(l => l == "PlayOneShot Counter"), 3, 4);

		Play.Scene("Bonus");
		// A 1 s clock runs out within 6 s and ends the bonus with its stats.
		Hud.TimeAttackNum = 1;
		Play.Run(6);
		Assert.True(Play.Shows("BONUS COMPLETED!"));
		Assert.True(Play.Shows("Points:"));
		Play.Tap("Next Level");
		Play.Run(1.5f);
		Assert.Equal(new[] { "MainMenu" }, Engine.LoadedLevels);
	}

	[Fact]
	public void TimeOutInANormalLevelKillsThePlayerWithoutContinues()
	{
		Play.Scene("Chapter01");
		GlobalStatics.BeginContinues = 2;
		// Running out of time kills the player, and the prompt offers no continue even though two
		// were granted.
		Hud.TimeAttack = true;
		Hud.TimeAttackNum = 1;
		Play.Run(1.2f);
		Assert.Equal(0, Hud.HealthValue);
		RunUntil(() => ShowsText("Continues"), 8);
		Assert.True(Play.Shows("Continues 0\n\nEXIT"));
	}

	[Fact]
	public void BossBarShowsAndStopsTheClockWhileTheBossFights()
	{
		Play.Scene("Bonus");
		GameObject en = GameObject.FindWithTag("Enemy");
		EntityFightSys fight = en.GetComponent<EntityFightSys>();
		// Turns the bonus level's enemy into a boss with a tired animation and voices.
		fight.IAm = EntityType.Boss;
		// Whichever way the life thresholds are read, one entry fits.
		fight.BossAttackSys = new[] { new EntityBossFightSys { Ent_ByLife = 2, Ent_Secuences = new[] { 0 } },
			new EntityBossFightSys { Ent_ByLife = -1, Ent_Secuences = new[] { 0 } } };
		en.GetComponent<EntityAnimSys>().PTired = new EntityAnims { Ent_AnimClip = Scenes.Clip("Tired", 1), Ent_AnimSpeed = 1 };
		Scenes.Add<EntityBossVoices>(en);
		Play.Run(0.5f);
		Assert.NotNull(Sprite("BgBarsBoss.png"));
		Assert.NotNull(Sprite("HealthBarBoss.png"));
		// While the boss bar is shown, the clock text is hidden and TimeAttackNum stays unchanged.
		Assert.False(ShowsText("01."));
		float clock = Hud.TimeAttackNum;
		Play.Run(3);
		Assert.Equal(clock, Hud.TimeAttackNum);
	}
}
