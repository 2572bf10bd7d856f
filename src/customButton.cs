using UnityEngine;

[RequireComponent(typeof(tk2dButton))]
public class customButton : MonoBehaviour {
	public  string ID;

	public System.Action actionPress;
	// Use this for initialization
	void Start () {
	
		
		tk2dButton button = GetComponent<tk2dButton>();
		button.ButtonDownEvent += buttonDownHandler;
		button.ButtonUpEvent += buttonUpHandler;
		button.ButtonPressedEvent += buttonPressHandler;
	}


	private void buttonDownHandler(tk2dButton but)
	{
		Main.instance.registerDown(ID);

	}

	private void buttonUpHandler(tk2dButton but)
	{
		Main.instance.registerUp(ID);
	}

	void buttonPressHandler(tk2dButton but)
	{
		// The optional callback runs before Main handles the ID.
		if(actionPress != null)
		{
			actionPress.Invoke();
		}
		Main.instance.registerPress(ID);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
