/*
 * Slides a block vertically into place or back out over a short random time, then hands it to
 * physics or hides it. Awake records the resting height and an off-screen height, 60 below or 20
 * above. init freezes physics and hides the block. startDrop moves it to the off-screen height and
 * shows it for entry, and exit starts a move back out. Update lerps from the start height toward
 * the target; when the timer runs out it either wakes the rigid bodies or deactivates the object,
 * then disables itself.
 */
using UnityEngine;

public class GameBlock : MonoBehaviour {

	public Rigidbody[] rigidBodies;
	public bool fromBottom = true;
	/// <summary>
	/// Values above zero replace the random drop duration chosen in init.
	/// </summary>
	public float forceDropTime = -99;
	float dropTargetInit;
	float dropTarget;
	float dropTargetExit;
	float dropTimerMax;
	float dropTimer;
	bool enter = true;
	/// <summary>
	/// Set in init only when the root rigidbody was simulated, so Update turns physics back on only
	/// for a body that had it.
	/// </summary>
	bool reEnableRigidBody = false;

	// Use this for initialization
	void Start () {
		
	}

	void Awake()
	{
		dropTarget = transform.position.y;
		if(fromBottom)
		{
			dropTargetExit = dropTarget - 60;
		}
		else
		{
			dropTargetExit = dropTarget + 20;
		}
	}

	public void startDrop()
	{
		Vector3 initPos = transform.position;
		// Entry always starts from the off-screen height computed in Awake.
		dropTargetInit = dropTargetExit;
		initPos.y = dropTargetInit;
		transform.position = initPos;
		enter = true;
		gameObject.SetActive(true);
	}

	public void init()
	{
		enabled = true;
		enter = false;
		dropTimer = 0;
		Vector3 initPos = transform.position ;
		dropTargetInit = initPos.y;
		if(forceDropTime > 0)
		{
			dropTimerMax = forceDropTime;
		}
		else
		{
			// Random.value is 0 to 1, so the drop lasts between 0.1 and 0.225 seconds.
			dropTimerMax = 0.1f + Random.value / 8;
		}
		gameObject.SetActive(false);
		if(rigidbody != null)
		{
			if(rigidbody.isKinematic == false)
			{
				reEnableRigidBody = !rigidbody.isKinematic;
				rigidbody.isKinematic = true;
			}
		}
		foreach(Rigidbody rig in rigidBodies)
		{
			rig.isKinematic = true;
		}
	}

	public void exit()
	{
		enabled = true;
		dropTimer = 0;
		Vector3 initPos = transform.position;
		dropTargetInit = initPos.y;
		// Exit moves take between 0.3 and 1.3 seconds.
		dropTimerMax = 0.3f + Random.value;
		if(rigidbody != null)
			rigidbody.isKinematic = true;
		foreach(Rigidbody rig in rigidBodies)
		{
			rig.isKinematic = true;
		}
		enter = false;
	}

	// Update is called once per frame
	void Update () {
		if(dropTimer < dropTimerMax)
		{
			dropTimer += Time.deltaTime;
			Vector3 pos = transform.position;
			if(enter)
			{
				pos.y = Mathf.Lerp(dropTargetInit, dropTarget, dropTimer / dropTimerMax);
			}
			else
			{
				pos.y = Mathf.Lerp(dropTargetInit, dropTargetExit, dropTimer / dropTimerMax);
			}
			
			transform.position = pos;
		}
		else
		{
			if(enter == true)
			{

				if(reEnableRigidBody)
				{
					rigidbody.isKinematic = false;
					rigidbody.Sleep();
				}
				foreach(Rigidbody rig in rigidBodies)
				{
					rig.isKinematic = false;
					rig.Sleep();
				}
			}
			else
			{
				gameObject.SetActive(false);
			}
			enabled = false;
		}
	}
}
