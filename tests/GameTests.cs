/*
 * Drives the game end to end and checks menus, level select, loading, driving, weather, damage,
 * parking, scoring, saving, cameras and several standalone components. xUnit makes a new GameTests
 * for each test, so the constructor's setup runs before every test and Dispose after it. Most
 * tests play text commands through scene.command, read state off main and its interfaces, and
 * count lines the game wrote to the console. Other tests skip the commands and drive components
 * directly with Engine.runFrame, so that exact values can be checked frame by frame.
 */
using System;
using System.IO;
using RacingGameKit.RGKCar;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start program does, from a fresh scene and its own
/// PlayerPrefs file, and plays it with the player's commands.
/// </summary>
public class GameTests : IDisposable {

	/// <summary>
	/// Replaced by start(), so a test that calls start() again sees a second game built over the
	/// same PlayerPrefs file.
	/// </summary>
	GameScene scene;
	Main main;
	/// <summary>
	/// Console output is redirected here; count() searches it, so it holds every line written since
	/// the constructor ran, across any restarts.
	/// </summary>
	StringWriter output = new StringWriter();

	public GameTests()
	{
		// A new file name per test keeps saved progress from leaking between tests, and the same
		// file is read again when start() rebuilds the scene.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		// A fixed seed makes random events, such as lightning and water drops, come at the same
		// times on every run.
		UnityEngine.Random.source = new System.Random(3);
		// Must come before start() so the ad lines written while the menu opens are captured.
		Console.SetOut(output);
		start();
	}

	/// <summary>
	/// Deletes this test's prefs file, which the game may have written through PlayerPrefs.
	/// </summary>
	public void Dispose()
	{
		File.Delete(PlayerPrefs.path);
	}

	void start()
	{
		// Builds a whole new scene and then runs it for commandTime, so the main menu is up before
		// any command is played.
		scene = GameScene.build();
		main = scene.main;
		scene.run(GameScene.commandTime);
	}

	/// <summary>
	/// Each command has to return true, and the command text is the assert message, so a failing
	/// run names the command that failed.
	/// </summary>
	void play(params string[] commands)
	{
		foreach(string command in commands)
		{
			Assert.True(scene.command(command), command);
		}
	}

	// From the main menu into a level, with control started.
	void playLevel(string button = "start game")
	{
		// The control screen has to be passed through first, because choosing touch or tilt is
		// what leads on to the level selection where the start buttons are.
		play("tap control", "tap touch", "tap " + button, "wait 2");
		// Main.inGame is static, so this checks the engine-wide flag rather than the main object.
		Assert.True(Main.inGame);
	}

	/// <summary>
	/// Takes a number of hits and then parks; with 0, 1 or 2 hits the level should still complete,
	/// which is how starsFollowHealth varies the result.
	/// </summary>
	void completeLevel(int hits)
	{
		for(int c = 0; c < hits; c++)
		{
			play("hit");
		}
		play("park", "wait 1");
		Assert.True(main.menuInterface.levelComplete.activeSelf);
	}

	// Holds a HUD button for one frame.
	void hold(string id)
	{
		// Only the down event is raised and no release follows, so the button stays held until a
		// later "release" command.
		scene.buttons.Find(b => b.ID == id).GetComponent<tk2dButton>().hold();
		Engine.runFrame(GameScene.frameTime);
	}

	int count(string text)
	{
		// Counts non-overlapping occurrences. For example, "x a x" split on "x" gives three
		// pieces, so the count is 2. A text that never appears gives one piece and a count of 0.
		return output.ToString().Split(text).Length - 1;
	}

	[Fact]
	public void startShowsTheMainMenuWithMusicAdsAndAnOrbitingCamera()
	{
		Assert.True(main.menuInterface.mainMenu.activeSelf);
		Assert.True(main.menuTune.isPlaying);
		// The first count of exactly one shows the start sequence writes each ad line once, even
		// though start() also runs for commandTime.
		Assert.Equal(1, count("[ad] banner shown"));
		Assert.Equal(1, count("[ad] interstitials created"));
		Vector3 look = main.menuInterface.lookAt.position;
		Vector3 before = main.gameCam.transform.position;
		scene.run(1);
		Vector3 after = main.gameCam.transform.position;
		// The x position must change by more than 0.005 in one second, while the distance to
		// lookAt stays the same to two places, so the camera circles lookAt rather than moving
		// toward it.
		Assert.NotEqual(before.x, after.x, 2);
		Assert.Equal((before - look).magnitude, (after - look).magnitude, 2);
	}

	[Fact]
	public void menuButtonsRouteTheScreens()
	{
		// A baseline is taken because interstitials may already have been counted during start.
		int interstitials = count("interstitial shown");
		play("tap exit game");
		Assert.True(main.menuInterface.exitGame.activeSelf);
		play("wait 2");
		Assert.Equal(interstitials + 1, count("interstitial shown"));
		play("tap main menu", "tap moreGames", "tap shareButton");
		Assert.Equal(1, count("[opens] market://"));
		Assert.Equal(1, count("[share] "));
		play("tap control");
		Assert.True(main.menuInterface.controlSelect.activeSelf);
		play("tap tilt");
		Assert.True(main.useAccelerometer);
		Assert.False(main.gamePad.steerButtons.activeSelf);
		Assert.True(main.menuInterface.levelSelect.gameObject.activeSelf);
		play("tap main menu", "tap control", "tap touch");
		Assert.False(main.useAccelerometer);
		Assert.True(main.gamePad.steerButtons.activeSelf);
		// A running total over every screen change this test made, counted from the constructor
		// on.
		Assert.Equal(8, count("dynamic advert refreshed"));
		play("tap main menu", "tap exit game", "tap quitapp");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void levelSelectLaysOutAndPagesTheButtons()
	{
		// The state is set before the level-select screen is built, so the first button shows it:
		// unlocked, numbered, with the star and weather sprites given below.
		main.levelStates[0] = 3;
		play("tap control", "tap touch");
		levelSelectHandler select = main.menuInterface.levelSelect;
		// There are 16 slots but only 15 per page, so slot 15 alone opens the second page.
		Assert.Equal(16, select.levelButtons.Count);
		levelSelectObject first = select.levelButtons[0];
		Assert.False(first.lockAsset.activeSelf);
		Assert.Equal("1", first.numAsset.text);
		Assert.Equal(new[] { 11, 11, 10 }, new[] { first.star1.spriteId, first.star2.spriteId, first.star3.spriteId });
		Assert.Equal(14, first.weather.spriteId);
		Assert.True(select.levelButtons[1].lockAsset.activeSelf);
		Assert.False(select.levelButtons[1].numAsset.gameObject.activeSelf);
		Assert.Equal(15, select.levelButtons[8].weather.spriteId);
		// Five columns 1.3 apart, rows 1.1 apart, 15 a page, the next page a screen width (8) on.
		Assert.Equal(new Vector3(-2.6f, 0.6f, 0).ToString(), first.transform.position.ToString());
		// Slot 5 starts the second row: x is the first column again and y is 0.6 − 1.1 = −0.5.
		// Slot 15 is slot 0 moved one screen width right: −2.6 + 8 = 5.4.
		Assert.Equal(new Vector3(-2.6f, -0.5f, 0).ToString(), select.levelButtons[5].transform.position.ToString());
		Assert.Equal(new Vector3(5.4f, 0.6f, 0).ToString(), select.levelButtons[15].transform.position.ToString());
		play("tap next_page");
		Assert.Equal(-8, select.levelButtonHolder.position.x, 3);
		// With two pages, a second next_page goes back to 0 instead of on to −16, and prev_page
		// from 0 goes to the last page at −8.
		play("tap next_page");
		Assert.Equal(0, select.levelButtonHolder.position.x, 3);
		play("tap prev_page");
		Assert.Equal(-8, select.levelButtonHolder.position.x, 3);
	}

	[Fact]
	public void aLevelLoadsWithTheBirdsEyeViewThenDropsItsBlocksAndStartsControl()
	{
		play("tap control", "tap touch");
		// Taps the level's own trigger button instead of playing a command, then runs a single
		// frame so the state right after loading can be checked.
		main.menuInterface.levelSelect.levelButtons[0].triggerButton.GetComponent<tk2dButton>().tap();
		Engine.runFrame(GameScene.frameTime);
		LevelHandler level = main.currentLevel;
		Assert.NotNull(level);
		Assert.Equal("Level 1", level.gameObject.name);
		Assert.False(main.isRain);
		Assert.Equal(level.birdViewPoint.transform.position.ToString(), main.raceCam.transform.position.ToString());
		Assert.Equal(level.bgColor.ToString(), RenderSettings.fogColor.ToString());
		Assert.Equal(level.bgColor.ToString(), main.raceCam.camera.backgroundColor.ToString());
		Assert.Same(main.defaultSkyBox, RenderSettings.skybox);
		Assert.False(main.gamePad.timeText.gameObject.activeSelf);
		// At load only the first dropped block is active; the wait that follows lets the dropper
		// go on, after which control starts and inGame turns true.
		Assert.True(level.dropper.blocks[0].gameObject.activeSelf);
		Assert.False(level.dropper.blocks[1].gameObject.activeSelf);
		Assert.False(Main.inGame);
		play("wait 1");
		Assert.True(level.dropper.blocks[2].gameObject.activeSelf);
		Assert.True(Main.inGame);
		Assert.True(main.gamePad.gameObject.activeSelf);
		Assert.True(main.raceCam.enabled);
		Assert.True(main.skidMarks.activeSelf);
		Assert.False(main.rainObject.gameObject.activeSelf);
	}

	[Fact]
	public void buttonsDriveTheCarAndTheBrakeReversesAtAStandstill()
	{
		playLevel();
		carController car = main.currentLevel.carControl;
		play("hold accel", "wait 1");
		Assert.True(car.ThrottlePressed);
		// One second of holding accel must bring the speed above 5, which makes the brake below a
		// brake on a moving car, not a reverse from rest.
		Assert.True(car.speed > 5);
		play("release accel");
		hold("brake");
		Assert.True(car.BrakePressed);
		// A handbrake of 1 here is the dry value; aRainLevel expects 0.45 for the same hold.
		Assert.Equal(1, car.handbrake);
		Assert.Equal(1, car.CarEngine.CurrentGear);
		play("wait 2");
		// After two seconds of holding brake the car has stopped and changed into reverse, and the
		// held brake now counts as throttle, which moves it backwards.
		Assert.Equal(-1, car.CarEngine.CurrentGear);
		Assert.True(car.ThrottlePressed);
		Assert.True(car.speed > 1);
		play("release brake");
		// In reverse, holding accel turns into braking, and after three seconds the gear is back
		// in first.
		hold("accel");
		Assert.True(car.BrakePressed);
		Assert.False(car.ThrottlePressed);
		play("wait 3");
		Assert.Equal(1, car.CarEngine.CurrentGear);
	}

	[Fact]
	public void steeringRampsInAndSnapsBackAndTiltHasADeadZone()
	{
		playLevel();
		carController car = main.currentLevel.carControl;
		tk2dButton right = main.gamePad.steerButtons.transform.Find("steer_right").GetComponent<tk2dButton>();
		right.hold();
		Engine.runFrame(GameScene.frameTime);
		// One frame of holding gives 0.05, so steering ramps in. After one second it has reached
		// the limit of 1, and one frame after release it is back at 0 with no ramp.
		Assert.Equal(0.05f, car.steerInput, 4);
		scene.run(1);
		Assert.Equal(1, car.steerInput);
		right.release();
		Engine.runFrame(GameScene.frameTime);
		Assert.Equal(0, car.steerInput);

		// Goes back through the menus to choose tilt and restarts, so a new car controller is
		// made; it is fetched again on the next line.
		play("tap level select", "tap main menu", "tap control", "tap tilt", "tap start game", "wait 2", "tilt 0.1");
		car = main.currentLevel.carControl;
		// A tilt of 0.1 leaves steering at 0, inside the dead zone, while −0.3 gives full −1 once
		// a second has passed.
		Assert.Equal(0, car.steerInput);
		play("tilt -0.3", "wait 1");
		Assert.Equal(-1, car.steerInput);
	}

	[Fact]
	public void aRainLevelRainsAndWeakensTheBrakes()
	{
		// Unlocking slot 8 first is what lets "start game 2" reach a level where isRain is true.
		main.levelStates[8] = 1;
		playLevel("start game 2");
		Assert.True(main.isRain);
		Assert.True(main.rainObject.gameObject.activeSelf);
		// The rain object is placed one unit above the race camera.
		Assert.Equal((main.raceCam.transform.position + Vector3.up).ToString(), main.rainObject.transform.position.ToString());
		play("hold accel", "wait 2", "release accel", "hold brake");
		// Brake below 0.2 and handbrake 0.45, against a handbrake of 1 in the dry test, after two
		// seconds of speed.
		Assert.True(main.currentLevel.carControl.brake < 0.2f);
		Assert.Equal(0.45f, main.currentLevel.carControl.handbrake, 3);

		Light lightning = main.rainObject.light;
		float waited = 0;
		// Steps frame by frame until a flash reaches 1.6 or 13 seconds have gone by; the fixed
		// seed sets when the first flash comes.
		while(lightning.intensity < 1.6f && waited < 13)
		{
			scene.run(GameScene.frameTime);
			waited += GameScene.frameTime;
		}
		float flash = lightning.intensity;
		Assert.True(flash >= 1.6f);
		scene.run(10 * GameScene.frameTime);
		// Ten frames later the flash must be under 60% of its peak, so it dies away quickly
		// instead of holding.
		Assert.True(lightning.intensity < flash * 0.6f);

		GameObject drop = GameObject.Find("Water drop");
		// Checks once a second, for up to 20 seconds, for a drop to appear on screen.
		for(waited = 0; drop == null && waited < 20; waited += 1)
		{
			scene.run(1);
			drop = GameObject.Find("Water drop");
		}
		Assert.NotNull(drop);
		tk2dSprite sprite = drop.GetComponent<tk2dSprite>();
		// For 12.5 seconds the drop stays fully opaque; after that it fades partly and must be
		// gone within 7 more seconds.
		scene.run(12.5f);
		Assert.Equal(1, sprite.color.a);
		bool faded = false;
		for(waited = 0; drop != null && waited < 7; waited += GameScene.frameTime)
		{
			scene.run(GameScene.frameTime);
			faded |= sprite.color.a > 0 && sprite.color.a < 1;
		}
		Assert.True(faded);
		// Unity's overloaded equality makes a destroyed object compare equal to null, which is
		// what ends the loop and passes this check.
		Assert.True(drop == null);
	}

	[Fact]
	public void hitsCostAThirdOfHealthAndTheThirdFails()
	{
		playLevel();
		play("hit");
		// One hit takes a third: 1 − 1/3 ≈ 0.667.
		Assert.Equal(0.667f, main.gamePad.healthBar.transform.localScale.x, 3);
		GameObject part = new GameObject("Bumper");
		// damageTransfer passes the part's collisions on to the car controller, so a collision
		// sent to the part counts as a hit on the car.
		part.AddComponent<damageTransfer>().transferTarget = main.currentLevel.carControl;
		Collision collision = new Collision();
		collision.gameObject = main.currentLevel.transform.Find("Obstacle").gameObject;
		part.SendMessage("OnCollisionEnter", collision);
		Assert.Equal(0.333f, main.gamePad.healthBar.transform.localScale.x, 3);
		// Staying in contact with the same obstacle costs nothing more, and touching the parking
		// bay costs nothing.
		part.SendMessage("OnCollisionStay", collision);
		Assert.Equal(0.333f, main.gamePad.healthBar.transform.localScale.x, 3);
		collision.gameObject = main.currentLevel.transform.Find("Parking bay").gameObject;
		part.SendMessage("OnCollisionEnter", collision);
		Assert.Equal(0.333f, main.gamePad.healthBar.transform.localScale.x, 3);
		play("hit");
		// The third hit brings health to 0, which fails the level, hides the game pad and turns
		// off car input.
		Assert.Equal(0, main.gamePad.healthBar.transform.localScale.x);
		Assert.True(main.menuInterface.levelFailed.activeSelf);
		Assert.False(main.gamePad.gameObject.activeSelf);
		Assert.False(main.currentLevel.carControl.enableInput);
	}

	[Fact]
	public void parkingCompletesTheLevelAndTheProgressSurvivesARestart()
	{
		playLevel();
		carParkDetector bay = main.currentLevel.transform.Find("Parking bay").GetComponent<carParkDetector>();
		int interstitials = count("interstitial shown");
		play("park");
		Assert.True(bay.successObject.activeSelf);
		Assert.False(bay.guideObject.activeSelf);
		play("wait 1");
		Assert.True(main.menuInterface.levelComplete.activeSelf);
		Assert.True(main.victoryTune.isPlaying);
		// From a fresh start, parking with no hits sets slot 0 to 4 and unlocks slot 1 with 1, and
		// the value is written to PlayerPrefs as "lvl0".
		Assert.Equal(4, main.levelStates[0]);
		Assert.Equal(1, main.levelStates[1]);
		Assert.Equal(interstitials + 1, count("interstitial shown"));
		Assert.Equal(4, PlayerPrefs.GetInt("lvl0"));

		// Builds a new scene over the same prefs file, so the checks that follow read back the
		// saved progress.
		start();
		Assert.Equal(4, main.levelStates[0]);
		Assert.Equal(1, main.levelStates[1]);
		play("tap control", "tap touch");
		Assert.Equal("2", main.menuInterface.levelSelect.levelButtons[1].numAsset.text);
	}

	[Fact]
	public void parkingWaitsForEveryDetectorAndAStillCar()
	{
		playLevel();
		carController car = main.currentLevel.carControl;
		// Marks only the first detector as inside; the level must not complete until every
		// detector reports the car inside.
		car.detectors[0].inside = true;
		play("wait 1");
		Assert.False(main.menuInterface.levelComplete.activeSelf);
		// The car is still moving fast when it parks, so the level must not complete yet.
		play("hold accel", "wait 1", "release accel", "park", "wait 1");
		Assert.False(main.menuInterface.levelComplete.activeSelf);
		play("leave", "wait 8");
		// The car has slowed below 1 after eight seconds, but "leave" has moved it out, so the
		// level still must not complete.
		Assert.True(car.speed <= 1);
		Assert.False(main.menuInterface.levelComplete.activeSelf);
	}

	// Stars by health, the best kept
	[Fact]
	public void starsFollowHealthAndTheBestIsKept()
	{
		playLevel();
		completeLevel(1);
		Assert.Equal(3, main.levelStates[0]);
		play("tap restart", "wait 3");
		completeLevel(2);
		// A run with two hits gives a lower result than the earlier one-hit run, and the stored 3
		// is kept; a run with no hits raises it to 4.
		Assert.Equal(3, main.levelStates[0]);
		play("tap restart", "wait 3");
		completeLevel(0);
		Assert.Equal(4, main.levelStates[0]);
		Assert.Equal(11, main.menuInterface.levelSelect.levelButtons[0].star3.spriteId);
	}

	// The next level unlocked, and both the unlock and next_level wrap after the last slot
	[Fact]
	public void theLastLevelUnlocksAndLeadsToTheFirst()
	{
		main.levelStates[0] = 0;
		main.levelStates[15] = 1;
		playLevel();
		// With slot 0 locked and slot 15 unlocked, "start game" picks slot 15, whose level object
		// is named "Level 8".
		Assert.Equal(15, main.levelNum);
		Assert.Equal("Level 8", main.currentLevel.gameObject.name);
		completeLevel(0);
		Assert.Equal(1, main.levelStates[0]);
		play("tap next_level", "wait 2");
		Assert.Equal(0, main.levelNum);
		Assert.Equal("Level 1", main.currentLevel.gameObject.name);
	}

	[Fact]
	public void aTimedLevelCountsDownAndFailsAtZero()
	{
		playLevel();
		completeLevel(0);
		play("tap next_level", "wait 2");
		Assert.True(main.gamePad.timeText.gameObject.activeSelf);
		// Slot 1 is timed; its counter starts with "00:1" and reaches zero, failing the level,
		// within 19 seconds.
		Assert.StartsWith("00:1", main.gamePad.timeText.text);
		play("wait 19");
		Assert.True(main.menuInterface.levelFailed.activeSelf);
		Assert.Equal("00:00:00", main.gamePad.timeText.text);
		main.gamePad.setTimerText(75.5f);
		// The last field is the fraction of a second times 60: 75.5 s is 1 min 15 s and 0.5 × 60 =
		// 30, and 605.25 s is 10 min 5 s and 0.25 × 60 = 15.
		Assert.Equal("01:15:30", main.gamePad.timeText.text);
		main.gamePad.setTimerText(605.25f);
		Assert.Equal("10:05:15", main.gamePad.timeText.text);
	}

	[Fact]
	public void restartReloadsOnceAndLevelSelectClearsTheLevel()
	{
		playLevel();
		LevelHandler first = main.currentLevel;
		play("hit", "tap restart");
		Assert.False(Main.inGame);
		// Restart drops the blocks away first, so they end up below −1, before the level is
		// reloaded.
		Assert.True(first.dropper.blocks[0].transform.position.y < -1);
		// A second restart tap while the first reload is pending must not start another one. The
		// old level is still there at 0.9 s and has been replaced by 1.5 s.
		play("tap restart", "wait 0.9");
		Assert.Same(first, main.currentLevel);
		play("wait 0.6");
		Assert.True(first == null);
		LevelHandler second = main.currentLevel;
		Assert.True(second != null);
		// A second later the level is still the same one, which shows only one reload happened.
		play("wait 1");
		Assert.Same(second, main.currentLevel);
		Assert.Equal(1, main.gamePad.healthBar.transform.localScale.x);

		int interstitials = count("interstitial shown");
		play("tap level select");
		Assert.True(main.menuInterface.levelSelect.gameObject.activeSelf);
		Assert.False(main.gameScreen.activeSelf);
		play("wait 2");
		Assert.True(second == null);
		Assert.Equal(interstitials + 1, count("interstitial shown"));
	}

	[Fact]
	public void theCameraSwitchesPansWithinItsLimitsAndClosesInInAZone()
	{
		playLevel();
		RacingGameKit.RaceCameraSettings view = main.raceCam.GameCameraSettings;
		Transform cam = main.raceCam.transform;
		Vector3 before = cam.position;
		// This pan, given two more numbers, leaves the camera where it was, while a plain "pan 240
		// 0" moves it.
		play("pan 240 0 300 300");
		Assert.Equal(before.ToString(), cam.position.ToString());
		play("pan 240 0");
		Assert.False(main.raceCam.enabled);
		// Panning turns off the race camera's follow and moves the camera 4 units, and a further
		// pan does not go past that distance. Five seconds later follow is back on.
		Assert.Equal(4, (cam.position - before).magnitude, 3);
		play("pan 120 0");
		Assert.Equal(4, (cam.position - before).magnitude, 3);
		play("wait 5");
		Assert.True(main.raceCam.enabled);

		play("tap switchCam");
		// After switchCam the view is distance 3, height 25 and damping 3, and its pan limit is 10
		// instead of 4.
		Assert.Equal(new[] { 3f, 25f, 3f }, new[] { view.Distance, view.Height, view.RotationDamping });
		before = cam.position;
		play("pan 600 0");
		Assert.Equal(10, (cam.position - before).magnitude, 3);
		play("wait 5", "zone");
		// Inside a zone the view closes in to distance 1 and height 0.5, and "space" does not
		// change it there. After unzone the height goes back to 25, and "space" then gives
		// distance 9, height 4 and damping 2.
		Assert.Equal(new[] { 1f, 0.5f }, new[] { view.Distance, view.Height });
		play("space");
		Assert.Equal(1, view.Distance);
		play("unzone");
		Assert.Equal(25, view.Height);
		play("space");
		Assert.Equal(new[] { 9f, 4f, 2f }, new[] { view.Distance, view.Height, view.RotationDamping });
	}

	[Fact]
	public void anEmergencyLightFlashesBetweenItsIntensities()
	{
		emergencyLight flasher = new GameObject("Beacon").AddComponent<emergencyLight>();
		Light light = flasher.gameObject.AddComponent<Light>();
		int flips = 0;
		float last = -1;
		for(int c = 0; c < 30; c++)
		{
			// The component is used with no scene or level around it, and frames of 0.1 s are run
			// by hand.
			Engine.runFrame(0.1f);
			Assert.True(light.intensity == 1 || light.intensity == 0.2f);
			// The first frame always counts as a flip, because last starts at −1, which neither
			// intensity can equal.
			flips += light.intensity != last ? 1 : 0;
			last = light.intensity;
		}
		// A flip every four or five frames of 0.1 s with the 0.3 s delay.
		Assert.InRange(flips, 6, 8);
	}

	[Fact]
	public void aTextStaysFadesAndIsRemoved()
	{
		GameObject go = new GameObject("Message");
		tk2dTextMesh text = go.AddComponent<tk2dTextMesh>();
		textFader fader = go.AddComponent<textFader>();
		// With life 1 and fade 1, the text stays opaque until 1 s, is half faded around 1.5 s, and
		// is destroyed by 2.1 s with alpha left at 0.
		fader.life = 1;
		fader.fade = 1;
		scene.run(0.9f);
		Assert.Equal(1, text.color.a);
		scene.run(0.6f);
		Assert.InRange(text.color.a, 0.3f, 0.7f);
		scene.run(0.6f);
		Assert.True(go == null);
		Assert.Equal(0, text.color.a);
	}

	[Fact]
	public void theTrailerHitchesWhenItsSnapPointReachesTheCar()
	{
		playLevel();
		carController car = main.currentLevel.carControl;
		GameObject trailer = new GameObject("Trailer");
		Rigidbody body = trailer.AddComponent<Rigidbody>();
		snapHandler snap = trailer.AddComponent<snapHandler>();
		snap.bodyOther = body;
		snap.damage = trailer.AddComponent<damageTransfer>();
		snap.damage.transferTarget = car;
		snap.parkArea = new GameObject("Trailer bay").AddComponent<carParkDetector>();
		snap.parkArea.gameObject.AddComponent<Renderer>();
		snap.parkArea.successObject = new GameObject("Trailer success");
		snap.parkArea.guideObject = new GameObject("Trailer guide");
		snap.cameraAnchor = car.cameraAnchor;
		// The anchor starts at height 1; while no trailer is hitched, snapHandler raises it to 2,
		// and lowers it back to 1 once the hitch is made.
		car.cameraAnchor.localPosition = new Vector3(0, 1, -1);
		snap.snapA = new GameObject("Hitch").transform;
		snap.snapA.position = new Vector3(0, 0, -10);
		snap.snapB = car.transform;
		snap.connectInitInterface = Engine.makePrefab(new GameObject("Connect hint"));
		snap.connectInterface = Engine.makePrefab(new GameObject("Connected"));
		snap.addedLight = new[] { new GameObject("Trailer light").AddComponent<Light>() };
		play("wait 1");
		// While the hitch point is 10 units away, the trailer body is kinematic, its damage and
		// park area are off, the connect hint is shown, and there is no joint yet.
		Assert.True(body.isKinematic);
		Assert.False(snap.damage.enabled);
		Assert.False(snap.parkArea.renderer.enabled);
		Assert.Equal(2, car.cameraAnchor.localPosition.y);
		Assert.NotNull(GameObject.Find("Connect hint"));
		Assert.Null(trailer.GetComponent<CharacterJoint>());

		// Placing the hitch 0.3 units from the car and driving lets snapHandler make the
		// connection.
		snap.snapA.position = car.transform.position + new Vector3(0.3f, 0, 0);
		play("hold accel", "wait 1", "release accel");
		hold("brake");
		CharacterJoint joint = trailer.GetComponent<CharacterJoint>();
		Assert.Same(body, joint.connectedBody);
		Assert.False(body.isKinematic);
		Assert.True(snap.damage.enabled);
		Assert.True(snap.parkArea.renderer.enabled);
		Assert.Equal(1, car.cameraAnchor.localPosition.y);
		Assert.Same(main.currentLevel.transform, GameObject.Find("Connected").transform.parent);
		Assert.True(snap.addedLight[0].enabled);
		play("release brake");
		// The added trailer light follows the brake: on while brake is held and off once it is
		// released.
		Assert.False(snap.addedLight[0].enabled);
	}

	[Fact]
	public void tractionControlChangesGripWithDriftAndSlip()
	{
		GameObject car = new GameObject("Drift car");
		Rigidbody body = car.AddComponent<Rigidbody>();
		tractionControl traction = car.AddComponent<tractionControl>();
		RGKCar_Wheel front = new GameObject("Front").AddComponent<RGKCar_Wheel>();
		RGKCar_Wheel rear = new GameObject("Rear").AddComponent<RGKCar_Wheel>();
		traction.wheels = new[] { front };
		traction.wheelsPair = new[] { rear };
		front.steering = 1;
		body.velocity = new Vector3(1, 0, 1);
		body.angularVelocity = new Vector3(0, 4, 0);
		Engine.runFrame(0.1f);
		// With velocity at 45° to the heading and a yaw rate of 4, front and rear wheelGrip both
		// drop to 0.6.
		Assert.Equal(0.6f, front.wheelGrip, 3);
		Assert.Equal(0.6f, rear.wheelGrip, 3);
		front.slipRatio = 0.2f;
		rear.slipVelo = 0.1f;
		Engine.runFrame(0.1f);
		// With slip given, side grip goes to 1.6 on the front and 1.3 on the rear, and wheelGrip
		// to 3 and 2. With slip at zero, side grip goes back to 1.
		Assert.Equal(1.6f, front.sideGrip, 3);
		Assert.Equal(1.3f, rear.sideGrip, 3);
		Assert.Equal(3, front.wheelGrip, 3);
		Assert.Equal(2, rear.wheelGrip, 3);
		front.slipRatio = 0;
		rear.slipVelo = 0;
		Engine.runFrame(0.1f);
		Assert.Equal(1, front.sideGrip, 3);
		Assert.Equal(1, rear.sideGrip, 3);
		front.slipRatio = 0.2f;
		rear.slipVelo = 0.1f;
		Engine.runFrame(0.1f);
		// Velocity straight ahead resets every grip value to 1 in one frame, even though slip is
		// still set.
		body.velocity = new Vector3(0, 0, 1);
		Engine.runFrame(0.1f);
		Assert.Equal(1, front.wheelGrip, 3);
		Assert.Equal(1, rear.wheelGrip, 3);
		Assert.Equal(1, front.sideGrip, 3);
		Assert.Equal(1, rear.sideGrip, 3);
	}

	[Fact]
	public void aCaptureHidesAndShowsObjectsForOneFrame()
	{
		ScreenShooter shooter = new GameObject("Shooter").AddComponent<ScreenShooter>();
		GameObject hud = new GameObject("Shown HUD");
		GameObject logo = new GameObject("Hidden logo");
		logo.SetActive(false);
		shooter.notIncluded = new[] { hud };
		shooter.forceIncluded = new[] { logo };
		Engine.runFrame(0.1f);
		// The capture takes effect on the next frame: notIncluded objects are hidden,
		// forceIncluded objects are shown, and one screenshot line is written.
		shooter.capture();
		Engine.runFrame(0.1f);
		Assert.False(hud.activeSelf);
		Assert.True(logo.activeSelf);
		Assert.Equal(1, count("[screenshot] screen_shoot_"));
		Engine.runFrame(0.1f);
		Engine.runFrame(0.1f);
		// Two frames later both objects are back to their earlier states.
		Assert.True(hud.activeSelf);
		Assert.False(logo.activeSelf);
	}

	[Fact]
	public void theThrottleSliderAndSteeringControlDriveTheCar()
	{
		GameObject car = new GameObject("Advance car");
		car.AddComponent<RGKCar_Engine>();
		AdvanceCarController control = car.AddComponent<AdvanceCarController>();
		accelInterface slider = new GameObject("Slider").AddComponent<accelInterface>();
		slider.pointer = new GameObject("Slider pointer");
		steerInterface steering = new GameObject("Steering").AddComponent<steerInterface>();
		steering.pointer = new GameObject("Steer pointer");
		steering.wheelLeft = new GameObject("Left wheel");
		steering.wheelRight = new GameObject("Right wheel");
		steering.steeringWheel = new GameObject("Steering wheel");
		Engine.runFrame(0.1f);
		// Running one frame is what registers the controller as AdvanceCarController.instance,
		// which the slider and steering use.
		Assert.Same(control, AdvanceCarController.instance);

		slider.updateTouch(new Vector3(0, 0.5f, 0));
		Assert.True(control.ThrottlePressed);
		Assert.False(control.BrakePressed);
		Assert.Equal(0.5f, control.throttleInput);
		// Both pointer positions match the input clamped to −1..1 and then times 1.5: 0.5 gives
		// 0.75, and −2 gives −1.5.
		Assert.Equal(0.75f, slider.pointer.transform.localPosition.y);
		slider.updateTouch(new Vector3(0, -2, 0));
		Assert.True(control.BrakePressed);
		Assert.Equal(-1.5f, slider.pointer.transform.localPosition.y);
		// In reverse gear, pushing the slider up counts as braking, not throttle.
		control.CarEngine.CurrentGear = -1;
		slider.updateTouch(new Vector3(0, 0.5f, 0));
		Assert.True(control.BrakePressed);
		Assert.False(control.ThrottlePressed);

		steering.updateTouch(new Vector3(0.4f, 0, 0));
		Engine.runFrame(0.1f);
		Assert.Equal(0.4f, control.steer);
		Assert.Equal(0.6f, steering.pointer.transform.localPosition.x, 4);
		Vector3 turned = steering.wheelLeft.transform.rotation * Vector3.up;
		// A steer input of 0.4 turns the wheel graphic by 12°, so its up vector's x is sin 12°.
		Assert.Equal(Math.Sin(12 * Math.PI / 180), turned.x, 3);
		steering.init();
		// init() does not reset the turn: the right wheel takes the same rotation as the left, and
		// the slider pointer keeps 0.75.
		Assert.Equal(turned.ToString(), (steering.wheelRight.transform.rotation * Vector3.up).ToString());
		slider.init();
		Assert.Equal(0.75f, slider.pointer.transform.localPosition.y);
	}
}
