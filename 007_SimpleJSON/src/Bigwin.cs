using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows a win on five digit images, counting up from zero in steps of 5 before settling on the
/// exact amount. Digit layouts exist only for amounts below 100000.
/// </summary>
public class BigWin : MonoBehaviour
{
	public float WaitAfterLoop = 5f;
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
	public Image numImg_0, numImg_1, numImg_2, numImg_3, numImg_4, comma;
	private Image[] spriteRendArr = new Image[5]; //the digit images, from the left-most digit

	private int numSet = 0;          //we want to start the count at 0, the first of the spriteRendArr
	private int minusNum = 1;        //this is just a multiplication process for our function
	private float countTime = 0.00001f;
	private int count;
	public bool isLooping = false;

	void Start() {
		// Index 0 is the ten-thousands digit (numImg_4) and index 4 the ones digit (numImg_0);
		// CalcDisplayNumbers fills them in that order.
		spriteRendArr[0] = numImg_4;
		spriteRendArr[1] = numImg_3;
		spriteRendArr[2] = numImg_2;
		spriteRendArr[3] = numImg_1;
		spriteRendArr[4] = numImg_0;

		SetVars(0);
	}

	public void LoopWin(double num) {
		// The array is filled again here so a win started before Start has run still has its digit
		// images.
		spriteRendArr[0] = numImg_4;
		spriteRendArr[1] = numImg_3;
		spriteRendArr[2] = numImg_2;
		spriteRendArr[3] = numImg_1;
		spriteRendArr[4] = numImg_0;

		isLooping = true;
		StartCoroutine(LoopThroughBigWin(num));
	}

	public IEnumerator LoopThroughBigWin(double amm) //"amm" would be the amount the player is winning
	{
		count = 0;                   //this is the displayed count, increased by 5 each step

		// The count can step past amm, so the exact amount is drawn after the loop. For 12 the
		// display shows 0, 5, 10 and then 12.
		while (count <= amm)
		{
			numSet = 0;              //we always want to start at the left-most digit
			minusNum = 1;
			// numSet and minusNum must be reset before every SetVars, since CalcDisplayNumbers
			// advances them as it recurses.
			SetVars(count);
			if (!SoundController.BigWinLoopSound.isPlaying) {
				SoundController.BigWinLoopSound.Play();
			}
			
			// A wait this short still resumes on a later frame, so the counter advances about one
			// step per frame.
			yield return new WaitForSeconds(countTime);
			count += 5;
		}
		numSet = 0;
		minusNum = 1;
		SetVars(amm);

		// isLooping stays true through the count and for WaitAfterLoop seconds after the final
		// value. The loop sound is started above but not stopped here.
		yield return new WaitForSeconds (WaitAfterLoop);
		isLooping = false;
	}

// Sets all the UI prefab digits to 0.
// Determines which digit needs to be utilised.
	public void SetVars(double amm) 
	{	
		// Every digit is reset to 0 first because CalcDisplayNumbers stops once the remainder
		// reaches zero and leaves the lower digits untouched. For 1200 the last two zeros come
		// only from this reset.
		numImg_0.sprite = num_0;
		numImg_1.sprite = num_0;
		numImg_2.sprite = num_0;
		numImg_3.sprite = num_0;
		numImg_4.sprite = num_0;
		numImg_0.gameObject.SetActive(true);
		numImg_1.gameObject.SetActive(true);
		numImg_2.gameObject.SetActive(true);
		numImg_3.gameObject.SetActive(true);
		numImg_4.gameObject.SetActive(true);
		comma.gameObject.SetActive(true);

		// Digits sit 100 units apart and are centred on 0, so each extra digit shifts the others
		// 50 units left or right.
		if(amm < 10) {
			numImg_0.transform.localPosition = new Vector3(0,0,0);
			numImg_1.gameObject.SetActive(false);
			numImg_2.gameObject.SetActive(false);
			numImg_3.gameObject.SetActive(false);
			numImg_4.gameObject.SetActive(false);
			comma.gameObject.SetActive(false);

		} else if (amm < 100) {
			comma.gameObject.SetActive(false);
			numImg_4.gameObject.SetActive(false);
			numImg_3.gameObject.SetActive(false);
			numImg_2.gameObject.SetActive(false);
			numImg_1.transform.localPosition = new Vector3(-50,0,0);
			numImg_0.transform.localPosition = new Vector3(50,0,0);
		} else if (amm < 1000){
			comma.gameObject.SetActive(false);
			numImg_4.gameObject.SetActive(false);
			numImg_3.gameObject.SetActive(false);
			numImg_2.transform.localPosition = new Vector3(-100,0,0);
			numImg_1.transform.localPosition = new Vector3(0,0,0);
			numImg_0.transform.localPosition = new Vector3(100,0,0);
		} else if (amm < 10000){
			numImg_4.gameObject.SetActive(false);
			numImg_0.transform.localPosition = new Vector3(150,0,0);
			numImg_1.transform.localPosition = new Vector3(50,0,0);
			numImg_2.transform.localPosition = new Vector3(-50,0,0);
			numImg_3.transform.localPosition = new Vector3(-150,0,0);
			// The comma sits midway between the thousands and hundreds digits, 50 units lower.
			comma.transform.localPosition = new Vector3(-100,-50,0);
		} else if (amm < 100000){
			numImg_0.transform.localPosition = new Vector3(200,0,0);
			numImg_1.transform.localPosition = new Vector3(100,0,0);
			numImg_2.transform.localPosition = new Vector3(0,0,0);
			numImg_3.transform.localPosition = new Vector3(-100,0,0);
			numImg_4.transform.localPosition = new Vector3(-200,0,0);
			comma.transform.localPosition = new Vector3(-50,-50,0);
		}

		CalcDisplayNumbers(amm);
	}

	//This will be the guts of our function. We will send it our full number, and it will continually
	//set the first image in the spriteRendArr a value, subtract what it just set from the amount,
	//and then start the process again with the same number if there's still more in the spriteRendArr
	private void CalcDisplayNumbers(double amm) {
		//This creates the local reference to the image so we can change its sprite
		Image sr  = null;

		// This loop runs at most once; it only picks the image at numSet.
		while (numSet < spriteRendArr.Length) { //This is the way we find the next blank image. numSet will change over in the code below
			sr = spriteRendArr[numSet];                            
			break;                                                  //finds the first available image, then breaks the chain
		}

		//start of sprite updater
		if (amm >= (90000 / minusNum)){
			sr.sprite = num_9;              //The way to specify which sprite you want
			amm -= (90000 / minusNum);           //After you specify that this image should hold *this* sprite, you subtract
											//that value from the amount. I.E. you just gave this image the value "10000",
											//you will then subtract that number from the full ammount "15,123", leaving "5,123"
											//to give to the next image. (see comment the bottom of this function)
		} else if (amm >= (80000 / minusNum)) {
			sr.sprite = num_8;
			amm -= (80000 / minusNum);
		} else if (amm >= (70000 / minusNum))  { 
			sr.sprite = num_7;
			amm -= (70000 / minusNum);
		} else if (amm >= (60000 / minusNum)) {
			sr.sprite = num_6;
			amm -= (60000 / minusNum);
		} else if (amm >= (50000 / minusNum))  {
			sr.sprite = num_5;
			amm -= (50000 / minusNum);
		} else if (amm >= (40000 / minusNum))  {
			sr.sprite = num_4;
			amm -= (40000 / minusNum);
		} else if (amm >= (30000 / minusNum))  {
			sr.sprite = num_3;
			amm -= (30000 / minusNum);
		} else if (amm >= (20000 / minusNum))  {
			sr.sprite = num_2;
			amm -= (20000 / minusNum);
		} else if (amm >= (10000 / minusNum))  {
			sr.sprite = num_1;
			amm -= (10000 / minusNum);
		} else   {
			// Leading places of a short amount also land here. For 123 the two hidden left images
			// get 0 before 1, 2, 3 are written.
			sr.sprite = num_0;
		}
		//end of sprite updater


		if (amm >= 1 && numSet < spriteRendArr.Length - 1) {    //after you've set the first image, if you *still* have more digits to set, add one to the 
			numSet++;           //spriteRendArr iterator, multiply minusNum (used as the divisor),
			minusNum *= 10;
			//and send it back into the function! This time you'll be subtracting a smaller digit from the amount
			//and eventually that amount will equal zero, so you'll stop assigning images
			CalcDisplayNumbers(amm);
		}
	}

}
