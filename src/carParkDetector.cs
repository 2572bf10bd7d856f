using UnityEngine;

/// <summary>
/// Decides when the level's car is parked and completes the level. While the car is at 1 or less
/// and every detector on it reports inside, a timer climbs toward half a second. Moving or leaving
/// the spot winds the timer back down and brings the guide back. Once the level is complete, it
/// rates the run by remaining health, keeps the best rating, unlocks the next level, and clears the
/// level with the completed screen.
/// </summary>
public class carParkDetector : MonoBehaviour {

	public GameObject successObject;
	public GameObject guideObject;
	carController carToPark;
	float timer;
	float idleTimer = 0.5f;
	bool levelCompleted;
	// Use this for initialization
	void Start () {
		carToPark = Main.instance.currentLevel.carControl;
		successObject.SetActive(false);
		guideObject.SetActive(true);
	}

	bool isParked()
	{
		// Checks the detectors from last to first. Any one outside fails the check, and a car with
		// no detectors counts as parked.
		int len = carToPark.detectors.Length;

		while(len > 0)
		{
			len--;

			if( carToPark.detectors[len].inside ==false)
			{
				return false;
			}
		}
		return true;
	}
	// Update is called once per frame
	void Update () {
		if(levelCompleted)
		{
			if(AVAdMobManager.Instance.IsAdMobInterstitialReady())
			{
				AVAdMobManager.Instance.ShowAbMobIntersitial();
			}

			Main.instance.swapMusic(Main.instance.victoryTune);
			float percent = Main.instance.currentLevel.carControl.getHealth();
			int levelState = 0;
			int lastState = Main.instance.levelStates[Main.instance.levelNum];
			// Full health gives 4, above 0.6 gives 3, above 0.3 gives 2, and anything else gives
			// 0. With three health points, two hits leave 1/3, which gives 2.
			if(percent == 1)
			{
				levelState = 4;
			}
			else if(percent > 0.6f)
			{
				levelState = 3;
			}
			else if(percent > 0.3f)
			{
				levelState = 2;
			}

			// Max keeps an earlier, better rating.
			Main.instance.levelStates[Main.instance.levelNum] = Mathf.Max(levelState, lastState);
			Main.instance.menuInterface.levelSelect.updateStar(Main.instance.levelNum);
			//unlock next level
			int targetLevel = (Main.instance.levelNum + 1) % Main.instance.levelStates.Count;
			// Only an entry at 0 is raised to 1, so existing ratings are never lowered.
			if(Main.instance.levelStates[targetLevel] == 0)
			{
				Main.instance.levelStates[targetLevel] = 1;

				Main.instance.menuInterface.levelSelect.updateStar(targetLevel);
			}

			
			Main.instance.clearLevel(false,menuInterfaces.LEVEL_COMPLETED);
			// Disabling the component ensures the completion steps run once.
			enabled = false;
		}
		else
		{
			if(carToPark.speed > 1)
			{
				if(timer <= 0)
				{
					guideObject.SetActive(true);
					successObject.SetActive(false);
					timer = 0;
				}
				else
				{
					timer-= Time.deltaTime;
				}
			}
			else
			{
				if(isParked())
				{
					guideObject.SetActive(false);
					successObject.SetActive(true);
					if(timer >= idleTimer)
					{
						//complete
						levelCompleted = true;
					}
					else
					{
						timer += Time.deltaTime;
					}
				}
				else
				{
					if(timer <= 0)
					{
						guideObject.SetActive(true);
						successObject.SetActive(false);
						timer = 0;
					}
					else
					{
						timer-= Time.deltaTime;
					}
				}
			}
		}
	}
}
