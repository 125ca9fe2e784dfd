/*
 * Shows the payline total as two digit sprites, tens on Num_1 and units on Num_0. Awake builds the
 * renderer order and starts SetUp. SetUp reads the total 0.1 s later and calls SetPayLineNumbers,
 * which handles one digit per recursive pass and then resets its counters.
 */
using UnityEngine;
using System.Collections;

public class PayLines_Info : MonoBehaviour
{
	[Header ("Sprites")] 
	public Sprite num_0;
	public Sprite num_1;
	public Sprite num_2, num_3, num_4, num_5, num_6, num_7, num_8, num_9;
	/// <summary>
	/// Filled in Awake with the tens renderer first and the units renderer second, matching the
	/// order of the passes.
	/// </summary>
	SpriteRenderer[] spriteRendArr = new SpriteRenderer[2];
	SpriteRenderer numImg_0, numImg_1;
	SpriteRenderer spriteHold;
	[Header ("Booleans")] 
	public bool rightOrLeft;
	Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetUp;
	/// <summary>
	/// numSet is the current pass (0 for tens, 1 for units). minusNum divides the thresholds (1,
	/// then 10), so the same chain of 90…10 checks finds a tens digit first and a units digit next.
	/// </summary>
	int paylinesAmm, numSet, minusNum = 1;
	TextMesh linesTxt;


	void Awake ()
	{
		slotTypeSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp> ();
		numImg_0 = transform.Find ("Num_0").GetComponent<SpriteRenderer> ();
		numImg_1 = transform.Find ("Num_1").GetComponent<SpriteRenderer> ();
		spriteRendArr [0] = numImg_1;
		spriteRendArr [1] = numImg_0;
		linesTxt = transform.Find ("Lines_Txt").GetComponent<TextMesh> ();
		StartCoroutine (SetUp ());
	}

	IEnumerator SetUp ()
	{
		yield return new WaitForSeconds (0.1f);
		paylinesAmm = slotTypeSetUp.payLinesTot;
		if (paylinesAmm == 1)
			linesTxt.text = "LINE";
		SetPayLineNumbers (paylinesAmm);
	}

	void SetPayLineNumbers (int paylinesAmmHold)
	{
		// Runs at most once; it just picks the renderer for the current pass.
		while (numSet < spriteRendArr.Length) {
			spriteHold = spriteRendArr [numSet];
			break;
		}

		// Example for 25: pass 0 picks num_2 (25 ≥ 20) and leaves 5; pass 1 checks against 9…1 and
		// picks num_5. For 20, pass 1 has 0 left, so it reaches the else branch and shows num_0.
		if (!(paylinesAmmHold < 90 / minusNum)) {
			spriteHold.sprite = num_9;
			paylinesAmmHold -= (90 / minusNum);
		} else if (!(paylinesAmmHold < 80 / minusNum)) {
			spriteHold.sprite = num_8;
			paylinesAmmHold -= (80 / minusNum);
		} else if (!(paylinesAmmHold < 70 / minusNum)) {
			spriteHold.sprite = num_7;
			paylinesAmmHold -= (70 / minusNum);
		} else if (!(paylinesAmmHold < 60 / minusNum)) {
			spriteHold.sprite = num_6;
			paylinesAmmHold -= (60 / minusNum);
		} else if (!(paylinesAmmHold < 50 / minusNum)) {
			spriteHold.sprite = num_5;
			paylinesAmmHold -= (50 / minusNum);
		} else if (!(paylinesAmmHold < 40 / minusNum)) {
			spriteHold.sprite = num_4;
			paylinesAmmHold -= (40 / minusNum);
		} else if (!(paylinesAmmHold < 30 / minusNum)) {
			spriteHold.sprite = num_3;
			paylinesAmmHold -= (30 / minusNum);
		} else if (!(paylinesAmmHold < 20 / minusNum)) {
			spriteHold.sprite = num_2;
			paylinesAmmHold -= (20 / minusNum);
		} else if (!(paylinesAmmHold < 10 / minusNum)) {
			spriteHold.sprite = num_1;
			paylinesAmmHold -= (10 / minusNum);
		} else {
			// This tests the full total, not the remainder. With a total below 10, the units
			// sprite is moved into place and the tens sprite is hidden, in both passes.
			if (paylinesAmm < 10) {
				numImg_0.gameObject.transform.localPosition = new Vector3 (0, 0.164f, -0.05f);
				numImg_1.gameObject.SetActive (false);
			} else
				spriteHold.sprite = num_0;
		}

		// Recurses once for the units digit. After the last pass the counters are reset so the
		// next display starts again from the tens.
		if (numSet < spriteRendArr.Length - 1) {
			numSet++;
			minusNum *= 10;
			SetPayLineNumbers (paylinesAmmHold);
		} else
			ResetVars ();
	}

	void ResetVars ()
	{
		numSet = 0;
		minusNum = 1;
	}
}
