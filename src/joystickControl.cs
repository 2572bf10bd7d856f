using UnityEngine;

public class joystickControl : MonoBehaviour {
	float prevX;
	float prevY;
	bool ButtonSquare;
	bool ButtonTriangle;
	bool ButtonCircle;
	bool ButtonX;
	string joystickName;
	bool haveJoystick;

	// Use this for initialization
	void Start () {
		// Disabled at start, so Update never runs unless enabled elsewhere.
		enabled = false;
	}

	// Update is called once per frame
	void Update () {
	}
}
