/*
 * Shows a fixed amount on the free-spins total panel as up to five sprite digits. Start fills the
 * title and the continue button's text from TextFile. ShowAmm finds the digit objects and renders
 * the amount with the same SetVars/CalcDisplayNumbers scheme as the big-win counter: SetVars hides
 * the unused places and positions the rest, then CalcDisplayNumbers picks one sprite per place
 * from the highest place down.
 */
using UnityEngine;

public class BonusFreeSpinsTotAmm : MonoBehaviour {
	/// <summary>
	/// Index 0 is Num_4 (ten-thousands) and index 4 is Num_0 (ones), matching the falling divisors
	/// in CalcDisplayNumbers.
	/// </summary>
	private SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];
	
	private TextFile	textFile;
	private TextMesh	title;
	private TextMesh	continueBtnTxt;
	
	public	Sprite	num_0;
	public	Sprite	num_1;
	public	Sprite	num_2;
	public	Sprite	num_3;
	public	Sprite	num_4;
	public	Sprite	num_5;
	public	Sprite	num_6;
	public	Sprite	num_7;
	public	Sprite	num_8;
	public	Sprite	num_9;
	
	private GameObject	numImg_0;
	private GameObject 	numImg_1;
	private GameObject 	numImg_2;
	private GameObject 	numImg_3;
	private GameObject 	numImg_4;
	private GameObject 	comma;
	
	private GameObject	winImg_Nums;
	
	/// <summary>
	/// minusNum starts at 0; ShowAmm sets it to 1 before SetVars, because the digit thresholds
	/// divide by it.
	/// </summary>
	private int minusNum = 0;
	private int numSet = 0;
	
	// Use this for initialization
	void Start () {
		// The text keys are read once here; the digits are set separately through ShowAmm.
		textFile = GameObject.Find ("Text").GetComponent <TextFile> ();
		
		title = transform.Find ("FreeSpinsTitle").GetComponent<TextMesh> ();
		continueBtnTxt = transform.Find ("ContinueFreeSpins_Btn").transform.Find ("Btn_Txt").GetComponent<TextMesh> ();
		
		//Set Text
		title.text = textFile.GetText ("FreeSpinAmmTitle");
		continueBtnTxt.text = textFile.GetText ("Continue");
	}
	
	/// <summary>
	/// Looks up the digit objects on each call, so it does not depend on Start having run first.
	/// </summary>
	public void ShowAmm (int amm)
	{
		winImg_Nums = transform.Find ("Win_Num_Imgs").gameObject;
		spriteRendArr[0] = winImg_Nums.transform.Find ("Num_4").GetComponent<SpriteRenderer> ();
		spriteRendArr[1] = winImg_Nums.transform.Find ("Num_3").GetComponent<SpriteRenderer> ();
		spriteRendArr[2] = winImg_Nums.transform.Find ("Num_2").GetComponent<SpriteRenderer> ();
		spriteRendArr[3] = winImg_Nums.transform.Find ("Num_1").GetComponent<SpriteRenderer> ();
		spriteRendArr[4] = winImg_Nums.transform.Find ("Num_0").GetComponent<SpriteRenderer> ();
		
		numImg_0 = winImg_Nums.transform.Find ("Num_0").gameObject;
		numImg_1 = winImg_Nums.transform.Find ("Num_1").gameObject;
		numImg_2 = winImg_Nums.transform.Find ("Num_2").gameObject;
		numImg_3 = winImg_Nums.transform.Find ("Num_3").gameObject;
		numImg_4 = winImg_Nums.transform.Find ("Num_4").gameObject;
		comma = winImg_Nums.transform.Find ("Comma").gameObject;
		
		//Set the Num Sprites
		numImg_0.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_1.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_2.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_3.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_4.GetComponent<SpriteRenderer> ().sprite = num_0;
		numImg_0.gameObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
		numImg_1.SetActive (false);
		numImg_2.SetActive (false);
		numImg_3.SetActive (false);
		numImg_4.SetActive (false);
		comma.gameObject.SetActive (false);
		
		//Set vars - 0
		numSet = 0;
		// CalcDisplayNumbers advances numSet and multiplies minusNum, so both start from the
		// highest place here.
		minusNum = 1;
		SetVars (amm);
	}
	
	/// <summary>
	/// Same layout as the big-win counter except for the single-digit case. Values of 100000 or
	/// more match no branch and keep every digit shown in its last position.
	/// </summary>
	private void SetVars (int amm)
	{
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
		
		//Set position of chars
		if (amm < 10)
		{
			// A single digit sits slightly left of centre, at x -0.089.
			numImg_0.transform.localPosition = new Vector3 (-0.089f, 0f, 0f);
			
			numImg_1.SetActive (false);
			numImg_2.SetActive (false);
			numImg_3.SetActive (false);
			numImg_4.SetActive (false);
			comma.SetActive (false);
		}
		else if (amm < 100)
		{
			comma.SetActive (false);
			numImg_4.SetActive (false);
			numImg_3.SetActive (false);
			numImg_2.SetActive (false);
			
			numImg_1.transform.localPosition = new Vector3 (-0.352f, 0f, 0f);
			numImg_0.transform.localPosition = new Vector3 (0.218f, 0f, 0f);
		}
		else if (amm < 1000)
		{
			comma.SetActive (false);
			numImg_4.SetActive (false);
			numImg_3.SetActive (false);
			
			numImg_2.transform.localPosition = new Vector3 (-0.669f, 0f, 0f);
			numImg_1.transform.localPosition = new Vector3 (-0.068f, 0f, 0f);
			numImg_0.transform.localPosition = new Vector3 (0.527f, 0f, 0f);
		}
		else if (amm < 10000)
		{
			numImg_4.SetActive (false);
			
			numImg_0.transform.localPosition = new Vector3 (0.868f, 0f, 0f);
			numImg_1.transform.localPosition = new Vector3 (0.273f, 0f, 0f);
			numImg_2.transform.localPosition = new Vector3 (-0.328f, 0f, 0f);
			numImg_3.transform.localPosition = new Vector3 (-1.086f, 0f, 0f);
			comma.transform.localPosition = new Vector3 (-0.708f, -0.307f, 0f);
		}
		else if (amm < 100000)
		{
			numImg_0.transform.localPosition = new Vector3 (1.183f, 0f, 0f);
			numImg_1.transform.localPosition = new Vector3 (0.588f, 0f, 0f);
			numImg_2.transform.localPosition = new Vector3 (-0.013f, 0f, 0f);
			numImg_3.transform.localPosition = new Vector3 (-0.771f, 0f, 0f);
			numImg_4.transform.localPosition = new Vector3 (-1.371f, 0f, 0f);
			comma.transform.localPosition = new Vector3 (-0.421f, -0.307f, 0f);
		}
		
		//Calculate the sprites
		CalcDisplayNumbers (amm);
	}
	
	/// <summary>
	/// Trace for 12: Num_4, Num_3 and Num_2 get 0 (hidden for two digits), then 12 &gt;= 10 gives
	/// Num_1=1 with rest 2, and 2 &gt;= 2 gives Num_0=2.
	/// </summary>
	private void CalcDisplayNumbers (int amm)
	{
		SpriteRenderer spriteRend = null;
		
		while (numSet < spriteRendArr.Length)
		{
			spriteRend = spriteRendArr [numSet];
			break;
		}
		
		// At place numSet the thresholds are 90000/10^numSet down to 10000/10^numSet, so the first
		// match gives that place's digit.
		if (amm >= 90000 / minusNum)
		{
			spriteRend.sprite = num_9;
			amm -= 90000 / minusNum;
		}
		else if (amm >= 80000 / minusNum)
		{
			spriteRend.sprite = num_8;
			amm -= 80000 / minusNum;
		}
		else if (amm >= 70000 / minusNum)
		{
			spriteRend.sprite = num_7;
			amm -= 70000 / minusNum;
		}
		else if (amm >= 60000 / minusNum)
		{
			spriteRend.sprite = num_6;
			amm -= 60000 / minusNum;
		}
		else if (amm >= 50000 / minusNum)
		{
			spriteRend.sprite = num_5;
			amm -= 50000 / minusNum;
		}
		else if (amm >= 40000 / minusNum)
		{
			spriteRend.sprite = num_4;
			amm -= 40000 / minusNum;
		}
		else if (amm >= 30000 / minusNum)
		{
			spriteRend.sprite = num_3;
			amm -= 30000 / minusNum;
		}
		else if (amm >= 20000 / minusNum)
		{
			spriteRend.sprite = num_2;
			amm -= 20000 / minusNum;	
		}
		else if (amm >= 10000 / minusNum)
		{
			spriteRend.sprite = num_1;
			amm -= 10000 / minusNum;
		}
		else
		{
			spriteRend.sprite = num_0;	
		}
		
		// Stops at a zero remainder, leaving the lower places at num_0, or after the ones place at
		// numSet 4.
		if (amm > 0 && numSet < spriteRendArr.Length - 1)
		{
			numSet++;
			minusNum *= 10;
			CalcDisplayNumbers (amm);
		}
	}
}
