/*
 * Waits until two snap points meet, then joins this body to bodyOther with a CharacterJoint and
 * switches the attached setup on. Start puts everything into the unjoined state, and Update checks
 * the distance each frame. doJoint runs only once, because it disables this component.
 */
using UnityEngine;

public class snapHandler : MonoBehaviour {
	public damageTransfer damage;
	public carParkDetector parkArea;
	public Transform cameraAnchor;
	public Transform snapA;
	public Transform snapB;
	public Rigidbody bodyOther;
	public GameObject connectInitInterface;
	public GameObject connectInterface;
	public Light[] addedLight;
	
	private Vector3 defaultPos;
	// Use this for initialization
	void Start () {
		parkArea.renderer.enabled = false;
		// Saved so that doJoint can restore the camera anchor after the raised unjoined view.
		defaultPos = cameraAnchor.localPosition;
		
		Vector3 pos = cameraAnchor.localPosition;
		pos.y = 2;
		pos.z = 0;
		
		cameraAnchor.localPosition = pos;
		
		damage.enabled = false;
		
		// bodyOther stays kinematic until the join, so it holds still during the approach.
		bodyOther.isKinematic = true;
		
		GameObject connectInitObject = (GameObject) Instantiate(connectInitInterface);
		connectInitObject.transform.parent = Main.instance.currentLevel.transform;
	}
	
	void doJoint(){
		parkArea.renderer.enabled = true;
		cameraAnchor.localPosition = defaultPos;
		
		Main.instance.currentLevel.carControl.addLights(addedLight);
		
		GameObject connectObject = (GameObject) Instantiate(connectInterface);
		connectObject.transform.parent = Main.instance.currentLevel.transform;
		
		CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
		
		joint.connectedBody = bodyOther;
		// With auto-configuration off, connectedAnchor is used as given in bodyOther's local space
		// instead of being derived from anchor.
		joint.autoConfigureConnectedAnchor = false;
		
		joint.anchor = snapA.localPosition;
		
		joint.connectedAnchor = snapB.localPosition;
		

		bodyOther.isKinematic = false;
		
		damage.enabled = true;
		
		// Stops Update, so no second joint is added.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Joins once the two points are within 0.4 units of each other.
		if((snapA.position - snapB.position).magnitude <= 0.4f){
			doJoint();
		}
	}
}
