/*
 * Runs one roulette table through each round: chips are placed and recorded, bets are undone,
 * cleared or replayed, the stake is sent for a spin, and the win is paid out and shown. Each chip
 * placed is stored in parallel arrays at index totalChipsOnBoard, and per-area totals are kept in
 * gameBoard.betAreaAmms. StartServerCall takes the stake from the balance and sends an
 * "area:amount" list to serverCalls. The JSON handed to SetResultAndStartWheels supplies the
 * symbols and winning areas and starts the wheels. BackFromWheels marks the winning chips, counts
 * the win up, and takes the balance from that JSON. The idle flag is false from StartServerCall
 * until BackFromWheels or ResetBoard finishes, and ShowAd checks it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Utility.SimpleJSON;

public class GameControl : MonoBehaviour
{
	/// <summary>
	/// FadeUIOnOff only touches image entries from index 6 and text entries from index 3; earlier
	/// entries never fade here.
	/// </summary>
	public Image[] uiEleImg = new Image[1];
	public Text[] uiEleTxt = new Text[1];

	/// <summary>
	/// Index 0 is the wheels button, which must have a CircleHolder/WheelsNumTxt child. Index 1 is
	/// faded on its own by AddChip, ClearBet, Rebet and BackFromWheels, and FadeButtonsOnOff skips
	/// it.
	/// </summary>
	public Buttons[] playFieldBtns = new Buttons[1];

	/// <summary>
	/// Rebet overwrites this for each chip it replays and then restores it from holdChipAmm.
	/// </summary>
	public float chosenChipAmm = 1f;
	/// <summary>
	/// Indexed by chipInt (0 to 4); each new chip spawns at the position of the selector for its
	/// type.
	/// </summary>
	public Transform[] chipSelectArr = new Transform[5];

	/// <summary>
	/// Multiplies betAmm into the stake, and sets how many GameResult entries and winNums are read.
	/// </summary>
	private int numOfWheels = 1;
	public Buttons settBtn;
	public Transform chipHighlight;
	public Transform wheelsMiniMenu;

	public GameObject winOnBoardEle;
	private Text winOnBoardTxt;
	public GameObject chipObj;

	private Text wheelsNumTxt;
	private Text betNumTxt;
	private Text totOnTableTxt;
	private Text minMaxTxt;
	private Text balanceTxt;
	private Text winNumTxt;

	/// <summary>
	/// chipsOnBoard, chipAreaNum and the three Hold arrays are parallel: slot k describes the k-th
	/// chip placed, with room for 500.
	/// </summary>
	private MoveChip[] chipsOnBoard = new MoveChip[500];
	/// <summary>
	/// Winning area numbers from the last result, packed from index 0; unused slots hold -1.
	/// </summary>
	private int[] winAreaNums = new int[160];

	private StartUp startUp;
	private ServerCalls serverCalls;
	private HotColdNumControl hotColdCont;
	private HistoryControl historyCont;
	private RouletteWheelsController RWC;
	private GameBoard gameBoard;

	private ColourLerp fieldLight;

	/// <summary>
	/// Reduced locally in StartServerCall, refunded by ResetBoard, and replaced by the server's
	/// Balance in BackFromWheels.
	/// </summary>
	public float balanceAmm = 10000f;
	/// <summary>
	/// Count of live chips, which is also the next free slot in the parallel arrays; ClearBet
	/// resets it to 0.
	/// </summary>
	private int totalChipsOnBoard;
	private int[] chipAreaNum = new int[500];

	/// <summary>
	/// Number of chips Rebet replays. It follows totalChipsOnBoard except during a rebet, and
	/// ClearBet leaves it alone, so the last layout survives a clear.
	/// </summary>
	public int totalChipsRecorded;
	private int chipInt;

	public bool gameStarted;

	public bool callFailed;
	public bool idle = true;

	public bool isClearing;

	/// <summary>
	/// Caps betAmm, which is the amount for one wheel, not the stake across all wheels.
	/// </summary>
	public float maxBetAmm = 500f;

	/// <summary>
	/// Amount on the table for a single wheel; the stake charged is betAmm × numOfWheels.
	/// </summary>
	public float betAmm;
	public float winAmm;

	private float[] coinValueArr = new float[5];

	/// <summary>
	/// True while a DisplayRedText flash runs; callers check it so only one flash runs at a time.
	/// </summary>
	private bool canShowRedTxt;

	/// <summary>
	/// Per-chip amount, chip type and landing transform, kept so Rebet can replay the layout after
	/// a clear.
	/// </summary>
	private float[] chosenChipAmmHold = new float[500];
	private int[] chipIntHold = new int[500];
	private Transform[] chipEndPosHold = new Transform[500];

	private bool clearedBet;
	private bool rebet;
	/// <summary>
	/// Records whether FadeButtonsOnOff(false) was the last call made, so callers skip a repeat of
	/// the same fade.
	/// </summary>
	private bool buttonsFadeIn;

	/// <summary>
	/// The player's own chip selection, restored after Rebet has replayed chips of other types.
	/// </summary>
	private int holdChipInt;
	private float holdChipAmm;

	private string[] winNums = new string[1];

	/// <summary>
	/// True for half a second after BackFromWheels triggers an ad.
	/// </summary>
	public bool adWait;

	// Use this for initialization
	void Start()
	{
		// Collaborators are found by GameObject name. If any name is missing from the scene,
		// GetComponent is called on null and Start throws.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		RWC = GameObject.Find("RouletteWheelsController").GetComponent<RouletteWheelsController>();
		gameBoard = GameObject.Find("GameBoard").GetComponent<GameBoard>();
		historyCont = GameObject.Find("HistoryControl").GetComponent<HistoryControl>();
		hotColdCont = GameObject.Find("HotColdNumControl").GetComponent<HotColdNumControl>();
		serverCalls = GameObject.Find("ServerCalls").GetComponent<ServerCalls>();
		startUp = GameObject.Find("StartUp").GetComponent<StartUp>();
		fieldLight = GameObject.Find("ShadowTableCover").GetComponent<ColourLerp>();

		wheelsNumTxt = playFieldBtns[0].transform.Find("CircleHolder").Find("WheelsNumTxt").GetComponent<Text>();
		betNumTxt = GameObject.Find("BetTxt").GetComponent<Text>();
		totOnTableTxt = GameObject.Find("TotOnTableTxt").GetComponent<Text>();
		minMaxTxt = GameObject.Find("MinMaxTxt").GetComponent<Text>();
		balanceTxt = GameObject.Find("BalanceTxt").GetComponent<Text>();
		winNumTxt = GameObject.Find("WinTxt").GetComponent<Text>();

		winOnBoardTxt = winOnBoardEle.transform.Find("WinOnBoardNumTxt").GetComponent<Text>();
		bigWin = winOnBoardEle.transform.Find("BigWinImg").GetComponent<AnimateSymbol>();
	}

	/// <summary>
	/// Shows the ad only while no round is running; during a spin the request is only logged.
	/// </summary>
	public void ShowAd()
	{
		if (idle)
		{
			Debug.Log("Showing Ad Now");
			gameBoard.hitObj = null;
			AdController.ShowAd();
		}
		else
		{
			Debug.Log("Tried To Show Ad");
		}
	}

	/// <summary>
	/// Each chip selector must have a ChipTxt child.
	/// </summary>
	public void ActivateChipTxts()
	{
		for (int i = 0; i < chipSelectArr.Length; i++)
		{
			chipSelectArr[i].Find("ChipTxt").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Resets the selected amount and its held copy to 1 so that Rebet restores 1, then waits 0.25
	/// s before marking the game started.
	/// </summary>
	public IEnumerator SetGameStarted()
	{
		//Find Balance
		balanceTxt.text = balanceAmm.ToString("F2");

		chosenChipAmm = 1f;
		holdChipAmm = chosenChipAmm;

		Debug.Log("GetsHere");

		yield return Get(0.25f);

		gameStarted = true;
	}

	/// <summary>
	/// Reads the Configuration block of a server response. Every value must be a JSON string, and
	/// InvariantCulture makes "0.50" parse the same on any device locale.
	/// </summary>
	public void SetCoinSizesToArray(JSONNode result)
	{
		JSONArray jArr = result["Configuration"]["CoinSizes"].AsArray;

		// Resized to the length of the CoinSizes list, whatever length it had before.
		coinValueArr = new float[jArr.Count];
		var maxBet = float.Parse((string)result["Configuration"]["MaxBet"], CultureInfo.InvariantCulture);
		var minBet = float.Parse((string)result["Configuration"]["MinBet"], CultureInfo.InvariantCulture);

		for (int i = 0; i < coinValueArr.Length; i++)
		{
			coinValueArr[i] = float.Parse((string)result["Configuration"]["CoinSizes"][i], CultureInfo.InvariantCulture);
		}

		// For MinBet "0.5" and MaxBet "500" this shows "MIN 0.50" and "MAX 500.00" on two lines.
		minMaxTxt.text = "MIN " + minBet.ToString("F2") + "\nMAX " + maxBet.ToString("F2");
	}

	/// <summary>
	/// Maps UI buttons 1–5 to amounts 1, 5, 25, 50 and 100 and to chipInt 0–4. Any other chipType
	/// keeps the previous selection, but the highlight still moves.
	/// </summary>
	public void SetChip(int chipType, Transform chip)
	{
		gameBoard.hitObj = null;

		switch (chipType)
		{
			case 1:
				chosenChipAmm = 1f; //connected to the buttons on the UI
				chipInt = 0;

				break;
			case 2:
				chosenChipAmm = 5f; //connected to the buttons on the UI
				chipInt = 1;

				break;
			case 3:
				chosenChipAmm = 25f; //connected to the buttons on the UI
				chipInt = 2;


				break;
			case 4:
				chosenChipAmm = 50f; //connected to the buttons on the UI
				chipInt = 3;


				break;
			case 5:
				chosenChipAmm = 100f; //connected to the buttons on the UI
				chipInt = 4;


				break;


		}

		// Copied so Rebet can put the player's choice back after replaying.
		holdChipInt = chipInt;
		holdChipAmm = chosenChipAmm;

		chipHighlight.parent = chip;
		chipHighlight.localPosition = new Vector2(0, 0.045f);
	}

	/// <summary>
	/// Mode 0 adds, 1 subtracts, 2 zeroes, and any other value only refreshes the text
	/// (SetNoOfWheels passes 3). With betAmm 25 and 3 wheels the bet text shows "75.00" and the
	/// table text "On Table 25.00".
	/// </summary>
	private void UpdateBet(int addMinusMult, float amm)
	{
		if (addMinusMult == 0)
		{
			Debug.Log("BetUp");
			betAmm += amm;
		}
		else if (addMinusMult == 1)
		{
			betAmm -= amm;
		}
		else if (addMinusMult == 2)
		{
			betAmm = 0;
		}

		betNumTxt.text = (betAmm * numOfWheels).ToString("F2");
		totOnTableTxt.text = "On Table " + betAmm.ToString("F2");
	}

	/// <summary>
	/// The chip is accepted only if the per-wheel total stays within maxBetAmm: with 480 on the
	/// table, a 25 chip makes 505 against a 500 cap and only flashes the min/max text.
	/// </summary>
	public IEnumerator AddChip(Transform endTrans, int areaNum, float chipAmm)
	{
		winNumTxt.text = "0.00";
		ResetSettMenu();

		// Runs even when the chip is rejected.
		playFieldBtns[1].fadeInOut = true;
		playFieldBtns[1].canFade = true;

		if (betAmm + chipAmm <= maxBetAmm)
		{
			if (!buttonsFadeIn)
			{
				FadeButtonsOnOff(false);
			}

			ResetWheelsMenu();

			// chipInt is read here, before the coroutine's only yield, which is why Rebet can
			// change it between StartCoroutine calls.
			GameObject holdChip = Instantiate(chipObj, chipSelectArr[chipInt].transform.position, Quaternion.identity);
			holdChip.GetComponent<MoveChip>().SetUpChip(chipInt, endTrans, chipSelectArr[chipInt].transform, chipAmm);

			// The chip's record is written at the current count, then the count advances, so slot
			// k always belongs to the k-th chip.
			chipAreaNum[totalChipsOnBoard] = areaNum;
			gameBoard.betAreaAmms[areaNum] += chipAmm;

			chosenChipAmmHold[totalChipsOnBoard] = chipAmm;
			chipIntHold[totalChipsOnBoard] = chipInt;
			chipEndPosHold[totalChipsOnBoard] = endTrans;

			chipsOnBoard[totalChipsOnBoard] = holdChip.GetComponent<MoveChip>();

         totalChipsOnBoard++;

			UpdateBet(0, chipAmm);

			// During a rebet the replay count must stay fixed while the loop in Rebet is still
			// reading it.
			if (!rebet)
			{
				totalChipsRecorded = totalChipsOnBoard;
			}
		}
		else
		{
			// Skipped while a flash is already running.
			if (!canShowRedTxt)
			{
				StartCoroutine(DisplayRedText(minMaxTxt));
			}
		}

		//Short Wait for better UX
		yield return Get(0.1f);
	}

	/// <summary>
	/// Removes the most recent chip from the bet, its area total and both counters. There must be
	/// at least one chip, or index -1 is read. Lowering totalChipsRecorded stops Rebet from
	/// replaying the undone chip.
	/// </summary>
	public void UndoBet()
	{
		gameBoard.hitObj = null;
		ResetSettMenu();

		chipsOnBoard[totalChipsOnBoard - 1].ClearBetChip(false);
		UpdateBet(1, chipsOnBoard[totalChipsOnBoard - 1].chipHoldAmm);

		gameBoard.betAreaAmms[chipAreaNum[totalChipsOnBoard - 1]] -= chipsOnBoard[totalChipsOnBoard - 1].chipHoldAmm;

		totalChipsOnBoard--;
		totalChipsRecorded--;

		// Once the board is empty, the buttons fade back the other way.
		if (totalChipsOnBoard == 0)
		{
			if (buttonsFadeIn)
			{
				FadeButtonsOnOff(true);
			}
		}
	}

	/// <summary>
	/// Zeroes the area total of every chip's area. With forceChip, every chip is cleared and the
	/// bet zeroed. Without it, winning chips stay on the table so BackFromWheels can clear them
	/// after the payout. At least one chip must be on the board.
	/// </summary>
	public void ClearBet(bool forceChip, bool moveWinChips)
	{
		gameBoard.hitObj = null;
		ResetSettMenu();

		if (buttonsFadeIn)
		{
			FadeButtonsOnOff(true);
		}

		clearedBet = true;
		isClearing = true;

		chipsOnBoard[totalChipsOnBoard - 1].lastChip = true; //Handles Logic for keeping Rebet Button

		for (int i = 0; i < totalChipsOnBoard; i++)
		{
			if (chipsOnBoard[i] != null)
			{
				gameBoard.betAreaAmms[chipAreaNum[i]] = 0;

				if (forceChip)
				{
					chipsOnBoard[i].ClearBetChip(false);
					UpdateBet(2, 0);
				}
				else
				{
					if (!chipsOnBoard[i].winChip)
					{
						chipsOnBoard[i].ClearBetChip(true);
					}
				}
			}
		}

		if (forceChip)
		{
			playFieldBtns[1].fadeInOut = false;
			playFieldBtns[1].canFade = true;
		}

		// The Hold arrays and totalChipsRecorded are kept, so Rebet can rebuild this layout.
		totalChipsOnBoard = 0;
	}

	/// <summary>
	/// Replays each recorded chip through AddChip, so the maxBetAmm check applies again. From a
	/// cleared board, AddChip writes chip i back into slot i with the same values it read.
	/// </summary>
	public void Rebet()
	{
		gameBoard.hitObj = null;
		UpdateBet(2, 0);
		winNumTxt.text = "0.00";
		ResetSettMenu();

		rebet = true;

		playFieldBtns[1].fadeInOut = true;
		playFieldBtns[1].canFade = true;

		for (int i = 0; i < totalChipsRecorded; i++)
		{
			chosenChipAmm = chosenChipAmmHold[i];
			chipInt = chipIntHold[i];

			StartCoroutine(AddChip(chipEndPosHold[i], chipAreaNum[i], chosenChipAmm));
		}

		// Restores the player's selection, which the loop overwrote.
		chipInt = holdChipInt;
		chosenChipAmm = holdChipAmm;

		if (!buttonsFadeIn)
		{
			FadeButtonsOnOff(false);
		}

		rebet = false;
	}

	/// <summary>
	/// onOff false fades the listed elements in, true fades them out. StartServerCall passes true
	/// for the spin, and BackFromWheels and ResetBoard pass false.
	/// </summary>
	private void FadeUIOnOff(bool onOff)
	{
		if (onOff == false)
		{
			for (int i = 0; i < uiEleImg.Length; i++)
			{
				if (i > 5)
				{
					StartCoroutine(FadeIn(uiEleImg[i], null, false));
				}
			}

			for (int i = 0; i < uiEleTxt.Length; i++)
			{
				if (i > 2)
				{
					StartCoroutine(FadeIn(null, uiEleTxt[i], true));
				}
			}
		}
		else
		{
			for (int i = 0; i < uiEleImg.Length; i++)
			{
				if (i > 5)
				{
					StartCoroutine(FadeOut(uiEleImg[i], null, false, null));
				}
			}

			for (int i = 0; i < uiEleTxt.Length; i++)
			{
				if (i > 2)
				{
					StartCoroutine(FadeOut(null, uiEleTxt[i], true, null));
				}
			}
		}
	}

	/// <summary>
	/// false sets fadeInOut false on every button except index 1, and true sets it true. canFade is
	/// set in both cases so Buttons acts on the change.
	/// </summary>
	private void FadeButtonsOnOff(bool onOff)
	{
		if (onOff == false)
		{
			buttonsFadeIn = true;
			for (int i = 0; i < playFieldBtns.Length; i++)
			{
				if (i != 1)
				{
					playFieldBtns[i].fadeInOut = false;
					playFieldBtns[i].canFade = true;
				}
			}
		}
		else
		{
			for (int i = 0; i < playFieldBtns.Length; i++)
			{
				if (i != 1)
				{
					playFieldBtns[i].fadeInOut = true;
					playFieldBtns[i].canFade = true;
				}
			}
			buttonsFadeIn = false;
		}
	}

	/// <summary>
	/// Mode 3 in UpdateBet refreshes the stake text for the new wheel count. All three wheel
	/// buttons go back to spriteEle[1] and the chosen one gets spriteEle[0]; a value outside 1–3
	/// leaves none selected.
	/// </summary>
	public void SetNoOfWheels(int no)
	{
		gameBoard.hitObj = null;
		numOfWheels = no;
		wheelsNumTxt.text = numOfWheels.ToString();
		UpdateBet(3, 0);
		ResetWheelsMenu();
		ResetSettMenu();

		wheelsMiniMenu.Find("Wheel1Btn").GetComponent<Image>().sprite = wheelsMiniMenu.Find("Wheel1Btn").GetComponent<Buttons>().spriteEle[1];
		wheelsMiniMenu.Find("Wheel2Btn").GetComponent<Image>().sprite = wheelsMiniMenu.Find("Wheel2Btn").GetComponent<Buttons>().spriteEle[1];
		wheelsMiniMenu.Find("Wheel3Btn").GetComponent<Image>().sprite = wheelsMiniMenu.Find("Wheel3Btn").GetComponent<Buttons>().spriteEle[1];

		switch (no)
		{
			case 1:
				wheelsMiniMenu.Find("Wheel1Btn").GetComponent<Image>().sprite = wheelsMiniMenu.Find("Wheel1Btn").GetComponent<Buttons>().spriteEle[0];
				break;
			case 2:
				wheelsMiniMenu.Find("Wheel2Btn").GetComponent<Image>().sprite = wheelsMiniMenu.Find("Wheel2Btn").GetComponent<Buttons>().spriteEle[0];
				break;
			case 3:
				wheelsMiniMenu.Find("Wheel3Btn").GetComponent<Image>().sprite = wheelsMiniMenu.Find("Wheel3Btn").GetComponent<Buttons>().spriteEle[0];
				break;
		}
	}

	/// <summary>
	/// Sends the bet for a spin, tallying which kinds of bet were placed. idle goes false first, so
	/// ShowAd stays silent until the round ends.
	/// </summary>
	public void StartServerCall()
	{
		bool placedZeros = false;
		bool placedNumber = false;
		bool placedNumberBundle = false;
		bool placedColour = false;
		bool placed2To1 = false;
		bool placedLine = false;
		bool placedOddEven = false;

		string output = "";
		int areasWritten = 0;

		idle = false;
		gameBoard.hitObj = null;
		winNumTxt.text = "0.00";

		chipHighlight.gameObject.SetActive(false);

		// The full stake is betAmm times the wheel count, e.g. 25 on the table with 3 wheels costs
		// 75. If the balance is short, nothing is sent, and the table is idle again with its chip
		// highlight back.
		if (betAmm * numOfWheels <= balanceAmm)
		{
			// The stake is taken before any reply arrives; ResetBoard adds it back if the call
			// fails.
			balanceAmm -= betAmm * numOfWheels;
			balanceTxt.text = balanceAmm.ToString("F2");

			FadeUIOnOff(true);

			// Builds comma-separated "area:amount" pairs, for example 5 on area 17 and 10 on area
			// 46 give "17:5,46:10". gameBoard.betAreaAmms must have at least 161 entries.
			for (int i = 0; i < 161; i++)
			{
				if (gameBoard.betAreaAmms[i] > 0)
				{
					if (areasWritten == 0)
					{
						output += i + ":" + gameBoard.betAreaAmms[i];
						areasWritten++;
					}
					else
               {
						output += "," + i + ":" + gameBoard.betAreaAmms[i];
					}

					// Stat groups by area: 0–36 numbers, 38–40 the 2-to-1 areas, 45/48 odd-even,
					// 46/47 colour, 50–55 and 159–160 zeros, 56–79 lines, 80–158 bundles. Each
					// group counts once per spin, however many of its areas hold chips.
					if (i > 158 && i < 161)
					{
						placedZeros = true;
					}

					if (i > 49 && i < 56)
					{
						placedZeros = true;
					}

					if (i <= 36)
					{
						placedNumber = true;
					}

					if (i > 79 && i < 159)
					{
						placedNumberBundle = true;
					}

					if (i == 46 || i == 47)
					{
						placedColour = true;
					}

					if (i == 38 || i == 39 || i == 40)
					{
						placed2To1 = true;
					}

					if (i > 55 && i < 80)
					{
						placedLine = true;
					}

					if (i == 45 || i == 48)
					{
						placedOddEven = true;
					}
				}

			}

			Debug.Log(output);

			StatTracker.instance.AddIntStat(startUp.statsID + "_numOfWheels", numOfWheels);
			serverCalls.GetSpinResult(output, numOfWheels);
			if (buttonsFadeIn)
			{
				FadeButtonsOnOff(true);
			}

			if (placedZeros)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plcZeros", 1);
			if (placedNumber)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plcNum", 1);
			if (placedNumberBundle)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plcNumBun", 1);
			if (placedColour)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plcCol", 1);
			if (placed2To1)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plc2To1", 1);
			if (placedLine)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plcLines", 1);
			if (placedOddEven)
				StatTracker.instance.AddIntStat(startUp.statsID + "_plcOddEven", 1);
		}
		else
		{
			idle = true;
			chipHighlight.gameObject.SetActive(true);

			if (!canShowRedTxt)
			{
				StartCoroutine(DisplayRedText(balanceTxt));
			}
		}
	}

	/// <summary>
	/// Keeps the response in the static result field for BackFromWheels, which reads Balance from
	/// it later. The response must hold at least numOfWheels GameResult entries.
	/// </summary>
	public void SetResultAndStartWheels(JSONNode newResult)
	{
		winNums = new string[numOfWheels];

		result = newResult;

		winAmm = 0;

		JSONArray jArry1;
		JSONArray jArry2;
		JSONArray jArry3;

		// Counts winning areas across all wheels. winAreaNums is emptied first (-1 is no area), so no
		// slot holds an area from an earlier spin, or area 0 where nothing was written.
		int increase = 0;

		for (int i = 0; i < winAreaNums.Length; i++)
		{
			winAreaNums[i] = -1;
		}

		// The three branches do the same work for wheel 0, wheel 1 and any later wheel. Each
		// BetResults entry of the first Winnings is [area, amount], and its amount adds to winAmm.
		// For [["17","35"],["46","0"]] winAmm gains 35 and only area 17 is recorded.
		for (int i = 0; i < numOfWheels; i++)
		{
			winNums[i] = (string)result["GameResult"][i]["GameSymbol"]["Character"];

			if (i == 0)
			{
				jArry1 = result["GameResult"][i]["Winnings"][0]["BetResults"].AsArray;

				for (int j = 0; j < jArry1.Count; j++)
				{
					winAmm += float.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][1], CultureInfo.InvariantCulture);

					float holdFloat = (float.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][1], CultureInfo.InvariantCulture));

					if (holdFloat > 0)
					{
						winAreaNums[increase] = (int.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][0]));
						increase++;
					}
				}
				Debug.Log("winArr1 = " + jArry1.Count);
			}

			else if (i == 1)
			{
				jArry2 = result["GameResult"][i]["Winnings"][0]["BetResults"].AsArray;

				for (int j = 0; j < jArry2.Count; j++)
				{
					winAmm += float.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][1], CultureInfo.InvariantCulture);

					float holdFloat = (float.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][1], CultureInfo.InvariantCulture));

					if (holdFloat > 0)
					{
						winAreaNums[increase] = (int.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][0]));
						increase++;
					}
				}
				Debug.Log("winArr1 = " + jArry2.Count);
			}
			else 
			{
				jArry3 = result["GameResult"][i]["Winnings"][0]["BetResults"].AsArray;

				for (int j = 0; j < jArry3.Count; j++)
				{
					winAmm += float.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][1], CultureInfo.InvariantCulture);

					float holdFloat = (float.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][1], CultureInfo.InvariantCulture));

					if (holdFloat > 0)
					{
						winAreaNums[increase] = (int.Parse((string)result["GameResult"][i]["Winnings"][0]["BetResults"][j][0]));
						increase++;
					}
				}
				Debug.Log("winArr1 = " + jArry3.Count);
			}
		}

		Debug.Log("winAmm = " + winAmm);
		Debug.Log("winNums[count] = " + winNums[0]);

		// The wheels are given the symbol of each wheel in order.
		StartCoroutine(RWC.SetUpWheels(numOfWheels, winNums));
	}

	/// <summary>
	/// Pays out after the wheels stop. The win counts up in 20 equal steps of winAmm/20 every 0.1
	/// s, so a win of 50 rises by 2.5 for about 2 s, and the last step clamps to the exact amount.
	/// </summary>
	public IEnumerator BackFromWheels()
	{
		float count = 0;
		float addWinAmm = winAmm / 20;
		float waitTime = 0.1f;

		bool bigWinPopup = false;

		// Captured before ClearBet zeroes the count, so the winning chips left by ClearBet can
		// still be cleared at the end.
		int holdInt = totalChipsOnBoard;

		gameBoard.ShowWinAreas(winNums);
		StartCoroutine(historyCont.UpdateHistory(winNums));
		FadeUIOnOff(false);
		bigWin.gameObject.SetActive(false);
		yield return Get(1f);

		// A chip wins if its area appears in winAreaNums for any wheel.
		for (int i = 0; i < totalChipsOnBoard; i++)
		{
			// This scans all of winAreaNums; slots not written this spin hold -1, which matches no
			// chip.
			for (int j = 0; j < winAreaNums.Length; j++)
			{
				if (chipAreaNum[i] == winAreaNums[j])
				{
					chipsOnBoard[i].winChip = true;
				}
			}
		}

		ClearBet(false, false);

		winOnBoardEle.SetActive(true);
		StartCoroutine(FadeIn(winOnBoardEle.GetComponent<Image>(), null, false));

		if (winAmm > 0)
		{
			winOnBoardTxt.gameObject.SetActive(true);
			winOnBoardEle.transform.Find("LooseTxt").gameObject.SetActive(false);

			winOnBoardTxt.GetComponent<Animation>().Play("WinOnBoardRise");
			StartCoroutine(FadeIn(null, winOnBoardTxt, true));
			StartCoroutine(FadeIn(null, winOnBoardTxt.transform.Find("WinTitleTxt").GetComponent<Text>(), true));

			startUp.PlaySound("WinUp");

			while (count < winAmm)
			{
				if (count + addWinAmm > winAmm)
				{
					count = winAmm;
				}
				else
				{
					count += addWinAmm;
				}

				winNumTxt.text = count.ToString("F2");
				winOnBoardTxt.text = count.ToString("F2");
				yield return Get(waitTime);

				if (!bigWinPopup)
				{
					// Big-win popup shows once, when the count passes 1.5 × the stake: with 20
					// staked it appears once the count goes above 30.
					if (count > (betAmm * numOfWheels) * 1.5f)
					{
						Debug.Log("count = " + count + "  Bet = " + betAmm);
						bigWin.gameObject.SetActive(true);
						bigWin.StartAnimate();
						StartCoroutine(FadeIn(bigWin.GetComponent<Image>(), null, false));

						bigWinPopup = true;
						// GetInt returns 0 when the key was never saved, so the device vibrates
						// unless Vibrate is stored as non-zero.
						if (PlayerPrefs.GetInt("Vibrate") == 0)
						{
							Handheld.Vibrate();
						}
					}
				}
			}

			winNumTxt.text = winAmm.ToString("F2");
			winOnBoardTxt.text = winAmm.ToString("F2");
		}
		else
		{
			winOnBoardTxt.gameObject.SetActive(false);
			winOnBoardEle.transform.Find("LooseTxt").gameObject.SetActive(true);
			StartCoroutine(FadeIn(null, winOnBoardEle.transform.Find("LooseTxt").GetComponent<Text>(), true));
		}

		yield return Get(2f);

		if (winAmm > 0)
		{
			StartCoroutine(FadeOut(null, winOnBoardTxt, true, null));
			StartCoroutine(FadeOut(null, winOnBoardTxt.transform.Find("WinTitleTxt").GetComponent<Text>(), true, null));

			if (bigWinPopup)
			{
				StartCoroutine(FadeOut(bigWin.GetComponent<Image>(), null, false, null));
			} 
		}
		else
		{
			StartCoroutine(FadeOut(null, winOnBoardEle.transform.Find("LooseTxt").GetComponent<Text>(), true, null));
		}

		StartCoroutine(FadeOut(winOnBoardEle.GetComponent<Image>(), null, false, winOnBoardEle));

		// The balance comes from the server, not from the local stake and winAmm.
		balanceAmm = float.Parse((string)result["Balance"], CultureInfo.InvariantCulture);
		balanceTxt.text = balanceAmm.ToString("F2");
		betAmm = 0;

		yield return Get(0.5f);

		if (winAmm > 0)
		{
			startUp.PlaySound("Coins");
		}

		for (int i = 0; i < holdInt; i++)
		{
			if (chipsOnBoard[i] != null)
			{
				chipsOnBoard[i].ClearBetChip(false);
			}
		}

		playFieldBtns[1].fadeInOut = false;
		playFieldBtns[1].canFade = true;
		hotColdCont.UpdateHotCold();

		chipHighlight.gameObject.SetActive(true);
		idle = true;

		// adWait is raised right after the ad is triggered and dropped half a second later.
		if (AdController.AdReady)
		{
			ShowAd();
			adWait = true;
		}

		yield return new WaitForSeconds(0.5f);

		adWait = false;
 	}

	/// <summary>
	/// Raises alpha by 0.1 per wait until it reaches 1. With target false only img is used; with
	/// true only txt, so the other may be null.
	/// </summary>
	private IEnumerator FadeIn(Image img, Text txt, bool target)
	{
		float count = 0;

		while (count < 1)
		{
			count += 0.1f;

			if (target == false)
			{
				img.color = new Color(img.color.r, img.color.g, img.color.b, count);
			}
			else
			{
				txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, count);
			}

			yield return Get(0.01f);
		}
	}

	/// <summary>
	/// Lowers alpha in the same steps, then deactivates hideObj when one is given.
	/// </summary>
	private IEnumerator FadeOut(Image img, Text txt, bool target, GameObject hideObj)
	{
		float count = 1;

		while (count > 0)
		{
			count -= 0.1f;

			if (target == false)
			{
				img.color = new Color(img.color.r, img.color.g, img.color.b, count);
			}
			else
			{
				txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, count);
			}

			yield return Get(0.01f);
		}

		if (hideObj != null)
		{
			hideObj.SetActive(false);
		}
	}

	/// <summary>
	/// After a spin call fails: the stake taken locally goes back and the table, its buttons and the
	/// chips on it are ready to spin again.
	/// </summary>
	public void ResetBoard()
	{
		// This refund is correct only while betAmm and numOfWheels still hold the values
		// StartServerCall charged.
		balanceAmm += betAmm * numOfWheels;
		balanceTxt.text = balanceAmm.ToString("F2");

		FadeUIOnOff(false);
		FadeButtonsOnOff(false);
		chipHighlight.gameObject.SetActive(true);
		idle = true;
	}

	public void ResetSettMenu()
	{
		settBtn.ResetSettBtn();
	}

	public void ResetWheelsMenu()
	{
		playFieldBtns[0].ResetWheelsBtn();
	}

	/// <summary>
	/// Flashes the text red for 0.5 s, then sets it to black, whatever colour it had before.
	/// </summary>
	private IEnumerator DisplayRedText(Text text)
	{
		canShowRedTxt = true;

		text.color = Color.red;

		yield return new WaitForSeconds(0.5f);

		text.color = Color.black;

		canShowRedTxt = false;
	}

	// Update is called once per frame
	void Update()
	{
		// On Escape, which is also the Android back button, playtime in whole seconds since start
		// is recorded and uploaded before quitting.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			StatTracker.instance.AddIntStat(startUp.statsID + "_playtime", Convert.ToInt32(Time.time));
			StatTracker.instance.OverrideUpload();
			ParameterScript.Quit();
		}
	}


	/// <summary>
	/// Caches one WaitForSeconds per exact duration, shared by every instance, so repeated yields
	/// reuse an object instead of allocating.
	/// </summary>
	private static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>();
	public static WaitForSeconds Get(float seconds)
	{
		if (!_timeInterval.ContainsKey(seconds))
			_timeInterval.Add(seconds, new WaitForSeconds(seconds));
		return _timeInterval[seconds];
	}

	//Animation
	AnimateSymbol bigWin;




	/// <summary>
	/// Latest spin response, static and therefore shared by all instances; set in
	/// SetResultAndStartWheels.
	/// </summary>
	public static JSONNode result;
}
