/*
 * Drives the game's two scripts through Engine the way a player would, with one test per job or
 * rule, and checks the panels, texts, buttons, PlayerPrefs and engine statics that result. Each
 * test loads a scene with Engine.LoadScene and feeds typed commands to Engine.Run. Those commands
 * run frames, taps, Escape presses, button clicks and writes to GAME_MANAGER statics, and Run then
 * loads any scene the script asked for. Time.deltaTime is Time.timeScale/60 in each frame, so 60
 * frames are one second at a time scale of 1. All tests share PlayerPrefs, Reported and the engine
 * statics, so test parallelization is switched off and the constructor resets that state before
 * each test.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/JOBS.md, then the rules the jobs rest on. Each drives the
/// scripts through the start, from empty PlayerPrefs and zeroed statics.</summary>
public class JobTests {

	/// <summary>
	/// Escape opens the pause window and the two clicks confirm a restart. Engine.Run loads the
	/// requested scene after the second click, and the last frame runs the new scene's first
	/// Update. Escape is refused while a tutorial window is up, so callers close it first.
	/// </summary>
	static readonly string[] RESTART = { "key Escape", "click RESTART_GAME", "click REALLY_RESTART_YES", "frames 1" };

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. Each public
	/// static field of the two scripts gets a new instance of its own type, which is 0 or false for
	/// int, float and bool fields.
	/// </summary>
	public JobTests() {
		PlayerPrefs.DeleteAll();
		foreach (Type type in new[] { typeof(GAME_MANAGER), typeof(MENU_CONTROL) })
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
				field.SetValue(null, Activator.CreateInstance(field.FieldType));
		// These engine statics outlive a test, and a pause sets the time scale to 0. Quality is
		// set to Fast so that M1 and G1, which expect Simple, show that the scripts set it
		// themselves.
		Time.timeScale = 1f;
		Time.frameCount = 0;
		QualitySettings.currentLevel = QualityLevel.Fast;
		RenderSettings.fogStartDistance = RenderSettings.fogEndDistance = 0f;
		// G6 and M5 request a quit. If this stayed true, Engine.Run would load no scene and
		// Program.Main would read no command.
		Application.quitRequested = false;
		Reported.lines.Clear();
	}

	/// <summary>
	/// Both cast the script of the loaded scene, so Menu throws in a game scene and Game throws in
	/// the menu. Read them only after the matching load.
	/// </summary>
	static MENU_CONTROL Menu { get { return (MENU_CONTROL)Engine.script; } }
	static GAME_MANAGER Game { get { return (GAME_MANAGER)Engine.script; } }

	/// <summary>
	/// Engine.Run catches a failing command and adds it to Reported as a line, so a bad command
	/// fails a test only through a later assertion.
	/// </summary>
	static void Play(params string[] commands) {
		foreach (string command in commands)
			Engine.Run(command);
	}

	/// <summary>
	/// FREEMODE by DAY loads scene 1, and NIGHT loads scene 2. The OLD_BUGGY click requests the
	/// load, Engine.Run performs it, and the one frame runs the game scene's first Update and
	/// LateUpdate.
	/// </summary>
	static void StartGame(string mode = "FREEMODE", string time = "DAY") {
		Engine.LoadScene(0);
		Play("tap", "click START_GAME", "click SELECT_" + mode, "click SELECT_" + time, "click OLD_BUGGY", "frames 1");
	}

	/// <summary>
	/// set writes the named public static of GAME_MANAGER, converted to the field's type. Going
	/// airborne at speed 50, staying so for 1800 frames, then landing with one frame to handle it,
	/// opens the new-level window in G7. The time scale drops to 0.5 during a jump (G10), so these
	/// frames are less than 30 seconds of game time.
	/// </summary>
	static void LevelUp() {
		Play("set GAME_MANAGER.SPEED 50", "set GAME_MANAGER.IN_AIR 1", "frames 1800", "set GAME_MANAGER.IN_AIR 0", "frames 1");
	}

	[Fact]
	public void M1_MenuStart() {
		// PlayerPrefs are empty, so these values are the defaults the menu writes. The button of
		// each current choice is the one that cannot be pressed.
		Engine.LoadScene(0);
		Assert.Equal(3, PlayerPrefs.GetInt("TEXTURE_QUALITY"));
		Assert.False(Menu.TEXTURE_HIGH.interactable || Menu.VIEW_MED.interactable || Menu.ANIMALS_NO.interactable
			|| Menu.BLOOM_YES.interactable || Menu.ENV_MED.interactable || Menu.AI_MED.interactable);
		Assert.True(Menu.TEXTURE_LOW.interactable && Menu.VIEW_HIGH.interactable && Menu.AI_LOW.interactable);
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Assert.Contains("ads initialised, types 131", Reported.lines);
		Assert.True(Menu.START_TOUCH.activeInHierarchy);
		Play("tap");
		Assert.True(Menu.MAIN_MENU.activeInHierarchy);
		Assert.False(Menu.START_TOUCH.activeInHierarchy);
		// The second tap checks that a tap after START_GAME does not bring the main menu back.
		Play("click START_GAME", "tap");
		Assert.False(Menu.MAIN_MENU.activeInHierarchy);
	}

	[Fact]
	public void M2_SecondBuggyUnlock() {
		StartGame();
		// One frame with the window flag set takes in the 50 cans. Rule_49 puts the same count
		// straight into PlayerPrefs as ALL_KANISTR.
		Play("set GAME_MANAGER.ALL_KANISTR 50", "set GAME_MANAGER.SHOW_KANISTR_WINDOW 1", "frames 1");
		Engine.LoadScene(0);
		// Engine.LoadScene disables this button before Awake, so enabled here means the menu
		// script enabled it.
		Assert.True(Menu.NEW_BUGGY_BUTTON.enabled);
		Assert.False(Menu.NEW_BUGGY_TEXT.enabled);
		Assert.Equal(0.1f, Menu.BACK_BUGGYs.color.r);
		// No frame follows the NEW_BUGGY click, so the night scene has run only Awake and Start
		// when it is checked.
		Play("tap", "click START_GAME", "click SELECT_FREEMODE", "click SELECT_NIGHT", "click NEW_BUGGY");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Game.BUGGY2.activeInHierarchy);
		Assert.False(Game.BUGGY1.activeInHierarchy);
	}

	[Fact]
	public void M3_StartAGame() {
		Engine.LoadScene(0);
		Play("tap", "click START_GAME");
		Assert.True(Menu.SELECT_MODE.activeInHierarchy);
		Play("click SELECT_FREEMODE", "click RETURN_MENU");
		Assert.True(Menu.MAIN_MENU.activeInHierarchy);
		Assert.False(Menu.SELECT_WEATHER.activeInHierarchy);
		// No time of day has been chosen, so OLD_BUGGY shows the loading panel but requests no
		// scene. Had it requested one, Engine.Run would have loaded it and loadedLevel would not
		// be 0.
		Play("click START_GAME", "click SELECT_CHECKPOINT", "click OLD_BUGGY");
		Assert.True(Menu.LOADING.activeInHierarchy);
		Assert.Equal(0, Application.loadedLevel);
		Play("click SELECT_NIGHT", "click OLD_BUGGY");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Game.BUGGY1.activeInHierarchy);
		Assert.False(Game.BUGGY2.activeInHierarchy);
		Assert.True(Game.CHECKPOINT_CONTENT.activeInHierarchy);
	}

	[Fact]
	public void M4_Options() {
		Engine.LoadScene(0);
		Play("tap", "click ENTER_OPTIONS");
		Assert.True(Menu.OPTIONS.activeInHierarchy);
		Play("click CHANGE_AI_LOW", "click CHANGE_TEXTURE_LOW", "click CHANGE_DISTANCE_HIGH", "click CHANGE_ENV_HIGH",
			"click CHANGE_ANIMALS_OFF", "click CHANGE_BLOOM_ON", "click QUIT_OPTIONS");
		Assert.False(Menu.AI_LOW.interactable || Menu.TEXTURE_LOW.interactable || Menu.VIEW_HIGH.interactable
			|| Menu.ENV_HIGH.interactable || Menu.ANIMALS_YES.interactable || Menu.BLOOM_NO.interactable);
		Assert.True(Menu.AI_MED.interactable && Menu.TEXTURE_HIGH.interactable && Menu.VIEW_MED.interactable
			&& Menu.ENV_MED.interactable && Menu.ANIMALS_NO.interactable && Menu.BLOOM_YES.interactable);
		// The values 1, 1, 3, 3, 0 and 1 match the low, low, high, high, off and on clicks above.
		Assert.Equal(new[] { 1, 1, 3, 3, 0, 1 }, Array.ConvertAll(new[] { "AI", "TEXTURE_QUALITY", "VIEW_DISTANCE", "ENVIROMENT", "ANIMALS", "BLOOM" }, key => PlayerPrefs.GetInt(key)));
		Assert.True(Menu.MAIN_MENU.activeInHierarchy);
		// Engine.LoadScene keeps PlayerPrefs, so the game scene reads the saved options. No frame
		// runs before the checks, so they are applied in Awake or Start.
		Play("click START_GAME", "click SELECT_FREEMODE", "click SELECT_DAY", "click OLD_BUGGY");
		Assert.False(Game.AI_BUGGY1.activeInHierarchy || Game.AI_BUGGY4.activeInHierarchy || Game.ANIMALS.activeInHierarchy);
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.Equal(800f, Camera.main.farClipPlane);
		Assert.Equal(600f, RenderSettings.fogStartDistance);
		Assert.Equal(0.2f, Terrain.activeTerrain.detailObjectDensity);
		Assert.True(Game.BLOOM.enabled);
	}

	[Fact]
	public void M5_QuitAndRate() {
		Engine.LoadScene(0);
		Play("tap", "click QUIT_GAME_OUTMENU");
		Assert.True(Menu.REALLY_QUIT.activeInHierarchy);
		Assert.False(Menu.MAIN_MENU.activeInHierarchy);
		Play("click QUIT_GAME_OUTMENU_CANCEL", "click RATE_GAME");
		Assert.False(Menu.REALLY_QUIT.activeInHierarchy);
		Assert.True(Menu.MAIN_MENU.activeInHierarchy);
		Assert.Contains("url https://play.google.com/store/apps/details?id=com.example.buggygame", Reported.lines);

		string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Console.SetOut(TextWriter.Null);
		// Console output is discarded. QUIT_GAME sets the quit request, so Main leaves its loop
		// before the fourth line and saves. BLOOM read back from the file as 1 shows that the save
		// happened and that CHANGE_BLOOM_OFF never ran.
		Console.SetIn(new StringReader("tap\nclick CHANGE_BLOOM_ON\nclick QUIT_GAME\nclick CHANGE_BLOOM_OFF\n"));
		Program.Main(new[] { prefs });
		PlayerPrefs.Load(prefs);
		File.Delete(prefs);
		Assert.Equal(1, PlayerPrefs.GetInt("BLOOM"));
	}

	[Fact]
	public void G1_SceneSetUp() {
		// These are stored before the game loads, to check that the progress bar and its text are
		// taken from them.
		PlayerPrefs.SetFloat("PLAYER_XP", 0.5f);
		PlayerPrefs.SetInt("PLAYER_LEVEL", 3);
		StartGame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Game.BUGGY1.activeInHierarchy && Game.AI_BUGGY1.activeInHierarchy && Game.AI_BUGGY4.activeInHierarchy && Game.ANIMALS.activeInHierarchy);
		Assert.False(Game.BUGGY2.activeInHierarchy || Game.BLOOM.enabled || Game.CHECKPOINT_CONTENT.activeInHierarchy);
		// With empty PlayerPrefs these are the default stats the game writes. Each improve text is
		// the next step up: +2 speed, +50 engine, +100 brake and +2 steer.
		Assert.Equal(new[] { 65, 1200, 100, 15 }, Array.ConvertAll(new[] { "MAX_SPEED", "ENGINE_POWER", "BRAKE_POWER", "STEER_CONTROL" }, key => PlayerPrefs.GetInt(key)));
		Text[] stats = { Game.CAR_SPEED_CURRENT, Game.CAR_SPEED_IMPROVE, Game.ENGINE_CURRENT, Game.ENGINE_IMPROVE, Game.BRAKE_CURRENT, Game.BRAKE_IMPROVE, Game.STEER_CURRENT, Game.STEER_IMPROVE };
		Assert.Equal(new[] { "65", "67", "1200", "1250", "100", "200", "15", "17" }, Array.ConvertAll(stats, t => t.text));
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Assert.Equal(550f, Camera.main.farClipPlane);
		Assert.Equal(356f, RenderSettings.fogStartDistance);
		Assert.Equal(550f, RenderSettings.fogEndDistance);
		Assert.Equal(0.08f, Terrain.activeTerrain.detailObjectDensity);
		Assert.Equal(0.5f, Game.PROGRESS_BAR.fillAmount);
		Assert.Equal("player level 3", Game.PROGRESS_BAR_TEXT.text);
	}

	[Fact]
	public void G2_Tutorials() {
		StartGame();
		Assert.True(Game.TUTORIAL_WINDOW.activeInHierarchy);
		Assert.False(Game.MOBILE_GUI.activeInHierarchy);
		Play("click CLOSE_TUTORIAL", "frames 1");
		Assert.False(Game.TUTORIAL_WINDOW.activeInHierarchy);
		Assert.True(Game.MOBILE_GUI.activeInHierarchy);
		Play(RESTART);
		// The second game start shows the second tutorial instead of the first and keeps the
		// mobile controls hidden.
		Assert.True(Game.TUTORIAL_WINDOW2.activeInHierarchy);
		Assert.False(Game.TUTORIAL_WINDOW.activeInHierarchy || Game.MOBILE_GUI.activeInHierarchy);
		Play("click CLOSE_TUTORIAL2");
		Play(RESTART);
		Assert.False(Game.TUTORIAL_WINDOW.activeInHierarchy || Game.TUTORIAL_WINDOW2.activeInHierarchy);
		Assert.True(Game.MOBILE_GUI.activeInHierarchy);
	}

	[Fact]
	public void G3_CheckpointRound() {
		StartGame("CHECKPOINT", "NIGHT");
		Assert.True(Game.CHECKPOINT_CONTENT.activeInHierarchy && Game.CHECKPOINT_WINDOW.activeInHierarchy);
		Assert.False(Game.KANISTRA_OBJ.activeInHierarchy);
		Assert.Equal("TIME: 00 : 29", Game.CHECKPOINT_TIME.text);
		// At a time scale of 1, 1800 frames are 30 seconds, more than the 29 the timer shows.
		Play("set GAME_MANAGER.CHECKPOINT_CURRENT_ 4", "frames 1800");
		Assert.True(Game.TIME_IS_UP.activeInHierarchy && Game.TIME_IS_UP_RECORD.activeInHierarchy);
		Assert.False(Game.CHECKPOINT_WINDOW.activeInHierarchy);
		Assert.Equal("CURRENT: 4 is 80", Game.TIME_IS_UP_CURRENT.text);
		// BEST shows the best stored before this round, 0, while 4 is stored as the new best.
		Assert.Equal("BEST: 0", Game.TIME_IS_UP_BEST.text);
		Assert.Equal(4, PlayerPrefs.GetInt("CHECKPOINT_BEST"));
		// Once time is up the countdown stops, and 60 more frames leave it unchanged.
		float frozen = GAME_MANAGER.check_time_sec;
		Play("frames 60");
		Assert.Equal(frozen, GAME_MANAGER.check_time_sec);
		Play("click TIME_IS_UP_OK");
		Assert.Contains("ad shown, types 3", Reported.lines);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void G4_FuelCanPopup() {
		StartGame();
		// At a time scale of 1, 160 frames are about 2.7 seconds. The popup is gone 20 frames
		// later.
		Play("set GAME_MANAGER.ALL_KANISTR 12", "set GAME_MANAGER.SHOW_KANISTR_WINDOW 1", "frames 160");
		Assert.True(Game.ADD_KANISTRA.activeInHierarchy && Game.KANISTRA_OBJ.activeInHierarchy);
		Assert.Equal("FOUND 12 is 50", Game.KANISTRA_TEXT.text);
		Play("frames 20");
		Assert.False(Game.ADD_KANISTRA.activeInHierarchy);
		Play("set GAME_MANAGER.ALL_KANISTR 50", "set GAME_MANAGER.SHOW_KANISTR_WINDOW 1", "frames 1");
		Assert.False(Game.KANISTRA_OBJ.activeInHierarchy);
	}

	[Fact]
	public void G5_Ads() {
		StartGame();
		// At a time scale of 1, 16700 frames are about 278 seconds and 16900 about 282, so the ad
		// window opens between the two. Its countdown ends in under 300 frames with the ad.
		Play("frames 16700");
		Assert.False(Game.ADS_WINDOW.activeInHierarchy);
		Play("frames 200");
		Assert.True(Game.ADS_WINDOW.activeInHierarchy);
		Assert.Equal("          ADS will show in 4 sec", Game.ADS_TEXT_SEC.text);
		Play("frames 300");
		Assert.False(Game.ADS_WINDOW.activeInHierarchy);
		Assert.Contains("ad shown, types 3", Reported.lines);
		// Another 16900 frames bring the window back, so the countdown starts again after each ad.
		Play("frames 16900");
		Assert.True(Game.ADS_WINDOW.activeInHierarchy);
	}

	[Fact]
	public void G6_Pause() {
		StartGame();
		// The tutorial is closed first because Escape is refused while it is up.
		Play("click CLOSE_TUTORIAL", "key Escape");
		Assert.True(Game.PAUSE_WINDOW.activeInHierarchy);
		Assert.Equal(0f, Time.timeScale);
		Play("click RETURN_GAME");
		Assert.False(Game.PAUSE_WINDOW.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
		Play("key Escape", "click RESTART_GAME");
		Assert.True(Game.REALLY_RESTART.activeInHierarchy);
		Play("click REALLY_RESTART_NO", "click QUIT_GAME");
		Assert.True(Game.REALLY_QUITGAME.activeInHierarchy);
		Play("click REALLY_GAME_NO", "click QUIT_MENU");
		Assert.True(Game.REALLY_QUITMENU.activeInHierarchy);
		Play("click REALLY_MENU_NO");
		Assert.True(Game.PAUSE_WINDOW.activeInHierarchy);
		Play("click QUIT_MENU", "click REALLY_MENU_YES");
		Assert.Equal(0, Application.loadedLevel);
		// Leaving for the menu stores the level. The default of -1 tells a stored 0 apart from no
		// entry.
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_LEVEL", -1));
		StartGame();
		// The second start shows the second tutorial (see G2), which is closed before Escape.
		Play("click CLOSE_TUTORIAL2", "key Escape", "click QUIT_GAME", "click REALLY_GAME_YES");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void G7_XpAndLevelUp() {
		StartGame();
		Play("set GAME_MANAGER.IN_MOVE 1", "frames 30");
		Assert.True(Game.PROGRESS_BAR.fillAmount > 0f);
		LevelUp();
		Assert.True(Game.NEW_LEVEL_WINDOW.activeInHierarchy);
		Assert.Equal("LEVEL 1", Game.NEW_LEVEL_TEXT.text);
		Assert.Equal("player level 1", Game.PROGRESS_BAR_TEXT.text);
		Assert.True(Game.BUTTON1.interactable && Game.BUTTON2.interactable && Game.BUTTON3.interactable && Game.BUTTON4.interactable);
		Assert.False(Game.EXIT_BUTTON.interactable);
		// The level is not yet stored when the window opens. It is stored within the 3500 frames
		// that follow, without any click.
		Assert.Equal(-1, PlayerPrefs.GetInt("PLAYER_LEVEL", -1));
		Play("frames 3500");
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_LEVEL", -1));
	}

	[Fact]
	public void G8_Upgrades() {
		StartGame();
		string[] methods = { "IMPROVE_MAX_SPEED", "IMPROVE_BRAKE_POWER", "IMPROVE_ENGINE_POWER", "IMPROVE_STEER_CONTROL" };
		string[] keys = { "MAX_SPEED", "BRAKE_POWER", "ENGINE_POWER", "STEER_CONTROL" };
		Text[] current = { Game.CAR_SPEED_CURRENT, Game.BRAKE_CURRENT, Game.ENGINE_CURRENT, Game.STEER_CURRENT };
		Text[] next = { Game.CAR_SPEED_IMPROVE, Game.BRAKE_IMPROVE, Game.ENGINE_IMPROVE, Game.STEER_IMPROVE };
		// Each stat rises by one step and offers the next: speed 65, 67, 69; brake 100, 200, 300;
		// engine 1200, 1250, 1300; steer 15, 17, 19.
		int[] raised = { 67, 200, 1250, 17 }, offered = { 69, 300, 1300, 19 };
		for (int i = 0; i < 4; i++) {
			LevelUp();
			// UPDATE_PARAMS is cleared before the click, so the check below shows that this click
			// set it.
			Play("set GAME_MANAGER.UPDATE_PARAMS 0", "click " + methods[i]);
			Assert.Equal("" + raised[i], current[i].text);
			Assert.Equal("" + offered[i], next[i].text);
			Assert.Equal(raised[i], PlayerPrefs.GetInt(keys[i]));
			Assert.Equal(1, GAME_MANAGER.UPDATE_PARAMS);
			// There is one upgrade per level. After it all four buttons lock and only the exit can
			// be pressed.
			Assert.False(Game.BUTTON1.interactable || Game.BUTTON2.interactable || Game.BUTTON3.interactable || Game.BUTTON4.interactable);
			Assert.True(Game.EXIT_BUTTON.interactable);
			// Cleared so that the ad line below can only come from the exit click, not from an
			// earlier round.
			Reported.lines.Clear();
			Play("click EXIT_NEWLEVEL_MENU");
			Assert.False(Game.NEW_LEVEL_WINDOW.activeInHierarchy);
			Assert.Contains("ad shown, types 128", Reported.lines);
			Assert.Equal(i + 1, PlayerPrefs.GetInt("PLAYER_LEVEL"));
		}
	}

	[Fact]
	public void G9_DriftPopup() {
		StartGame();
		// A drift at speed 30 for 100 frames, about 1.67 seconds, shows CURRENT 1, so the text
		// drops the fraction. At 200 frames, 3.33 seconds, it shows 3.
		Play("set GAME_MANAGER.SPEED 30", "set GAME_MANAGER.IN_DRIFT 1", "frames 100");
		Assert.True(Game.DRIFT_WINDOW.activeInHierarchy);
		Assert.Equal("CURRENT: 1 sec", Game.DRIFT_WINDOW_TEXt_current.text);
		Assert.Equal("BEST: 0 sec", Game.DRIFT_WINDOW_TEXt_best.text);
		Play("frames 100");
		Assert.Equal("CURRENT: 3 sec", Game.DRIFT_WINDOW_TEXt_current.text);
		Play("set GAME_MANAGER.IN_DRIFT -1", "frames 1");
		// Ending the drift stores its length with the fraction, 3.33, not the 3 shown.
		Assert.Equal(3.33f, PlayerPrefs.GetFloat("DRIFT_BEST_TIME"), 1);
		// The bar is still empty here, and it holds 0.01 once the popup has closed 130 frames
		// later.
		Assert.Equal(0f, Game.PROGRESS_BAR.fillAmount);
		Play("frames 130");
		Assert.False(Game.DRIFT_WINDOW.activeInHierarchy);
		Assert.Equal(0.01f, Game.PROGRESS_BAR.fillAmount, 3);
	}

	[Fact]
	public void G10_JumpPopup() {
		StartGame();
		// During the jump the time scale drops to 0.5, so each frame is half as much game time and
		// frame counts no longer map to the 3 seconds shown.
		Play("set GAME_MANAGER.SPEED 50", "set GAME_MANAGER.IN_AIR 1", "frames 60");
		Assert.Equal(0.5f, Time.timeScale);
		Play("frames 200");
		Assert.Equal(1f, Time.timeScale);
		Play("set GAME_MANAGER.IN_AIR 0", "frames 1");
		Assert.True(Game.JUMP_WINDOW.activeInHierarchy);
		Assert.Equal("CURRENT: 3 sec", Game.JUMP_WINDOW_TEXt_current.text);
		Assert.Equal("BEST: 3 sec", Game.JUMP_WINDOW_TEXt_best.text);
		Assert.Equal(3f, PlayerPrefs.GetFloat("JUMP_BEST_TIME"));
		Assert.Contains("sound POPUP_SND", Reported.lines);
		// The jump popup is still up 220 frames after landing and gone 20 frames later.
		Play("frames 220");
		Assert.True(Game.JUMP_WINDOW.activeInHierarchy);
		Play("frames 20");
		Assert.False(Game.JUMP_WINDOW.activeInHierarchy);
	}

	[Fact]
	public void G11_AmbientSound() {
		StartGame();
		// Each click of TURN_SOUND toggles the ambient sound object.
		Play("click TURN_SOUND");
		Assert.False(Game.AMBINET_SND.activeInHierarchy);
		Play("click TURN_SOUND");
		Assert.True(Game.AMBINET_SND.activeInHierarchy);
	}

	[Fact]
	public void Rule_49FuelCansKeepTheSecondBuggyLocked() {
		PlayerPrefs.SetInt("ALL_KANISTR", 49);
		Engine.LoadScene(0);
		Assert.False(Menu.NEW_BUGGY_BUTTON.enabled);
		Assert.True(Menu.NEW_BUGGY_TEXT.enabled);
		// Click drops NEW_BUGGY because its button is disabled, so no loading panel appears and no
		// scene is requested.
		Play("tap", "click START_GAME", "click SELECT_FREEMODE", "click SELECT_DAY", "click NEW_BUGGY");
		Assert.False(Menu.LOADING.activeInHierarchy);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Rule_CheckpointTieKeepsTheBestWithoutRecord() {
		// A stored best equal to the round's score gives no record and keeps BEST at 4.
		PlayerPrefs.SetInt("CHECKPOINT_BEST", 4);
		StartGame("CHECKPOINT");
		Play("set GAME_MANAGER.CHECKPOINT_CURRENT_ 4", "frames 1800");
		Assert.True(Game.TIME_IS_UP.activeInHierarchy);
		Assert.False(Game.TIME_IS_UP_RECORD.activeInHierarchy);
		Assert.Equal("BEST: 4", Game.TIME_IS_UP_BEST.text);
	}

	[Fact]
	public void Rule_LockedUpgradeAndExitButtonsDoNothing() {
		StartGame();
		LevelUp();
		// Right after a level-up the exit button is not interactable, so Click drops this call and
		// the window stays.
		Play("click EXIT_NEWLEVEL_MENU");
		Assert.True(Game.NEW_LEVEL_WINDOW.activeInHierarchy);
		// The steer upgrade goes through, from 15 to 17, and then locks the other buttons. The
		// speed click is dropped, so speed stays 65.
		Play("click IMPROVE_STEER_CONTROL", "click IMPROVE_MAX_SPEED");
		Assert.Equal("17", Game.STEER_CURRENT.text);
		Assert.Equal("65", Game.CAR_SPEED_CURRENT.text);
	}

	[Fact]
	public void Rule_StatsAtTheirCapDisableTheirButtonsAndUnlockTheExit() {
		// These are preset stats with FIRST11 at 1. Speed 161, brake 3500 and engine 3000 lock
		// their buttons, steer 50 keeps BUTTON4 open, and the exit opens without an upgrade.
		PlayerPrefs.SetInt("FIRST11", 1);
		PlayerPrefs.SetInt("MAX_SPEED", 161);
		PlayerPrefs.SetInt("BRAKE_POWER", 3500);
		PlayerPrefs.SetInt("ENGINE_POWER", 3000);
		PlayerPrefs.SetInt("STEER_CONTROL", 50);
		StartGame();
		LevelUp();
		Assert.False(Game.BUTTON1.interactable || Game.BUTTON2.interactable || Game.BUTTON3.interactable);
		Assert.True(Game.BUTTON4.interactable && Game.EXIT_BUTTON.interactable);
		Play("click EXIT_NEWLEVEL_MENU");
		Assert.False(Game.NEW_LEVEL_WINDOW.activeInHierarchy);
	}

	[Fact]
	public void Rule_PauseIsRefusedWhileTheTutorialOrLevelWindowIsUp() {
		StartGame();
		// Escape is refused here with the first tutorial up, and below with the new-level window
		// up. The time scale stays 1.
		Play("key Escape");
		Assert.False(Game.PAUSE_WINDOW.activeInHierarchy);
		Play("click CLOSE_TUTORIAL");
		LevelUp();
		Play("key Escape");
		Assert.False(Game.PAUSE_WINDOW.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Rule_CheckpointModeGivesNoXpAndNoPopups() {
		StartGame("CHECKPOINT");
		// IN_MOVE and a full level-up sequence in checkpoint mode leave the bar empty and open no
		// window.
		Play("set GAME_MANAGER.IN_MOVE 1");
		LevelUp();
		Play("frames 1");
		Assert.Equal(0f, Game.PROGRESS_BAR.fillAmount);
		Assert.False(Game.NEW_LEVEL_WINDOW.activeInHierarchy || Game.JUMP_WINDOW.activeInHierarchy);
		// 120 frames of drift, more than the 100 that open the popup in free mode, still open
		// none.
		Play("set GAME_MANAGER.SPEED 30", "set GAME_MANAGER.IN_DRIFT 1", "frames 120");
		Assert.False(Game.DRIFT_WINDOW.activeInHierarchy);
	}

	[Fact]
	public void Rule_StoredDriftBestSurvivesSceneReloads() {
		StartGame();
		// The tutorial is closed after the drift because RESTART's Escape is refused while it is
		// up.
		Play("set GAME_MANAGER.SPEED 30", "set GAME_MANAGER.IN_DRIFT 1", "frames 200", "set GAME_MANAGER.IN_DRIFT -1", "frames 1", "click CLOSE_TUTORIAL");
		Play(RESTART);
		Play("click CLOSE_TUTORIAL2");
		Play(RESTART);
		// SPEED is still 30, because set writes a static and no scene load resets statics. The
		// best shown comes from the 3.33 seconds of the first drift, kept through two reloads.
		Play("set GAME_MANAGER.IN_DRIFT 1", "frames 70");
		Assert.Equal("BEST: 3 sec", Game.DRIFT_WINDOW_TEXt_best.text);
	}
}
