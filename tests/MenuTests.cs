/*
 * Drives the intro, main menu and credits scenes through the Play helpers. Each test checks the
 * visible labels, the engine's audio and level-load logs, GlobalStatics and PlayerPrefs.
 * Play.Scene resets the engine, the statics and the prefs, so a test sets up its progress after
 * that call and before the first frame runs. SaveAndForget then writes that progress out and
 * clears the in-memory copy, so the menu has to load it back. The private helpers hold the menu's
 * timings (slide-in, box open and close, the two-step load screen), and the tests chain them in
 * the order a player reaches each screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J1 intro splashes, J2 main menu, J3 new game, J4 continue and level select, J5 shop, J7 credits:
// the host's IntroGame, MainMenu and Credits scenes, driven by taps, keys and frames.
public class MenuTests
{
	// Progress as a finished level saves it, then gone from memory: the menu must read it back.
	static void SaveAndForget()
	{
		// SaveProgress has to run before the arrays are replaced. The new all-false arrays keep
		// the old lengths (nine and five entries), so any progress the menu later shows must come
		// from the prefs.
		GlobalStatics.SaveProgress();
		GlobalStatics.IsLevelDone = new bool[9];
		GlobalStatics.LevelGoldenStar = new bool[9];
		GlobalStatics.RealSecrectIDL1 = new bool[5];
		GlobalStatics.RealSecrectIDL2 = new bool[5];
		GlobalStatics.RealScore = 0;
	}

	// From the title: Start slides the main buttons in.
	static void OpenMain()
	{
		// The first half second lets the scene's scripts wake before Start is tapped. The second
		// covers the buttons' slide-in, so the next tap finds them visible.
		Play.Run(0.5f);
		Play.Tap("Start");
		Play.Run(0.5f);
	}

	static void OpenContinue()
	{
		// Continue opens the level select. Its transition gets 0.6 s, a little more than the other
		// screens.
		OpenMain();
		Play.Tap("Continue");
		Play.Run(0.6f);
	}

	// A confirm or message box opens in 0.5 s and closes in 0.7 s.
	static void Answer(string label)
	{
		// Tapping before the 0.5 s opening ends could miss the button. Checking right after the
		// tap would still find the closing box on screen.
		Play.Run(0.5f);
		Play.Tap(label);
		Play.Run(0.7f);
	}

	// The load screen's Next, twice, then the level loads.
	static void NextNext()
	{
		// The first Next can be tapped after 1.4 s and the second 1.5 s later. The last half
		// second lets the level load, so Engine.LoadedLevels holds it.
		Play.Run(1.4f);
		Play.Tap("Next");
		Play.Run(1.5f);
		Play.Tap("Next");
		Play.Run(0.5f);
	}

	// A shop item by its userData: the shop's "Continue" item shares its label with the Back button.
	static void TapItem(string item)
	{
		// Single also fails the test when no item, or more than one, matches. Matching on the
		// BgBuyStuff.png image leaves out the Back button that shares the label.
		UIButton b = UI.firstToolkit.visibleObjects.OfType<UIButton>().Single(x => item.Equals(x.userData) && x.imageName == "BgBuyStuff.png");
		UI.firstToolkit.tap(b.screenCenter);
		Play.Run(0.02f);
	}

	/// <summary>
	/// A message box's label is its text, a blank line and OK. A match therefore means the
	/// one-button box is up, not a YES/NO confirm box.
	/// </summary>
	static bool Message(string text)
	{
		return Play.Shows(text + "\n\nOK");
	}

	[Fact]
	public void IntroFadesEachSplashWithItsSoundThenLoadsMainMenu()
	{
		Play.Scene("IntroGame");
		GUITexture splash = GameObject.Find("IntroGame").GetComponent<GUITexture>();
		// Timeline of the splashes: at 1.2 s the first one is fully in and its sound has played
		// once. By 2.2 s it has faded out, by 4.2 s the second is fully in with its own sound, and
		// by 8.2 s MainMenu has loaded.
		Play.Run(1.2f);
		Assert.Equal("Studio", splash.texture.name);
		Assert.True(splash.color.a > 0.95f);
		Assert.Equal(new[] { "Play Studio" }, Engine.AudioLog);
		Play.Run(1);
		Assert.True(splash.color.a < 0.1f);
		Play.Run(2);
		Assert.Equal("Title", splash.texture.name);
		Assert.True(splash.color.a > 0.95f);
		Assert.Equal(new[] { "Play Studio", "Play Title" }, Engine.AudioLog);
		Assert.Empty(Engine.LoadedLevels);
		Play.Run(4);
		Assert.Equal(new[] { "MainMenu" }, Engine.LoadedLevels);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void EscapeHomeAndMenuKeysQuitTheIntroAndTheMenu()
	{
		// Each of the six scene and key pairs gets a fresh scene. The check before the key shows
		// that no quit request is left over from the previous pair.
		foreach (string scene in new[] { "IntroGame", "MainMenu" })
			foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.Home, KeyCode.Menu })
			{
				Play.Scene(scene);
				Play.Run(0.5f);
				Assert.False(Engine.QuitRequested);
				Input.ReleaseKey(key);
				Play.Run(0.02f);
				Assert.True(Engine.QuitRequested, scene + " " + key);
			}
	}

	[Fact]
	public void MenuOptionsSetVolumeAndTogglesAndExitYesSavesThemAndQuits()
	{
		Play.Scene("MainMenu");
		Play.Run(0.5f);
		// Before Start is tapped, the main buttons have not slid in yet.
		Assert.False(Play.Shows("Options"));
		OpenMain();
		foreach (string b in new[] { "Continue", "New Game", "Options", "Exit Game" })
			Assert.True(Play.Shows(b), b);

		Play.Tap("Options");
		Play.Run(0.5f);
		UISlider volume = UI.firstToolkit.visibleObjects.OfType<UISlider>().Single();
		UIToggleButton[] toggles = UI.firstToolkit.visibleObjects.OfType<UIToggleButton>().ToArray();
		Assert.Equal(3, toggles.Length);
		Rect r = volume.screenRect;
		// A tap a quarter of the way along the slider, at mid height, sets the volume to 0.25.
		// After the two toggle taps, the menu's music source is off, and the prefs later read
		// BGMOn 0, VibrationOn 1 and MusicOn 1.
		UI.firstToolkit.tap(new Vector2(r.x + r.width / 4, r.y + r.height / 2));
		UI.firstToolkit.tap(toggles[1].screenCenter);
		UI.firstToolkit.tap(toggles[2].screenCenter);
		Play.Run(0.1f);
		Assert.Equal(0.25f, AudioListener.volume, 2);
		Assert.False(GameObject.Find("MainMenu").GetComponent<AudioSource>().enabled);
		Play.Tap("Back Menu");
		Play.Run(0.5f);
		// Back Menu closes the options panel, so no toggle stays visible and the main buttons
		// return.
		Assert.Empty(UI.firstToolkit.visibleObjects.OfType<UIToggleButton>());
		Assert.True(Play.Shows("Exit Game"));

		// No closes the box; Yes saves the options in the prefs and quits.
		Play.Tap("Exit Game");
		Play.Run(0.5f);
		Assert.True(Play.Shows("Do you want to exit?\n\nYES\tNO"));
		// Answer taps the box's No first. In the second round the yes control is tapped by its
		// label Exit.
		Answer("No");
		Assert.False(Play.Shows("Do you want to exit?\n\nYES\tNO"));
		Assert.False(Engine.QuitRequested);
		Play.Tap("Exit Game");
		Answer("Exit");
		Assert.True(Engine.QuitRequested);
		// Reload reads the prefs back from their file, so the checks prove the values were written
		// out, not only held in memory.
		PlayerPrefs.Reload();
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("GameVolumen"), 2);
		Assert.Equal(0, PlayerPrefs.GetInt("BGMOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("VibrationOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
	}

	[Fact]
	public void NewGameYesWipesProgressShowsLevelOneWithATipAndLoadsChapter01()
	{
		Play.Scene("MainMenu");
		GlobalStatics.IsLevelDone[3] = true;
		GlobalStatics.RealScore = 5000;
		SaveAndForget();
		OpenMain();
		// The level-4 key exists here only because SaveAndForget wrote it. After the new game is
		// confirmed, the key is gone.
		Assert.True(PlayerPrefs.HasKey(GlobalStatics.LevelNameVar[3]));
		Play.Tap("New Game");
		Play.Run(0.5f);
		Assert.True(Play.Shows("Are you sure you want to start new game?\n\nYES\tNO"));
		// The confirm box's yes control is labelled NewGame. The load screen shows two seconds
		// later.
		Play.Tap("NewGame");
		Play.Run(2);
		Assert.True(Play.Shows("Level 1: Downtown"));
		// This Contains overload passes when any entry of TipsLevel is shown as a label.
		Assert.Contains(GameObject.Find("MainMenu").GetComponent<MainMenu>().TipsLevel, Play.Shows);
		Assert.False(PlayerPrefs.HasKey(GlobalStatics.LevelNameVar[3]));
		NextNext();
		Assert.Equal(new[] { "Chapter01" }, Engine.LoadedLevels);
		Assert.DoesNotContain(true, GlobalStatics.IsLevelDone);
		Assert.Equal(0, GlobalStatics.RealScore);
	}

	[Fact]
	public void BackFromAFinishedLevelTheMenuOpensOnContinueWithTheNextLevelWhichLoads()
	{
		Play.Scene("MainMenu");
		GlobalStatics.IsLevelDone[0] = true;
		SaveAndForget();
		// With EndLevel set, the way a finished level leaves it, the menu opens on the level
		// select without any tap.
		GlobalStatics.EndLevel = true;
		Play.Run(1.5f);
		Assert.True(Play.Shows("L1"));
		Assert.True(Play.Shows("L2"));
		Assert.False(Play.Shows("L3") || Play.Shows("You Need 2"));
		Play.Tap("L2");
		Play.Run(1.4f);
		Assert.True(Play.Shows("Level 2: The Docks"));
		NextNext();
		Assert.Equal(new[] { "Chapter02" }, Engine.LoadedLevels);
	}

	[Fact]
	public void ALevelOpensOnlyWhenTheMedalsOfAllLevelsMeetItsNeed()
	{
		// Level 3 needs 2 medals: one is not enough.
		Play.Scene("MainMenu");
		// Two levels done but a single medal: in place of L3 there is a "You Need 2" button, whose
		// tap shows the message and loads nothing.
		GlobalStatics.IsLevelDone[0] = GlobalStatics.IsLevelDone[1] = true;
		GlobalStatics.RealSecrectIDL1[0] = true;
		SaveAndForget();
		OpenContinue();
		Assert.False(Play.Shows("L3"));
		Play.Tap("You Need 2");
		Play.Run(0.5f);
		Assert.True(Message("You Need 2 Medalls to open this Level"));
		Assert.Empty(Engine.LoadedLevels);

		// One medal in level 1 and one in level 2 open it.
		Play.Scene("MainMenu");
		GlobalStatics.IsLevelDone[0] = GlobalStatics.IsLevelDone[1] = true;
		// Medals from different levels add up: entry 4 of level 1 and entry 2 of level 2 make the
		// two needed.
		GlobalStatics.RealSecrectIDL1[4] = GlobalStatics.RealSecrectIDL2[2] = true;
		SaveAndForget();
		OpenContinue();
		Assert.False(Play.Shows("You Need 2"));
		Play.Tap("L3");
		Play.Run(1.4f);
		Assert.True(Play.Shows("Level 3: Chinatown"));
	}

	[Fact]
	public void ShopBuysWithEnoughPointsRefusesTooFewAndTheNextLevelStartsWithThePurchases()
	{
		Play.Scene("MainMenu");
		// Worked numbers: 29000 points less 8000 for the Ak47 is 21000, less 8000 for Life Full is
		// 13000, and less 12000 for the Continue is 1000. That is too few for Life Half. In the
		// counter line, the first count follows Life Full and the last follows the Continue.
		GlobalStatics.LevelGoldenStar[0] = GlobalStatics.LevelGoldenStar[4] = true;
		GlobalStatics.RealScore = 29000;
		SaveAndForget();
		OpenContinue();
		Play.Tap("Buy Stuff");
		Play.Run(0.2f);
		Play.Tap("ak47");
		Answer("BuyAk47");
		Assert.True(Play.Shows("Points: 21000"));
		Play.Tap("Life Full");
		Answer("BuyLF");
		Assert.True(Play.Shows("Points: 13000"));
		TapItem("Continue");
		Play.Run(0.5f);
		Assert.True(Play.Shows("Buy 1 Continue?\n\nYES\tNO"));
		Answer("BuyC");
		Assert.True(Play.Shows("Points: 1000"));
		Assert.True(Play.Shows("x 1\n\n\n x 0\n\n\n x 0\n\n\n x 1"));
		Play.Tap("Life Half");
		Play.Run(0.5f);
		Assert.True(Message("Cannot afford the purchase"));
		// The message box is closed through its control labelled No, and the points are unchanged.
		Answer("No");
		Assert.True(Play.Shows("Points: 1000"));

		Play.Tap("Back Continue Menu");
		Play.Run(0.5f);
		Play.Tap("L1");
		NextNext();
		Assert.Equal(new[] { "Chapter01" }, Engine.LoadedLevels);
		// The level's HUD starts with the bought items, and its score is the points left after
		// shopping.
		GuiHud hud = Play.Get<GuiHud>("HUDGUI");
		Assert.Equal(1, hud.LifeFullNum);
		Assert.Equal(0, hud.LifeHalfNum);
		Assert.Equal(1, hud.ContNum);
		Assert.Equal(1000, hud.ScoreValue);
		Assert.Equal(1000, GlobalStatics.RealScore);

		// The Life Full used in the level is gone back in the menu; the Ak47 stays bought.
		hud.HealthValue = 0.5f;
		Play.Run(1);
		HudTests.OpenPauseMenu();
		Play.Tap("Life Full");
		Play.Tap("Options");
		Play.Tap("Exit Level");
		HudTests.TapFromCentre(HudTests.Right, HudTests.ButtonsY);
		Play.Run(1.5f);
		Assert.Equal(new[] { "Chapter01", "MainMenu" }, Engine.LoadedLevels);
		OpenContinue();
		Play.Tap("Buy Stuff");
		Play.Run(0.2f);
		// The first count is back at 0 after its use, while the Continue stays. Tapping the Ak47
		// again reports Purchased instead of charging.
		Assert.True(Play.Shows("x 0\n\n\n x 0\n\n\n x 0\n\n\n x 1"));
		Play.Tap("ak47");
		Play.Run(0.5f);
		Assert.True(Message("Purchased"));
	}

	[Fact]
	public void AWeaponNeedsItsStarsBeforeItsPoints()
	{
		// One golden star: the Ak47's 2 stars are asked for, though the points would do.
		Play.Scene("MainMenu");
		// 9000 points would cover the Ak47's 8000, but with one golden star the missing stars are
		// reported.
		GlobalStatics.LevelGoldenStar[0] = true;
		GlobalStatics.RealScore = 9000;
		SaveAndForget();
		OpenContinue();
		Play.Tap("Buy Stuff");
		Play.Run(0.2f);
		Play.Tap("ak47");
		Play.Run(0.5f);
		Assert.True(Message("You Need 2 Stars to Unlock"));
	}

	[Fact]
	public void CreditsScrollWithTheirStopsThenNextLoadsIntroGame()
	{
		Play.Scene("Credits");
		Transform credits = GameObject.Find("Credits").transform;
		Play.Run(2.5f);
		// After 2.5 s the second plane shows Credits2, and the scroll stops between -3.3 and -3.
		// It holds there 1.5 s with no Next button, then stops again between -9.3 and -9. Next
		// appears after 2 s more and loads IntroGame.
		Assert.Equal("Credits2", GameObject.Find("Plane2").renderer.material.mainTexture.name);
		float firstStop = credits.position.y;
		Assert.InRange(firstStop, -3.3f, -3f);
		Play.Run(1.5f);
		Assert.Equal(firstStop, credits.position.y);
		Assert.False(Play.Shows("Next"));
		Play.Run(3.5f);
		Assert.InRange(credits.position.y, -9.3f, -9f);
		Play.Run(2);
		Play.Tap("Next");
		Play.Run(0.3f);
		Assert.Equal(new[] { "IntroGame" }, Engine.LoadedLevels);
		Assert.NotNull(GameObject.Find("IntroGame"));
	}
}
