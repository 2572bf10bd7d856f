using UnityEngine;

/// <summary>
/// Car controller driven by the on-screen throttle slider and steering control, reached through
/// the static instance.
/// </summary>
public class AdvanceCarController : RacingGameKit.RGKCar.CarControllers.RGKCar_C2_ControllerControllerBase {

	public static AdvanceCarController instance;
	// Road-wheel angle in degrees at full steer.
	public static float maxSteerAngle = 30;

	void Awake()
	{
		instance = this;
	}
}
