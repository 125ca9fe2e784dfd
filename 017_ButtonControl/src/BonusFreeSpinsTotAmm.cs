/*
 * Shows a localized title and continue-button label and renders an amount as sprite digits.
 * ShowAmm looks up the digit objects, resets them to a single 0, then calls SetVars. SetVars hides
 * and positions the digits for the number's size and hands off to the recursive
 * CalcDisplayNumbers. numSet and minusNum carry the current place between the recursive calls.
 */
using UnityEngine;

public class BonusFreeSpinsTotAmm : MonoBehaviour {

	TextFile textFile;
	TextMesh title;
	TextMesh continueBtnTxt;

	/// <summary>
	/// Digit sprites by value, assigned per place by CalcDisplayNumbers.
	/// </summary>
	public Sprite num_0;
	public Sprite num_1;
	public Sprite num_2;
	public Sprite num_3;
	public Sprite num_4;
	public Sprite num_5;
	public Sprite num_6;
	public Sprite num_7;
	public Sprite num_8;
	public Sprite num_9;

	/// <summary>
	/// Renderers ordered from most to least significant: index 0 is Num_4 (ten-thousands), index 4
	/// is Num_0 (units).
	/// </summary>
	SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];

	GameObject numImg_0;
	GameObject numImg_1;
	GameObject numImg_2;
	GameObject numImg_3;
	GameObject numImg_4;
	GameObject comma;
	GameObject winImg_Nums;
	/// <summary>
	/// Recursion state: minusNum divides 10000 to give the current place weight, and numSet indexes
	/// spriteRendArr. ShowAmm sets them to 1 and 0 before each render.
	/// </summary>
	int minusNum;
	int numSet;

	// Use this for initialization
	void Start () {
		// Fills both labels with text fetched by key from TextFile.
		textFile = GameObject.Find ("Text").GetComponent<TextFile> ();
		title = transform.Find ("FreeSpinsTitle").GetComponent<TextMesh> ();
		continueBtnTxt = transform.Find ("ContinueFreeSpins_Btn").transform.Find ("Btn_Txt").GetComponent<TextMesh> ();
		title.text = textFile.GetText ("FreeSpinAmmTitle");
		continueBtnTxt.text = textFile.GetText ("Continue");
	}

	/// <summary>
	/// Looks up the children on every call and reads nothing set in Start, so it does not depend on
	/// Start having run.
	/// </summary>
	public void ShowAmm(int amm){
		winImg_Nums = transform.Find ("Win_Num_Imgs").gameObject;
		spriteRendArr [0] = winImg_Nums.transform.Find ("Num_4").GetComponent<SpriteRenderer> ();
		spriteRendArr [1] = winImg_Nums.transform.Find ("Num_3").GetComponent<SpriteRenderer> ();
		spriteRendArr [2] = winImg_Nums.transform.Find ("Num_2").GetComponent<SpriteRenderer> ();
		spriteRendArr [3] = winImg_Nums.transform.Find ("Num_1").GetComponent<SpriteRenderer> ();
		spriteRendArr [4] = winImg_Nums.transform.Find ("Num_0").GetComponent<SpriteRenderer> ();

		numImg_0 = winImg_Nums.transform.Find ("Num_0").gameObject;
		numImg_1 = winImg_Nums.transform.Find ("Num_1").gameObject;
		numImg_2 = winImg_Nums.transform.Find ("Num_2").gameObject;
		numImg_3 = winImg_Nums.transform.Find ("Num_3").gameObject;
		numImg_4 = winImg_Nums.transform.Find ("Num_4").gameObject;
		comma = winImg_Nums.transform.Find ("Comma").gameObject;

		// Clears the readout to a single 0; SetVars immediately lays it out again for amm.
		numImg_0.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_1.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_2.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_3.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_4.GetComponent<SpriteRenderer> ().sprite = num_0;

		numImg_0.gameObject.transform.localPosition = new Vector3 (0, 0, 0);
		numImg_1.SetActive (false);
		numImg_2.SetActive (false);
		numImg_3.SetActive (false);
		numImg_4.SetActive (false);
		comma.gameObject.SetActive (false);

		numSet = 0;
		minusNum = 1;
		SetVars (amm);
	}

	/// <summary>
	/// Hides unused digits and places the rest by magnitude; a single digit sits at -0.089. For
	/// 350, the comma, Num_4 and Num_3 are hidden, and Num_2, Num_1 and Num_0 go to -0.669, -0.068
	/// and 0.527.
	/// </summary>
	void SetVars(int amm){

		// Resets every digit to 0 because the recursion stops at a zero remainder, so trailing
		// places keep this value.
		numImg_0.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_1.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_2.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_3.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_4.GetComponent<SpriteRenderer> ().sprite = num_0;

		numImg_0.SetActive (true);
		numImg_1.SetActive (true);
		numImg_2.SetActive (true);
		numImg_3.SetActive (true);
		numImg_4.SetActive (true);
		comma.SetActive (true);

		if (amm  < 10) {
			numImg_0.transform.localPosition = new Vector3 (-0.089f, 0, 0);
			numImg_1.SetActive (false);
			numImg_2.SetActive (false);
			numImg_3.SetActive (false);
			numImg_4.SetActive (false);
			comma.SetActive (false);
		} else if (amm < 100) {
			comma.SetActive (false);
			numImg_4.SetActive (false);
			numImg_3.SetActive (false);
			numImg_2.SetActive (false);

			numImg_1.transform.localPosition = new Vector3 (-0.352f, 0, 0);
			numImg_0.transform.localPosition = new Vector3 (0.218f, 0, 0);

		} else if (amm < 1000) {
			comma.SetActive (false);
			numImg_4.SetActive (false);
			numImg_3.SetActive (false);

			numImg_2.transform.localPosition = new Vector3 (-0.669f, 0, 0);
			numImg_1.transform.localPosition = new Vector3 (-0.068f, 0, 0);
			numImg_0.transform.localPosition = new Vector3 (0.527f, 0, 0);

		} else if (amm < 10000) {
			numImg_4.SetActive (false);

			numImg_0.transform.localPosition = new Vector3 (0.868f, 0, 0);
			numImg_1.transform.localPosition = new Vector3 (0.273f, 0, 0);
			numImg_2.transform.localPosition = new Vector3 (-0.328f, 0, 0);
			numImg_3.transform.localPosition = new Vector3 (-1.086f, 0, 0);
			comma.transform.localPosition = new Vector3 (-0.708f, -0.307f, 0);

		} else if (amm < 100000) {
			numImg_0.transform.localPosition = new Vector3 (1.183f, 0, 0);
			numImg_1.transform.localPosition = new Vector3 (0.588f, 0, 0);
			numImg_2.transform.localPosition = new Vector3 (-0.013f, 0, 0);
			numImg_3.transform.localPosition = new Vector3 (-0.771f, 0, 0);
			numImg_4.transform.localPosition = new Vector3 (-1.371f, 0, 0);
			comma.transform.localPosition = new Vector3 (-0.421f, -0.307f, 0);
		}

		CalcDisplayNumbers (amm);
	}

	/// <summary>
	/// Sets the digit at numSet by testing amm against 9 down to 1 times the place weight
	/// 10000/minusNum, subtracts the match and recurses. For 57: the places 10000, 1000 and 100 get
	/// 0, place 10 gets 5 leaving 7, and the units get 7.
	/// </summary>
	void CalcDisplayNumbers(int amm){

		SpriteRenderer currSpriteRenderer = null;

		// Works as a bounds-checked lookup of the renderer at numSet.
		while (numSet < spriteRendArr.Length) {
			currSpriteRenderer = spriteRendArr [numSet];
			break;
		}

		if (amm >= 90000 / minusNum) {
			currSpriteRenderer.sprite = num_9;
			amm -= 90000 / minusNum;
		} else if(amm >= 80000 / minusNum) {
			currSpriteRenderer.sprite = num_8;
			amm -= 80000 / minusNum;
		} else if(amm >= 70000 / minusNum) {
			currSpriteRenderer.sprite = num_7;
			amm -= 70000 / minusNum;
		} else if(amm >= 60000 / minusNum) {
			currSpriteRenderer.sprite = num_6;
			amm -= 60000 / minusNum;
		} else if(amm >= 50000 / minusNum) {
			currSpriteRenderer.sprite = num_5;
			amm -= 50000 / minusNum;
		} else if(amm >= 40000 / minusNum) {
			currSpriteRenderer.sprite = num_4;
			amm -= 40000 / minusNum;
		} else if(amm >= 30000 / minusNum) {
			currSpriteRenderer.sprite = num_3;
			amm -= 30000 / minusNum;
		} else if(amm >= 20000 / minusNum) {
			currSpriteRenderer.sprite = num_2;
			amm -= 20000 / minusNum;
		} else if(amm >= 10000 / minusNum) {
			currSpriteRenderer.sprite = num_1;
			amm -= 10000 / minusNum;

		} else if (amm <= 10000 / minusNum) {
			currSpriteRenderer.sprite = num_0;
		}

		// Recurses only while a remainder exists and a lower place is left, keeping numSet within
		// the array.
		if(amm > 0 && numSet < spriteRendArr.Length - 1){
			numSet += 1;
			minusNum *= 10;
			CalcDisplayNumbers (amm);
		}
	}
}
