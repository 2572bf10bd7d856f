using UnityEngine;

/// <summary>
/// Sets up one level instance. Start configures the timer display, scene colours and skybox, and
/// parks the camera at a bird's-eye point with the car disabled. controlStarted later turns on the
/// car, camera following and on-screen controls. exitGame drops the blocks out and destroys the
/// level after two seconds. While in game, Update counts the optional level timer down and fails
/// the level at zero.
/// </summary>
public class LevelHandler : MonoBehaviour {

	public BlockDropper dropper;
	public GameObject birdViewPoint;
	public Color bgColor = Color.white;
	public carController carControl;
	/// <summary>
	/// A value of zero or less means the level has no timer.
	/// </summary>
	public float levelTimer = -1;
	public Material customSkybox;
	bool haveTimer = false;

	// Use this for initialization
	void Start () {
	
		startGame();
	}

	void startGame()
	{
		if(levelTimer > 0)
		{
			Main.instance.gamePad.setTimerText(levelTimer);
			haveTimer = true;
		}
		// The timer text is hidden for levels without a timer.
		Main.instance.gamePad.timeText.gameObject.SetActive(haveTimer);

		dropper.init();
		carControl.enabled = false;
		Main.instance.raceCam.camera.backgroundColor = bgColor;
		RenderSettings.fogColor = bgColor;
		if(customSkybox != null)
		{
			RenderSettings.skybox = customSkybox;
		}
		else
		{
			RenderSettings.skybox = Main.instance.defaultSkyBox;
		}

		Main.instance.gameScreen.SetActive(true);
		Main.instance.gamePad.gameObject.SetActive(false);
		Main.instance.gamePad.setHealthBar(1);
		Main.instance.raceCam.enabled = false;
		Main.instance.raceCam.target = carControl.cameraAnchor;
		Main.instance.raceCam.transform.position = birdViewPoint.transform.position;
		Main.instance.raceCam.transform.rotation = birdViewPoint.transform.rotation;
	}

	public void exitGame()
	{
		Main.instance.rainObject.gameObject.SetActive(false);
		Main.inGame = false;
		dropper.exit();
		carControl.enabled = false;
		Destroy(gameObject, 2);
	}

	public void controlStarted()
	{
		Main.instance.skidMarks.SetActive(true);
		if(Main.instance.isRain)
			Main.instance.rainObject.gameObject.SetActive(true);
		Main.inGame = true;
		carControl.enabled = true;
		Main.instance.gamePad.gameObject.SetActive(true);
		Main.instance.raceCam.enabled = true;
	}

	// Update is called once per frame
	void Update () {
		if(haveTimer && Main.inGame)
		{
			if(levelTimer <= 0)
			{
				levelTimer = 0;
				// Clearing haveTimer ensures clearLevel is called only once.
				haveTimer = false;
				Main.instance.clearLevel(false, menuInterfaces.LEVEL_FAILED);
			}
			else
			{
				levelTimer -= Time.deltaTime;
			}
			// Runs every frame, so the display drops to 00:00:00 when time is up.
			Main.instance.gamePad.setTimerText(levelTimer);
		}
	}
}
