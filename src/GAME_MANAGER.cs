/*
 * Runs the in-race layer of a buggy racing scene. Awake picks the player and AI buggies from
 * MENU_CONTROL choices and loads the car stats from PlayerPrefs, seeding defaults on the first
 * launch. Start applies the graphics options, loads XP, level and best times, and arms checkpoint
 * mode. LateUpdate then drives the timed popups each frame: the checkpoint countdown, kanistra
 * pickups, the periodic ad countdown, pause, drift and jump popups with slow motion, and XP that
 * levels the player up into an upgrade window. Static fields carry flags such as IN_DRIFT, IN_AIR,
 * SPEED and SHOW_KANISTR_WINDOW, which this class polls, and the public methods are UI button
 * handlers.
 */
using UnityEngine;
using UnityStandardAssets;
using UnityStandardAssets.ImageEffects;
using AppodealAds.Unity.Api;
using UnityEngine.UI;

public class GAME_MANAGER : MonoBehaviour {

	public GameObject CHECKPOINT_CONTENT; //the main limit
	public GameObject CHECKPOINT_WINDOW; //checkpoint window
	
	public Text CHECKPOINT_TIME; //the text of time on window
	public Text CHECKPOINT_BEST; // text of best
	public Text CHECKPOINT_CURRENT; //text of current

	/// <summary>
	/// Counts down in scaled game seconds during checkpoint mode; Start sets it to 29 and
	/// LateUpdate clamps it to 59 before each decrement.
	/// </summary>
	public static float check_time_sec; //total sec
	private float check_time_min; //total min

	public GameObject TIME_IS_UP_RECORD; //the record text in end of windoe
	public GameObject TIME_IS_UP; //the window like gamepver
	public Text TIME_IS_UP_BEST; //text
	public Text TIME_IS_UP_CURRENT;  //text

	public GameObject KANISTRA_OBJ; //kanistra
	public GameObject ADD_KANISTRA; //window
	public Text KANISTRA_TEXT; //text al kanistr

	/// <summary>
	/// Seconds of scaled time the kanistra popup has left; it is set to 3 on a pickup and the popup
	/// closes once it drops under 0.2, so it shows for about 2.8 s.
	/// </summary>
	private float kanistr_window_show=0f; //timer for window kanistr




	public GameObject BUGGY1;
	public GameObject BUGGY2;
	public GameObject AI_BUGGY1;
	public GameObject AI_BUGGY2;
	public GameObject AI_BUGGY3;
	public GameObject AI_BUGGY4;
	public GameObject ANIMALS;
	public BloomAndFlares BLOOM;
	public GameObject AMBINET_SND;

	public GameObject ADS_WINDOW; //window ads

	public Text ADS_TEXT_SEC; //time before ads

	public GameObject TUTORIAL_WINDOW; //win tutor1
	public GameObject TUTORIAL_WINDOW2; //win tutor2
	public GameObject PAUSE_WINDOW; //pause window

	public GameObject REALLY_RESTART; //yes/no restart
	public GameObject REALLY_QUITMENU;//yes/no menu
	public GameObject REALLY_QUITGAME;//yes/no quit

	public Button BUTTON1;//button in NEWLEVEL win
	public Button BUTTON2;//button in NEWLEVEL win
	public Button BUTTON3;//button in NEWLEVEL win
	public Button BUTTON4;//button in NEWLEVEL win
	public Button EXIT_BUTTON;//button in NEWLEVEL win

	public GameObject MOBILE_GUI;//taches, phones
	public GameObject NEW_LEVEL_WINDOW;//show window in end
	public Text NEW_LEVEL_TEXT;//the text

	public Text CAR_SPEED_CURRENT;
	public Text CAR_SPEED_IMPROVE;
	public Text ENGINE_CURRENT;
	public Text ENGINE_IMPROVE;
	public Text BRAKE_CURRENT;
	public Text BRAKE_IMPROVE;
	public Text STEER_CURRENT;
	public Text STEER_IMPROVE;

	/// <summary>
	/// These four are loaded from PlayerPrefs in Awake and raised by the IMPROVE_ handlers; being
	/// static, they are readable as GAME_MANAGER members without a reference to this component.
	/// </summary>
	public static int MAX_SPEED_CAR; 
	public static int ENGINE_POWER;
	public static int BRAKE_POWER;
	public static int STEER_CONTROL;

	/// <summary>
	/// Preview of what the next upgrade would give: +2 speed, +50 engine, +100 brake or +2 steer
	/// over the current value, or a fixed cap once the stat passes its limit.
	/// </summary>
	private int MAX_SPEED_CAR_NEXT; 
	private int ENGINE_POWER_NEXT;
	private int BRAKE_POWER_NEXT;
	private int STEER_CONTROL_NEXT;

	public AudioClip POPUP_SND; //click
	public AudioClip POPUP_SND2; //close
	public AudioClip NEW_LEVEL; // window newlevel
	public AudioClip IMPROVE_SND; // sound improve

	public AudioClip TIME_UP_SND; // time is over

	private bool SOUND_AMB; //enabled ambient snd

	public Image PROGRESS_BAR; //progress 0-1
	public Text PROGRESS_BAR_TEXT; //text player level

	/// <summary>
	/// This class only reads CHECKPOINT_MODE; with 1 it switches Start and LateUpdate to the timed
	/// checkpoint run and turns off XP and level-ups from moving and jumping.
	/// </summary>
	public static int CHECKPOINT_MODE; //check mode 1/0
	public static int CHECKPOINT_CURRENT_; //checkpoint score
	public static int CHECKPOINT_BEST_; //checkpoint best

	public static int ALL_KANISTR; //kanistr count

	/// <summary>
	/// Flag polled by LateUpdate: when it is 1 the kanistra popup opens, the count is saved and the
	/// flag goes back to 0.
	/// </summary>
	public static int SHOW_KANISTR_WINDOW; //help variable get kanistra

	/// <summary>
	/// Set to 1 by each IMPROVE_ handler; this class never clears it.
	/// </summary>
	public static int UPDATE_PARAMS=0; //update engine stats


	public GameObject JUMP_WINDOW; //show window jump
	public Text JUMP_WINDOW_TEXt_current; //the text on window
	public Text JUMP_WINDOW_TEXt_best; //bast text

	public GameObject DRIFT_WINDOW; //show drift window
	public Text DRIFT_WINDOW_TEXt_current; //the text on window
	public Text DRIFT_WINDOW_TEXt_best; //bast text

	/// <summary>
	/// Besides 1 and 0, LateUpdate reads -1 as the end of a drift, which records the best time,
	/// starts DRIFT_END and resets this to 0.
	/// </summary>
	public static int IN_DRIFT = 0; //1 drif, 0 no drift
	public static float SPEED;//the speed car
	public static int IN_AIR; //1 - in jump, 0 - no jump

	public static int IN_MOVE; //for xp 

	/// <summary>
	/// Set to 1 once a jump passes 1.6 s of airtime; while it is 1, each 30-frame XP step adds
	/// 0.02, and on landing it opens the jump popup and is cleared.
	/// </summary>
	private int AFTER_JUMP = 0; //help variable after jump

	private float air_time=0f; //how long in the jump
	private int PLAYER_LEVEL=0; // player lvl
	private float PLAYER_XP=0f; //player xp 0..1
	private float win_fix=0f; //window fixed timer

	private float JUMP_SHOW_WINDOW=0f; // timer, show window jump
	private float JUMP_SHOW_current; //sec
	private float JUMP_SHOW_best; //sec best

	private float DRIFT_SHOW_WINDOW=0f; 
	private float DRIFT_SHOW_current; //sec
	private float DRIFT_SHOW_best; //sec best

	/// <summary>
	/// Seconds the drift popup lingers after a drift ends; when it falls under 0.2 the popup closes
	/// and 0.01 XP is paid once.
	/// </summary>
	private float DRIFT_END = 0f;

	/// <summary>
	/// 0 means no tutorial, 1 the first tutorial window and 2 the second; LateUpdate keeps the
	/// chosen window open and the mobile controls hidden until a CLOSE_ handler sets it back to 0.
	/// </summary>
	private int TUTORIAL_SHOW; //first game, show tutor
	private int first; //first game, set defaults

	/// <summary>
	/// ADS_TIMER sums scaled time while no countdown runs; ADS_TIMER2 is the pre-ad countdown and
	/// is 0 when idle.
	/// </summary>
	private float ADS_TIMER; //when show ads
	private float ADS_TIMER2; //when show ads

	private int tutorial2_shown;




	void Awake ()
	{



		// SEL_BUGGY values other than 1 and 2 leave both buggies as the scene has them.
		if(MENU_CONTROL.SEL_BUGGY==1){
			BUGGY1.SetActive(true);
			BUGGY2.SetActive(false);
		}
		if(MENU_CONTROL.SEL_BUGGY==2)
		{
			BUGGY1.SetActive(false);
			BUGGY2.SetActive(true);
		}

		// AI_BUGGY_ 1 hides all four AI buggies, 2 and 3 both show them, and any other value
		// leaves them as placed.
		if(MENU_CONTROL.AI_BUGGY_==1){
			AI_BUGGY1.SetActive(false);
			AI_BUGGY2.SetActive(false);
			AI_BUGGY3.SetActive(false);
			AI_BUGGY4.SetActive(false);
		}
		if(MENU_CONTROL.AI_BUGGY_==2){
			AI_BUGGY1.SetActive(true);
			AI_BUGGY2.SetActive(true);
			AI_BUGGY3.SetActive(true);
			AI_BUGGY4.SetActive(true);
		}
		if(MENU_CONTROL.AI_BUGGY_==3){
			AI_BUGGY1.SetActive(true);
			AI_BUGGY2.SetActive(true);
			AI_BUGGY3.SetActive(true);
			AI_BUGGY4.SetActive(true);
		}
		// This is read before the first-run block, so on the very first launch TUTORIAL_SHOW is
		// already 1 and the second tutorial is held back; FIRST_ is still 0 on the next launch,
		// which then shows tutorial 2 and stores FIRST_ = 1.
		tutorial2_shown = PlayerPrefs.GetInt("FIRST_");

		ALL_KANISTR=PlayerPrefs.GetInt("ALL_KANISTR");
		if(ALL_KANISTR>49)
		{
			KANISTRA_OBJ.SetActive(false);
		}

		// FIRST11 stays 0 only until this block runs once; it seeds the starting stats so the
		// reads below never get the 0 default.
		first = PlayerPrefs.GetInt("FIRST11"); //0
		if(first == 0)
		{
			TUTORIAL_SHOW=1;
			PlayerPrefs.SetInt("MAX_SPEED",65);
			PlayerPrefs.SetInt("ENGINE_POWER",1200);
			PlayerPrefs.SetInt("BRAKE_POWER",100);
			PlayerPrefs.SetInt("STEER_CONTROL",15);
			first = 1;
			PlayerPrefs.SetInt("FIRST11",1);
		}

		if(tutorial2_shown == 0 & TUTORIAL_SHOW == 0)
		{
			TUTORIAL_SHOW = 2;
			PlayerPrefs.SetInt("FIRST_",1);
		}

		// Stats are read back from PlayerPrefs even right after seeding, so first and later
		// launches go through the same path.
		MAX_SPEED_CAR = PlayerPrefs.GetInt("MAX_SPEED"); //65
		ENGINE_POWER  = PlayerPrefs.GetInt("ENGINE_POWER");//1200
		BRAKE_POWER = PlayerPrefs.GetInt("BRAKE_POWER");//100
		STEER_CONTROL = PlayerPrefs.GetInt("STEER_CONTROL");//15

		NEW_LEVEL_TEXT.text="LEVEL " + PLAYER_LEVEL;

		CAR_SPEED_CURRENT.text=""+MAX_SPEED_CAR;
		ENGINE_CURRENT.text=""+ENGINE_POWER;
		BRAKE_CURRENT.text=""+BRAKE_POWER;
		STEER_CURRENT.text=""+STEER_CONTROL;

		// Example: with the seeded stats the upgrade window offers 67, 1250, 200 and 17.
		MAX_SPEED_CAR_NEXT=MAX_SPEED_CAR+2; 
		ENGINE_POWER_NEXT=ENGINE_POWER+50;
		BRAKE_POWER_NEXT=BRAKE_POWER+100;
		STEER_CONTROL_NEXT=STEER_CONTROL+2;

		CAR_SPEED_IMPROVE.text=""+MAX_SPEED_CAR_NEXT;
		ENGINE_IMPROVE.text=""+ENGINE_POWER_NEXT;
		BRAKE_IMPROVE.text=""+BRAKE_POWER_NEXT;
		STEER_IMPROVE.text=""+STEER_CONTROL_NEXT;

	}


	void Start ()
	{

		// GetFloat yields 0 when no best is stored, which the best-time logic in LateUpdate treats
		// as no record (under 1 s).
		JUMP_SHOW_best = PlayerPrefs.GetFloat("JUMP_BEST_TIME");
		DRIFT_SHOW_best = PlayerPrefs.GetFloat("DRIFT_BEST_TIME");

		// The current field values (0) serve as defaults when nothing is saved yet.
		PLAYER_XP = PlayerPrefs.GetFloat("PLAYER_XP",PLAYER_XP); 
		PLAYER_LEVEL = PlayerPrefs.GetInt("PLAYER_LEVEL",PLAYER_LEVEL);
		SOUND_AMB=true;
		IN_AIR = 0;
		
		Application.targetFrameRate = 60;
		PROGRESS_BAR.fillAmount = PLAYER_XP;
		PROGRESS_BAR_TEXT.text="player level "+PLAYER_LEVEL;

		// Each menu option maps to one fixed quality preset; values outside 1 to 3 leave the
		// current setting untouched.
		if (MENU_CONTROL.TEXTURE_QUALITY_==1){
			QualitySettings.currentLevel = QualityLevel.Fastest;
		}

		if (MENU_CONTROL.TEXTURE_QUALITY_==2){
			QualitySettings.currentLevel = QualityLevel.Fast;
		}

		if (MENU_CONTROL.TEXTURE_QUALITY_==3){
			QualitySettings.currentLevel = QualityLevel.Simple;
		}
		// Fog ends at or inside the far clip plane, so distant geometry fades out before the
		// camera culls it.
		if (MENU_CONTROL.VIEW_DISTANCE_==1){
			Camera.main.farClipPlane=300;
			RenderSettings.fogEndDistance = 200;
			RenderSettings.fogStartDistance = 50;
		}
		
		if (MENU_CONTROL.VIEW_DISTANCE_==2){
			Camera.main.farClipPlane=550;
			RenderSettings.fogStartDistance = 356;
			RenderSettings.fogEndDistance = 550;
		}
		
		if (MENU_CONTROL.VIEW_DISTANCE_==3){
			Camera.main.farClipPlane=800;
			RenderSettings.fogStartDistance = 600;
			RenderSettings.fogEndDistance = 800;
		}
		
		if (MENU_CONTROL.ANIMALS_==0)
		{
			ANIMALS.SetActive(false);
		}
		else{
			ANIMALS.SetActive(true);
		}
		
		if (MENU_CONTROL.BLOOM_==1)
		{
			BLOOM.enabled=true;
		}
		else {
			BLOOM.enabled=false;}
		
		// Terrain detail density runs from 0 (no detail objects) up to 0.2 for option 3.
		if (MENU_CONTROL.ENVIROMENT_==1)
		{
			Terrain.activeTerrain.detailObjectDensity = 0;
		}
		
		if (MENU_CONTROL.ENVIROMENT_==2)
		{
			Terrain.activeTerrain.detailObjectDensity = 0.08f;
		}
		
		if (MENU_CONTROL.ENVIROMENT_==3)
		{
			Terrain.activeTerrain.detailObjectDensity = 0.2f;
		}

		// Hidden first and shown again below only in checkpoint mode, so normal runs never show
		// the checkpoint UI.
		CHECKPOINT_CONTENT.SetActive(false); //window only checkpoint mode


	
		// A checkpoint run starts with 29 s on the clock and a zero score, takes its best from
		// PlayerPrefs and hides the kanistra object.
		if(CHECKPOINT_MODE==1)
		{
			CHECKPOINT_CURRENT_=0;
			KANISTRA_OBJ.SetActive(false); //hide kanistra
			CHECKPOINT_CONTENT.SetActive(true); //by def fo no checkpoint mode
			CHECKPOINT_WINDOW.SetActive(true); //set on window
			CHECKPOINT_BEST_ = PlayerPrefs.GetInt("CHECKPOINT_BEST");
			CHECKPOINT_BEST.text="BEST: " + CHECKPOINT_BEST_; //set best score

			check_time_sec=29f; //set start time sec
			check_time_min=0f; //and min
		}
	}




	//this method calls after others
	void LateUpdate ()
	{
		// This class never raises the score, so both texts are refreshed every frame from the
		// static counters.
		if(CHECKPOINT_MODE==1)
		{
			CHECKPOINT_CURRENT.text="CURRENT: " + CHECKPOINT_CURRENT_ + " is 80"; //set appropriate current score

			CHECKPOINT_BEST.text="BEST: " + CHECKPOINT_BEST_; //set appropriate best score

			// Fires once: afterwards the game-over window is active, which blocks this test and
			// also stops the countdown below.
			if(check_time_sec<0f& check_time_min==0f & TIME_IS_UP.activeInHierarchy==false) //when timer is over
			{
				AudioSource.PlayClipAtPoint(TIME_UP_SND, Camera.main.transform.localPosition); //sound for user
				TIME_IS_UP_BEST.text="BEST: " + CHECKPOINT_BEST_; //set text for end informer
				TIME_IS_UP_CURRENT.text="CURRENT: " + CHECKPOINT_CURRENT_ + " is 80";//set text for end informer
				TIME_IS_UP.SetActive(true); // end informer
				CHECKPOINT_WINDOW.SetActive(false);// timer for game
			
				// Only the stored best changes here; CHECKPOINT_BEST_ itself keeps its old value,
				// so the BEST text stays the same for the rest of this run.
				if(CHECKPOINT_CURRENT_ > (CHECKPOINT_BEST_))  //if cuurent score > best score
				{
					PlayerPrefs.SetInt("CHECKPOINT_BEST",CHECKPOINT_CURRENT_);//save new best
					TIME_IS_UP_RECORD.SetActive(true); //show info on informer
				}
			}
			// Example: with 7.4 s left this gives "TIME: 00 : 7", which the branch below rewrites
			// as "TIME: 00 : 07".
			CHECKPOINT_TIME.text = "TIME: 0"+ (int)check_time_min + " : " + (int)check_time_sec;//set start time

			if(check_time_sec>59f)
			{
				check_time_sec=59f;
			}		

			if(check_time_sec<10f)
			{
				CHECKPOINT_TIME.text = "TIME: 0"+ (int)check_time_min + " : 0" + (int)check_time_sec;
			}

			if (TIME_IS_UP.activeInHierarchy==false)	
			{
				// Time.deltaTime is scaled, so pause (time scale 0) freezes the clock and jump
				// slow motion runs it at half rate.
				check_time_sec -= Time.deltaTime; //mainly timer
			}

			if(check_time_sec>59f)
			{
				check_time_sec = 0f; //new minute
				check_time_min = check_time_min+1;
					
			    
			}
			// Checkpoint runs suppress the kanistra, drift, jump and level-up popups by closing
			// them here every frame.
			ADD_KANISTRA.SetActive(false);
			DRIFT_WINDOW.SetActive(false);
			JUMP_WINDOW.SetActive(false);
			NEW_LEVEL_WINDOW.SetActive(false);
		}
		// This class never raises ALL_KANISTR; it saves the current count, opens the popup for
		// about 2.8 s and hides the object at 50 or more.
		if(SHOW_KANISTR_WINDOW==1)
		{
		if(ALL_KANISTR>49)
		{
			KANISTRA_OBJ.SetActive(false);
		}
			KANISTRA_TEXT.text="FOUND " + ALL_KANISTR + " is 50";
			PlayerPrefs.SetInt("ALL_KANISTR",ALL_KANISTR);
			kanistr_window_show=3f;
			ADD_KANISTRA.SetActive(true);
			SHOW_KANISTR_WINDOW=0;
		}

		if(kanistr_window_show > 0f)
		{
			kanistr_window_show-=Time.deltaTime;
			if(kanistr_window_show<0.2f)
			{
				kanistr_window_show=0f;
				ADD_KANISTRA.SetActive(false);
			}
		}

		// Only one ad timer runs at a time: ADS_TIMER counts up while idle and ADS_TIMER2 counts
		// down once the window is up.
		if(ADS_TIMER2==0f)
		{
			ADS_TIMER+=Time.deltaTime;
		}
		if(ADS_TIMER2>0f)
		{
			ADS_TIMER2-=Time.deltaTime;
			// The cast truncates, so a 6 s countdown reads 5, 4 … 0; the ad shows when under 0.2 s
			// remain, and both timers restart from zero.
			ADS_TEXT_SEC.text="          ADS will show in " + (int)ADS_TIMER2 + " sec";
			if(ADS_TIMER2 < 0.2f)
			{
				ADS_WINDOW.SetActive(false);
				ADS_TIMER2 = 0f;
				ADS_TIMER = 0f;
				Appodeal.show(3);
			}
		}

		// That is 280 s of scaled play time, then a 6 s warning before the ad; pauses do not count
		// toward it.
		if(ADS_TIMER > 280f)
		{
			ADS_TIMER = 0f;
			ADS_WINDOW.SetActive(true);
			ADS_TIMER2 = 6f;
		}




		if(TUTORIAL_SHOW==1)
		{
		    TUTORIAL_WINDOW.SetActive(true);
		    MOBILE_GUI.SetActive(false);
		}
		if(TUTORIAL_SHOW==2)
		{
			TUTORIAL_WINDOW2.SetActive(true);
			MOBILE_GUI.SetActive(false);
		}


		// GetKey is true on every frame the key is held, and the window checks keep Escape from
		// pausing over the level-up, tutorial, ad or game-over windows. Time scale 0 freezes every
		// scaled timer in this method.
		if (Input.GetKey(KeyCode.Escape)&NEW_LEVEL_WINDOW.activeInHierarchy == false & TUTORIAL_WINDOW.activeInHierarchy==false & ADS_WINDOW.activeInHierarchy==false & TUTORIAL_WINDOW2.activeInHierarchy==false & TIME_IS_UP.activeInHierarchy==false)
		{
			PAUSE_WINDOW.SetActive(true);
			DRIFT_WINDOW.SetActive(false);
			JUMP_WINDOW.SetActive(false);
			MOBILE_GUI.SetActive(false);
			CHECKPOINT_WINDOW.SetActive(false);
			ADD_KANISTRA.SetActive(false);
			Time.timeScale=0;
		}


		// While the level-up window is open, IN_MOVE is forced to -2 before the 30-frame check
		// below, so no moving XP is added; otherwise the mobile controls come back once no pause,
		// confirm or tutorial window is open.
		if(NEW_LEVEL_WINDOW.activeInHierarchy==true) //newlevel window
		{
			IN_MOVE=-2; //IN MOVE in MANAGER VEHICLE - stop speed up xp
			ADD_KANISTRA.SetActive(false);
			MOBILE_GUI.SetActive(false);
			DRIFT_WINDOW.SetActive(false);
			JUMP_WINDOW.SetActive(false);
		}
		else if(PAUSE_WINDOW.activeInHierarchy==false & REALLY_RESTART.activeInHierarchy==false & REALLY_QUITMENU.activeInHierarchy==false & REALLY_QUITGAME.activeInHierarchy==false & TUTORIAL_WINDOW.activeInHierarchy==false & TUTORIAL_WINDOW2.activeInHierarchy==false)
		{
		   MOBILE_GUI.SetActive(true);
		}
	

		// At 60 fps this saves XP and level about every 83 s; the confirm handlers also save
		// before leaving the scene.
		if(Time.frameCount % 5000 == 0)
		{
			PlayerPrefs.SetFloat("PLAYER_XP",PLAYER_XP); //save data
			PlayerPrefs.SetInt("PLAYER_LEVEL",PLAYER_LEVEL);
		}

		// XP is granted in 30-frame steps, about twice a second at 60 fps, so these gains depend
		// on frame rate.
		if(Time.frameCount % 30 == 0)
		{
			if(AFTER_JUMP==1 & CHECKPOINT_MODE==0)
			{
				PLAYER_XP = PLAYER_XP+0.02f;
			}

			if(IN_MOVE==1 & CHECKPOINT_MODE==0)
			{
				// Example: at 60 fps deltaTime is about 0.0167, which gives about 0.00088 per
				// step, roughly 0.00175 XP per second, so a level from moving alone takes about
				// 570 s. IN_MOVE is reset to 0 and must be 1 again to count.
				PLAYER_XP = PLAYER_XP + Time.deltaTime/19f;
				IN_MOVE=0;
			}

			// XP must go strictly over 1; it then restarts at 0 and any excess is dropped.
			if(PLAYER_XP > 1f & CHECKPOINT_MODE==0)
			{
				PLAYER_LEVEL++;
				PLAYER_XP = 0f;
				NEW_LEVEL_TEXT.text="LEVEL " + PLAYER_LEVEL;
				AudioSource.PlayClipAtPoint(NEW_LEVEL, Camera.main.transform.localPosition);
				// All four upgrades start enabled and Exit disabled, so the player has to pick
				// one; a stat past its cap has its button turned off and enables Exit instead.
				BUTTON1.interactable=true;
				BUTTON2.interactable=true;
				BUTTON3.interactable=true;
				BUTTON4.interactable=true;
				EXIT_BUTTON.interactable=false;

				// Example: speed goes 65, 67 … 159, 161, and at 161 the preview shows 160 and the
				// button stays off. Engine reaches 3000 from 1200 in steps of 50, brake reaches
				// 3500 from 100 in steps of 100, and steer reaches 51 from 15 in steps of 2.
				if(MAX_SPEED_CAR > 160)
				{
					MAX_SPEED_CAR_NEXT=160;
					BUTTON1.interactable=false;
					EXIT_BUTTON.interactable=true;
				}
				if(BRAKE_POWER > 3400)
				{
					BRAKE_POWER_NEXT=3500;
					BUTTON2.interactable=false;
					EXIT_BUTTON.interactable=true;
				}
				if(ENGINE_POWER > 2950)
				{
					ENGINE_POWER_NEXT=3000;
					BUTTON3.interactable=false;
					EXIT_BUTTON.interactable=true;
				}
				if(STEER_CONTROL > 50)
				{
					STEER_CONTROL_NEXT=50;
					BUTTON4.interactable=false;
					EXIT_BUTTON.interactable=true;
				}

				NEW_LEVEL_WINDOW.SetActive(true);
				PROGRESS_BAR_TEXT.text="player level "+PLAYER_LEVEL;


			}
			PROGRESS_BAR.fillAmount = PLAYER_XP;
		}
		
		



		// When DRIFT_END is 0 the drift popup is closed here each frame; the block below reopens
		// it in the same frame while a drift qualifies.
		if(DRIFT_END > 0f)
		{
			DRIFT_END-=Time.deltaTime;

			if(DRIFT_END < 0.2f)
			{
				DRIFT_END=0f;
				PLAYER_XP = PLAYER_XP + 0.01f; //1 1%
				DRIFT_WINDOW.SetActive(false);
			}
		}
		else
		{
			DRIFT_WINDOW.SetActive(false);
		}
	
		
		// Drift time builds up only above speed 20, and the popup appears after more than 1 s of
		// it unless the car is airborne.
		if(IN_DRIFT==1 & SPEED >20f & DRIFT_WINDOW.activeInHierarchy==false)
		{
			DRIFT_SHOW_current+=Time.deltaTime;
			if(DRIFT_SHOW_current > 1f & DRIFT_WINDOW.activeInHierarchy==false & IN_AIR!=1)
			{
				DRIFT_WINDOW.SetActive(true);
				JUMP_WINDOW.SetActive(false);
				DRIFT_WINDOW_TEXt_current.text="CURRENT: " + (int)DRIFT_SHOW_current + " sec";
				DRIFT_WINDOW_TEXt_best.text="BEST: " + (int)DRIFT_SHOW_best + " sec";
			}

		}

		// The popup stays up while the drift goes on, but not in checkpoint mode.
		if(CHECKPOINT_MODE==1)
		{
			DRIFT_WINDOW.SetActive(false);
		}
		// A best under 1 s counts as no record and is replaced by the current drift, even a
		// shorter one; after that, any longer drift replaces it. Current time is reset so the next
		// drift starts at 0.
		if(IN_DRIFT==-1)
		{
			IN_DRIFT=0;
			DRIFT_END=2f;
			if(DRIFT_SHOW_best < 1f)
			{
				DRIFT_SHOW_best=DRIFT_SHOW_current;
				PlayerPrefs.SetFloat("DRIFT_BEST_TIME",DRIFT_SHOW_best);
			}			
			if(DRIFT_SHOW_current  > DRIFT_SHOW_best)
			{
				DRIFT_SHOW_best=DRIFT_SHOW_current;
				PlayerPrefs.SetFloat("DRIFT_BEST_TIME",DRIFT_SHOW_best);
			}
			DRIFT_SHOW_current=0;
		}
		// Jump popup countdown, set to 4 on landing; the popup closes once it is under 0.2 s.
		if(JUMP_SHOW_WINDOW > 0f)
		{
			JUMP_SHOW_WINDOW-=Time.deltaTime;
			if(JUMP_SHOW_WINDOW < 0.2f)
			{
				JUMP_SHOW_WINDOW=0f;
				JUMP_WINDOW.SetActive(false);
			}
		}
		// A jump only counts above speed 40. Between 0.9 and 1.6 s of airtime the game runs at
		// half speed. Past 1.6 s, normal speed returns and AFTER_JUMP arms the landing popup and
		// jump XP. Neither restarts the time that pause stopped.
		if(IN_AIR==1 & SPEED >40f) 
		{
			air_time+=Time.deltaTime;
			// Whole seconds only; air_time is scaled time, so the half-speed phase from 0.9 to 1.6
			// lasts about 1.4 real seconds.
			JUMP_SHOW_current=(int)air_time;
			if(air_time > 0.9f & Time.timeScale > 0f)
			{
				Time.timeScale = 0.5f;
			}
			if(air_time > 1.6f & Time.timeScale > 0f)
			{
				AFTER_JUMP = 1;
				Time.timeScale = 1;
			}
		}
		else
		{
			// Only jumps that armed AFTER_JUMP by passing 1.6 s get the popup on landing.
			if(AFTER_JUMP == 1)
			{
				AFTER_JUMP = 0;
				AudioSource.PlayClipAtPoint(POPUP_SND, Camera.main.transform.localPosition);
				JUMP_SHOW_WINDOW=4;
				JUMP_WINDOW.SetActive(true);//show window jump
				DRIFT_WINDOW.SetActive(false);

				// With no stored best (under 1 s), this landing is written to PlayerPrefs;
				// JUMP_SHOW_best in memory changes only through the comparison below.
				if(JUMP_SHOW_best < 1f)
				{
					PlayerPrefs.SetFloat("JUMP_BEST_TIME",JUMP_SHOW_current);
				}
				
				if(JUMP_SHOW_current  > JUMP_SHOW_best)
				{
					JUMP_SHOW_best=JUMP_SHOW_current;
					PlayerPrefs.SetFloat("JUMP_BEST_TIME",JUMP_SHOW_current);
				}
				JUMP_WINDOW_TEXt_current.text="CURRENT: " + (int)JUMP_SHOW_current + " sec";
				JUMP_WINDOW_TEXt_best.text="BEST: " + (int)JUMP_SHOW_best + " sec";


			}
			// Runs on every frame outside a qualifying jump and ends slow motion, but not while a
			// pause, confirm or tutorial window is open, so the 0 set by Escape stays in force.
			if(PAUSE_WINDOW.activeInHierarchy==false & REALLY_RESTART.activeInHierarchy==false & REALLY_QUITMENU.activeInHierarchy==false & REALLY_QUITGAME.activeInHierarchy==false & TUTORIAL_WINDOW.activeInHierarchy==false & TUTORIAL_WINDOW2.activeInHierarchy==false)
			{
			   Time.timeScale = 1;
			}
			air_time = 0;
		}
	}

//end of update

	public void TIME_IS_UP_OK()
	{
		// Goes back to scene 0 after the ad call without writing XP or level.
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		Appodeal.show(3);
		Application.LoadLevel (0); //restart game
	}


	public void CLOSE_TUTORIAL()
	{
		// Clearing TUTORIAL_SHOW stops LateUpdate from reopening the window on the next frame.
		TUTORIAL_SHOW=0;
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		TUTORIAL_WINDOW.SetActive(false);
		MOBILE_GUI.SetActive(true);
	}

	public void CLOSE_TUTORIAL2()
	{
		TUTORIAL_SHOW=0;
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		TUTORIAL_WINDOW2.SetActive(false);
		MOBILE_GUI.SetActive(true);
	}

	public void RETURN_GAME() {
		// Time scale is restored here because pause set it to 0 and LateUpdate leaves it there
		// while the pause window is open; the checkpoint timer window, hidden by pause, comes back
		// only in checkpoint mode.
		Time.timeScale=1;
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		DRIFT_WINDOW.SetActive(false);
		JUMP_WINDOW.SetActive(false);
		MOBILE_GUI.SetActive(true);
		if(CHECKPOINT_MODE==1)
		{
			CHECKPOINT_WINDOW.SetActive(true);
		}
	}

	public void RESTART_GAME() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		// Swaps the pause window for the confirm window; time stays at 0 until a Yes or No handler
		// runs.
		REALLY_RESTART.SetActive(true);
	}

	public void REALLY_RESTART_YES() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		REALLY_RESTART.SetActive(false);
		// Time scale is global and outlasts the scene load, so it is reset to 1 before reloading,
		// after XP and level are saved.
		Time.timeScale=1;
		PlayerPrefs.SetFloat("PLAYER_XP",PLAYER_XP);
		PlayerPrefs.SetInt("PLAYER_LEVEL",PLAYER_LEVEL);
		Appodeal.show(3);
		Application.LoadLevel (Application.loadedLevel); //restart game
	}

	public void REALLY_RESTART_NO() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		// Back to the pause window; time stays frozen.
		PAUSE_WINDOW.SetActive(true);
		REALLY_RESTART.SetActive(false);
	}
	public void QUIT_MENU() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		REALLY_QUITMENU.SetActive(true);
	}
	
	public void REALLY_MENU_YES() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		REALLY_QUITMENU.SetActive(false);
		// Same save and time reset as restart, but loads scene 0 instead of the current one.
		Time.timeScale=1;
		PlayerPrefs.SetFloat("PLAYER_XP",PLAYER_XP);
		PlayerPrefs.SetInt("PLAYER_LEVEL",PLAYER_LEVEL);
		Appodeal.show(3);
		Application.LoadLevel (0); //restart game
	}
	
	public void REALLY_MENU_NO() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(true);
		REALLY_QUITMENU.SetActive(false);
	}

	public void QUIT_GAME() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		REALLY_QUITGAME.SetActive(true);
	}
	
	/// <summary>
	/// Saves XP and level, then asks the application to quit; time scale is left as pause set it.
	/// </summary>
	public void REALLY_GAME_YES() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(false);
		REALLY_QUITGAME.SetActive(false);
		Appodeal.show(3);
		PlayerPrefs.SetFloat("PLAYER_XP",PLAYER_XP);
		PlayerPrefs.SetInt("PLAYER_LEVEL",PLAYER_LEVEL);
		Application.Quit();
	}
	
	public void REALLY_GAME_NO() {
		AudioSource.PlayClipAtPoint(POPUP_SND2, Camera.main.transform.localPosition);
		PAUSE_WINDOW.SetActive(true);
		REALLY_QUITGAME.SetActive(false);
	}
	public void TURN_SOUND(){
		// SOUND_AMB starts true in Start, so the first call switches the ambient sound object off.
		SOUND_AMB=!SOUND_AMB;
		AMBINET_SND.SetActive(SOUND_AMB);
	}

	/// <summary>
	/// Closes the window and keeps whatever stat was chosen; LateUpdate turns the mobile controls
	/// back on in the next frame if no other window blocks them.
	/// </summary>
	public void EXIT_NEWLEVEL_MENU(){
	
			PlayerPrefs.SetFloat("PLAYER_XP",PLAYER_XP);
			PlayerPrefs.SetInt("PLAYER_LEVEL",PLAYER_LEVEL);

			NEW_LEVEL_WINDOW.SetActive(false);
			
			Appodeal.show(128);


	}

	/// <summary>
	/// Applies the previewed value, computes the next preview, saves the stat and locks all four
	/// buttons, so only one upgrade is taken per level and Exit is the only way out. Example: from
	/// 65 this gives 67 with a preview of 69; past 160 the preview stays at 160.
	/// </summary>
	public void IMPROVE_MAX_SPEED()
	{
		UPDATE_PARAMS=1;
		AudioSource.PlayClipAtPoint(IMPROVE_SND, Camera.main.transform.localPosition);
		MAX_SPEED_CAR=MAX_SPEED_CAR_NEXT;
		MAX_SPEED_CAR_NEXT=MAX_SPEED_CAR+2; 

		if(MAX_SPEED_CAR > 160)
		{
			MAX_SPEED_CAR_NEXT=160;
		}


		CAR_SPEED_CURRENT.text=""+MAX_SPEED_CAR;

		CAR_SPEED_IMPROVE.text=""+MAX_SPEED_CAR_NEXT;



		PlayerPrefs.SetInt("MAX_SPEED",MAX_SPEED_CAR);


		EXIT_BUTTON.interactable=true;
		BUTTON1.interactable=false;
		BUTTON2.interactable=false;
		BUTTON3.interactable=false;
		BUTTON4.interactable=false;

	}
	
	/// <summary>
	/// Same pattern in steps of 100; this handler caps the preview at 4000 once brake passes 4000,
	/// while the level-up check turns the button off from 3500.
	/// </summary>
	public void IMPROVE_BRAKE_POWER()
	{
		UPDATE_PARAMS=1;
		AudioSource.PlayClipAtPoint(IMPROVE_SND, Camera.main.transform.localPosition);
		BRAKE_POWER=BRAKE_POWER_NEXT;
		BRAKE_POWER_NEXT=BRAKE_POWER+100; 

		if(BRAKE_POWER > 4000)
		{
			BRAKE_POWER_NEXT=4000;
		}
		
		
		BRAKE_CURRENT.text=""+BRAKE_POWER;
		
		BRAKE_IMPROVE.text=""+BRAKE_POWER_NEXT;
		
		
		
		PlayerPrefs.SetInt("BRAKE_POWER",BRAKE_POWER);

		EXIT_BUTTON.interactable=true;
		BUTTON1.interactable=false;
		BUTTON2.interactable=false;
		BUTTON3.interactable=false;
		BUTTON4.interactable=false;
		
	}

	/// <summary>
	/// Steps of 50; once engine passes 2950 the preview stays at 3000.
	/// </summary>
	public void IMPROVE_ENGINE_POWER()
	{
		UPDATE_PARAMS=1;
		AudioSource.PlayClipAtPoint(IMPROVE_SND, Camera.main.transform.localPosition);
		ENGINE_POWER=ENGINE_POWER_NEXT;
		ENGINE_POWER_NEXT=ENGINE_POWER+50; 

		if(ENGINE_POWER > 2950)
		{
			ENGINE_POWER_NEXT=3000;
		}
		
		
		ENGINE_CURRENT.text=""+ENGINE_POWER;
		
		ENGINE_IMPROVE.text=""+ENGINE_POWER_NEXT;
		
		
		
		PlayerPrefs.SetInt("ENGINE_POWER",ENGINE_POWER);

		EXIT_BUTTON.interactable=true;
		BUTTON1.interactable=false;
		BUTTON2.interactable=false;
		BUTTON3.interactable=false;
		BUTTON4.interactable=false;
		
	}

	/// <summary>
	/// Steps of 2 from the seeded 15, so steer stays odd; at 51 the preview shows 50.
	/// </summary>
	public void IMPROVE_STEER_CONTROL()
	{
		UPDATE_PARAMS=1;
		AudioSource.PlayClipAtPoint(IMPROVE_SND, Camera.main.transform.localPosition);
		STEER_CONTROL=STEER_CONTROL_NEXT;
		STEER_CONTROL_NEXT=STEER_CONTROL+2; 

		if(STEER_CONTROL > 50)
		{
			STEER_CONTROL_NEXT=50;
		}
		
		
		STEER_CURRENT.text=""+STEER_CONTROL;
		
		STEER_IMPROVE.text=""+STEER_CONTROL_NEXT;
		
		
		
		PlayerPrefs.SetInt("STEER_CONTROL",STEER_CONTROL);

		EXIT_BUTTON.interactable=true;
		BUTTON1.interactable=false;
		BUTTON2.interactable=false;
		BUTTON3.interactable=false;
		BUTTON4.interactable=false;
		
	}


}
