/*
 * One level button: it shows a lock, or the level number with zero to three stars taken from
 * Main.instance.levelStates, plus a weather icon. Once unlocked, pressing it writes its level,
 * number and weather into Main.instance. assign must run before updateStar, because levelNum
 * indexes the state array.
 */
using UnityEngine;

public class levelSelectObject : MonoBehaviour {
	
	private int levelID;
	private int levelNum;
	
	private bool isRain;
	
	public customButton triggerButton;
	
	public GameObject lockAsset;
	public tk2dTextMesh numAsset;
	
	public tk2dSprite weather;
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;
	
	private static int NOSTAR = 10;
	private static int STAR = 11;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void assign(int lvl, int displayText, int _levelNum){
		levelID = lvl;
		levelNum = _levelNum;
		updateStar();
	}
	
	public void updateStar(){
		int state = Main.instance.levelStates[levelNum];
		// State 0 means locked: only the lock shows, and no press action is wired here.
		if(state == 0){
			lockAsset.SetActive(true);
			numAsset.gameObject.SetActive(false);
		} else {
			lockAsset.SetActive(false);
			numAsset.gameObject.SetActive(true);
			// The shown number is one-based, so levelNum 0 reads "1".
			numAsset.text = "" + (levelNum + 1);
			
			triggerButton.ID = "start game";
			triggerButton.actionPress = updateLevel;
			
			// States 1 to 4 fill zero to three stars, so state 3 lights star1 and star2. Any other
			// non-zero value leaves the stars as they were.
			switch(state){
				case 1:
				star1.spriteId = NOSTAR;
				
				star2.spriteId = NOSTAR;
				
				star3.spriteId = NOSTAR;
				
				break;
				
				case 2:
				star1.spriteId = STAR;
				
				star2.spriteId = NOSTAR;
				
				star3.spriteId = NOSTAR;
				
				break;
				
				case 3:
				star1.spriteId = STAR;
				
				star2.spriteId = STAR;
				
				star3.spriteId = NOSTAR;
				
				break;
				
				case 4:
				star1.spriteId = STAR;
				
				star2.spriteId = STAR;
				
				star3.spriteId = STAR;
				
				break;
			}
		}
	}
	
	public void setRain(bool rain){
		isRain = rain;
		
		// Picks one of two sprite ids according to the weather.
		if(isRain){
			weather.SetSprite(15);
			
		} else {
			weather.SetSprite(14);
			
		}
	}
	
	public void updateLevel(){
		Main.instance.levelActive = levelID;
		Main.instance.levelNum = levelNum;
		Main.instance.isRain = isRain;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
