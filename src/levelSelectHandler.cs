/*
 * Builds a paged grid of level buttons, one dry and one rain button for each entry in
 * Main.instance.levels, and slides the button holder between pages. Start lays the buttons out
 * through addLevelButton, which shares the running buttonCount, page and levelNum counters.
 * prevPage and nextPage pick a page, moveToPage sets up the slide, and Update plays it.
 */
using UnityEngine;
using System.Collections.Generic;

public class levelSelectHandler : MonoBehaviour {
	
	public levelSelectObject selectLevel;
	public List<levelSelectObject> levelButtons;
	public Transform anchorRight;
	public Transform levelButtonHolder;
	public GameObject moreGames;
	
	/// <summary>
	/// While buttons are laid out, this is the page being filled; afterwards it is the highest page
	/// that navigation wraps to.
	/// </summary>
	private int page;
	private int buttonCount;
	private int rowMax;
	private float initPos;
	private float screenWidth;
	private float moveTimer;
	private float timer;
	private int currentPage;
	private int levelNum;
	
	private Vector3 targetPos;
	private Vector3 originPos;
	
	private float startY = 0.6f;
	
	private float distanceX = 1.3f;
	private float distanceY = 1.1f;
	
	
	// Use this for initialization
	void Start () {
        screenWidth = anchorRight.position.x * 2;
		rowMax = 4;
		
		buttonCount = 0;
		startY = 0.6f;
		
		rowMax = Mathf.Min(5, Main.instance.levels.Length);
		// Integer halving centres a row on x = 0. With rowMax 5, initPos is -2.6 and the columns
		// run -2.6 to 2.6. With rowMax 4, it is -2.6 + 0.65 = -1.95, so the columns sit at ±0.65
		// and ±1.95.
		initPos = rowMax / 2 * -distanceX;
		
		if(rowMax % 2 == 0){
			initPos += distanceX / 2;	
		}
		
		if(Main.instance.levels.Length > 0){
			for (int i = 0; i  < Main.instance.levels.Length; i++) {
				addLevelButton(i, false);
			}
			
			// Rain buttons follow all the dry ones, so levelNum runs 0..N-1 for the dry buttons
			// and N..2N-1 for the rain versions of the same levels.
			for (int i = 0; i  < Main.instance.levels.Length; i++) {
				addLevelButton(i, true);
			}
		}
		
		moreGames.transform.localPosition = new Vector3(page * screenWidth, -1.3f, 0);
		
		// If the last page came out exactly full, or no buttons were made, page is stepped back by
		// one after moreGames has been placed.
		if(buttonCount % 15 == 0){
			page--;	
		}
	}
	
	void addLevelButton(int lvl, bool isRain){
		// With rowMax 5, buttonCount 7 sits in column 2, row 1, so px = initPos + 2.6 + page *
		// screenWidth and py = 0.6 - 1.1 = -0.5.
		float px = initPos + buttonCount % rowMax * distanceX + page * screenWidth;
		float py = startY - distanceY * Mathf.FloorToInt(buttonCount / rowMax);
		
		levelSelectObject button = Instantiate(selectLevel, new Vector3(px, py, 0f), Quaternion.identity) as levelSelectObject;
		// lvl indexes Main.instance.levels, while levelNum is the running button index used to
		// look up level states.
		button.assign(lvl, levelNum, levelNum);
		button.setRain(isRain);
		button.transform.parent = levelButtonHolder;
		levelButtons.Add(button);
		
		buttonCount++;
		levelNum++;
		
		// Fifteen buttons fill a page, and the count restarts so the next button begins a new page
		// one screenWidth to the right.
		if(buttonCount == 15){
			page++;
			buttonCount = 0;
		}
	}
	
	public void updateStar(int num){
		if(levelButtons.Count > num){
			levelButtons[num].updateStar();
		}
	}
	
	
	public void prevPage(){
		currentPage--;
		
		if(currentPage < 0){
			currentPage = page;
		}
		
		this.moveToPage(currentPage);	
	}
	
	public void nextPage(){
		currentPage++;
		
		if(currentPage > page){
			currentPage = 0;	
		}
		
		this.moveToPage(currentPage);	
	}
	
	void moveToPage(int targetPage){
		targetPos = new Vector3(-targetPage * screenWidth, 0, 0);
		originPos = levelButtonHolder.position;
		
		// The duration is distance divided by 25, so the holder moves at 25 units per second; with
		// screenWidth 10, going from page 0 to page 1 takes 0.4 s.
		moveTimer = Mathf.Abs(targetPos.x - originPos.x) / 25f;
		
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(moveTimer > timer){
			timer += Time.deltaTime;
			// Vector3.Lerp clamps t to 1, so the last frame lands on targetPos even if timer
			// overshoots.
			levelButtonHolder.position = Vector3.Lerp(originPos, targetPos, timer / moveTimer);
		}
	}
}
