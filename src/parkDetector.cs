using UnityEngine;

public class parkDetector : MonoBehaviour {

	public bool inside;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Only the latest enter or exit counts, so leaving one of two overlapping parking triggers
	/// clears inside.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Parking"){
			inside = true;
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag == "Parking"){
			inside = false;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
