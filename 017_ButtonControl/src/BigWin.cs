/*
 * Plays the big-win sequence. OpenCloseChest(true, amount) darkens the screen, shakes the camera
 * and plays the chest intro. It then runs LoopThroughBigWin to count a five-digit sprite readout
 * up to the amount while coins spawn. Finally it calls itself with false to play the outro, set
 * the game state to ResetSpin and deactivate the object. The counter and the coin loop share
 * completeNumShow, so whichever sets it first stops the other. SetVars lays out the digits for the
 * number's size, and CalcDisplayNumbers writes one digit per place, most significant first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SlotEngineControl;

public class BigWin : MonoBehaviour {

	/// <summary>
	/// Upper bound on coins spawned in one sequence; OpenCloseChest assigns 5000 on each call,
	/// replacing any inspector value.
	/// </summary>
	public int coinMax;

	/// <summary>
	/// Digit sprites by value; CalcDisplayNumbers assigns them, and SetVars first resets every
	/// digit to num_0 so places the recursion skips still show zero.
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
	/// Digit renderers ordered from most to least significant: index 0 is Num_4 (ten-thousands),
	/// index 4 is Num_0 (units). CalcDisplayNumbers walks this array with numSet.
	/// </summary>
	SpriteRenderer[] spriteRendArr = new SpriteRenderer[5];
	/// <summary>
	/// Seconds between counter steps, chosen from the win size in OpenCloseChest; for amounts of
	/// 100000 or more no branch matches and the previous value stays.
	/// </summary>
	private float countTime = 0.00001f;

	/// <summary>
	/// Set from outside to cut the coin shower short; the close branch clears it again.
	/// </summary>
	public bool endBigWin;

	SlotGameEngine slotEngine;
	Slot_Type_SetUp_Control.Slot_Type_SetUp slotSetUp;
	FadingSprite blackFade;
	TextFile textFile;
	GameObject coin;
	GameObject winImg_Nums;
	Animation thisAnim;
	Animation cam;
	Animation bigWinTxt;
	Transform coinStart;
	/// <summary>
	/// Place-value divisor and array index carried through the recursive CalcDisplayNumbers;
	/// callers reset them to 1 and 0 before each SetVars call.
	/// </summary>
	int minusNum;
	int numSet;
	/// <summary>
	/// Current counted value, shared by LoopThroughBigWin and the close branch of OpenCloseChest.
	/// </summary>
	int count;
	GameObject numImg_0;
	GameObject numImg_1;
	GameObject numImg_2;
	GameObject numImg_3;
	GameObject numImg_4;
	GameObject comma;

	/// <summary>
	/// Prevents a second close: the close branch sets it, and the open branch checks it before
	/// scheduling its own close.
	/// </summary>
	bool chestIsClosing;
	/// <summary>
	/// True once the final amount is displayed or closing has begun; both the counting loop and the
	/// coin loop stop on it.
	/// </summary>
	public bool completeNumShow;

	/// <summary>
	/// Resolves scene objects by name; the digit objects found here must exist before
	/// OpenCloseChest runs.
	/// </summary>
	void Start () {
		textFile = GameObject.Find ("Text").GetComponent<TextFile> ();
		slotSetUp = GameObject.Find ("Slot_Type_SetUp").GetComponent<Slot_Type_SetUp_Control.Slot_Type_SetUp> ();
		slotEngine = GameObject.Find ("SlotGameEngine").GetComponent<SlotGameEngine>();
		blackFade = GameObject.Find ("BlackFade_Hold").transform.Find ("BlackFade").GetComponent<FadingSprite>();
		coin = slotSetUp.coin;
		winImg_Nums = transform.Find ("Win_Num_Imgs").gameObject;
		coinStart = transform.Find ("CoinStart");
		thisAnim = GetComponent<Animation> ();
		bigWinTxt = transform.Find ("BigWinTxt").GetComponent<Animation> ();

		cam = GameObject.Find ("Main Camera").GetComponent<Animation> ();

		bigWinTxt.gameObject.GetComponent<SpriteRenderer> ().sprite = textFile.GetSprite ("Big win");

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
	}
		
	/// <summary>
	/// The open branch runs the whole show and schedules its own close after the coins stop and a 3
	/// s pause. The close branch can also be started directly to end early.
	/// </summary>
	public IEnumerator OpenCloseChest(bool openClose, int amm){

		// A stored 0 means the setting is on, here and for Vibrate and Sound below.
		if(PlayerPrefs.GetInt("Effects") == 0){
			transform.Find ("BigWinParticles").gameObject.SetActive (true);
		}else{
			transform.Find ("BigWinParticles").gameObject.SetActive (false);
		}

		// Stopping and rewinding lets the intro replay from its start on a repeat win.
		thisAnim = GetComponent<Animation>();
		thisAnim.Stop("BigWin_In");
		thisAnim.Rewind("BigWin_In");

		coinMax = 5000;
		// Smaller wins tick slower so the count still takes visible time. With steps of 27, an
		// amount of 500 takes 19 steps (0 to 486) at 0.1 s each.
		if (amm < 100) {
			countTime = 0.75f;
		} else if (amm >= 100 && amm < 1000) {
			countTime = 0.1f;
		} else if (amm >= 1000 && amm < 10000) {
			countTime = 0.05f;
		} else if (amm >= 10000 && amm < 100000) {
			countTime = 0.01f;
		}

		yield return new WaitForSeconds (0.1f);

		if (openClose) {

			slotEngine.isInBigWin = true;


			chestIsClosing = false;
			completeNumShow = false;

			// Resets the readout to a single centred 0 before the intro plays.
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

			// A partial black overlay (0.8) at z -3 dims what lies behind the chest.
			blackFade.gameObject.SetActive(true);
			blackFade.fadeMax = 0.8f;
			blackFade.fadeType = "FadeIn";
			blackFade.gameObject.transform.localPosition = new Vector3 (0, 0, -3);

			cam.Play ("Cam_Shake");

			if(PlayerPrefs.GetInt("Vibrate") == 0){
				Handheld.Vibrate ();
			}

			thisAnim.Play ("BigWin_In");

			yield return new WaitForSeconds (0.5f);

			if(PlayerPrefs.GetInt("Sound") == 0){
				slotSetUp.soundSource_2.clip = slotSetUp.chestOpen;
				slotSetUp.soundSource_2.Play ();
			}

			yield return new WaitForSeconds (thisAnim["BigWin_In"].length);

			bigWinTxt.Play("BigWinTxtBounce");

			count = 0;
			// The counter runs concurrently, and this coroutine continues straight on to the
			// sounds and coins.
			StartCoroutine (LoopThroughBigWin(amm));

			if(PlayerPrefs.GetInt("Sound") == 0){
				slotSetUp.soundSource_1.clip = slotSetUp.trumpet;
				slotSetUp.soundSource_1.Play ();

				slotSetUp.soundSource_2.clip = slotSetUp.applause;
				slotSetUp.soundSource_2.Play ();

				slotSetUp.soundSource_3.clip = slotSetUp.largeCoinDrop;
				slotSetUp.soundSource_3.Play ();
			}

			// Spawns one coin every 0.1 s with a random upward force until the counter finishes or
			// endBigWin is set; setting i to coinMax ends the loop after the current coin.
			for (int i = 0; i < coinMax; i++) {
				if (!completeNumShow) {
					GameObject coinIns = Instantiate (coin, coinStart.position, coin.transform.rotation) as GameObject;
					coinIns.GetComponent<Coin_Obj> ().bigWinCoin = true;
					coinIns.transform.localScale = new Vector3 (coinIns.transform.localScale.x + 0.4f, coinIns.transform.localScale.y + 0.4f, 1);
					int forceX = Random.Range (-7000, 7000);
					int forceY = Random.Range (13000, 18000);
					coinIns.GetComponent<Rigidbody> ().AddForce (forceX, forceY, 0);

					yield return new WaitForSeconds (0.1f);
					if (endBigWin) {
						i = coinMax;
					}
				} else {
					break;
				}
			}

			yield return new WaitForSeconds (3);

			// If the close branch has already started, no second close is scheduled.
			if (!chestIsClosing) {
				StartCoroutine (OpenCloseChest (false, amm));
			}

		} else {
			// Setting completeNumShow first makes the counter and the open branch's coin loop exit
			// at their next check.
			completeNumShow = true;
			chestIsClosing = true;

			// count takes the final amount; the argument is not read again in this branch.
			count = amm;
			amm = 0;

			yield return new WaitForSeconds (1);


			if(PlayerPrefs.GetInt("Sound") == 0){
				slotSetUp.soundSource_2.clip = slotSetUp.chestClose;
				slotSetUp.soundSource_2.Play ();
			}

			bigWinTxt.Stop ("BigWinTxtBounce");
			thisAnim.Play ("BigWin_Out");

			// During bonus play the overlay goes fully black at z -25 and fades in and out for the
			// bonus transition, without waiting. Otherwise it fades out and waits for the outro to
			// finish.
			if(slotEngine.isInBonus){
				blackFade.gameObject.SetActive(true);
				blackFade.fadeMax = 1;
				blackFade.gameObject.transform.localPosition = new Vector3(0,0,-25);
				blackFade.fadeType = "FadeInAndOut";
				blackFade.fadeInOutType = "BonusGame";
			}else{
				blackFade.gameObject.SetActive(true);
				blackFade.fadeMax = 0;
				blackFade.fadeType = "FadeOut";

				yield return new WaitForSeconds (thisAnim["BigWin_Out"].length);
			}
				
			// Returning the engine to ResetSpin and clearing isInBigWin hands control back;
			// deactivating the object also halts its coroutines that are still running.
			slotEngine.GameState.State = Model.State.ResetSpin;

			endBigWin = false;

			slotEngine.isInBigWin = false;

			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows count, count+27 and so on while count &lt;= amm, one step per countTime. For amm 100
	/// it shows 0, 27, 54 and 81; count 108 then exits and the exact 100 is shown. Setting
	/// completeNumShow at the end stops the coin loop.
	/// </summary>
	public IEnumerator LoopThroughBigWin(int amm){
		count = 0;
		while (count <= amm) {
			if(!completeNumShow){
				numSet = 0;
				minusNum = 1;
				SetVars(count);
				yield return new WaitForSeconds (countTime);
				count += 27;
			}else{
				break;
			}
		}
		numSet = 0;
		minusNum = 1;
		SetVars (amm);
		completeNumShow = true;
	}

	/// <summary>
	/// Hides digit objects above the number's size and places the rest as a group. From 1000 up the
	/// comma sits between the thousands and hundreds digits. Amounts of 100000 or more match no
	/// branch and keep all digits at their last positions.
	/// </summary>
	void SetVars(int amm){

		// Every sprite returns to 0 because CalcDisplayNumbers stops once the remainder is zero
		// and leaves lower places untouched; for 1200 it writes only the 1 and the 2.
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
			numImg_0.transform.localPosition = new Vector3 (0, 0, 0);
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
	/// Writes the digit for the place at numSet, whose weight is 10000/minusNum. It compares amm
	/// against 9 down to 1 times that weight, subtracts the match and recurses on the remainder.
	/// For 1234: the ten-thousands place gets 0, the thousands gets 1 leaving 234, then 2, 3 and 4.
	/// </summary>
	void CalcDisplayNumbers(int amm){
		
		SpriteRenderer currSpriteRenderer = null;

		// Works as a bounds-checked lookup: takes the renderer at numSet and leaves at once.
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

		// Stops when nothing remains or the units place has just been written, so the index never
		// passes the array's end.
		if(amm > 0 && numSet + 1 < spriteRendArr.Length){
			numSet += 1;
			minusNum *= 10;
			CalcDisplayNumbers (amm);
		}


	}
}
