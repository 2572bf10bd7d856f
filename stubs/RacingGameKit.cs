// Stand-in for RacingGameKit, the car kit, which can't be had here: a small working replacement
// with the members the game calls. The controller ramps throttle and brake and feeds the engine;
// the engine turns them into speed, gear and movement; the race camera follows its target.
using UnityEngine;

namespace RacingGameKit {

	public class RaceCameraSettings {
		public float Distance = 9;
		public float Height = 4;
		public float RotationDamping = 2;
	}

	// While enabled, follows its target at the settings' distance behind it and height above it.
	public class Race_Camera : MonoBehaviour {
		public Transform target;
		public RaceCameraSettings GameCameraSettings = new RaceCameraSettings();

		void LateUpdate() {
			if(target == null)
				return;
			transform.position = target.position - target.forward * GameCameraSettings.Distance + Vector3.up * GameCameraSettings.Height;
			transform.LookAt(target.position);
		}
	}
}

namespace RacingGameKit.RGKCar {

	public class RGKCar_Wheel : MonoBehaviour {
		public float wheelGrip = 1;
		public float sideGrip = 1;
		public float steering;
		public float slipRatio;
		public float slipVelo;
	}

	// Gear 1 drives forward and -1 backward; braking at a standstill shifts between them.
	public class RGKCar_Engine : MonoBehaviour {
		public int CurrentGear = 1;
		public float SpeedAsKM;
		public float acceleration = 20;
		public float braking = 40;
		public float rolling = 3;
		public float turnRate = 60;

		internal void drive(float throttle, float brake, float handbrake, bool brakePressed, float steer) {
			float deltaTime = Time.deltaTime;
			if(brakePressed && throttle <= 0 && SpeedAsKM <= 0) {
				CurrentGear = CurrentGear > 0 ? -1 : 1;
			}
			SpeedAsKM = Mathf.Max(0, SpeedAsKM + (throttle * acceleration - (brake + handbrake) * braking - rolling) * deltaTime);
			float direction = CurrentGear > 0 ? 1 : -1;
			transform.RotateAround(transform.position, Vector3.up, steer * turnRate * direction * Mathf.Min(1, SpeedAsKM / 10) * deltaTime);
			Vector3 velocity = transform.forward * (SpeedAsKM / 3.6f * direction);
			transform.position += velocity * deltaTime;
			if(rigidbody != null)
				rigidbody.velocity = velocity;
		}
	}
}

namespace RacingGameKit.RGKCar.CarControllers {

	// Throttle and brake ramp up from their previous values while pressed and fall back when
	// released.
	public class RGKCar_C2_ControllerControllerBase : MonoBehaviour {
		public float throttleInput;
		public float steerInput;
		public float throttle;
		public float steer;
		public float brake;
		public float handbrake;
		public bool ThrottlePressed;
		public bool BrakePressed;
		public float inputRate = 3;
		public RacingGameKit.RGKCar.RGKCar_Engine CarEngine;

		protected void Start() {
			CarEngine = GetComponent<RacingGameKit.RGKCar.RGKCar_Engine>();
		}

		protected void Update() {
			float step = inputRate * Time.deltaTime;
			throttle = ThrottlePressed ? Mathf.Min(1, throttle + step) : Mathf.Max(0, throttle - step);
			brake = BrakePressed ? Mathf.Min(1, brake + step) : Mathf.Max(0, brake - step);
			steer = steerInput;
			CarEngine.drive(throttle, brake, handbrake, BrakePressed, steer);
		}
	}
}
