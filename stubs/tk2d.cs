// Stand-in for tk2d, the 2D toolkit, which can't be had here. A renderer, so a plain one: text
// meshes and sprites keep what they are given, and a button raises its events when the host taps
// or holds it.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
	public Color color = Color.white;
	public Color color2 = Color.white;
	public bool useGradient;
}

public class tk2dSprite : MonoBehaviour {
	public int spriteId;
	public Color color = Color.white;
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;

	// Host: a finger goes down on the button and stays.
	public void hold() {
		if(ButtonDownEvent != null)
			ButtonDownEvent(this);
	}

	// Host: the finger lifts over the button, which counts as a press.
	public void release() {
		if(ButtonUpEvent != null)
			ButtonUpEvent(this);
		if(ButtonPressedEvent != null)
			ButtonPressedEvent(this);
	}

	public void tap() {
		hold();
		release();
	}
}
