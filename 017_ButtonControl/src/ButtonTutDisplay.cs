/*
 * Runs a one-time, step-by-step tutorial over the slot screen: a dimmed cover, a pointing hand and
 * a speech bubble move across the UI while each highlighted object is pulled in front of the
 * cover. Start records every highlighted object's position and, unless the PlayerPrefs flag for
 * this slot's statsID is set, begins at step 0. Each tap then calls ShowTut for the next step
 * until totalSteps is reached, when EndTut restores the last object, saves the flag and fades the
 * cover out. slotEngine.isInTut stays true for the whole run.
 */
using UnityEngine;
using System.Collections;

public class ButtonTutDisplay : MonoBehaviour {

	[Header("TUT Variables")]
	//General Tut Variables
	public GameObject tutCover;
	public GameObject handObject;
	public GameObject speechBubble;
	public TextMesh tut_Txt;
	public TextMesh tapContinue_Txt;
	public int totalSteps;

	//Outside Variables
	SlotEngineControl.SlotGameEngine slotEngine;
	Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;

	[Header("Point to Object Positions")]
	public GameObject[] objectPositions;

	[Header("Objects to be Pushed Forward")]
	public Transform[] highlightedObjects;
	/// <summary>
	/// Holds eight positions, so more than eight highlightedObjects make Start throw.
	/// </summary>
	Vector3[] highlightedObjPrevPos = new Vector3[8];

	bool complete;
	int steps;
	string language;

	void Start () {

		//Get main variables
		slotEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine>();
		slotSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();
		language = Application.systemLanguage.ToString();

		//Set Text
		tapContinue_Txt.text = SetTapText();

		//Log original Pos
		for (int i = 0; i < highlightedObjects.Length; i++) {
			highlightedObjPrevPos[i] = highlightedObjects[i].transform.position;
		}

		//Check if it is Appropriate to play the Tutorial.
		if (PlayerPrefs.GetInt("VisualTutFirstTime_" + slotSetUp.statsID) == 0) {
			SetUpAndStart();
		} else {
			this.gameObject.SetActive(false); //Already seen the TUT, so no need
		}
	}

	/// <summary>
	/// Resets progress and draws step 0; calling it again restarts the tutorial from the beginning.
	/// </summary>
	public void SetUpAndStart() {

		slotEngine.isInTut = true;
		complete = false;
		steps = 0;

		//Tur on variables
		tutCover.SetActive(true);
		tutCover.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.6f);
		handObject.SetActive(true);
		speechBubble.SetActive(true);

		//Show first piece of TUT
		ShowTut();
	}

	//Shows the current Tut
	void ShowTut() {

		//Animate Speech Bubble
		speechBubble.GetComponent<Animation>().Play("SpeechBubbleBounce");

		//Hide Indicator
		handObject.transform.Find("Hand").transform.Find("TouchIndi").transform.localScale = new Vector3(0, 0, 0);

		//Push Back last Object
		if (steps != 0 && steps != 8) {
			highlightedObjects[steps - 1].transform.position = highlightedObjPrevPos[steps - 1];
		}

		//Push Fore Object
		if (steps != 8) {
			// Moves the object to z = -10, its forward position while highlighted, and keeps its x
			// and y.
			handObject.transform.position = objectPositions[steps].transform.position;
			highlightedObjects[steps].transform.position = new Vector3(highlightedObjects[steps].transform.position.x,
				highlightedObjects[steps].transform.position.y, -10);
		}

		//Hand has no angle to start with.
		handObject.transform.eulerAngles = new Vector3(0, 0, 0);

		//Set text and hand anim to current step
		switch (steps) {

		case 0:
			tut_Txt.text = SetTutText("Credits");
			handObject.transform.eulerAngles = new Vector3 (0, 0, -120);
			handObject.GetComponent<Animation>().Play("HandAnimIndi");
			break;
		case 1:
			tut_Txt.text = SetTutText("Payouts");
			handObject.GetComponent<Animation>().Play("HandAnimTap");
			break;
		case 2:
			tut_Txt.text = SetTutText("Settings");
			handObject.GetComponent<Animation>().Play("HandAnimTap");
			break;
		case 3:
			tut_Txt.text = SetTutText("Speed");
			handObject.transform.eulerAngles = new Vector3 (0, 0, -120);
			handObject.GetComponent<Animation>().Play("HandAnimTap");
			break;
		case 4:
			tut_Txt.text = SetTutText("Win");
			handObject.GetComponent<Animation>().Play("HandAnimIndi");
			break;
		case 5:
			tut_Txt.text = SetTutText("Payline");
			handObject.GetComponent<Animation>().Play("HandAnimTap");
			break;
		case 6:
			tut_Txt.text = SetTutText("Bet");
			handObject.GetComponent<Animation>().Play("HandAnimTap");
			break;
		case 7:
			tut_Txt.text = SetTutText("Spin_1");
			handObject.GetComponent<Animation>().Play("HandAnimTap");
			break;
		case 8:
			tut_Txt.text = SetTutText("Spin_2");
			handObject.GetComponent<Animation>().Play("HandAnimTapHold");
			break;
		}

		//Next Step
		steps++;
	}

	public IEnumerator EndTut() {

		//Fade Cover Out and disable everything after.
		float alpha = 0.6f;
		// The last highlighted object is the one still pushed forward after the final step.
		highlightedObjects[highlightedObjects.Length - 1].transform.position = highlightedObjPrevPos[highlightedObjects.Length - 1];
		handObject.SetActive(false);
		speechBubble.SetActive(false);

		// Saved before the fade, so the tutorial counts as seen even if the fade is interrupted.
		PlayerPrefs.SetInt("VisualTutFirstTime_" + slotSetUp.statsID, 1);

		// Alpha drops from 0.6 by 0.05 per pass, which takes about twelve passes of at least 0.01
		// s each.
		while (alpha > 0) {
			alpha -= 0.05f;
			tutCover.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, alpha);
			yield return new WaitForSeconds(0.01f);
		}

		slotEngine.isInTut = false;
		this.gameObject.SetActive(false);
	}

	//User Clicked
	void OnMouseDown() {
        // Taps are ignored while an advert covers the screen.
        if (!AdController.Showing)
        {
            OnTapDown();
        }
    }

	/// <summary>
	/// With totalSteps 9, Start draws step 0 and eight taps draw steps 1 to 8; the ninth tap ends
	/// the tutorial. complete keeps later taps from starting EndTut a second time.
	/// </summary>
	public void OnTapDown() {
		
		if (!complete) {
			if (steps < totalSteps) {
				ShowTut();
			} else {
				complete = true;
				StartCoroutine(EndTut());
				Debug.Log("End");
			}
		}
	}


	//Helper Functions
	string SetTutText(string str) {

		switch (str)
		{
		case "Credits":
			str = "Here are your\ntotal credits.";
			break;
		case "Payouts":
			str = "Tap here to see the\npay-out of this slot game.";
			break;
		case "Settings":
			str = "Tap here to change\nthe games settings.";
			break;
		case "Win":
			str = ("This will show your\nwinnings.");
			break;
		case "Payline":
			str = ("Tap here to change the\namount of paylines.");
			break;
		case "Bet":
			str = ("Tap here to change\nthe bet amount.");
			break;
		case "Spin_1":
			str = ("Tap and release\nto spin.");
			break;
		case "Spin_2":
			str = ("Tap and hold...\nto auto-spin.");
			break;
		case "Speed":
			str = ("Tap to change the\nspeed of gameplay.");
			break;
		}
		return str;
    }

	string SetTapText() {
		
		string str = "";
		str = "(Tap to Continue)";
		return str;
	}
}
