/*
 * Holds a text mesh at its colours for life seconds, fades it to transparent white over fade
 * seconds, then destroys it.
 */
using UnityEngine;

public class textFader : MonoBehaviour {
	public float life = 3f;
	public float fade = 1.0f; 
	private float fadeMax;
	private tk2dTextMesh text;
	private Color initColor1;
	private Color initColor2;
	
	private static Color fadeTarget = new Color(1f, 1f, 1f, 0f);
	
	// Use this for initialization
	void Start () {
		// Keeps the starting fade length as the divisor of the fade ratio. A zero fade skips the
		// fade branch, so there is no division by zero.
		fadeMax = fade;
		text = GetComponent<tk2dTextMesh>();
		initColor1 = text.color;
		
		// The second colour is only read, and later faded, when the gradient is on.
		if(text.useGradient){
			initColor2 = text.color2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(life > 0.0f){
			life -= Time.deltaTime;	
		} else if (fade > 0.0f){
			fade -= Time.deltaTime;	
			
			text.color = Color.Lerp(fadeTarget, initColor1, fade / fadeMax);
			if(text.useGradient){
				text.color2 = Color.Lerp(fadeTarget, initColor2, fade / fadeMax);	
			}
		} else {
			GameObject.Destroy(gameObject);
		}
	}
}
