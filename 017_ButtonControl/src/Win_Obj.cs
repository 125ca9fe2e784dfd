using UnityEngine;
using System.Collections;
using PlayerControl;
using SlotEngineControl;
using Slot_Type_SetUp_Control;

public class Win_Obj : MonoBehaviour {
	public Sprite normalWinBackdrop;
	public Sprite bigWinBackdrop;//The backdrop used for big wins
	[HideInInspector]public bool hitChest = false;
	private Player player;//The object that control the player and player settings
	private Slot_Type_SetUp_Control.Slot_Type_SetUp slotTypeSetUp;//The script that holds the slot type data
	private SlotGameEngine slotGameEngine;//The script that controls the slot game logic and SlotDisplay
	private TextFile text;//The text to be displayed in game
	private Animation winChest;//The animation of the win chest
	private GameObject winImg_Nums;//The images used to display the amount won
	private GameObject sparkle_Obj;//The sparkle animation that plays when the player wins
	private GameObject previousWin;//The Object used to display previous wins
	private GameObject winShine;//The shine animation played when the player wins
	private float winCount;//The count increment used to count up the total won
	private int	winTot;//The current total won by the player
	private bool isDisplayingWin = false;
	private bool bigWinUpOnce = false;//Used to make sure displaying bugger wins is only calculated once
	private bool popCoinsOnce = false;//Used to make sure coins are only displayed once
	public bool endOFCountUp = false;//Checks if the count up has reached it's target
	public Sprite num_0;//The Sprite for the number 0
	public Sprite num_1;//The Sprite for the number 1
	public Sprite num_2;//The Sprite for the number 2
	public Sprite num_3;//The Sprite for the number 3
	public Sprite num_4;//The Sprite for the number 4
	public Sprite num_5;//The Sprite for the number 5
	public Sprite num_6;//The Sprite for the number 6
	public Sprite num_7;//The Sprite for the number 7
	public Sprite num_8;//The Sprite for the number 8
	public Sprite num_9;//The Sprite for the number 9
	public float waitTime;//The amount of time between the count to increment
	public bool stop = false;//Used to decide if the count up algorithm should be stoped
	public float addToWin;
	public float[] bigWinTimes = new float[3];//IAssigned in unity insepctor to de fine the countup time at which win sits as a big win
	private SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];//Holds the wins sprite renderer images
	private int minusNum = 1;//Used to calculated the numbers to display
	private int numSet;//Used in CalcDisplayNumbers to calculate the numbers to display
	private int storedWin;
	private Transform coinStart;
	private TextMesh winTitleTxt;//Holds the win title text
	private TextMesh winAmmTxt;//Holds the win ammount text
	private GameObject bigWinImg;//The object that holds the big win sprite renderer
	private GameObject coin_Inst;//Holds the instance of the coin prefab
	private SpriteRenderer winBackdrop;//holds the sprite renderer of the win backdrop
	private Animation winHolderAnim;//The win holder animation

	// Use this for initialization
	void Start () {
		slotTypeSetUp = GameObject.Find("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp>();
		slotGameEngine = GameObject.Find("SlotGameEngine").GetComponent<SlotGameEngine>();
		player = GameObject.Find("Player").GetComponent<Player>();
		text = GameObject.Find("Text").GetComponent<TextFile>();
		coinStart = transform.Find("CoinStart");
		winBackdrop = transform.Find("WinHolder").transform.Find("WinBackdropImg").GetComponent<SpriteRenderer>();
		bigWinImg = transform.Find("WinHolder").transform.Find("BigWinTxtHolder").gameObject;
		winTitleTxt = transform.Find("WinHolder").transform.Find("WinTitleTxt").GetComponent<TextMesh>();
		winAmmTxt = transform.Find("WinHolder").transform.Find("WinAmmTxt").GetComponent<TextMesh>();
		winHolderAnim = transform.Find("WinHolder").GetComponent<Animation>();
		winShine = transform.Find("WinHolder").transform.Find("ShineHold").gameObject;
		sparkle_Obj = transform.Find("WinHolder").transform.Find("Sparkles").gameObject;
		winImg_Nums = transform.Find("Pot_Obj").transform.Find("Win_Num_Imgs").gameObject;
		winChest = transform.Find("Pot_Obj").GetComponent<Animation>();
		previousWin = transform.Find("Previous_Win").gameObject;
		previousWin.SetActive(false);
		winTitleTxt.text = text.GetText("Win");
		//Reterieve the win sprite renders
		spriteRendArr[0] = winImg_Nums.transform.Find("Num_4").GetComponent<SpriteRenderer>();
		spriteRendArr[1] = winImg_Nums.transform.Find("Num_3").GetComponent<SpriteRenderer>();
		spriteRendArr[2] = winImg_Nums.transform.Find("Num_2").GetComponent<SpriteRenderer>();
		spriteRendArr[3] = winImg_Nums.transform.Find("Num_1").GetComponent<SpriteRenderer>();
		spriteRendArr[4] = winImg_Nums.transform.Find("Num_0").GetComponent<SpriteRenderer>();
	}

	//Opens the win object and plays win prize animation
	public IEnumerator OpenWinObj() {
		if(PlayerPrefs.GetInt("Sound") == 0) {//If sound is on play chest opening sounds
			slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.chestOpen;
			slotTypeSetUp.soundSource_2.Play();
		}
		previousWin.SetActive(false);//Deactivate previous win object
		winChest.Play("Chest_Open");//Trigger the chest open animation
		
		yield return new WaitForSeconds(winChest["Chest_Open"].length);//Wait for chest opening animation to complete
		
		sparkle_Obj.SetActive(true);//Trigger sparkle animation
	}

	//Adds specified win to the current win
	public void AddWin(int winAmm) {
		// These flags are reset here so each new win can count up and trigger its big win effects
		// again.
		bigWinUpOnce = false;
		popCoinsOnce = false;
		endOFCountUp = false;
		stop = false;
		sparkle_Obj.SetActive(true);//Activates the sparkle animation
		winHolderAnim.Play("SmallWinBounce");//Plays the small win bounce animation
		winTitleTxt.text = text.GetText("Win");
		StartCoroutine(CountUp(winAmm));//Starts the countup algorithm
	}

	//Handles the countup sequence to simulate winning
	private IEnumerator CountUp(int winAmm) {//Takes the win ammount as a param
		// The count rises by one per waitTime, so the length of the count-up grows with winAmm; a
		// winAmm of zero or less skips the loop and marks the end at once.
		for(int countTot = 0;countTot < winAmm;) {//For every coin get the play has won increment the count and update information shown to player
			if(!stop){
				countTot++;
				winAmmTxt.text = countTot.ToString();
				// The threshold is the bet in coins (coinsPerLine times payLinesTot) times
				// bigWinTimes; the tiers are checked from highest down so only the highest
				// reached tier is applied each step. For example, 5 coins on 20 lines and
				// bigWinTimes[0] of 10 gives a Big Win once the count reaches 1000.
				if(countTot >= player.coinsPerLine * slotTypeSetUp.payLinesTot * bigWinTimes[2]){
					SetLargerWinsAnim(2);
				}else if (countTot >= player.coinsPerLine * slotTypeSetUp.payLinesTot * bigWinTimes[1]) {
					SetLargerWinsAnim(1);
				}else if (countTot >= player.coinsPerLine * slotTypeSetUp.payLinesTot * bigWinTimes[0]) {
					SetLargerWinsAnim(0);
				}
			}else{
				winAmmTxt.text = winAmm.ToString();
				break;
			}
			yield return new WaitForSeconds(waitTime);
		}
		// The bonus build-up starts only after the count-up ends, whether it ran out or was
		// stopped.
		if(slotGameEngine.isInBonus && slotGameEngine.endOfPaylines){
			StartCoroutine(slotGameEngine.SetUpBonusBuildUp());
		}
		endOFCountUp = true;//Marks the end of the count up
	}

	//Handles Coins for the visual effect for mega wins
	private IEnumerator PopCoins() {
		// At most 1000 coins spawn, one each tenth of a second, and spawning ends as soon as stop
		// is set.
		for(int i = 0; i < 1000;i++) {
			if(!stop) {//Only spin coins if the counter is running
				coin_Inst = Instantiate(slotTypeSetUp.coin,coinStart.position,slotTypeSetUp.coin.transform.rotation);//Instantiate a coin prefab
				coin_Inst.GetComponent<Coin_Obj>().bigWinCoin = true;//Set the isBigWinCoin bool for the prefab
				coin_Inst.transform.localScale = new Vector3(coin_Inst.transform.localScale.x + .1f,coin_Inst.transform.localScale.y + .1f,1);//Increase scale of the prefab so it looks larger
				coin_Inst.GetComponent<AudioSource>().mute = true;//Mute audio for the instantiated coin
				int x = Random.Range(-4000,4000);//Calc random x, y and z values to launch coins in random directions
				int y = Random.Range(7500,8000);//Calc random x, y and z values to launch coins in random directions
				int z = 0;//Calc random x, y and z values to launch coins in random directions
				coin_Inst.GetComponent<Rigidbody>().AddForce(x,y,z);//Add force to the Rigidbody to launch coins
			}else {
				break;
			}
			yield return new WaitForSeconds(.1f);
		}
	}

	//Sets up the object to display a larger win
	private void SetLargerWinsAnim(int set) {
		bigWinImg.SetActive(true);//Makes large win text visible
		winTitleTxt.gameObject.SetActive(false);//Inactivates win title text "WIN"
		winBackdrop.sprite = bigWinBackdrop;//Sets the large win backdrop
		winShine.SetActive(true);//Plays the large win shining star soft light animation
		// Tier 0 never plays the shake or applause, and tiers 1 and 2 share one run of it per win,
		// because bigWinUpOnce is cleared only in AddWin.
		if(set!=0 && !bigWinUpOnce){//Only run the below code if the bigWinUpOnce has not ben triggered and set is not 0
			winHolderAnim.Play("BigWinsUp");//Plays the big win shake animation
			bigWinUpOnce = true;//Lock bigWinUpOnce so it cannot run again
			if(PlayerPrefs.GetInt("Sound") == 0) {
				slotTypeSetUp.soundSource_5.clip = slotTypeSetUp.crowdApplause;//Plays the crowd applause
				slotTypeSetUp.soundSource_5.Play();
			}
		}
		switch(set) {
			case(0)://Sets the sprit the the large win holder to display "Big Win"
				AdController.BigWin();
				bigWinImg.transform.Find("BigWinImgTxt").GetComponent<SpriteRenderer>().sprite = text.GetSprite("Big win");
				break;
			case(1)://Sets the sprit the the large win holder to display "Huge Win"
				AdController.HugeWin();
				bigWinImg.transform.Find("BigWinImgTxt").GetComponent<SpriteRenderer>().sprite = text.GetSprite("Huge win");
				break;
			case(2)://Sets the sprit the the large win holder to display "Mega Win" and triggers the PopCoins coroutien that makes it rain coins
				AdController.MegaWin();
				bigWinImg.transform.Find("BigWinImgTxt").GetComponent<SpriteRenderer>().sprite = text.GetSprite("Mega win");
				// SetLargerWinsAnim runs on every count step past the mega threshold, so this
				// guard keeps a single coin coroutine running per win.
				if(!popCoinsOnce) {
					StartCoroutine(PopCoins());
					popCoinsOnce = true;
				}
				break;
		}
	}

	//Sets up the visuals to display the previous win
	public void SetPrevWinOn(int winAmm) {
		storedWin = winAmm;
		// Setting stop ends any running CountUp and PopCoins on their next step.
		stop = true;
		winBackdrop.sprite = normalWinBackdrop;//Sets the backdrop to the normal backdrop
		bigWinImg.SetActive(false);//Makes the large win sprite inactive
		winShine.SetActive(false);//Turns off large win shiny star light animation
		sparkle_Obj.SetActive(false);//Turns off the sparkle animation
		winHolderAnim.Stop();//Make sure the win holder bounce animation is off
		// Stopping the animation leaves the last sampled scale, so the scale is set directly.
		winHolderAnim.transform.localScale = new Vector3(1.036463f,1.036463f,1.036463f);//Sets the scale of the win holder back to normal
		
		
		winTitleTxt.gameObject.SetActive(true);//Activates the win title text
		winTitleTxt.text = text.GetText("PrevWin");//Sets the win title text to "LAST WIN"
		winAmmTxt.text = winAmm.ToString();//Sets the win ammount text to the win amm
	}

	//Resets the win visuals
	public void SetWinReset() {
		stop = true;
		winTitleTxt.text = text.GetText("Win");//Sets the win title text to WIN
		winAmmTxt.text = "0";//Sets the win ammount test to 0
	}

	//Closes the win and previous win objects
	public IEnumerator CloseWinObj() {
		if(PlayerPrefs.GetInt("Sound") == 0) {//Play chest close sound if sound is enabled
			slotTypeSetUp.soundSource_2.clip = slotTypeSetUp.chestClose;
			slotTypeSetUp.soundSource_2.Play();
		}
		sparkle_Obj.SetActive(false);//Turn off the sparkle animation
		winChest.Play("Chest_Close");//Trigger the chest close animation
		
		yield return new WaitForSeconds(winChest["Chest_Close"].length);
		
		// The previous win is shown after the chest has closed, and only when the last spin paid.
		if(SlotGameEngine.win > 0) {//If the player had a win then display the previous win object
			previousWin.SetActive(true);
		}
	}
	
	//Deactivate the previous win object
	public void DeactivatePreviousWin() {
		// With a nonzero win the previous win panel is kept visible.
		if(SlotGameEngine.win == 0) {//Only deactivate the previous win object if there has been no win to display
			previousWin.SetActive(false);
		}
	}

	//Sets up variables for sprite renderers
	private void SetVars(int amm) {
		numSet = 0;
		minusNum = 1;
		GameObject num1 = winImg_Nums.transform.Find("Num_0").gameObject;
		GameObject num2 = winImg_Nums.transform.Find("Num_1").gameObject;
		GameObject num3 = winImg_Nums.transform.Find("Num_2").gameObject;
		GameObject num4 = winImg_Nums.transform.Find("Num_3").gameObject;
		GameObject num5 = winImg_Nums.transform.Find("Num_4").gameObject;
		GameObject num6 = winImg_Nums.transform.Find("Comma").gameObject;
		num1.GetComponent<SpriteRenderer>().sprite = num_0;
		num2.GetComponent<SpriteRenderer>().sprite = num_0;
		num3.GetComponent<SpriteRenderer>().sprite = num_0;
		num4.GetComponent<SpriteRenderer>().sprite = num_0;
		num5.GetComponent<SpriteRenderer>().sprite = num_0;
		num1.gameObject.SetActive(true);
		num2.gameObject.SetActive(true);
		num3.gameObject.SetActive(true);
		num4.gameObject.SetActive(true);
		num5.gameObject.SetActive(true);
		num6.gameObject.SetActive(true);
		// Digits beyond those needed are hidden and the shown ones are re-centred; the comma shows
		// only from 1000 up, and amounts of 100000 or more fall through with the last layout left
		// in place.
		if(amm < 10) {
			num1.gameObject.transform.localPosition = new Vector3(0,0,0);
			num2.gameObject.SetActive(false);
			num3.gameObject.SetActive(false);
			num4.gameObject.SetActive(false);
			num5.gameObject.SetActive(false);
			num6.gameObject.SetActive(false);
		}	else if(amm < 100) {
			num6.gameObject.SetActive(false);
			num5.gameObject.SetActive(false);
			num4.gameObject.SetActive(false);
			num3.gameObject.SetActive(false);
			num2.gameObject.transform.localPosition = new Vector3(-.3f,0,0);
			num1.gameObject.transform.localPosition = new Vector3(.3f,0,0);
		}	else if(amm < 1000) {
			num6.gameObject.SetActive(false);
			num5.gameObject.SetActive(false);
			num4.gameObject.SetActive(false);
			num3.gameObject.transform.localPosition = new Vector3(-.6f,0,0);
			num2.gameObject.transform.localPosition = new Vector3(0,0,0);
			num1.gameObject.transform.localPosition = new Vector3(.6f,0,0);	
		}	else if(amm < 10000) {
			num1.gameObject.transform.localPosition = new Vector3(.958f,0,0);
			num2.gameObject.transform.localPosition = new Vector3(.363f,0,0);
			num3.gameObject.transform.localPosition = new Vector3(-.237f,0,0);
			num4.gameObject.transform.localPosition = new Vector3(-.97f,0,0);
			num6.gameObject.transform.localPosition = new Vector3(-.613f,-.31f,0);
			num5.gameObject.SetActive(false);
		}	else if(amm < 100000) {
			num1.gameObject.transform.localPosition = new Vector3(1.246f,0,0);
			num2.gameObject.transform.localPosition = new Vector3(.651f,0,0);
			num3.gameObject.transform.localPosition = new Vector3(.051f,0,0);
			num4.gameObject.transform.localPosition = new Vector3(-.682f,0,0);
			num5.gameObject.transform.localPosition = new Vector3(-1.257f,0,0);
			num6.gameObject.transform.localPosition = new Vector3(-.325f,-.31f,0);
		}
		CalcDisplayNumbers(amm);
	}

	//Calculates the numbers to try and display
	private void CalcDisplayNumbers(int amm) {
		SpriteRenderer tempSprite = null;
		while(numSet < spriteRendArr.Length) {
			tempSprite = spriteRendArr[numSet];
			break;
		}
		// Each call fills one digit, most significant first: minusNum 1 tests tens of thousands,
		// 10 tests thousands, and so on. For example, 4520 gives 0, then 4 leaving 520, then 5
		// leaving 20, then 2 leaving 0.
		if(amm >= 90000/minusNum) {
			tempSprite.sprite = num_9;
			amm -= 90000/minusNum;
		}	else if(amm >= 80000/minusNum) {
			tempSprite.sprite = num_8;
			amm -= 80000/minusNum;
		}	else if(amm >= 70000/minusNum) {
			tempSprite.sprite = num_7;
			amm -= 70000/minusNum;
		}	else if(amm >= 60000/minusNum) {
			tempSprite.sprite = num_6;
			amm -= 60000/minusNum;
		}	else if(amm >= 50000/minusNum) {
			tempSprite.sprite = num_5;
			amm -= 50000/minusNum;
		}	else if(amm >= 40000/minusNum) {
			tempSprite.sprite = num_4;
			amm -= 40000/minusNum;
		}	else if(amm >= 30000/minusNum) {
			tempSprite.sprite = num_3;
			amm -= 30000/minusNum;
		}	else if(amm >= 20000/minusNum) {
			tempSprite.sprite = num_2;
			amm -= 20000/minusNum;
		}	else if(amm >= 10000/minusNum) {
			tempSprite.sprite = num_1;
			amm -= 10000/minusNum;
		}	else {
			tempSprite.sprite = num_0;
		}
		// Recursion stops once the remainder is zero, so trailing digit sprites keep whatever
		// SetVars put there.
		if(amm > 0 && numSet < spriteRendArr.Length - 1) {
			numSet++;
			minusNum *= 10;
			CalcDisplayNumbers(amm);
		}
	}
}
