/*
 * Switches between menu panels by an id constant and keeps the camera orbiting a point while the
 * menu is active. setupMenu hides every panel, then shows the one for the id. Depending on the
 * case, it also shows the advert panel and sets up the menu background through initBackground.
 */
using UnityEngine;


public class menuInterfaces : MonoBehaviour {
	public const int LEVEL_COMPLETED = 0;
	public const int LEVEL_FAILED = 1;
	public const int LEVEL_SELECT = 2;
	public const int MAIN_MENU = 3;
	public const int CONTROL = 4;
	public const int EXITGAME = 5;
	
	public GameObject levelComplete;
	public GameObject levelFailed;
	public GameObject background;
	public GameObject mainMenu;
	public GameObject controlSelect;
	public GameObject advertsPanel;
	public GameObject exitGame;

	public levelSelectHandler levelSelect;
	public Transform lookAt;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void setupMenu(int id){
		// This check runs before the background is hidden below. The camera jumps to its fixed
		// start only when coming from a screen without the background, so moving between menus
		// keeps the orbit going.
		if(!background.activeSelf){
			Main.instance.gameCam.transform.position = new Vector3(2.5f, 4.7f, -21);
		}
		DynamicAds.refreshAdvert();
		
		gameObject.SetActive(true);
		
		levelComplete.SetActive(false);
		levelFailed.SetActive(false);
		background.SetActive(false);
		levelSelect.gameObject.SetActive(false);	
		mainMenu.SetActive(false);
		controlSelect.SetActive(false);
		advertsPanel.SetActive(false);
		exitGame.SetActive(false);
		
		// Main menu, control, level select and exit set up the background, music and skybox; the
		// completed and failed screens do not. An unknown id leaves every panel hidden while this
		// object stays active.
		switch(id){
			case MAIN_MENU:
			mainMenu.SetActive(true);
			advertsPanel.SetActive(true);

			initBackground();
			
			break;
			
			case CONTROL:
			controlSelect.SetActive(true);
			advertsPanel.SetActive(true);
			
			initBackground();
			
			break;
			
			case LEVEL_COMPLETED:
			levelComplete.SetActive(true);
			advertsPanel.SetActive(true);
			
			break;
			
			case LEVEL_FAILED:
			levelFailed.SetActive(true);
			advertsPanel.SetActive(true);
			
			break;
			
			case LEVEL_SELECT:
			levelSelect.gameObject.SetActive(true);
			
			initBackground();
			
			break;

			case EXITGAME:
				Main.instance.showAdvertNow = true;
				exitGame.SetActive(true);
				initBackground();
			break;
		}
	}
		
	void initBackground(){
		Main.instance.swapMusic(Main.instance.menuTune);
		background.SetActive(true);
		RenderSettings.skybox = Main.instance.defaultSkyBox;
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 0.5 degrees each frame around the world up axis through lookAt, so orbit speed
		// follows the frame rate; the camera then faces lookAt again.
		Main.instance.gameCam.transform.RotateAround(lookAt.position, Vector3.up, 0.5f);
		Main.instance.gameCam.transform.LookAt(lookAt.position);
	}
}
