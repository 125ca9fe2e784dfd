/*
 * Runs a win chest: it opens and closes the chest animation with sound and sparkles, shows the
 * last win amount, and spells a win of up to four digits with digit sprites. Start finds the child
 * objects and fills spriteRendArr from the thousands renderer (Num_3) down to the units (Num_0).
 * AddWin writes the amount into the previous-win text and calls SetVars. SetVars resets and places
 * the digit renderers by magnitude, then CalcDisplayNumbers fills in the digits one place at a
 * time.
 */
using UnityEngine;
using System.Collections;

public class Win_Obj : MonoBehaviour {

	public float waitTime;
	public float addToWin;
	Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetUp;
	Animation winChest;
	GameObject winImg_Nums;
	GameObject sparkle_Obj;
	GameObject previousWin;
	SpriteRenderer[] spriteRendArr = new SpriteRenderer[4];
	int minusNum = 1;
	float winCount;
	int winTot;
	bool isDisplayingWin;

	public Sprite num_0, num_1, num_2, num_3, num_4, num_5, num_6, num_7, num_8, num_9;
	int numSet;

	[HideInInspector] public bool hitChest;

	void Start () {
		slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp>();

		sparkle_Obj = transform.Find("Sparkles").gameObject;
		winImg_Nums = transform.Find("3D_Chest").transform.Find("Win_Num_Imgs").gameObject;
		winChest = transform.Find("3D_Chest").GetComponent<Animation>();
		previousWin = transform.Find("Previous_Win").gameObject;
		previousWin.SetActive(false);
		spriteRendArr[0] = winImg_Nums.transform.Find("Num_3").GetComponent<SpriteRenderer>();
		spriteRendArr[1] = winImg_Nums.transform.Find("Num_2").GetComponent<SpriteRenderer>();
		spriteRendArr[2] = winImg_Nums.transform.Find("Num_1").GetComponent<SpriteRenderer>();
		spriteRendArr[3] = winImg_Nums.transform.Find("Num_0").GetComponent<SpriteRenderer>();
	}

	// ========================================================================================================================
	public IEnumerator OpenWinObj () {
		if(PlayerPrefs.GetInt("Sound") == 0){
			slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.chestOpen;
			slotTypeSetUp.soundSource_2.Play();
		}
		winChest.Play("Chest_Open");

		yield return new WaitForSeconds(winChest["Chest_Open"].length);
		sparkle_Obj.SetActive(true);
	}
	// ========================================================================================================================
	public void AddWin (int winAmm) {
		previousWin.transform.Find("PreviousWin_Txt").GetComponent<TextMesh>().text = winAmm.ToString();
		SetVars(winAmm);
	}
	// ========================================================================================================================
	public IEnumerator CloseWinObj () {
		if(PlayerPrefs.GetInt("Sound") == 0){
			slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.chestClose;
			slotTypeSetUp.soundSource_2.Play();
		}
		sparkle_Obj.SetActive(false);
		winChest.Play("Chest_Close");
		yield return new WaitForSeconds(winChest["Chest_Close"].length);
		previousWin.SetActive(true);
	}
	// ========================================================================================================================
	public void DeactivatePreviousWin () {
		previousWin.SetActive(false);
	}
	// ========================================================================================================================
	void SetVars (int amm) {
		numSet = 0;
		minusNum = 1;
		
		// These locals are digit GameObjects that hide the sprite fields of the same names, so
		// this.num_0 below means the zero sprite.
		GameObject num_0 = winImg_Nums.transform.Find("Num_0").gameObject;
		GameObject num_1 = winImg_Nums.transform.Find("Num_1").gameObject;
		GameObject num_2 = winImg_Nums.transform.Find("Num_2").gameObject;
		GameObject num_3 = winImg_Nums.transform.Find("Num_3").gameObject;
		GameObject comma = winImg_Nums.transform.Find("Comma").gameObject;

		// Every digit starts as zero because CalcDisplayNumbers stops once the remainder reaches 0
		// and leaves the lower places untouched. For 1250 it sets 1, 2 and 5, and the units keep
		// this zero.
		num_0.GetComponent<SpriteRenderer>().sprite = this.num_0;
		num_1.GetComponent<SpriteRenderer>().sprite = this.num_0;
		num_2.GetComponent<SpriteRenderer>().sprite = this.num_0;
		num_3.GetComponent<SpriteRenderer>().sprite = this.num_0;

		num_0.gameObject.SetActive(true);
		num_1.gameObject.SetActive(true);
		num_2.gameObject.SetActive(true);
		num_3.gameObject.SetActive(true);
		comma.gameObject.SetActive(true);

		// Smaller amounts show fewer digits and re-centre them. For example, 45 hides Num_2, Num_3
		// and the comma and puts the two remaining digits at -0.3 and 0.3.
		if(amm < 10){
			num_0.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			num_1.gameObject.SetActive(false);
			num_2.gameObject.SetActive(false);
			num_3.gameObject.SetActive(false);
			comma.gameObject.SetActive(false);
		} else if(amm < 100){
			comma.gameObject.SetActive(false);
			num_3.gameObject.SetActive(false);
			num_2.gameObject.SetActive(false);
			
			num_1.gameObject.transform.localPosition = new Vector3(-0.3f, 0f, 0f);
			num_0.gameObject.transform.localPosition = new Vector3(0.3f, 0f, 0f);
		} else if (amm < 1000){
			comma.gameObject.SetActive(false);
			num_3.gameObject.SetActive(false);

			num_2.gameObject.transform.localPosition = new Vector3(-0.6f, 0f, 0f);
			num_1.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			num_0.gameObject.transform.localPosition = new Vector3(0.6f, 0f, 0f);
		} else if(amm < 10000){
			num_0.gameObject.transform.localPosition = new Vector3(0.981f, 0f, 0f);
			num_1.gameObject.transform.localPosition = new Vector3(0.386f, 0, 0f);
			num_2.gameObject.transform.localPosition = new Vector3(-0.214f, 0f, 0f);
			num_3.gameObject.transform.localPosition = new Vector3(-0.947f, 0f, 0f);
		}
		
		CalcDisplayNumbers(amm);
	}
	// ========================================================================================================================
	void CalcDisplayNumbers (int amm) {
		SpriteRenderer curSpriteRend = null;

		while(numSet < spriteRendArr.Length){
			curSpriteRend = spriteRendArr[numSet];
			break;
		}

		// Example 45: at indices 0 and 1, nothing reaches 1000 or 100, so both get 0. At minusNum
		// 100, 45 >= 40 gives 4 and leaves 5; at minusNum 1000, 5 >= 5 gives 5.
		if(amm >= 9000/minusNum){
			curSpriteRend.sprite = num_9;
			amm -= 9000/minusNum;
		} else if(amm >= 8000/minusNum){
			curSpriteRend.sprite = num_8;
			amm -= 8000/minusNum;
		} else if(amm >= 7000/minusNum){
			curSpriteRend.sprite = num_7;
			amm -= 7000/minusNum;
		} else if(amm >= 6000/minusNum){
			curSpriteRend.sprite = num_6;
			amm -= 6000/minusNum;
		} else if(amm >= 5000/minusNum){
			curSpriteRend.sprite = num_5;
			amm -= 5000/minusNum;
		} else if(amm >= 4000/minusNum){
			curSpriteRend.sprite = num_4;
			amm -= 4000/minusNum;
		} else if(amm >= 3000/minusNum){
			curSpriteRend.sprite = num_3;
			amm -= 3000/minusNum;
		} else if(amm >= 2000/minusNum){
			curSpriteRend.sprite = num_2;
			amm -= 2000/minusNum;
		} else if(amm >= 1000/minusNum){
			curSpriteRend.sprite = num_1;
			amm -= 1000/minusNum;
		} else {
			curSpriteRend.sprite = num_0;
		}

		// Recursion moves to the next lower place only while something remains and a renderer is
		// left, so numSet stays at 3 or below.
		if(amm>0 && numSet < spriteRendArr.Length - 1){
			numSet ++;
			minusNum *=10;
			CalcDisplayNumbers(amm);
		}
	}
}
