using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RacingGameKit.RGKCar.RGKCar_Engine))]
public class carController : RacingGameKit.RGKCar.CarControllers.RGKCar_C2_ControllerControllerBase {

	public bool useAcceleroMeter;
	public parkDetector[] detectors;
	public bool enableInput = true;
	public Transform cameraAnchor;
	float maxHealth = 3;
	float health;
	bool accelMode;
	bool brakeMode;
	bool steerLeft;
	bool steerRight;
	public float speed;
	float steerCurrent;
	float prevSpeed;
	bool isCollision;
	/// <summary>
	/// Multiplier on brake and handbrake; it is 0.45 when it is raining.
	/// </summary>
	float rainBrakeAlter = 1;
	List<Light> brakeLights = new List<Light>();
	// Use this for initialization
	void Start () {
		base.Start();
		health = maxHealth;
		if(Main.instance.isRain)
		{
			rainBrakeAlter = 0.45f;
		}
		useAcceleroMeter = Main.instance.useAccelerometer;
	}

	void Awake()
	{

	}

	public void setSteerLeft(bool value)
	{
		steerLeft = value;
	}

	public void setSteerRight(bool value)
	{
		steerRight = value;
	}

	
	public void setBrake(bool value)
	{
		brakeMode = value;
	}

	public void setAccel(bool value)
	{
		accelMode = value;
	}

	public void OnCollisionEnter(Collision col)
	{
		checkImpact(col);
	}

	public void OnCollisionStay(Collision col)
	{
	}

	public void checkImpact(Collision col)
	{
		// The health check ignores further hits once the car has failed.
		if(health > 0 && col.gameObject.tag == "OBSTACLE")
		{
			//calculate initial speed before a collision
			prevSpeed = rigidbody.velocity.magnitude;
			health--;
			isCollision = true;
			Main.instance.gamePad.setHealthBar(health / maxHealth);
			if(health <= 0)
			{
				Main.instance.initFailed();
			}
		}
	}

	public void stopCar()
	{
		enableInput = false;
		throttleInput = 0;
		brake = 1;
		handbrake = 1;
		ThrottlePressed = false;
		BrakePressed = true;
	}

	// Lights handed over by a hitched trailer become brake lights, lit while the car brakes.
	public void addLights(Light[] lights)
	{
		brakeLights.AddRange(lights);
	}

	public float getHealth()
	{
		return health/maxHealth;
	}

	// Update is called once per frame
	void Update () {
		// The flags are reset every frame, so only input held right now counts.
		BrakePressed = false;
		ThrottlePressed = false;
		float targetSteer= 0;
		handbrake = 0;

		if(enableInput)
		{
			if(brakeMode == true)
			{
				// In reverse or neutral the brake button throttles, so the car backs up; the
				// accelerate branch below brakes in those gears instead.
				if(CarEngine.CurrentGear <= 0)
				{
					ThrottlePressed = true;
				}
				else
				{
					BrakePressed = true;
					handbrake = 1;
				}
			}
			else if(accelMode == true)
			{
				if(CarEngine.CurrentGear > 0)
				{
					ThrottlePressed = true;
				}
				else
				{
					BrakePressed = true;
					handbrake = 1;
				}
			}
			else
			{
			}
			if(useAcceleroMeter)
			{
				float readAccel = Input.acceleration.x;

				// Tilt beyond a 0.15 dead zone steers fully left or right.
				if(readAccel < -0.15f)
				{
					targetSteer = -1;
				}
				else if(readAccel > 0.15f)
				{
					targetSteer = 1;
				}
				else
				{
					targetSteer = 0;
				}
			}
			else
			{

				if(steerRight)
				{
					targetSteer++;
				}
				if(steerLeft)
				{
					targetSteer--;
				}
			}

			if(targetSteer == 0)
			{
				steerCurrent = 0;
			}
			else
			{
				// Steering ramps by 0.05 per frame, so reaching full lock takes 20 frames; when
				// there is no input it centres at once.
				steerCurrent = Mathf.Clamp(steerCurrent +  (targetSteer / 20), -1, 1);
			}
		}

		// Rain scales the braking values handed to the base controller.
		brake = brake * rainBrakeAlter;
		handbrake = handbrake * rainBrakeAlter;
		steerInput = steerCurrent;
		// On the frame of a hit, the speed captured in checkImpact is kept.
		if(isCollision)
		{
			isCollision = false;
		}
		else
		{
			prevSpeed = rigidbody.velocity.magnitude;
		}
		speed = CarEngine.SpeedAsKM;
		foreach(Light brakeLight in brakeLights)
		{
			// Lights passed in through addLights show whether the brake was pressed this frame.
			brakeLight.enabled = BrakePressed;
		}
		base.Update();
	}
}
