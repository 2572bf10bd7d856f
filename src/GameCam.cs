using UnityEngine;

/// <summary>
/// Runs the race camera's two follow presets and lets touch pans nudge the camera for a while.
/// updateCam toggles the preset through updateCamSetting. shiftCam turns the follow camera off and
/// offsets it, keeping the summed offset within camLimit on each axis. Update turns following back
/// on once raceCamReset has counted down from 5 seconds. closeView swaps in a near view and, while
/// it is active, blocks both preset switching and panning.
/// </summary>
public class GameCam : MonoBehaviour {

	public RacingGameKit.Race_Camera cam;
	float raceCamReset;
	int currentCam;

	float currentX;
	float currentY;
	/// <summary>
	/// Cap on the summed pan offset per axis: 5 for preset 0 and 14 for preset 1.
	/// </summary>
	float camLimit = 5;

	bool closeViewMode;

	// Use this for initialization
	void Start () {


	}

	

	public void updateCam()
	{
		if(closeViewMode == false)
		{
			// Toggles between presets 0 and 1.
			currentCam = (currentCam + 1) % 2;
			cam.enabled = true;
			raceCamReset = 0;
			updateCamSetting();
		}
	}

	void updateCamSetting()
	{
		if(currentCam == 0)
		{
			camLimit = 5;
			cam.GameCameraSettings.Distance = 9;
			cam.GameCameraSettings.Height = 4;
			cam.GameCameraSettings.RotationDamping = 2;
		}
		else if(currentCam == 1)
		{
			camLimit = 14;
			cam.GameCameraSettings.Distance = 3;
			cam.GameCameraSettings.RotationDamping = 3;
			cam.GameCameraSettings.Height = 25;

		}
	}

	public void shiftCam(Vector2 deltaTranslation)
	{
		if(closeViewMode == false)
		{
			// If the follow camera is still active, this pan is a fresh one, so the summed offsets
			// restart at zero.
			if(cam.enabled)
			{
				currentX = 0;
				currentY = 0;
			}
			// Example: a drag of 120 pixels becomes a shift of 2 units.
			Vector2 shift = deltaTranslation / 60;

			Vector3 currentCamPos = cam.transform.position;
			Vector3 currentCarPos = Main.instance.currentLevel.carControl.transform.position;

			currentX += shift.x;
			currentY += shift.y;
			// Once an axis reaches the cap, its shift is zeroed for this call, so the camera stops
			// moving along that axis.
			if(currentX >= camLimit)
			{
				shift.x = 0;
				currentX = camLimit;
			}
			else if(currentX <= -camLimit)
			{
				currentX = -camLimit;
				shift.x = 0;
			}

			if(currentY >= camLimit)
			{
				shift.y = 0;
				currentY = camLimit;
			}
			else if(currentY <= -camLimit)
			{
				currentY = -camLimit;
				shift.y = 0;
			}

			currentCamPos += cam.transform.right * shift.x;
			currentCamPos += cam.transform.up * shift.y;

			// Height is also held in a band above the car: 6 to 30 for the high preset and 3 to 10
			// otherwise.
			if(currentCam == 1)
			{
				currentCamPos.y = Mathf.Clamp(currentCamPos.y,currentCarPos.y + 6,currentCarPos.y + 30 );
			}
			else
			{
				currentCamPos.y = Mathf.Clamp(currentCamPos.y,currentCarPos.y + 3,currentCarPos.y + 10 );
			}
			cam.enabled = false;
			cam.transform.position = currentCamPos;
			// Seconds before Update hands control back to the follow camera.
			raceCamReset = 5;
		}
	}

	public void closeView(bool state)
	{
		if(closeViewMode != state)
		{
			closeViewMode = state;
			if(closeViewMode)
			{
				cam.GameCameraSettings.Distance = 1;
				cam.GameCameraSettings.Height = 0.5f;
				cam.GameCameraSettings.RotationDamping = 2;
			}
			else
			{
				// Leaving the close view restores whichever preset is currently selected.
				updateCamSetting();
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Space))
		{
			updateCam();
		}

		if(Main.inGame)
		{
			if(raceCamReset <= 0)
			{
				cam.enabled = true;
			}
			else
			{
				raceCamReset -= Time.deltaTime;
			}
		}
	}
}
