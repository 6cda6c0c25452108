/*
 * Drives the intro, menu buttons, pause menu, match rules, frame-rate counter and camera through
 * the World helpers, and each test starts from a fresh host through Host.Reset, Menu or Level.
 * Time moves only in fixed frames, so every timing check is a frame count: Seconds(0.96f) is 48
 * frames and Seconds(0.1f) is 5, which places an action due after one second between them. Scene
 * changes are read from Application.loadedLevelName. Objects destroyed by a load compare equal to
 * null.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static World;

// Jobs 1-13: the intro, the menu's buttons, the pause menu, the match, the frame-rate counter and the camera.
public class MenuTests
{
	/// <summary>
	/// Alpha of the CameraFade component's colour on the object named CameraFade, sampled while the
	/// intro fades in.
	/// </summary>
	static float FadeAlpha { get { return Named("CameraFade").GetComponent<CameraFade>().color.a; } }

	[Fact]
	public void IntroFadesInPlaysTheMovieAndFadesOutOnceToTheMenuWhenItEnds()
	{
		Host.Reset();
		Game.Scenes();
		// Console output is captured across the whole intro, so the count of "Done" shows how many
		// fade-outs ran.
		string said = Output(() => {
			Load("Intro");
			// 0.5 s is 25 frames; by then the fade-in should be part way, with alpha between 0.3
			// and 0.7.
			Seconds(0.5f);
			Assert.InRange(FadeAlpha, 0.3f, 0.7f);
			// At 2.9 s the intro scene is still loaded; 1.2 s more must reach the menu.
			Seconds(2.4f);
			Assert.Equal("Intro", Application.loadedLevelName);
			Seconds(1.2f);
		});
		Assert.Equal("Menu", Application.loadedLevelName);
		// Exactly one match is allowed, so a second fade-out after the scene change fails the
		// test.
		Assert.Single(Regex.Matches(said, "Done"));
	}

	[Fact]
	public void AnyKeyHeldSkipsTheIntroWithOneFade()
	{
		Host.Reset();
		Game.Scenes();
		Load("Intro");
		// Holding space through 1.1 s (55 frames) must still give a single fade, not one for each
		// frame the key stays down.
		Host.Hold("space");
		Assert.Single(Regex.Matches(Output(() => Seconds(1.1f)), "Done"));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void StartLoadsTheChosenLevelAfterASecondAndEscapeQuits()
	{
		Menu();
		// This click moves the choice from Arena to Ring, which is why Ring is the level that
		// loads.
		Click("Level");
		Click("Start");
		// After 48 frames the menu is still up; 5 more frames (1.06 s in all) must have loaded the
		// level.
		Seconds(0.96f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Seconds(0.1f);
		Assert.Equal("Ring", Application.loadedLevelName);
		Menu();
		// Escape on the menu quits after the same one-second wait.
		Press("escape");
		Seconds(1.1f);
		Assert.True(Host.quit);
	}

	[Theory]
	[InlineData("Start")]
	[InlineData("Level")]
	[InlineData("Players")]
	[InlineData("Mute Music")]
	[InlineData("Website")]
	[InlineData("Exit")]
	[InlineData("Rezzed")]
	public void MenuButtonsGrowUnderTheMouse(string button)
	{
		Menu();
		Transform shown = Named(button).transform;
		// OnMouseEnter scales the button to 1.2 and OnMouseExit sets it back to 1; the test checks
		// only x on the way up and only y on the way down.
		Send(shown, "OnMouseEnter");
		Assert.Equal(1.2f, shown.localScale.x);
		Send(shown, "OnMouseExit");
		Assert.Equal(1f, shown.localScale.y);
	}

	[Fact]
	public void LevelButtonStepsThroughTheLevelsAndWraps()
	{
		SceneManager manager = Menu();
		TextMesh label = Named("Level").GetComponent<TextMesh>();
		// There are two levels: Arena at index 0 and Ring after it, and the second click wraps
		// back to index 0.
		Assert.Equal("Level: Arena", label.text);
		Click("Level");
		Assert.Equal("Level: Ring", label.text);
		Click("Level");
		Assert.Equal(0, manager.levelSelection);
		Assert.Equal("Level: Arena", label.text);
	}

	[Fact]
	public void PlayersButtonCyclesOneToFour()
	{
		SceneManager manager = Menu();
		TextMesh label = Named("Players").GetComponent<TextMesh>();
		Assert.Equal("Players: One", label.text);
		// Four clicks, reading the label after each one, go Two, Three, Four and wrap to One,
		// which leaves totalPlayers at 1.
		string[] seen = Enumerable.Range(0, 4).Select(i => { Click("Players"); return label.text; }).ToArray();
		Assert.Equal(new[] { "Players: Two", "Players: Three", "Players: Four", "Players: One" }, seen);
		Assert.Equal(1, manager.totalPlayers);
	}

	[Fact]
	public void MuteButtonFlipsTheMusicStoresItAndTheNextRunReadsItBack()
	{
		SceneManager manager = Menu();
		// The test starts from whatever flag is current and checks only that each click flips it.
		bool before = manager.muteMusic;
		AudioSource music = Named("Music").audio;
		Assert.True(music.isPlaying);
		Assert.Equal(before, music.mute);
		Texture texture = Named("Mute Music").renderer.material.mainTexture;
		Click("Mute Music");
		// One frame passes before the AudioSource and the button texture are checked.
		Host.Frame();
		Assert.Equal(!before, music.mute);
		Assert.NotSame(texture, Named("Mute Music").renderer.material.mainTexture);
		// The flag is stored as the string "true" or "false", and a new menu built by Menu() reads
		// it back.
		Assert.Equal(before ? "false" : "true", PlayerPrefs.GetString("mute music"));
		Assert.Equal(!before, Menu().muteMusic);
		// A second click flips the stored flag again.
		Click("Mute Music");
	}

	[Fact]
	public void WebsiteOpensItsUrlAndWithoutOneIsBlankAndDoesNothing()
	{
		Menu();
		Click("Website");
		Assert.Equal("https://example.com/", Host.openedUrl);
		Menu();
		// A Website component added by hand with no URL, on an object labelled "Website": after
		// its first frame the label should be blank, and a click should leave openedUrl null.
		GameObject blank = Game.Make("Blank", Vector3.zero);
		blank.AddComponent<TextMesh>().text = "Website";
		blank.AddComponent<Website>();
		Host.Frame();
		Click("Blank");
		Assert.Equal("", blank.GetComponent<TextMesh>().text);
		Assert.Null(Host.openedUrl);
	}

	[Fact]
	public void ExitQuitsAfterASecondsFade()
	{
		Menu();
		// Sends OnMouseDown directly, whereas Click sends OnMouseUpAsButton.
		Send(Named("Exit").transform, "OnMouseDown");
		Seconds(0.96f);
		Assert.False(Host.quit);
		Seconds(0.1f);
		Assert.True(Host.quit);
	}

	[Fact]
	public void RezzedStartsTheRezzedLevelWithItsLivesAndGoesOnWithLivesReset()
	{
		SceneManager manager = Menu();
		// Two players with one life each, so one kill decides each Rezzed level.
		manager.totalPlayers = 2;
		Named("Rezzed").GetComponent<Rezzed>().lives = 1;
		Click("Rezzed");
		Assert.True(manager.rezzed);
		Seconds(1.1f);
		Assert.Equal("Arena", Application.loadedLevelName);
		// Each kill drops the score to {1, 0}; after 7.2 s (360 frames) the next level is loaded,
		// Ring and then Arena, with the score back at {1, 1}.
		foreach (string next in new[] { "Ring", "Arena" })
		{
			Player loser = Fighter(1);
			Kill(loser);
			Assert.Equal(new[] { 1, 0 }, manager.score);
			Seconds(7.2f);
			Assert.True(loser == null);
			Assert.Equal(next, Application.loadedLevelName);
			Assert.Equal(new[] { 1, 1 }, manager.score);
		}
	}

	[Fact]
	public void BindingsButtonAndTabToggleTheKeyBindingWindow()
	{
		Menu();
		// The starting state is read first, so the checks hold whether the window starts shown or
		// hidden.
		bool shown = cGUI.showing;
		Click("Key Bindings");
		Assert.Equal(!shown, cGUI.showing);
		// Tab toggles the window too, and two presses bring it back.
		Press("tab");
		Assert.Equal(shown, cGUI.showing);
		Press("tab");
		Assert.Equal(!shown, cGUI.showing);
	}

	static MenuController PauseMenu() { return Named("Pause Menu").GetComponent<MenuController>(); }

	[Fact]
	public void EscapeOrStartShowsThePauseMenuAndStopsTimeUntilItHides()
	{
		Level("Ring", 2);
		MenuController menu = PauseMenu();
		Assert.False(menu.renderer.enabled);
		Press("escape");
		// Both the menu's own renderer and its first button become visible.
		Assert.True(menu.renderer.enabled && menu.buttons[0].renderer.enabled);
		Assert.Equal(0, Time.timeScale);
		// With timeScale at 0, 50 frames pass while Time.time stays the same.
		float paused = Time.time;
		Seconds(1);
		Assert.Equal(paused, Time.time);
		// Player two's Start closes the menu that Escape opened.
		Press("Start_2");
		Assert.False(menu.renderer.enabled);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void UpAndDownMoveTheSelectionWrappingAndRepeatingEveryTenthOfASecond()
	{
		Level("Ring", 2);
		MenuController menu = PauseMenu();
		Press("Start_1");
		// Holding up changes the selection to 3 on the first frame. It stays there for three more
		// frames (0.06 s) and moves to 2 within five more (0.16 s in all), so the repeat waits
		// about 0.1 s.
		Host.Hold("up");
		Host.Frame();
		Assert.Equal(3, menu.selection);
		Host.Frame(3);
		Assert.Equal(3, menu.selection);
		Host.Frame(5);
		Assert.Equal(2, menu.selection);
		Host.Release("up");
		Seconds(0.2f);
		menu.selection = 3;
		// After release and a 0.2 s pause, a tilt of -0.5 on pad 3's axis moves the selection from
		// 3 round to 0.
		Host.SetAxis("L_YAxis_3", -0.5f);
		Host.Frame();
		Assert.Equal(0, menu.selection);
	}

	[Fact]
	public void TheMouseSelectsAButtonThatIsScaledAndHighlightedAndAClickRunsIt()
	{
		Level("Ring", 2);
		MenuController menu = PauseMenu();
		Press("Start_1");
		// A pointer at (512, 300.9) lies over button 2, which is scaled to 1.1 and tinted
		// highlightColor while button 1 keeps defaultColor.
		Host.MoveMouse(new Vector3(512, 300.9f, 0));
		Host.Frame();
		Assert.Equal(2, menu.selection);
		Assert.Equal(1.1f, menu.buttons[2].transform.localScale.x);
		Assert.Equal(menu.highlightColor, menu.buttons[2].renderer.material.color);
		Assert.Equal(menu.defaultColor, menu.buttons[1].renderer.material.color);
		// A left click runs button 2's action: the menu hides at once and the Menu scene is loaded
		// 1.2 s later.
		Press("mouse 0");
		Assert.False(menu.renderer.enabled);
		Seconds(1.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(MenuController.Actions.ResumeGame, "Ring", false)]
	[InlineData(MenuController.Actions.RestartLevel, "Ring", true)]
	[InlineData(MenuController.Actions.StoryMode, "Menu", true)]
	[InlineData(MenuController.Actions.BattleMode, "Arena", true)]
	[InlineData(MenuController.Actions.ExitToDesktop, "Ring", false)]
	public void EnterRunsTheSelectedActionAfterTheFade(MenuController.Actions action, string level, bool loads)
	{
		Level("Ring", 2);
		MenuController menu = PauseMenu();
		// The first slot is overwritten, so Enter pressed right after the menu opens runs the
		// action under test.
		menu.actions[0] = action;
		Press("Start_1");
		Press("return");
		Assert.False(menu.renderer.enabled);
		Seconds(1.2f);
		// In every case time runs again 1.2 s after the press.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(level, Application.loadedLevelName);
		// menu becomes null only when the action loads a scene. Restart reloads Ring, Story loads
		// Menu and Battle loads Arena. Resume and Exit stay in Ring, and only Exit quits.
		Assert.Equal(loads, menu == null);
		Assert.Equal(action == MenuController.Actions.ExitToDesktop, Host.quit);
	}

	[Fact]
	public void AMainMenuShowsFromTheStartAndNeverStopsTime()
	{
		Level("Arena", 2);
		MenuController main = Game.PauseMenu(Camera.main.transform);
		// A menu flagged mainMenu shows within two frames without any key press and leaves
		// timeScale at 1.
		main.mainMenu = true;
		Host.Frame(2);
		Assert.True(main.renderer.enabled);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AMatchRestartsTheRoundUntilOnePlayerHasLivesLeftAndNamesTheWinner()
	{
		Level("Arena", 2);
		SceneManager manager = Manager;
		GUIText[] labels = manager.scoreboardText;
		// Two scoreboard labels sit a third and two thirds of the way across and both start at
		// "2"; player one's label is red at 0.8 alpha.
		Assert.Equal(new[] { 1 / 3f, 2 / 3f }, labels.Select(l => l.transform.position.x));
		Assert.Equal(new[] { "2", "2" }, labels.Select(l => l.text));
		Assert.Equal(new Color(1, 0, 0, 0.8f), labels[0].color);
		// After 6 s (300 frames) the scoreboard is hidden.
		Seconds(6);
		Assert.False(labels[0].enabled);
		Player loser = Fighter(1);
		Assert.Contains("Restarting Level", Output(() => Kill(loser)));
		// Kill already waits 1.1 s, so the loser is still there 3.9 s after the kill and gone by
		// 5.2 s.
		Seconds(2.8f);
		Assert.False(loser == null);
		Seconds(1.3f);
		Assert.True(loser == null);
		// The score carries across the restart as {2, 1}.
		Assert.Equal(new[] { 2, 1 }, manager.score);
		Kill(Fighter(1));
		// The second kill decides the match, and the object named "text" names the winner.
		Assert.Equal("Player 1\n Wins", Named("text").GetComponent<GUIText>().text);
		Seconds(7.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// After the 7.2 s wait the menu is loaded with the score reset to {2, 2}, and just one
		// object carries the Scene Manager tag.
		Assert.Equal(new[] { 2, 2 }, manager.score);
		Assert.Single(GameObject.FindGameObjectsWithTag("Scene Manager"));
	}

	[Fact]
	public void TheManagerBindsEveryPlayersPadAndTheHotKeys()
	{
		Menu();
		// Two sample bindings: pad 4's button 0 as P4 Jump and pad 2's button 3 as P2 Gesture.
		foreach (string[] binding in new[] { new[] { "P4 Jump", "joystick 4 button 0" }, new[] { "P2 Gesture", "joystick 2 button 3" } })
		{
			Host.Hold(binding[1]);
			Host.Frame();
			// While held for a frame the button reads as both down and held; after release it
			// reads as up and not held. The binding name is the failure message.
			Assert.True(cInput.GetButtonDown(binding[0]) && cInput.GetButton(binding[0]), binding[0]);
			Host.Release(binding[1]);
			Host.Frame();
			Assert.True(cInput.GetButtonUp(binding[0]) && !cInput.GetButton(binding[0]), binding[0]);
		}
		// A tilt of -0.05 on pad 3's second axis reads 0, and -0.6 reads +0.6, so P3 Vertical has
		// the opposite sign to the raw axis.
		Host.SetAxis("Joy3 Axis 2", -0.05f);
		Assert.Equal(0, cInput.GetAxis("P3 Vertical"));
		Host.SetAxis("Joy3 Axis 2", -0.6f);
		Assert.Equal(0.6f, cInput.GetAxis("P3 Vertical"));
	}

	/// <summary>
	/// Sets timeScale again on each FixedUpdate, after the test loop has set it back to 1 before
	/// each frame.
	/// </summary>
	class SlowFrames : MonoBehaviour
	{
		public float scale;
		void FixedUpdate() { Time.timeScale = scale; }
	}

	/// <summary>
	/// The expected count is 50 times the scale. A scale of 1 shows 50 in green, and 0.4 shows 20
	/// with red and green both at 1 and a beep at volume 0.2. A scale of 0.1 shows 5 in red with a
	/// beep at full volume.
	/// </summary>
	[Theory]
	[InlineData(1f, "50", 0f, 1f, false, 1f)]
	[InlineData(0.4f, "20", 1f, 1f, true, 0.2f)]
	[InlineData(0.1f, "5", 1f, 0f, true, 1f)]
	public void FrameRateShowsTheAverageInItsColourAndBeepsWhenLow(float scale, string fps, float red, float green, bool beeps, float volume)
	{
		Host.Reset();
		GameObject counter = Game.Make("FPS", Vector3.zero);
		GUIText text = counter.AddComponent<GUIText>();
		AudioSource audio = counter.AddComponent<AudioSource>();
		HUDFPS hud = counter.AddComponent<HUDFPS>();
		hud.showOnStart = true;
		hud.beep = Host.Clip("beep", 1);
		counter.AddComponent<SlowFrames>().scale = scale;
		// 27 frames give the counter readings to average.
		for (int i = 0; i < 27; i++)
		{
			Time.timeScale = 1;
			Host.Frame();
		}
		Assert.Equal(fps, text.text);
		Assert.Equal(new Color(red, green, 0, 0.25f), text.material.color);
		Assert.Equal(beeps, audio.isPlaying);
		Assert.Equal(volume, audio.volume);
	}

	[Fact]
	public void FrameRateCounterNeedsAGUITextAndFTogglesIt()
	{
		Level("Arena", 1);
		// In the Arena the FPS text starts hidden and F shows it. A HUDFPS added without a GUIText
		// logs "needs a GUIText" on its next frame and disables itself.
		GUIText text = Named("FPS").GetComponent<GUIText>();
		Assert.False(text.enabled);
		Press("f");
		Assert.True(text.enabled);
		HUDFPS lone = Game.Make("Lone", Vector3.zero).AddComponent<HUDFPS>();
		Assert.Contains("needs a GUIText", Output(() => Host.Frame()));
		Assert.False(lone.enabled);
	}

	[Fact]
	public void CameraFollowsTheMiddleOfTheFightersButNotTheMobSmoothlyAndOrbits()
	{
		Level("Arena", 2);
		SceneCamera follow = Camera.main.GetComponent<SceneCamera>();
		// A fourth fighter at (5, 0, 5), added with the flag set to true, is left out of the
		// camera's middle, which stays between the chests of fighters 0 and 1.
		Game.Fighter(4, new Vector3(5, 0, 5), true);
		Vector3 middle = (Fighter(0).part["chest"].position + Fighter(1).part["chest"].position) / 2;
		Vector3 goal = middle + follow.offset * 0.5f;
		Host.Frame();
		Assert.Equal(middle, follow.targetPosition);
		// After one frame the camera is still 0.1 to 10 units from the goal, so it moves gradually
		// rather than jumping. After 6 s it is within 0.05 and faces the middle to within 1
		// degree.
		Assert.InRange(Vector3.Distance(follow.transform.position, goal), 0.1f, 10);
		Seconds(6);
		Assert.InRange(Vector3.Distance(follow.transform.position, goal), 0, 0.05f);
		Assert.InRange(Vector3.Angle(follow.transform.forward, middle - follow.transform.position), 0, 1);
		Vector3 before = follow.transform.position - middle;
		// Orbiting for one second turns the horizontal offset by about 6 degrees (between 5.5 and
		// 6.5).
		follow.rotateCam = true;
		Seconds(1);
		Vector3 after = follow.transform.position - middle;
		Assert.InRange(Vector3.Angle(new Vector3(before.x, 0, before.z), new Vector3(after.x, 0, after.z)), 5.5f, 6.5f);
	}

	[Fact]
	public void CameraZoomFollowsTheFarthestFighterAndIsHalfForOne()
	{
		Level("Arena", 3);
		// With three fighters and fighter 0 moved to x = -15, zoom is 10/6, about 1.667, checked
		// to three decimals; a single fighter gives 0.5.
		Fighter(0).transform.position = new Vector3(-15, 0, 0);
		Host.Frame();
		Assert.Equal(10 / 6f, Camera.main.GetComponent<SceneCamera>().zoom, 3);
		Level("Arena", 1);
		Assert.Equal(0.5f, Camera.main.GetComponent<SceneCamera>().zoom);
	}

	[Fact]
	public void CameraKeysRReloadTheLevelAndEscapeGoesToTheMenu()
	{
		Level("Arena", 1);
		Player before = Fighter(0);
		// R reloads the same level, and the old fighter is destroyed within 1.1 s.
		Press("r");
		Seconds(1.1f);
		Assert.True(before == null);
		Assert.Equal("Arena", Application.loadedLevelName);
		Press("escape");
		Seconds(1.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}
