/*
 * Draws a decimal amount as a row of up to eight sprite digits. ResetNums hides every digit slot
 * and then calls SetNumbers. SetNumbers formats the amount with two decimals, gives each slot the
 * sprite for its character, and then calls SetVarsPos. SetVarsPos picks a hand-tuned layout from
 * the amount's size, then switches on, positions and (unless dontChangeScale is set) scales just
 * the slots that layout uses. Slots are only ever switched on here, never off, so a shorter number
 * after a longer one needs ResetNums to clear the leftover slots.
 */
using UnityEngine;
using System.Globalization;

public class SpriteNumbers : MonoBehaviour {
	public bool dontChangeScale;
	private string[] splitString;
	private Animation thisAnim;

	/// <summary>
	/// Slots in left-to-right order of the formatted string; SetVarsPos addresses indices 0 to 7
	/// directly, so all eight entries must be assigned.
	/// </summary>
	public SpriteRenderer[] imageNums = new SpriteRenderer[8];
	/// <summary>
	/// Indexed by digit value, so "7" shows numSprites[7]; SetNumbers reads index 10 for the
	/// decimal point.
	/// </summary>
	public Sprite[] numSprites = new Sprite[10];
	int numSet, minusNum = 1;
	Transform thisTransForm, coinImg;

	void Start () {
	}


	/// <summary>
	/// Hiding all eight first matters because SetVarsPos only activates slots: going from 1234.56
	/// (seven slots) to 5 (four slots) through SetNumbers alone would leave slots 4 to 6 showing
	/// old digits.
	/// </summary>
	public void ResetNums (float amm) {
        imageNums [0].gameObject.SetActive (false);
        imageNums [1].gameObject.SetActive (false);
        imageNums [2].gameObject.SetActive (false);
        imageNums [3].gameObject.SetActive (false);
        imageNums [4].gameObject.SetActive (false);
        imageNums [5].gameObject.SetActive (false);
        imageNums [6].gameObject.SetActive (false);
        imageNums [7].gameObject.SetActive (false);
        SetNumbers (amm);
	}

	/// <summary>
	/// Example: 7.5 formats as "7.50", so slot 0 gets numSprites[7], slot 1 the point sprite (index
	/// 10), slot 2 numSprites[5] and slot 3 numSprites[0].
	/// </summary>
	public void SetNumbers (float amm) {
		splitString = new string[amm.ToString ("F2").Length];
		// The loop stops at the shorter of the formatted string and the slot array, so any
		// characters past the eighth are dropped rather than overflowing imageNums.
		for (int i = 0; i < amm.ToString ("F2").Length && i < imageNums.Length; i++) {
			splitString [i] = amm.ToString ("F2", CultureInfo.InvariantCulture)[i].ToString ();
            // Characters other than 0 to 9 and ".", such as the "-" of a negative amount, match no
            // case, so that slot keeps whatever sprite it had before.
            switch (amm.ToString ("F2", CultureInfo.InvariantCulture)[i].ToString ()) {
			case "0":
				imageNums [i].sprite = numSprites [0];	
				break;
			case "1":
				imageNums [i].sprite = numSprites [1];	
				break;
			case "2":
				imageNums [i].sprite = numSprites [2];	
				break;
			case "3":
				imageNums [i].sprite = numSprites [3];	
				break;
			case "4":
				imageNums [i].sprite = numSprites [4];	
				break;
			case "5":
				imageNums [i].sprite = numSprites [5];	
				break;
			case "6":
				imageNums [i].sprite = numSprites [6];	
				break;
			case "7":
				imageNums [i].sprite = numSprites [7];	
				break;
			case "8":
				imageNums [i].sprite = numSprites [8];	
				break;
			case "9":
				imageNums [i].sprite = numSprites [9];	
				break;
			case ".":
				imageNums [i].sprite = numSprites [10];	
				break;
			}	
		}

		// The layout is chosen from the numeric value rather than from the string length, after
		// every sprite has been assigned.
		SetVarsPos (amm);

	}

	/// <summary>
	/// For a non-negative amount, each band switches on as many slots as the two-decimal string has
	/// characters: below 10 gives four ("7.50"), below 100 five, below 1000 six, below 10000 seven
	/// and below 100000 eight. An amount of 100000 or more matches no branch, so activation,
	/// positions and scales stay as they were.
	/// </summary>
	private void SetVarsPos (float amm) {
		// In every band the outermost offsets roughly mirror each other around x = 0 (here -0.65
		// and 0.65), which keeps the number centred on this object as it gains digits.
		if (amm < 10f) {
            imageNums [0].gameObject.SetActive (true);
            imageNums [1].gameObject.SetActive (true);
            imageNums [2].gameObject.SetActive (true);
            imageNums [3].gameObject.SetActive (true);
            imageNums [0].gameObject.transform.localPosition = new Vector2 (-0.65f, 0);
            imageNums [1].gameObject.transform.localPosition = new Vector2 (-0.275f, 0);
            imageNums [2].gameObject.transform.localPosition = new Vector2 (0.11f, 0);
            imageNums [3].gameObject.transform.localPosition = new Vector2 (0.65f, 0);
			// When dontChangeScale is true, only the positions change and any scale set elsewhere
			// is kept; otherwise scale shrinks as digits are added: 1, 0.9, 0.8, then 0.7 for the
			// two largest bands.
			if (!dontChangeScale) {
                imageNums [0].gameObject.transform.localScale = new Vector2 (1f, 1);
                imageNums [1].gameObject.transform.localScale = new Vector2 (1f, 1);
                imageNums [2].gameObject.transform.localScale = new Vector2 (1f, 1);
                imageNums [3].gameObject.transform.localScale = new Vector2 (1f, 1);
			}
		} else if (amm < 100f) {
            imageNums [0].gameObject.SetActive (true);
            imageNums [1].gameObject.SetActive (true);
            imageNums [2].gameObject.SetActive (true);
            imageNums [3].gameObject.SetActive (true);
            imageNums [4].gameObject.SetActive (true);
            imageNums [0].gameObject.transform.localPosition = new Vector2 (-0.78f, 0);
            imageNums [1].gameObject.transform.localPosition = new Vector2 (-0.325f, 0);
            imageNums [2].gameObject.transform.localPosition = new Vector2 (0.0f, 0);
            imageNums [3].gameObject.transform.localPosition = new Vector2 (0.325f, 0);
            imageNums [4].gameObject.transform.localPosition = new Vector2 (0.78f, 0);
			if (!dontChangeScale) {
                imageNums [0].gameObject.transform.localScale = new Vector2 (0.9f, 0.9f);
                imageNums [1].gameObject.transform.localScale = new Vector2 (0.9f, 0.9f);
                imageNums [2].gameObject.transform.localScale = new Vector2 (0.9f, 0.9f);
                imageNums [3].gameObject.transform.localScale = new Vector2 (0.9f, 0.9f);
                imageNums [4].gameObject.transform.localScale = new Vector2 (0.9f, 0.9f);
			}
		} else if (amm < 1000f) {
            imageNums [0].gameObject.SetActive (true);
            imageNums [1].gameObject.SetActive (true);
            imageNums [2].gameObject.SetActive (true);
            imageNums [3].gameObject.SetActive (true);
            imageNums [4].gameObject.SetActive (true);
            imageNums [5].gameObject.SetActive (true);
            imageNums [0].gameObject.transform.localPosition = new Vector2 (-0.85f, 0);
            imageNums [1].gameObject.transform.localPosition = new Vector2 (-0.45f, 0);
            imageNums [2].gameObject.transform.localPosition = new Vector2 (-0.06f, 0);
            imageNums [3].gameObject.transform.localPosition = new Vector2 (0.225f, 0);
            imageNums [4].gameObject.transform.localPosition = new Vector2 (0.5f, 0);
            imageNums [5].gameObject.transform.localPosition = new Vector2 (0.9f, 0);
			if (!dontChangeScale) {
                imageNums [0].gameObject.transform.localScale = new Vector2 (0.8f, 0.8f);
                imageNums [1].gameObject.transform.localScale = new Vector2 (0.8f, 0.8f);
                imageNums [2].gameObject.transform.localScale = new Vector2 (0.8f, 0.8f);
                imageNums [3].gameObject.transform.localScale = new Vector2 (0.8f, 0.8f);
                imageNums [4].gameObject.transform.localScale = new Vector2 (0.8f, 0.8f);
                imageNums [5].gameObject.transform.localScale = new Vector2 (0.8f, 0.8f);
			}
		} else if (amm < 10000f) {
            imageNums [0].gameObject.SetActive (true);
            imageNums [1].gameObject.SetActive (true);
            imageNums [2].gameObject.SetActive (true);
            imageNums [3].gameObject.SetActive (true);
            imageNums [4].gameObject.SetActive (true);
            imageNums [5].gameObject.SetActive (true);
            imageNums [6].gameObject.SetActive (true);
            imageNums [0].gameObject.transform.localPosition = new Vector2 (-0.94f, 0);
            imageNums [1].gameObject.transform.localPosition = new Vector2 (-0.594f, 0);
            imageNums [2].gameObject.transform.localPosition = new Vector2 (-0.242f, 0);
            imageNums [3].gameObject.transform.localPosition = new Vector2 (0.107f, 0);
            imageNums [4].gameObject.transform.localPosition = new Vector2 (0.356f, 0);
            imageNums [5].gameObject.transform.localPosition = new Vector2 (0.61f, 0);
            imageNums [6].gameObject.transform.localPosition = new Vector2 (0.941f, 0);
			if (!dontChangeScale) {
                imageNums [0].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [1].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [2].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [3].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [4].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [5].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [6].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
			}
		} else if (amm < 100000f) {
            imageNums [0].gameObject.SetActive (true);
            imageNums [1].gameObject.SetActive (true);
            imageNums [2].gameObject.SetActive (true);
            imageNums [3].gameObject.SetActive (true);
            imageNums [4].gameObject.SetActive (true);
            imageNums [5].gameObject.SetActive (true);
            imageNums [6].gameObject.SetActive (true);
            imageNums[7].gameObject.SetActive (true);
            imageNums [0].gameObject.transform.localPosition = new Vector2 (-1.415f, 0);
            imageNums [1].gameObject.transform.localPosition = new Vector2 (-1.008f, 0);
            imageNums [2].gameObject.transform.localPosition = new Vector2 (-0.605f, 0);
            imageNums [3].gameObject.transform.localPosition = new Vector2 (-0.198f, 0);
            imageNums [4].gameObject.transform.localPosition = new Vector2 (0.209f, 0);
            imageNums [5].gameObject.transform.localPosition = new Vector2 (0.614f, 0);
            imageNums [6].gameObject.transform.localPosition = new Vector2 (1.015f, 0);
            imageNums [7].gameObject.transform.localPosition = new Vector2 (1.414f, 0);
			if (!dontChangeScale) {
                imageNums [0].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [1].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [2].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [3].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [4].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [5].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [6].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
                imageNums [7].gameObject.transform.localScale = new Vector2 (0.7f, 0.7f);
			}
		}
	}
}
