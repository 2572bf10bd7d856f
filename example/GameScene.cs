using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using RacingGameKit;

/// <summary>
/// The host's part: builds the game's scene in code and fills the public fields as the editor
/// would, runs frames through the engine stand-in and carries out a player's typed commands.
/// </summary>
public class GameScene {

	public const float frameTime = 1f / 30;
	public const float commandTime = 0.5f;
	public Main main;
	public List<customButton> buttons = new List<customButton>();

	public static GameScene build()
	{
		Engine.reset();
		TouchKit.removeAllGestureRecognizers();
		AVAdMobManager.Instance = new AVAdMobManager();
		Main.inGame = false;
		GameScene scene = new GameScene();

		GameObject cameraObject = new GameObject("Camera");
		cameraObject.AddComponent<Camera>();
		Race_Camera raceCam = cameraObject.AddComponent<Race_Camera>();
		raceCam.enabled = false;
		GameCam gameCam = cameraObject.AddComponent<GameCam>();
		gameCam.cam = raceCam;

		Main main = scene.main = new GameObject("Main").AddComponent<Main>();
		main.raceCam = raceCam;
		main.gameCam = gameCam;
		main.skidMarks = new GameObject("Skid marks");
		main.skidMarks.SetActive(false);
		main.menuTune = new GameObject("Menu tune").AddComponent<AudioSource>();
		main.victoryTune = new GameObject("Victory tune").AddComponent<AudioSource>();
		main.defaultSkyBox = new Material("Default sky");
		main.levels = new LevelHandler[8];
		for(int c = 0; c < main.levels.Length; c++)
		{
			main.levels[c] = level(c);
			// A slot for the level's dry button and one for its rain button; the first is unlocked.
			main.levelStates.Add(c == 0 ? 1 : 0);
			main.levelStates.Add(0);
		}

		main.rainObject = new GameObject("Rain").AddComponent<rainHandler>();
		main.rainObject.light = child("Lightning", main.rainObject.transform).AddComponent<Light>();
		GameObject waterDrop = new GameObject("Water drop");
		waterDrop.AddComponent<tk2dSprite>();
		waterDrop.AddComponent<waterDropHandler>();
		main.rainObject.rainDrop = Engine.makePrefab(waterDrop);

		main.gameScreen = new GameObject("Game screen");
		main.gamePad = child("HUD", main.gameScreen.transform).AddComponent<gameInterfaces>();
		main.gamePad.healthBar = child("Health bar", main.gamePad.transform);
		main.gamePad.timeText = child("Timer", main.gamePad.transform).AddComponent<tk2dTextMesh>();
		main.gamePad.steerButtons = scene.panel("Steer buttons", main.gamePad.transform, "steer_left", "steer_right");
		main.gamePad.steerButtons.SetActive(true);
		scene.panel("Pedals and views", main.gamePad.transform, "accel", "brake", "switchCam", "restart", "level select").SetActive(true);
		main.gameScreen.SetActive(false);

		menuInterfaces menu = main.menuInterface = new GameObject("Menus").AddComponent<menuInterfaces>();
		menu.lookAt = child("Look at", menu.transform).transform;
		menu.background = child("Background", menu.transform);
		menu.background.SetActive(false);
		menu.advertsPanel = child("Adverts", menu.transform);
		menu.mainMenu = scene.panel("Main menu", menu.transform, "control", "moreGames", "shareButton", "exit game");
		menu.controlSelect = scene.panel("Control select", menu.transform, "tilt", "touch");
		menu.levelComplete = scene.panel("Level complete", menu.transform, "next_level", "restart", "level select");
		menu.levelFailed = scene.panel("Level failed", menu.transform, "restart", "level select");
		menu.exitGame = scene.panel("Exit dialog", menu.transform, "quitapp", "main menu");
		menu.levelSelect = scene.panel("Level select", menu.transform, "prev_page", "next_page", "main menu").AddComponent<levelSelectHandler>();
		menu.levelSelect.levelButtons = new List<levelSelectObject>();
		menu.levelSelect.anchorRight = child("Right anchor", menu.levelSelect.transform).transform;
		menu.levelSelect.anchorRight.position = new Vector3(4, 0, 0);
		menu.levelSelect.levelButtonHolder = child("Level buttons", menu.levelSelect.transform).transform;
		menu.levelSelect.moreGames = scene.panel("More games", menu.levelSelect.levelButtonHolder, "moreGames");
		menu.levelSelect.moreGames.SetActive(true);
		menu.levelSelect.selectLevel = levelButton();
		return scene;
	}

	static GameObject child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	// A hidden panel holding one button for each ID.
	GameObject panel(string name, Transform parent, params string[] ids)
	{
		GameObject go = child(name, parent);
		foreach(string id in ids)
		{
			customButton button = child(id, go.transform).AddComponent<customButton>();
			button.ID = id;
			buttons.Add(button);
		}
		go.SetActive(false);
		return go;
	}

	static levelSelectObject levelButton()
	{
		GameObject go = new GameObject("Level button");
		levelSelectObject button = go.AddComponent<levelSelectObject>();
		button.triggerButton = go.AddComponent<customButton>();
		button.triggerButton.ID = string.Empty;
		button.lockAsset = child("Lock", go.transform);
		button.numAsset = child("Number", go.transform).AddComponent<tk2dTextMesh>();
		button.weather = child("Weather", go.transform).AddComponent<tk2dSprite>();
		button.star1 = child("Star 1", go.transform).AddComponent<tk2dSprite>();
		button.star2 = child("Star 2", go.transform).AddComponent<tk2dSprite>();
		button.star3 = child("Star 3", go.transform).AddComponent<tk2dSprite>();
		Engine.makePrefab(go);
		return button;
	}

	// One level prefab: odd-numbered slots from the second on have a 20 second limit.
	static LevelHandler level(int index)
	{
		GameObject root = new GameObject("Level " + (index + 1));
		LevelHandler level = root.AddComponent<LevelHandler>();
		level.dropper = root.AddComponent<BlockDropper>();
		level.dropper.level = level;
		level.levelTimer = index % 2 == 1 ? 20 : -1;
		level.bgColor = new Color(0.4f, 0.5f + index * 0.05f, 0.7f);
		level.birdViewPoint = child("Bird view", root.transform);
		level.birdViewPoint.transform.position = new Vector3(0, 40, -5);
		level.birdViewPoint.transform.rotation = Quaternion.Euler(new Vector3(80, 0, 0));
		string[] blocks = { "Ground", "Walls", "Kerbs" };
		level.dropper.blocks = new GameBlock[blocks.Length];
		for(int c = 0; c < blocks.Length; c++)
		{
			level.dropper.blocks[c] = child(blocks[c], root.transform).AddComponent<GameBlock>();
			level.dropper.blocks[c].rigidBodies = new Rigidbody[0];
			level.dropper.blocks[c].fromBottom = c != 1;
		}

		GameObject car = child("Car", root.transform);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		level.carControl = car.AddComponent<carController>();
		level.carControl.detectors = new parkDetector[4];
		for(int c = 0; c < 4; c++)
		{
			level.carControl.detectors[c] = child("Detector " + c, car.transform).AddComponent<parkDetector>();
			level.carControl.detectors[c].transform.localPosition = new Vector3(c % 2 - 0.5f, 0, c / 2 * 4 - 2);
		}
		level.carControl.cameraAnchor = child("Camera anchor", car.transform).transform;

		GameObject bay = child("Parking bay", root.transform);
		bay.transform.position = new Vector3(index % 3 - 1, 0, 20 + index);
		carParkDetector parking = bay.AddComponent<carParkDetector>();
		parking.successObject = child("Success mark", bay.transform);
		parking.guideObject = child("Guide mark", bay.transform);
		child("Parking area", bay.transform).AddComponent<Collider>().tag = "Parking";
		child("Obstacle", root.transform).AddComponent<Collider>().tag = "OBSTACLE";
		child("Close view zone", root.transform).AddComponent<visibleDetector>();
		return Engine.makePrefab(root).GetComponent<LevelHandler>();
	}

	public void run(float seconds)
	{
		for(float t = 0; t < seconds - 1e-4f; t += frameTime)
		{
			Engine.runFrame(frameTime);
		}
	}

	// The shown buttons with this ID, the menus' and HUD's first, then the level buttons in order.
	List<customButton> shown(string id)
	{
		List<customButton> all = new List<customButton>(buttons);
		foreach(levelSelectObject levelButton in main.menuInterface.levelSelect.levelButtons)
		{
			all.Add(levelButton.triggerButton);
		}
		return all.FindAll(b => b != null && b.ID == id && b.gameObject.activeInHierarchy);
	}

	Transform levelPart(string name)
	{
		return main.currentLevel == null ? null : main.currentLevel.transform.Find(name);
	}

	// Carries out one typed command and runs the game on; false, with the reason printed, when it
	// can't be done.
	public bool command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
		{
			return false;
		}
		string verb = words[0];
		float[] numbers = new float[words.Length];
		bool numeric = true;
		for(int c = 1; c < words.Length; c++)
		{
			numeric &= float.TryParse(words[c], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[c]);
		}
		float seconds = commandTime;
		if(verb == "tap" || verb == "hold" || verb == "release")
		{
			int n = 1;
			int idWords = words.Length - 1;
			if(idWords > 1 && int.TryParse(words[words.Length - 1], out n))
			{
				idWords--;
			}
			else
			{
				n = 1;
			}
			string id = string.Join(" ", words, 1, idWords);
			List<customButton> found = shown(id);
			if(idWords < 1 || n < 1 || found.Count < n)
			{
				Console.WriteLine("no button '" + id + "' (" + n + ") is shown");
				return false;
			}
			tk2dButton button = found[n - 1].GetComponent<tk2dButton>();
			if(verb == "tap")
				button.tap();
			else if(verb == "hold")
				button.hold();
			else
				button.release();
		}
		else if(verb == "wait" && words.Length == 2 && numeric && numbers[1] >= 0)
		{
			seconds = numbers[1];
		}
		else if(verb == "tilt" && words.Length == 2 && numeric)
		{
			Input.acceleration = new Vector3(numbers[1], 0, 0);
		}
		else if(verb == "space" && words.Length == 1)
		{
			Input.releaseKey(KeyCode.Space);
		}
		else if(verb == "pan" && (words.Length == 3 || words.Length == 5) && numeric)
		{
			Vector2 start = words.Length == 5 ? new Vector2(numbers[3], numbers[4]) : new Vector2(150, 90);
			TouchKit.touchBegan(start);
			TouchKit.touchMoved(start + new Vector2(numbers[1], numbers[2]));
			TouchKit.touchEnded();
		}
		else if((verb == "hit" || verb == "park" || verb == "leave" || verb == "zone" || verb == "unzone") && words.Length == 1)
		{
			Transform carPart = levelPart("Car");
			if(carPart == null)
			{
				Console.WriteLine("no level is being played");
				return false;
			}
			GameObject car = carPart.gameObject;
			if(verb == "hit")
			{
				Collision collision = new Collision();
				collision.gameObject = levelPart("Obstacle").gameObject;
				car.SendMessage("OnCollisionEnter", collision);
			}
			else if(verb == "zone" || verb == "unzone")
			{
				levelPart("Close view zone").gameObject.SendMessage(verb == "zone" ? "OnTriggerEnter" : "OnTriggerExit", car.GetComponent<Collider>());
			}
			else
			{
				Collider area = levelPart("Parking bay").Find("Parking area").GetComponent<Collider>();
				foreach(parkDetector detector in main.currentLevel.carControl.detectors)
				{
					detector.gameObject.SendMessage(verb == "park" ? "OnTriggerEnter" : "OnTriggerExit", area);
				}
			}
		}
		else
		{
			Console.WriteLine("unknown command: " + line.Trim());
			return false;
		}
		run(seconds);
		return true;
	}

	// What a player would see.
	public string describe()
	{
		List<string> lines = new List<string>();
		List<string> panels = new List<string>();
		menuInterfaces menu = main.menuInterface;
		foreach(GameObject panel in new[] { menu.mainMenu, menu.controlSelect, menu.levelSelect.gameObject, menu.levelComplete, menu.levelFailed, menu.exitGame, menu.advertsPanel, main.gameScreen, main.gamePad.gameObject })
		{
			if(panel.activeInHierarchy)
				panels.Add(panel.name);
		}
		lines.Add("screen: " + string.Join(", ", panels));
		if(menu.levelSelect.gameObject.activeInHierarchy)
		{
			List<string> levels = new List<string>();
			foreach(levelSelectObject button in menu.levelSelect.levelButtons)
			{
				// A page is 8 units wide around the centre.
				if(Math.Abs(button.transform.position.x) < 4)
					levels.Add(button.lockAsset.activeSelf ? "locked" : "#" + button.numAsset.text + " " + stars(button) + " stars " + (button.weather.spriteId == 15 ? "rain" : "dry"));
			}
			lines.Add("levels: " + string.Join(" | ", levels));
		}
		if(main.gamePad.gameObject.activeInHierarchy)
		{
			string timer = main.gamePad.timeText.gameObject.activeSelf ? main.gamePad.timeText.text : "none";
			lines.Add("HUD: timer " + timer + ", health " + main.gamePad.healthBar.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture) + (main.gamePad.steerButtons.activeSelf ? ", steer buttons" : ", tilt"));
		}
		if(main.currentLevel != null)
		{
			carController car = main.currentLevel.carControl;
			lines.Add(main.currentLevel.gameObject.name + ": car " + car.speed.ToString("0.0", CultureInfo.InvariantCulture) + " km/h, gear " + (car.CarEngine == null ? 1 : car.CarEngine.CurrentGear));
		}
		RaceCameraSettings view = main.raceCam.GameCameraSettings;
		lines.Add("camera: distance " + view.Distance + ", height " + view.Height + (main.raceCam.enabled ? ", following the car" : ", free"));
		string music = main.menuTune.isPlaying ? "menu" : main.victoryTune.isPlaying ? "victory" : "none";
		lines.Add("music: " + music + ", rain: " + (main.rainObject.gameObject.activeSelf ? "on" : "off"));
		return string.Join(Environment.NewLine, lines);
	}

	static int stars(levelSelectObject button)
	{
		int count = 0;
		foreach(tk2dSprite star in new[] { button.star1, button.star2, button.star3 })
		{
			if(star.spriteId == 11)
				count++;
		}
		return count;
	}
}
