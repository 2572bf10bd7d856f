using UnityEngine;

public class visibleDetector : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnTriggerEnter (Collider col){
		// Any collider switches close view with no tag filter, and with overlaps the first exit
		// clears it.
		Main.instance.gameCam.closeView(true);
	}
	
	public void OnTriggerExit (Collider col){
		Main.instance.gameCam.closeView(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
