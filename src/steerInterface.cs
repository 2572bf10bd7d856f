/*
 * Drives an on-screen steering control. updateTouch turns a touch's horizontal offset into
 * AdvanceCarController steer input and rotates the wheel graphics to match, and init syncs those
 * graphics to the current steer when the control is shown.
 */
using UnityEngine;

public class steerInterface : MonoBehaviour {
	public GameObject pointer;
	public GameObject wheelLeft;
	public GameObject wheelRight;
	public GameObject steeringWheel;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void init(){
		gameObject.SetActive(true);
		float steer = AdvanceCarController.instance.steer;
		
		// The wheels turn by maxSteerAngle times the steer value, and the steering wheel turns
		// twelve times that.
		Quaternion q = Quaternion.Euler(new Vector3(0, 0, AdvanceCarController.maxSteerAngle * -steer));
		
		wheelLeft.transform.rotation = q;
		wheelRight.transform.rotation = q;
		steeringWheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, AdvanceCarController.maxSteerAngle * -steer * 12));
	}
	
	public void updateTouch (Vector3 pos) {
		
		// The offset from this object's x is clamped to -1..1 world units. A touch 0.5 to the
		// right gives input 0.5, pointer x 0.75, wheels at -0.5 × maxSteerAngle and the steering
		// wheel at -6 × maxSteerAngle degrees.
		float touchPercentage = Mathf.Clamp(pos.x - transform.position.x, -1, 1);
		
		pointer.transform.localPosition = new Vector3(touchPercentage * 1.5f, 0, -2);
		
		AdvanceCarController.instance.steerInput = touchPercentage;
		
		
		Quaternion q = Quaternion.Euler(new Vector3(0, 0, AdvanceCarController.maxSteerAngle * -touchPercentage));
		
		wheelLeft.transform.rotation = q;
		wheelRight.transform.rotation = q;
		steeringWheel.transform.rotation = Quaternion.Euler(new Vector3(0, 0, AdvanceCarController.maxSteerAngle * -touchPercentage * 12));
	}
	
	void Update () {

	}
}
