using UnityEngine;

/// <summary>
/// In-level display: scales the health bar and formats the countdown as three two-digit fields.
/// </summary>
public class gameInterfaces : MonoBehaviour {

	public GameObject healthBar;
	public tk2dTextMesh timeText;
	public GameObject steerButtons;
	// Use this for initialization
	void Start () {
		
		timeText.text = string.Empty;
	}

	public void setHealthBar(float num)
	{
		// Clamped so the bar width stays between empty and full scale.
		num = Mathf.Clamp(num, 0f, 1f);
		healthBar.transform.localScale = new Vector3(num, 1, 1);
	}

	public void setTimerText(float time)
	{
		int minutes = Mathf.FloorToInt(time / 60);
		int seconds = Mathf.FloorToInt(time % 60);
		// The fraction of a second is scaled by 60. For example, 75.5 gives minutes 1, seconds 15
		// and a last field of 30, shown as 01:15:30.
		int milliSeconds = Mathf.FloorToInt((time - (minutes*60) - seconds)*60);
		string result = string.Empty;
		// Each field is padded to two digits.
		if(minutes < 10)
		{
			result = "0" + minutes + ":";
		}
		else
		{
			result = minutes + ":";
		}
		if(seconds < 10)
		{
			result += "0" +  seconds + ":";
		}
		else
		{
			result += seconds + ":";
		}

		if(milliSeconds < 10)
		{
			result += "0" + milliSeconds;
		}
		else
		{
			result += milliSeconds;
		}

		timeText.text = result;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
