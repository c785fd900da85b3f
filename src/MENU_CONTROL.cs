/*
 * Runs the start menu: a touch screen, a main menu, an options panel and a chain of panels that
 * ends in loading a level. Start reads the saved settings from PlayerPrefs and writes defaults on
 * first run. It copies them into static fields, greys out the button of each stored choice and
 * sets a quality level. Play goes through START_GAME, then SELECT_FREEMODE or SELECT_CHECKPOINT,
 * then SELECT_DAY or SELECT_NIGHT, then OLD_BUGGY or NEW_BUGGY, which loads level 1 or 2 depending
 * on the weather picked. Each option handler stores its value in a static field and in
 * PlayerPrefs, and swaps which button is disabled.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine.UI;

public class MENU_CONTROL : MonoBehaviour {

	public Image BACK_BUGGYs;
	public Button NEW_BUGGY_BUTTON;
	public Text NEW_BUGGY_TEXT;
	public GameObject REALLY_QUIT;
	public GameObject SELECT_MODE;
	public GameObject SELECT_WEATHER;
	public AudioClip CLICK;
	public AudioClip START_ENGINE;
	public GameObject SELECT_BUGGY;
	public GameObject START_TOUCH;
	public GameObject MAIN_MENU;
	public GameObject OPTIONS;
	public GameObject LOADING;

	public Button TEXTURE_LOW;
	public Button TEXTURE_MED;
	public Button TEXTURE_HIGH;

	public Button VIEW_LOW;
	public Button VIEW_MED;
	public Button VIEW_HIGH;

	public Button ANIMALS_NO;
	public Button ANIMALS_YES;

	public Button BLOOM_NO;
	public Button BLOOM_YES;

	public Button ENV_LOW;
	public Button ENV_MED;
	public Button ENV_HIGH;

	public Button AI_LOW;
	public Button AI_MED;
	public Button AI_HIGH;


	/// <summary>
	/// Holds the flag under "FIRST_MENU". A missing key reads as 0, which triggers the first-run
	/// defaults in Start, and Start then sets it to 1.
	/// </summary>
	private int FIRST;
	/// <summary>
	/// A separate first-run flag under its own key that only sets AI to 2. It is checked before
	/// FIRST, so a save that already has FIRST set still gets AI written once.
	/// </summary>
	private int FIRST2;

	/// <summary>
	/// Static copies of the saved options, filled in Start and updated by the CHANGE_ handlers.
	/// Being static, they keep their values after Application.LoadLevel replaces the scene.
	/// Texture, view, environment and AI use 1 to 3, while animals and bloom use 0 or 1.
	/// </summary>
	public static int TEXTURE_QUALITY_;
	public static int VIEW_DISTANCE_;
	public static int ANIMALS_;
	public static int BLOOM_;
	public static int ENVIROMENT_;
	public static int AI_BUGGY_;

	/// <summary>
	/// Static and set before the level load, so it still holds 1 (OLD_BUGGY) or 2 (NEW_BUGGY) once
	/// the new level is running.
	/// </summary>
	public static int SEL_BUGGY;
	/// <summary>
	/// Set to 1 by SELECT_DAY or 2 by SELECT_NIGHT, and used by OLD_BUGGY and NEW_BUGGY as the
	/// level index. It starts at 0, and with 0 neither handler loads a level.
	/// </summary>
	private int weather;

	void Start () {
		// GAME_MANAGER.ALL_KANISTR is overwritten with the saved value every time this menu
		// starts.
		GAME_MANAGER.ALL_KANISTR = (PlayerPrefs.GetInt("ALL_KANISTR"));

		// The new buggy unlocks at 50 or more. For example, 49 keeps it locked, while 50 recolours
		// the backdrop, enables the button and hides its text.
		if(GAME_MANAGER.ALL_KANISTR > 49) {
			BACK_BUGGYs.color = new Color(0.1f,0.6f,0.9f,0.65f);
			NEW_BUGGY_BUTTON.GetComponent<Button>().enabled = true;
			NEW_BUGGY_TEXT.GetComponent<Text>().enabled = false;
		}

		FIRST = (PlayerPrefs.GetInt("FIRST_MENU"));
		FIRST2 = (PlayerPrefs.GetInt("FIRST_MENU44"));

		if(FIRST2 == 0) {
			PlayerPrefs.SetInt("FIRST_MENU44",1);
			FIRST2 = 1;
			PlayerPrefs.SetInt("AI",2);
		}

		// A fresh install passes through both first-run blocks, and both write AI 2, so the result
		// is the same either way.
		if(FIRST == 0) {
			PlayerPrefs.SetInt("FIRST_MENU",1);
			FIRST = 1;
			PlayerPrefs.SetInt("TEXTURE_QUALITY",3);
			PlayerPrefs.SetInt("VIEW_DISTANCE",2);
			PlayerPrefs.SetInt("ANIMALS",1);
			PlayerPrefs.SetInt("BLOOM",0);
			PlayerPrefs.SetInt("ENVIROMENT",2);
			PlayerPrefs.SetInt("AI",2);
		}

		// These reads come after the defaults, so a first run gets 3, 2, 1, 0, 2 and 2 instead of
		// zeros.
		TEXTURE_QUALITY_ = (PlayerPrefs.GetInt("TEXTURE_QUALITY"));
		VIEW_DISTANCE_ = (PlayerPrefs.GetInt("VIEW_DISTANCE"));
		ANIMALS_ = (PlayerPrefs.GetInt("ANIMALS"));
		BLOOM_ = (PlayerPrefs.GetInt("BLOOM"));
		ENVIROMENT_ = (PlayerPrefs.GetInt("ENVIROMENT"));
		AI_BUGGY_ = (PlayerPrefs.GetInt("AI"));

		// In each option group, the button of the stored value is made non-interactable and the
		// others interactable; for example, AI 2 disables only AI_MED. A stored value outside the
		// handled range changes no button, so those buttons keep their scene state.
		if(AI_BUGGY_ == 1) {
			AI_LOW.interactable = false;
			AI_MED.interactable = true;
			AI_HIGH.interactable = true;
		}
		if(AI_BUGGY_ == 2) {
			AI_LOW.interactable = true;
			AI_MED.interactable = false;
			AI_HIGH.interactable = true;
		}
		if(AI_BUGGY_ == 3) {
			AI_LOW.interactable = true;
			AI_MED.interactable = true;
			AI_HIGH.interactable = false;
		}

		if(TEXTURE_QUALITY_ == 3) {
			TEXTURE_LOW.interactable = true;
			TEXTURE_MED.interactable = true;
			TEXTURE_HIGH.interactable = false;
		}
		if(TEXTURE_QUALITY_ == 2) {
			TEXTURE_LOW.interactable = true;
			TEXTURE_MED.interactable = false;
			TEXTURE_HIGH.interactable = true;
		}
		if(TEXTURE_QUALITY_ == 1) {
			TEXTURE_LOW.interactable = false;
			TEXTURE_MED.interactable = true;
			TEXTURE_HIGH.interactable = true;
		}
		if(VIEW_DISTANCE_ == 3) {
			VIEW_LOW.interactable = true;
			VIEW_MED.interactable = true;
			VIEW_HIGH.interactable = false;
		}
		if(VIEW_DISTANCE_ == 2) {
			VIEW_LOW.interactable = true;
			VIEW_MED.interactable = false;
			VIEW_HIGH.interactable = true;
		}
		if(VIEW_DISTANCE_ == 1) {
			VIEW_LOW.interactable = false;
			VIEW_MED.interactable = true;
			VIEW_HIGH.interactable = true;
		}
		// For animals and bloom, 1 disables the _NO button and enables the _YES button, and 0 does
		// the reverse. The ON/OFF handlers use the same mapping.
		if(ANIMALS_ == 1) {
			ANIMALS_NO.interactable = false;
			ANIMALS_YES.interactable = true;
		}
		if(ANIMALS_ == 0) {
			ANIMALS_NO.interactable = true;
			ANIMALS_YES.interactable = false;
		}
		if(BLOOM_ == 1) {
			BLOOM_NO.interactable = false;
			BLOOM_YES.interactable = true;
		}
		if(BLOOM_ == 0) {
			BLOOM_NO.interactable = true;
			BLOOM_YES.interactable = false;
		}
		if(ENVIROMENT_ == 3) {
			ENV_LOW.interactable = true;
			ENV_MED.interactable = true;
			ENV_HIGH.interactable = false;
		}
		if(ENVIROMENT_ == 2) {
			ENV_LOW.interactable = true;
			ENV_MED.interactable = false;
			ENV_HIGH.interactable = true;
		}
		if(ENVIROMENT_ == 1) {
			ENV_LOW.interactable = false;
			ENV_MED.interactable = true;
			ENV_HIGH.interactable = true;
		}

		// Only texture quality picks a Unity quality level: 1 gives Fastest, 2 gives Fast and 3
		// gives Simple.
		if (TEXTURE_QUALITY_ == 1)
		{
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}

		if (TEXTURE_QUALITY_ == 2)
		{
			QualitySettings.currentLevel = QualityLevel.Fast;
		}

		if (TEXTURE_QUALITY_ == 3)
		{
			QualitySettings.currentLevel = QualityLevel.Simple;
		}

		// Each start shows the touch screen and hides the main menu, options and buggy panels.
		// Other panels keep whatever state the scene gives them.
		START_TOUCH.SetActive(true);
		MAIN_MENU.SetActive (false);
		OPTIONS.SetActive (false);
		SELECT_BUGGY.SetActive(false);
		// The ad SDK is initialised every time this Start runs, after the panels are set.
		Appodeal.initialize("APPODEAL_APP_KEY", 131);
	}

	void Update () {

		// Any release of the primary mouse button or a touch while the touch panel is active moves
		// to the main menu. Once the panel is hidden, the condition stays false. The single &
		// evaluates both sides every frame.
		if (Input.GetMouseButtonUp(0) & START_TOUCH.activeInHierarchy == true) {

			AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
			START_TOUCH.SetActive(false);
			MAIN_MENU.SetActive (true);
		}
	}

	public void QUIT_GAME_OUTMENU_CANCEL () {
		REALLY_QUIT.SetActive (false);
		MAIN_MENU.SetActive (true);
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
	}

	/// <summary>
	/// Shows the quit confirmation in place of the main menu. QUIT_GAME_OUTMENU_CANCEL reverses
	/// this and QUIT_GAME ends the application.
	/// </summary>
	public void QUIT_GAME_OUTMENU () {
		REALLY_QUIT.SetActive (true);
		MAIN_MENU.SetActive (false);
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
	}

	public void QUIT_GAME () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		Application.Quit ();
	}

	public void RATE_GAME () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.buggygame");
	}


	/// <summary>
	/// Final step of the play chain: records buggy 1, hides the selection panels, shows LOADING and
	/// loads the level whose index equals weather.
	/// </summary>
	public void OLD_BUGGY () {
		
		SEL_BUGGY = 1;
		AudioSource.PlayClipAtPoint (START_ENGINE, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (false);
		SELECT_BUGGY.SetActive (false);
		LOADING.SetActive (true);


		// Day maps to level 1 and night to level 2. With weather still 0, the loading panel stays
		// up and nothing loads.
		if(weather == 1)
			Application.LoadLevel (1);
		if(weather == 2)
			Application.LoadLevel (2);

	}

	/// <summary>
	/// Same as OLD_BUGGY but records buggy 2. Its button is enabled in Start only when the saved
	/// total is 50 or more.
	/// </summary>
	public void NEW_BUGGY () {
		
		SEL_BUGGY = 2;
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (false);
		SELECT_BUGGY.SetActive (false);
		AudioSource.PlayClipAtPoint (START_ENGINE, Camera.main.transform.localPosition);
		LOADING.SetActive (true);

		if(weather == 1)
			Application.LoadLevel (1);
		if(weather == 2)
			Application.LoadLevel (2);

	}


	/// <summary>
	/// Night and day both hide the weather panel and show buggy selection; they differ only in the
	/// weather value stored.
	/// </summary>
	public void SELECT_NIGHT () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (false);
		SELECT_WEATHER.SetActive (false);
		SELECT_BUGGY.SetActive (true);
		weather = 2;

	}

	public void SELECT_DAY () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (false);
		SELECT_WEATHER.SetActive (false);
		SELECT_BUGGY.SetActive (true);
		weather = 1;

	}


	/// <summary>
	/// Free mode and checkpoint mode differ only in GAME_MANAGER.CHECKPOINT_MODE, set to 0 or 1
	/// before the weather choice.
	/// </summary>
	public void SELECT_FREEMODE () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (false);
		SELECT_WEATHER.SetActive (true);
		GAME_MANAGER.CHECKPOINT_MODE = 0;
	}

	public void SELECT_CHECKPOINT () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (false);
		SELECT_WEATHER.SetActive (true);
		GAME_MANAGER.CHECKPOINT_MODE = 1;
	}

	/// <summary>
	/// Returns to the main menu from any step of the play chain, leaving OPTIONS and LOADING
	/// untouched.
	/// </summary>
	public void RETURN_MENU () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (true);
		SELECT_MODE.SetActive (false);
		SELECT_WEATHER.SetActive (false);
		SELECT_BUGGY.SetActive (false);
	}

	public void START_GAME () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		SELECT_MODE.SetActive (true);
	}

	public void ENTER_OPTIONS () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (false);
		OPTIONS.SetActive (true);
	}

	public void QUIT_OPTIONS () { 
		AudioSource.PlayClipAtPoint (CLICK, Camera.main.transform.localPosition);
		MAIN_MENU.SetActive (true);
		OPTIONS.SetActive (false);
	}




	/// <summary>
	/// Each CHANGE_ handler sets the static field and writes the same value to PlayerPrefs. It then
	/// disables its own button and enables the others, matching what Start does for a stored value.
	/// </summary>
	public void CHANGE_AI_LOW () {
		AI_BUGGY_ = 1;
		PlayerPrefs.SetInt("AI",1);
		AI_LOW.interactable = false;
		AI_MED.interactable = true;
		AI_HIGH.interactable = true;
	}

	public void CHANGE_AI_MED () {
		AI_BUGGY_ = 2;
		PlayerPrefs.SetInt("AI",2);
		AI_LOW.interactable = true;
		AI_MED.interactable = false;
		AI_HIGH.interactable = true;
	}

	public void CHANGE_AI_HIGH () {
		AI_BUGGY_ = 3;
		PlayerPrefs.SetInt("AI",3);
		AI_LOW.interactable = true;
		AI_MED.interactable = true;
		AI_HIGH.interactable = false;
	}


	/// <summary>
	/// The texture handlers only store the value; QualitySettings is set from it in Start, not
	/// here.
	/// </summary>
	public void CHANGE_TEXTURE_LOW () {
		TEXTURE_QUALITY_ = 1;
		PlayerPrefs.SetInt("TEXTURE_QUALITY", 1);
		TEXTURE_LOW.interactable = false;
		TEXTURE_MED.interactable = true;
		TEXTURE_HIGH.interactable = true;
	}

	public void CHANGE_TEXTURE_MED () {
		TEXTURE_QUALITY_ = 2;
		PlayerPrefs.SetInt("TEXTURE_QUALITY", 2);
		TEXTURE_LOW.interactable = true;
		TEXTURE_MED.interactable = false;
		TEXTURE_HIGH.interactable = true;
	}

	public void CHANGE_TEXTURE_HIGH () {
		TEXTURE_QUALITY_ = 3;
		PlayerPrefs.SetInt("TEXTURE_QUALITY", 3);
		TEXTURE_LOW.interactable = true;
		TEXTURE_MED.interactable = true;
		TEXTURE_HIGH.interactable = false;
	}



	public void CHANGE_DISTANCE_LOW () {
		VIEW_DISTANCE_ = 1;
		PlayerPrefs.SetInt("VIEW_DISTANCE", 1);
		VIEW_LOW.interactable = false;
		VIEW_MED.interactable = true;
		VIEW_HIGH.interactable = true;
	}

	public void CHANGE_DISTANCE_MED () {
		VIEW_DISTANCE_ = 2;
		PlayerPrefs.SetInt("VIEW_DISTANCE", 2);
		VIEW_LOW.interactable = true;
		VIEW_MED.interactable = false;
		VIEW_HIGH.interactable = true;
	}

	public void CHANGE_DISTANCE_HIGH () {
		VIEW_DISTANCE_ = 3;
		PlayerPrefs.SetInt("VIEW_DISTANCE", 3);
		VIEW_LOW.interactable = true;
		VIEW_MED.interactable = true;
		VIEW_HIGH.interactable = false;
	}



	public void CHANGE_ENV_LOW () {
		ENVIROMENT_ = 1;
		PlayerPrefs.SetInt("ENVIROMENT", 1);
		ENV_LOW.interactable = false;
		ENV_MED.interactable = true;
		ENV_HIGH.interactable = true;
	}

	public void CHANGE_ENV_MED () {
		ENVIROMENT_ = 2;
		PlayerPrefs.SetInt("ENVIROMENT", 2);
		ENV_LOW.interactable = true;
		ENV_MED.interactable = false;
		ENV_HIGH.interactable = true;
	}

	public void CHANGE_ENV_HIGH () {
		ENVIROMENT_ = 3;
		PlayerPrefs.SetInt("ENVIROMENT", 3);
		ENV_LOW.interactable = true;
		ENV_MED.interactable = true;
		ENV_HIGH.interactable = false;
	}

	/// <summary>
	/// Animals and bloom are stored as 1 for on and 0 for off under their own PlayerPrefs keys.
	/// </summary>
	public void CHANGE_ANIMALS_ON () {
		ANIMALS_ = 1;
		PlayerPrefs.SetInt("ANIMALS", 1);
		ANIMALS_NO.interactable = false;
		ANIMALS_YES.interactable = true;
	}

	public void CHANGE_ANIMALS_OFF () {
		ANIMALS_ = 0;
		PlayerPrefs.SetInt("ANIMALS", 0);
		ANIMALS_NO.interactable = true;
		ANIMALS_YES.interactable = false;
	}

	public void CHANGE_BLOOM_ON () {
		BLOOM_ = 1;
		PlayerPrefs.SetInt("BLOOM", 1);
		BLOOM_NO.interactable = false;
		BLOOM_YES.interactable = true;
	}

	public void CHANGE_BLOOM_OFF () {
		BLOOM_ = 0;
		PlayerPrefs.SetInt("BLOOM", 0);
		BLOOM_NO.interactable = true;
		BLOOM_YES.interactable = false;
	}
}
