using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Takes screenshots with chosen objects hidden or shown. capture only sets a flag. LateUpdate
/// works out which objects need flipping, flips them and requests the screenshot. The next Update
/// flips the same list back, so each object returns to its earlier state.
/// </summary>
public class ScreenShooter : MonoBehaviour {

	public bool pauseEditor;
	bool recoverState;
	public GameObject[] notIncluded;
	public GameObject[] forceIncluded;
	bool doCapture;
	/// <summary>
	/// Holds only the objects that were actually flipped, so restoring flips each one back exactly
	/// once.
	/// </summary>
	List<GameObject> toggleList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		tag = "EditorOnly";
	}
	
	public void capture()
	{
		doCapture = true;
	}

	void LateUpdate()
	{
		if(doCapture)
		{
			doCapture = false;
			recoverState = true;
			toggleList.Clear();
			//init start state
			for(int c=0;c<notIncluded.Length;c++)
			{
				if(notIncluded[c].activeSelf == true)
					toggleList.Add(notIncluded[c]);
			}
			
			for(int c=0;c<forceIncluded.Length;c++)
			{
				if(forceIncluded[c].activeSelf == false)
					toggleList.Add(forceIncluded[c]);
			}

			for(int c=0;c<toggleList.Count;c++)
			{
				toggleList[c].SetActive(!toggleList[c].activeSelf);
			}

			// The random suffix keeps successive captures from sharing a file name.
			string fileName = "screen_shoot_" + Random.value + ".jpg";
			Application.CaptureScreenshot(fileName);
			

		}
	}

	void Update () {
		if(recoverState)
		{
			for(int c=0;c<toggleList.Count;c++)
			{
				toggleList[c].SetActive(!toggleList[c].activeSelf);
			}
			recoverState = false;
		}
	}
}
