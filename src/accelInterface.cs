using UnityEngine;

/// <summary>
/// Turns the vertical position of a touch on a slider into throttle and brake for the car. Touches
/// above the centre accelerate and the rest brake, with the roles swapped in reverse or neutral
/// gear.
/// </summary>
public class accelInterface : MonoBehaviour {

	public GameObject pointer;

	// Use this for initialization
	void Start () {
	
	}

	public void init()
	{
		gameObject.SetActive(true);
		float value = AdvanceCarController.instance.throttleInput;
		pointer.transform.localPosition = new Vector3(0, value * 1.5f, -1);
	}

	public void updateTouch(Vector3 pos)
	{
		// The offset is clamped to -1..1. For example, a touch 0.4 above the centre gives 0.4 and
		// puts the pointer at 0.6.
		float touchPercentage = Mathf.Clamp(pos.y - transform.position.y, -1f,1);
		pointer.transform.localPosition = new Vector3(0, touchPercentage * 1.5f, -1);
		bool accel = false;
		bool decel = true;
		if(touchPercentage > 0)
		{
			accel = true;
			decel = false;
		}

		// In reverse or neutral the outputs swap, so pushing up brakes and pulling down throttles.
		if(AdvanceCarController.instance.CarEngine.CurrentGear <= 0)
		{
			accel = !accel;
			decel = !decel;
		}

		AdvanceCarController.instance.ThrottlePressed = accel;
		AdvanceCarController.instance.BrakePressed = decel;

		AdvanceCarController.instance.throttleInput = touchPercentage;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
