/*
 * Adjusts wheel grip each frame from the car's slide. When the slide angle and a wheel's steering
 * have opposite signs, grip drops with yaw rate and side grip rises with slip; otherwise the
 * baselines return. Each wheels[i] is paired with wheelsPair[i], so wheelsPair must be at least as
 * long as wheels.
 */
using UnityEngine;

public class tractionControl : MonoBehaviour {

	
	public RacingGameKit.RGKCar.RGKCar_Wheel[] wheels;
	
	public RacingGameKit.RGKCar.RGKCar_Wheel[] wheelsPair;
	
	private float oldGrip;
	private float oldGrip2;
	
	private float oldSideGrip;
	private float oldSideGrip2;
	
	private float oldDrag;
	private float oldAngularDrag;
	
	private float angle;
	private float angularVelo;
	public float compensationFactor = 0.1f;
	
	// Use this for initialization
	void Start () {
		// The baselines come from the first wheel of each array and are applied to every wheel in
		// that array.
		oldGrip = wheels[0].wheelGrip;
		oldGrip2 = wheelsPair[0].wheelGrip;
		
		oldSideGrip = wheels[0].sideGrip;
		oldSideGrip2 = wheelsPair[0].sideGrip;
		
		oldDrag = rigidbody.drag;
		oldAngularDrag = rigidbody.angularDrag;
	}
	
	// Update is called once per frame
	void Update () {
		

		Vector3 heading = transform.forward;
		Vector3 motion = rigidbody.velocity;
		// Removes the vertical part of the velocity so the angle is measured in the car's plane.
		// When the car is stopped, the zero vector stays zero, which gives angle 0 and the
		// baseline branch.
		motion -= transform.up * Vector3.Dot(motion, transform.up);
		motion.Normalize();
		
		// A signed angle in radians between heading and travel direction, taken from the up
		// component of their cross product.
		angle = - Mathf.Asin(Vector3.Dot(Vector3.Cross(heading, motion), transform.up));
		angularVelo = Mathf.Abs(rigidbody.angularVelocity.y);
		
		float totalSlip = 0f;
		
		for(int i=0; i<wheels.Length; i++) {
			RacingGameKit.RGKCar.RGKCar_Wheel w = wheels[i];
			RacingGameKit.RGKCar.RGKCar_Wheel w2 = wheelsPair[i];
			if(angle * w.steering < 0f){
				
				float slip = Mathf.Abs(w.slipRatio);
				float slip2 = Mathf.Abs(w2.slipVelo);
				
				
				totalSlip += slip + slip2;
				
				// With compensationFactor 0.1, a yaw rate of 4 rad/s gives factor 0.6; at 10 rad/s
				// or more, grip drops to zero.
				float factor = 1.0f - Mathf.Clamp01(compensationFactor * angularVelo);
				
				w.wheelGrip = oldGrip * factor;
				w2.wheelGrip = oldGrip2 * factor;
				
				// Above a slip ratio of 0.13, forward grip is set to 3 and 2 times the baselines,
				// overriding the yaw reduction.
				if(slip > 0.13f){
					// Side grip grows with slip, so slip = 0.2 gives 1.6 times the baseline.
					w.sideGrip = oldSideGrip + slip * oldSideGrip * 3;
					w.wheelGrip = oldGrip * 3;
					w2.wheelGrip = oldGrip2 * 2;
				}else {
					w.sideGrip = oldSideGrip;
				}
				
				// The paired wheel uses slipVelo, with a lower threshold of 0.06.
				if(slip2 > 0.06f){
					w2.sideGrip = oldSideGrip2 + slip2 * oldSideGrip2 * 3;
					w.wheelGrip = oldGrip * 3;
					w2.wheelGrip = oldGrip2 * 2;
				}else {
					w2.sideGrip = oldSideGrip2;
				}
				
			} else {
				w.wheelGrip = oldGrip;
				w2.wheelGrip = oldGrip2;
				w.sideGrip = oldSideGrip;
				w2.sideGrip = oldSideGrip2;
			}
		}
	}
}
