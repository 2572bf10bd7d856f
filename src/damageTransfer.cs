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
		// Stay also counts, so a lingering contact drains health each physics step until it fails.
		transferTarget.checkImpact(col);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
