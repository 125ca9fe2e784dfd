/*
 * Draws the game's payline total as up to two digit sprites and changes the label to "LINE" when
 * the total is exactly one. After a short wait, SetUp reads the static total and passes it to
 * SetPayLineNumbers, which calls itself once for each digit slot, tens first, then resets its
 * counters.
 */
using UnityEngine;
using System.Collections;
using Slot_Type_SetUp_Control;

public class PayLines_Info : MonoBehaviour {

	[Header("Sprites")]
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

	[Header("Booleans")]
	public bool rightOrLeft;

	SpriteRenderer numImg_0;
	SpriteRenderer numImg_1;
	SpriteRenderer spriteHold;

	/// <summary>
	/// Index 0 holds the tens renderer (Num_1) and index 1 holds the units renderer (Num_0).
	/// </summary>
	SpriteRenderer[] spriteRendArr = new SpriteRenderer[2];
	int paylinesAmm;
	int numSet;
	/// <summary>
	/// Divides the thresholds by 1 on the tens pass and by 10 on the units pass, so 90/minusNum
	/// becomes 9.
	/// </summary>
	int minusNum = 1;

	TextMesh linesTxt;

	void Awake(){
		numImg_0 = transform.Find ("Num_0").GetComponent<SpriteRenderer> ();
		numImg_1 = transform.Find ("Num_1").GetComponent<SpriteRenderer> ();
		spriteRendArr [0] = numImg_1;
		spriteRendArr [1] = numImg_0;

		linesTxt = transform.Find ("Lines_Txt").GetComponent<TextMesh> ();

		StartCoroutine (SetUp ());
	}

	IEnumerator SetUp(){
		yield return new WaitForSeconds (0.1f);

		paylinesAmm = Slot_Type_SetUp.payLinesTot;
		if (paylinesAmm == 1) {
			linesTxt.text = "LINE";
		}
		SetPayLineNumbers (paylinesAmm);
	}

	void SetPayLineNumbers(int paylinesAmmHold){
		// The body runs at most once and picks the renderer for the current pass.
		while (numSet < spriteRendArr.Length) {
			spriteHold = spriteRendArr [numSet];
			break;
		}

		// For 25, the tens pass matches 20, shows 2 and leaves 5, and the units pass then matches
		// 5.
		if (paylinesAmmHold >= 90/minusNum) {
			spriteHold.sprite = num_9;
			paylinesAmmHold -= 90 / minusNum;
		} else if (paylinesAmmHold >= 80/minusNum) {
			spriteHold.sprite = num_8;
			paylinesAmmHold -= 80 / minusNum;
		} else if (paylinesAmmHold >= 70/minusNum) {
			spriteHold.sprite = num_7;
			paylinesAmmHold -= 70 / minusNum;
		} else if (paylinesAmmHold >= 60/minusNum) {
			spriteHold.sprite = num_6;
			paylinesAmmHold -= 60 / minusNum;
		} else if (paylinesAmmHold >= 50/minusNum) {
			spriteHold.sprite = num_5;
			paylinesAmmHold -= 50 / minusNum;
		} else if (paylinesAmmHold >= 40/minusNum) {
			spriteHold.sprite = num_4;
			paylinesAmmHold -= 40 / minusNum;
		} else if (paylinesAmmHold >= 30/minusNum) {
			spriteHold.sprite = num_3;
			paylinesAmmHold -= 30 / minusNum;
		} else if (paylinesAmmHold >= 20/minusNum) {
			spriteHold.sprite = num_2;
			paylinesAmmHold -= 20 / minusNum;
		} else if (paylinesAmmHold >= 10/minusNum) {
			spriteHold.sprite = num_1;
			paylinesAmmHold -= 10 / minusNum;
		} else {
			// Below ten the tens slot is hidden and the units sprite is moved over. For 20, the
			// units pass lands here with 0 left and shows 0.
			if (paylinesAmm < 10) {
				numImg_0.gameObject.transform.localPosition = new Vector3 (0f, 0.164f , -0.05f);
				numImg_1.gameObject.SetActive (false);
			} else {
				spriteHold.sprite = num_0;
			}
		}

		if (numSet < spriteRendArr.Length-1) {
			numSet++;
			minusNum *= 10;
			SetPayLineNumbers (paylinesAmmHold);
		} else {
			ResetVars ();
		}
	}

	void ResetVars(){
		numSet = 0;
		minusNum = 1;
	}
}
