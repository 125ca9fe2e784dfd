/*
 * Plays the big-win celebration for a win amount: OpenCloseChest(true, amm) fetches every scene
 * reference, dims the screen, plays the intro, then starts LoopThroughBigWin to count the amount
 * up in sprite digits while it spawns coins. SetVars lays out and shows the digit objects for a
 * value, and CalcDisplayNumbers picks one sprite per decimal place. The coroutines share
 * completeNumShow, chestIsClosing and endBigWin, which stop the counter and the coin loop and keep
 * the close from running twice. The close path, OpenCloseChest(false, amm), plays the out
 * animation and fade, resets the engine state to ResetSpin and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class BigWin : MonoBehaviour {
	/// <summary>
	/// Ordered from the highest place to the lowest: index 0 is Num_4 (ten-thousands) and index 4
	/// is Num_0 (ones), matching the falling divisors in CalcDisplayNumbers.
	/// </summary>
	private SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];
	
	private SlotEngineControl.SlotGameEngine		slotEngine;
	private Slot_Type_SetUp_Control.Slot_Type_SetUp	slotSetUp;
	
	/// <summary>
	/// Overwritten with 5000 on every OpenCloseChest call, so an Inspector value does not last; it
	/// is the upper bound of the coin loop.
	/// </summary>
	public int	coinMax;
	
	private FadingSprite		blackFade;
	private TextFile			textFile;
	private GameObject			coin;
	
	private GameObject			winImg_Nums;
	private Animation			thisAnim;
	
	private Animation			cam;
	private Animation			bigWinTxt;
	
	private Transform			coinStart;
	
	/// <summary>
	/// Divisor for the current place (1, 10, 100, 1000, 10000). It starts at 0, so it must be set
	/// to 1 before any SetVars call or the divisions in CalcDisplayNumbers throw
	/// DivideByZeroException.
	/// </summary>
	private int minusNum = 0;
	private int numSet = 0;
	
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
	
	private GameObject numImg_0;
	private GameObject numImg_1;
	private GameObject numImg_2;
	private GameObject numImg_3;
	private GameObject numImg_4;
	private GameObject comma;
	
	/// <summary>
	/// Delay between counter steps, chosen from amm in OpenCloseChest; for amm of 100000 or more no
	/// branch matches and the previous value stays.
	/// </summary>
	private float countTime = 0.00001f;
	
	private int count = 0;
	
	//These two bools resets the number
	//And end the coroutine, when stopping
	//The big win
	public bool endBigWin;
	/// <summary>
	/// Set when the close path begins, so the open path's own close after its 3-second wait does
	/// not start a second close.
	/// </summary>
	private bool chestIsClosing;
	/// <summary>
	/// Becomes true when the counter reaches the final amount or the close begins; both the counter
	/// loop and the coin loop end when they see it.
	/// </summary>
	public bool completeNumShow;
	
	// Use this for initialization
	void Start () {
		
	}
	
	//I can't really believe I'm doing this either...
	//But it seems there's no other way of pausing a MonoBehaviour for XX seconds yet...
	public IEnumerator OpenCloseChest (bool openClose, int amm) 
	{
		// Both the open and the close path run these lookups, so the references used below and by
		// LoopThroughBigWin and SetVars are set from the first call on.
		AdController.BigWin ();
		textFile = GameObject.Find ("Text").GetComponent<TextFile> ();
		slotSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp> ();
		slotEngine = GameObject.Find ("SlotGameEngine").GetComponent<SlotEngineControl.SlotGameEngine> ();
		blackFade = GameObject.Find ("BlackFade_Hold").transform.Find ("BlackFade").GetComponent <FadingSprite> ();
		
		coin = slotSetUp.coin;
		
		winImg_Nums = transform.Find ("Win_Num_Imgs").gameObject;
		
		coinStart = transform.Find ("CoinStart");
		
		thisAnim = GetComponent<Animation> ();
		bigWinTxt = transform.Find ("BigWinTxt").GetComponent<Animation> ();
		cam = GameObject.Find ("Main Camera").GetComponent<Animation> ();
		
		//Set BigWin Text
		bigWinTxt.gameObject.GetComponent<SpriteRenderer> ().sprite = textFile.GetSprite ("Big win");
		// Filled from the highest place down, so CalcDisplayNumbers can index it with numSet 0..4.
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
		
		//Particles
		if (PlayerPrefs.GetInt ("Effects") == 0)
			transform.Find ("BigWinParticles").gameObject.SetActive (true);
		else
			transform.Find ("BigWinParticles").gameObject.SetActive (false);
		
		thisAnim = GetComponent<Animation>();
		
		//Make sure the animation isn't running - fixes problem with big win appearing small after a small win
		thisAnim.Stop ("BigWin_In");
		thisAnim.Rewind ("BigWin_In");
		
		//Set when to stop incrementing the win
		coinMax = 5000;
		
		//Set Number Timing
		if (amm < 100) {
			// Small wins count slowly and large ones fast: with steps of 27, amm 50 shows 0, 27,
			// 50 at 0.75 s each, while amm 5000 takes 186 steps at 0.05 s, about 9.3 s.
			countTime = 0.75f;
		}
		else if (amm < 1000) {
			countTime = 0.1f;
		}
		else if (amm < 10000) {
			countTime = 0.05f;
		}
		else if (amm < 100000) {
			countTime = 0.01f;
		}
		
		// True runs the opening sequence; false runs the closing one, which the open path also
		// starts itself after counting.
		if (openClose)
		{
			//Hide the Win Num Imgs
			slotEngine.isInBigWin = true;
			chestIsClosing = false;
			completeNumShow = false;
			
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
			
			blackFade.gameObject.SetActive (true);
			blackFade.fadeMax = 0.8f;
			blackFade.fadeType = "FadeIn";
			blackFade.gameObject.transform.localPosition = new Vector3 (0f, 0f, -3f);
			
			cam.Play ("Cam_Shake");
			
			if (PlayerPrefs.GetInt ("Vibrate") == 0)
				Handheld.Vibrate ();
			
			//Set vars - 0
			numSet = 0;
			// CalcDisplayNumbers advances numSet and multiplies minusNum, so both are reset before
			// each SetVars call.
			minusNum = 1;
			SetVars (0);
			
			thisAnim.Play ("BigWin_In");
			if (PlayerPrefs.GetInt ("Sound") == 0)
			{
				slotSetUp.soundSource_2.clip = slotSetUp.chestOpen;
				slotSetUp.soundSource_2.Play ();
			}
			
			//Wait for the animation to finish
			yield return new WaitForSeconds (thisAnim["BigWin_In"].length);
			
			// The text bounce and the counter start only after the intro animation's full length
			// has passed.
			bigWinTxt.Play ("BigWinTxtBounce");
			
			//Set Count - do this before animation finishes as that is what you see
			count = 0;
			// The counter runs as its own coroutine beside the coin loop below; when it finishes
			// it sets completeNumShow, which ends that loop.
			StartCoroutine (LoopThroughBigWin (amm));
			
			//Sound
			if (PlayerPrefs.GetInt ("Sound") == 0)
			{
				slotSetUp.soundSource_1.clip = slotSetUp.trumpet;
				slotSetUp.soundSource_1.Play ();
				
				slotSetUp.soundSource_2.clip = slotSetUp.applause;
				slotSetUp.soundSource_2.Play ();
				
				slotSetUp.soundSource_3.clip = slotSetUp.largeCoinDrop;
				slotSetUp.soundSource_3.Play ();
			}
			
			//Move the coins
			for (int i = 0; i < coinMax; i++)
			{
				// One coin every 0.1 s, so the 5000 bound alone would take 500 s; the loop
				// normally ends through completeNumShow or endBigWin.
				if (!completeNumShow)
				{
					GameObject newCoin = Instantiate (coin, coinStart.position, coin.transform.rotation);
					newCoin.GetComponent<Coin_Obj> ().bigWinCoin = true;
					
					newCoin.transform.localScale = new Vector3 (newCoin.transform.localScale.x + 0.4f, newCoin.transform.localScale.y + 0.4f, 1f);
					
					// The int overload of Random.Range excludes the maximum, so x falls in [-7000,
					// 6999] and y in [13000, 17999].
					int randX = Random.Range (-7000, 7000);
					int randY = Random.Range (13000, 18000);
					
					newCoin.GetComponent<Rigidbody> ().AddForce (randX, randY, 0);
					yield return new WaitForSeconds (0.1f);
					
					// Setting i to coinMax makes the loop condition fail after i++, so the loop
					// ends after this coin.
					if (endBigWin)
						i = coinMax;
				}
				else
					break;
			}
			
			//Wait
			yield return new WaitForSeconds (3f);
			// The open path closes itself 3 s after the coins stop, unless a close call has
			// already set chestIsClosing.
			if (!chestIsClosing)
				StartCoroutine (OpenCloseChest (false, amm));
		}
		else
		{
			// These flags stop the counter and coin loops at their next check. count receives the
			// final amount, and amm = 0 only changes this coroutine's own copy.
			completeNumShow = true;
			chestIsClosing = true;
			count = amm;
			amm = 0;
			
			//Wait
			yield return new WaitForSeconds (1f);
			
			if (PlayerPrefs.GetInt ("Sound") == 0)
			{
				slotSetUp.soundSource_2.clip = slotSetUp.chestClose;
				slotSetUp.soundSource_2.Play ();
			}
			
			bigWinTxt.Stop ("BigWinTxtBounce");
			thisAnim.Play ("BigWin_Out");
			
			// In a bonus the fade goes to full black at z -25 with FadeInAndOut/BonusGame, and the
			// code carries on without waiting for BigWin_Out; otherwise it fades out and waits for
			// the out animation's length.
			if (slotEngine.isInBonus)
			{
				blackFade.gameObject.SetActive (true);
				blackFade.fadeMax = 1f;
				blackFade.gameObject.transform.localPosition = new Vector3 (0, 0, -25f);
				blackFade.fadeType = "FadeInAndOut";
				blackFade.fadeInOutType = "BonusGame";
			}
			else
			{
				blackFade.gameObject.SetActive (true);
				blackFade.fadeMax = 0f;
				blackFade.fadeType = "FadeOut";
				
				//Wait for the animation to finish
				yield return new WaitForSeconds (thisAnim["BigWin_Out"].length);
			}
			
			//Fix button delay (IF NEEDED)
			slotEngine.GameState.State = Model.State.ResetSpin;
			
			// The flags are cleared before deactivation so the next big win starts clean;
			// deactivating the GameObject also stops any coroutines still running on this
			// component.
			endBigWin = false;
			slotEngine.isInBigWin = false;
			
			gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Counts up in steps of 27, showing each value for countTime: for amm 100 it shows 0, 27, 54,
	/// 81, and then 108 ends the loop.
	/// </summary>
	public IEnumerator LoopThroughBigWin (int amm)
	{
		for (count = 0; count <= amm; count+=27)
		{
			if (!completeNumShow)
			{
				//Set vars - 0
				numSet = 0;
				minusNum = 1;
				SetVars (count);
				
				yield return new WaitForSeconds (countTime);
			}
			else
			{
				break;
			}
		}
		//Set vars - i
		numSet = 0;
		minusNum = 1;
		// Steps of 27 rarely land on amm, so the exact amount is always shown last; this also runs
		// after a break, so closing early jumps straight to the final number.
		SetVars (amm);
		
		completeNumShow = true;
	}
	
	/// <summary>
	/// Resets every digit to 0 and shows all of them, then hides the unused places and positions
	/// the rest by digit count. Only 0 to 99,999 has a layout; at 100000 or more no branch matches,
	/// and all digits stay shown in their last positions.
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
			numImg_0.transform.localPosition = new Vector3 (0f, 0f, 0f);
			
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
			// Four digits: the comma sits between numImg_3 (thousands) and numImg_2, shifted down
			// by 0.307.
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
	/// Picks the sprite for one place, subtracts that place's value, and recurses for the next
	/// place. Trace for 4305: Num_4=0, Num_3=4 (rest 305), Num_2=3 (rest 5), Num_1=0, Num_0=5.
	/// </summary>
	private void CalcDisplayNumbers (int amm)
	{
		SpriteRenderer spriteRend = null;
		
		// Runs at most once because of the break, so it acts as an if that picks the renderer for
		// place numSet.
		while (numSet < spriteRendArr.Length)
		{
			spriteRend = spriteRendArr [numSet];
			break;
		}
		
		// With minusNum = 10^numSet, the thresholds run from 90000/10^numSet down to
		// 10000/10^numSet, so the first match gives the digit for that place.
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
		
		// Stops once the remainder is 0, leaving the lower places at num_0 from SetVars, or after
		// the ones place.
		if (amm > 0 && numSet < spriteRendArr.Length - 1)
		{
			numSet++;
			minusNum *= 10;
			CalcDisplayNumbers (amm);
		}
	}
}
