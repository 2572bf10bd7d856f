using UnityEngine;

/// <summary>
/// Sends hits on this part to the car, so contacts on attached colliders also cost health.
/// </summary>
public class damageTransfer : MonoBehaviour {
	public carController transferTarget;

	// Use this for initialization
	void Start () {
	}

	public void OnCollisionEnter(Collision col)
	{
		transferTarget.checkImpact(col);
	}
	
	public void OnCollisionStay(Collision col)
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
