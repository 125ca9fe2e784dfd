/*
 * Turns a horizontal drag across this object's collider into one paytable page change. OnMouseDown
 * records the start point and OnMouseDrag compares each new point against it. SwipeFunction then
 * moves gameEngine.scrollInt within 1 to 4, updates the matching scroll button and asks the
 * paytable to redraw.
 */
using UnityEngine;

public class SwipeInput : MonoBehaviour {

	public GameEngine gameEngine;
	public StartUp startUp;
	public Paytable payTable;
	public Buttons menuScrollR;
	public Buttons menuScrollL;

	/// <summary>
	/// Read once at field initialization; only Android touches and the Windows editor's mouse are
	/// read below, so on other platforms both positions keep their zero default.
	/// </summary>
	RuntimePlatform platform = Application.platform;

	bool isDragged = false;
	Vector3 mouseDragPos_1;
	Vector3 mouseDragPos_2;

	// Use this for initialization
	void Start () {
		

	}

	void OnMouseDown(){
		// Re-arms the swipe so each press can trigger at most one page change.
		isDragged = false;

		if(platform == RuntimePlatform.Android){
			mouseDragPos_1 = Input.GetTouch (0).position;
		}else if(platform == RuntimePlatform.WindowsEditor){
			mouseDragPos_1 = Input.mousePosition;
		}
	
	}

	void OnMouseDrag(){
		if(isDragged == false){
			
			if(platform == RuntimePlatform.Android){
				mouseDragPos_2 = Input.GetTouch (0).position;
			}else if(platform == RuntimePlatform.WindowsEditor){
				mouseDragPos_2 = Input.mousePosition;
			}

			// A move of more than 50 pixels either way counts: with a start x of 100, a current x
			// of 151 swipes right, while 149 to 51 does nothing.
			if(mouseDragPos_2.x > mouseDragPos_1.x + 50){
				SwipeFunction(true);
				isDragged = true;
			}else if(mouseDragPos_2.x < mouseDragPos_1.x - 50){
				SwipeFunction(false);
				isDragged = true;
			}
		}
	}

	void SwipeFunction(bool swipeDir){
		// A left swipe advances the page and a right swipe goes back; reaching 4 or 1 greys the
		// button on that side and the label shows e.g. "3/4".
		if(swipeDir == false){
			
			menuScrollR.SetOtherBtnReset ();

			if (gameEngine.scrollInt < 4) {
				gameEngine.scrollInt += 1;
				startUp.PlaySound (1, "SmallBtnHit", 1);

			}
				
			if(gameEngine.scrollInt == 4){
				menuScrollR.isAtMax = true;
				menuScrollR.btnHit.sprite = menuScrollR.btnGreySprite;
				menuScrollR.btnHit.color = new Color (1, 1, 1, 1f);
			}

			menuScrollR.textEle.text = gameEngine.scrollInt+"/4";
			payTable.ChangePayTable ();
		}else if(swipeDir == true){
			
			menuScrollL.SetOtherBtnReset ();

			if(gameEngine.scrollInt > 1){
				gameEngine.scrollInt -= 1;
				startUp.PlaySound (1, "SmallBtnHit", 1);
			}

			if(gameEngine.scrollInt == 1){
				menuScrollL.isAtMax = true;
				menuScrollL.btnHit.sprite = menuScrollL.btnGreySprite;
				menuScrollL.btnHit.color = new Color (1, 1, 1, 1f);
			}

			menuScrollL.textEle.text = gameEngine.scrollInt+"/4";
			payTable.ChangePayTable ();
		}

	}
}
