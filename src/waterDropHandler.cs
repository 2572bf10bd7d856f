/*
 * Places a sprite at a random position spread over the screen, keeps it for 13 to 16 s, fades it
 * from white to transparent over 1 to 3 s, then destroys it.
 */
using UnityEngine;

public class waterDropHandler : MonoBehaviour {
	private static Color endColor = new Color(1, 1, 1, 0);
	
	private float life;
	private float fadeTimer;
	private float fadeTimerMax;
	
	tk2dSprite sprite;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<tk2dSprite>();


		// Integer division happens before the conversion to float. A width of 1280 gives 12, so x
		// falls between -6 and 6; a width of 1279 also gives 12.
		float spreadX = Screen.width / 100;
		float spreadY = Screen.height / 100;
		
		transform.position = new Vector3((Random.value - 0.5f) * spreadX, (Random.value - 0.5f) * spreadY, 0);
		
		life = 13f + Random.value * 3f;
		// Both timers start equal, so the fade ratio begins at 1.
		fadeTimerMax = fadeTimer = Random.value * 2 + 1;
	}
	
	// Update is called once per frame
	void Update () {
		if(life > 0){
			life -= Time.deltaTime;
		} else if (fadeTimer > 0){
			fadeTimer -= Time.deltaTime;
			
			sprite.color = Color.Lerp(endColor, Color.white, fadeTimer / fadeTimerMax);
		} else {
			Destroy(gameObject);
		}
	}
}
