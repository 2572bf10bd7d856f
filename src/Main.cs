using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A single shared instance that routes UI button events, pan gestures and the level lifecycle.
/// Awake sets the static instance and loads per-level progress from PlayerPrefs. Start sets up the
/// banner and interstitial ads, the pan recognizer and the main menu. registerPress dispatches menu
/// commands by string ID, loadLevel instantiates the selected level prefab, and clearLevel tears it
/// down, optionally shows a result screen, and saves progress. registerDown and registerUp pass
/// held controls to the current car. Update retries an interstitial every 1.6 seconds while
/// showAdvertNow is set.
/// </summary>
public class Main : MonoBehaviour {

	public GameObject skidMarks;
	/// <summary>
	/// Progress per level, stored under the keys lvl0, lvl1 and so on. Loading and saving touch
	/// only the indexes already in the list.
	/// </summary>
	public List<int> levelStates = new List<int>();
	public GameObject gameScreen;
	public gameInterfaces gamePad;
	public menuInterfaces menuInterface;
	public GameCam gameCam;
	public RacingGameKit.Race_Camera raceCam;
	/// <summary>
	/// True from LevelHandler.controlStarted until exitGame. It gates camera panning, the level
	/// timer and the follow-camera reset.
	/// </summary>
	public static bool inGame;
	public rainHandler rainObject;
	public LevelHandler[] levels;
	public LevelHandler currentLevel;
	/// <summary>
	/// levelActive picks the prefab to load; levelNum indexes levelStates and the level buttons.
	/// </summary>
	public int levelActive;
	public int levelNum;
	public bool isRain = true;
	public static Main instance = null;
	public Material defaultSkyBox;
	float raceCamReset;
	public AudioSource menuTune;
	public AudioSource victoryTune;
	public bool useAccelerometer;
	AudioSource currentMusic;
	/// <summary>
	/// Blocks repeated restarts during the reload delay; loadLevel sets it back.
	/// </summary>
	private bool canRestart = true;
	void Start()
	{
		AVAdMobManager.Instance.SetBannerConfiguration(AVAdPositionConfiguration.eAdConfigTopCenter);
		AVAdMobManager.Instance.ShowBanner();
		AVAdMobManager.Instance.CreateAdMobInterstitials();

		currentMusic = menuTune;


		rainObject.gameObject.SetActive(false);
		TKPanRecognizer pan = new TKPanRecognizer();
		pan.boundaryFrame = new TKRect( 100f, 30f, 100f, 120f );
		Debug.Log(pan.boundaryFrame + " " + Screen.width);

		pan.gestureRecognizedEvent += gestureRecognizedEvent; // bind the callback
		pan.gestureCompleteEvent += gestureCompleteEvent; // bind the callback

		// enable the recognizer
		TouchKit.addGestureRecognizer( pan );

		if(currentLevel == null)
		{
			registerPress("main menu");
		}
	}
	void Awake()
	{
		instance = this;
		loadData();
	}

	void loadData()
	{
		// GetInt returns 0 when the key is missing, so a first run keeps the default levelStates.
		int haveSave = PlayerPrefs.GetInt("haveSave");
		if(haveSave == 1)
		{
			for(int c = 0; c < levelStates.Count;c++)
			{
				levelStates[c] = PlayerPrefs.GetInt("lvl" + c);
			}
		}
	}

	public void saveData()
	{
		//bool
		PlayerPrefs.SetInt("haveSave",1);
		//levels states
		for(int c = 0; c < levelStates.Count;c++)
		{
			PlayerPrefs.SetInt("lvl" + c, levelStates[c]);
		}
	}

	private void gestureRecognizedEvent( TKPanRecognizer r )
	{
		if(inGame)
		{
			// Pans move the camera only while a level is being played.
			gameCam.shiftCam(r.deltaTranslation);
		}
	}

	// gesture complete event
	private void gestureCompleteEvent( TKPanRecognizer r )
	{
	}

	public void swapMusic(AudioSource music)
	{
		// Picking the track that is already current leaves it running instead of restarting it.
		if(currentMusic == music)
		{
			if(currentMusic.isPlaying == false)
				currentMusic.Play();
		}
		else
		{
			currentMusic.Stop();
			currentMusic = music;
			music.Play();
		}
	}

	public  void registerPress(string buttonID)
	{
		switch(buttonID)
		{
		case "main menu":
			menuInterface.setupMenu(menuInterfaces.MAIN_MENU);
			break;
		case "control":
			menuInterface.setupMenu(menuInterfaces.CONTROL);
			break;
		case "level select":
			if(currentLevel != null)
			{
				// Leaving mid-level tears it down as a restart, so no result screen appears.
				clearLevel(true, -1);
			}
			// A restart's pending reload is dropped.
			StopAllCoroutines();
			// Re-arms the interstitial attempt that Update handles.
			showAdvertNow = true;
			gameScreen.SetActive(false);
			gamePad.gameObject.SetActive(false);
			menuInterface.setupMenu(menuInterfaces.LEVEL_SELECT);
			break;
		case "start game":
			gameScreen.SetActive(true);
			loadLevel();
			break;
		case "next_level":
			// Wraps around to the first level after the last one.
			levelNum = (levelNum+1) % menuInterface.levelSelect.levelButtons.Count;
			menuInterface.levelSelect.levelButtons[levelNum].updateLevel();
			loadLevel();
			break;
		case "restart":
			if(canRestart)
			{
				clearLevel(true, -1);
				// The reload waits 2.1 seconds, just after LevelHandler.exitGame destroys the old
				// level at two seconds.
				StartCoroutine(ReloadLevel());
				canRestart = false;

			}
			break;
		case "switchCam":
			gameCam.updateCam();
			break;
		case "moreGames":
			Application.OpenURL("market://search?q=pub:EVRATRO.COM");
			break;
		case "next_page":
			menuInterface.levelSelect.nextPage();
			break;
		case "prev_page":
			menuInterface.levelSelect.prevPage();
			break;
		case "tilt":
			useAccelerometer = true;
			gamePad.steerButtons.SetActive(false);
			// Choosing a control mode goes straight on to level select.
			registerPress("level select");
			break;
		case "touch":
			useAccelerometer = false;
			gamePad.steerButtons.SetActive(true);
			registerPress("level select");
			break;
		case "exit game":
			menuInterface.setupMenu(menuInterfaces.EXITGAME);
			break;
		case "screenshot":
			break;
		case "quitapp":
			Application.Quit();
			break;
		case "shareButton":
			AVAndroidInterface.sendTextMessage("Check out this game I think you will LOVE it! 'Formula Parking 3D'\nhttps://play.google.com/store/apps/details?id=com.evratro.formulaparking3d");
			break;
		}
	}
	IEnumerator ReloadLevel() {
		yield return new WaitForSeconds(2.1f);
		loadLevel();
	}

	public void loadLevel()
	{
		currentMusic.Stop();
		canRestart = true;	
		gameCam.closeView(false);
		gameScreen.SetActive(true);
		menuInterface.gameObject.SetActive(false);
		// Instantiating the prefab runs its LevelHandler.Start, which builds the level.
		currentLevel = (LevelHandler)GameObject.Instantiate(levels[levelActive]);
	}

	public void clearLevel(bool isRestart, int screenID)
	{
		if(currentLevel != null)
		{
			raceCam.enabled = false;

			skidMarks.SetActive(false);

			// On a restart the game screen stays up and no menu is shown.
			if(isRestart)
			{

			}
			else
			{
				gameScreen.SetActive(false);
				menuInterface.setupMenu(screenID);
			}



			currentLevel.exitGame();
		}
		// Progress is saved even when no level is loaded.
		saveData();
	}

	/// <summary>
	/// Called when the car's health runs out. It shows the failure menu and stops the car but
	/// leaves the level loaded.
	/// </summary>
	public void initFailed()
	{
		menuInterface.setupMenu(menuInterfaces.LEVEL_FAILED);
		gamePad.gameObject.SetActive(false);
		currentLevel.carControl.stopCar();
	}

	public void registerUp(string buttonID)
	{
		// Each ID releases the matching held control; unknown IDs are ignored.
		switch(buttonID)
		{
		case "accel":
			currentLevel.carControl.setAccel(false);
			break;
		case "brake":
			currentLevel.carControl.setBrake(false);
			break;
		case "steer_left":
			currentLevel.carControl.setSteerLeft(false);
			break;
		case "steer_right":
			currentLevel.carControl.setSteerRight(false);
			break;
		}
	}
	public  void registerDown(string buttonID)
	{
		switch(buttonID)
		{
		case "accel":
			currentLevel.carControl.setAccel(true);
			break;
		case "brake":
			currentLevel.carControl.setBrake(true);
			break;
		case "steer_left":
			currentLevel.carControl.setSteerLeft(true);
			break;
		case "steer_right":
			currentLevel.carControl.setSteerRight(true);
			break;
		}
	}

	public bool showAdvertNow = true;
	float delay;
	// Update is called once per frame
	void Update () {
		if(showAdvertNow)
		{
			if(delay <= 0)
			{
				if(AVAdMobManager.Instance.IsAdMobInterstitialReady())
				{
					AVAdMobManager.Instance.ShowAbMobIntersitial();
					showAdvertNow = false;
				}
				else
				{
					//if no ad don't show ad!!!!!!
				}
				// Whether or not an ad was shown, the next check waits 1.6 seconds.
				delay = 1.6f;
			}
			else
			{
				delay -= Time.deltaTime;
			}
		}
	}
}
