/*
 * Runs a five-card poker round as a state machine that Update polls each frame, using the static
 * CurrentGameState, which other scripts also set. The button handlers act only in their expected
 * state: each clears cardsComplete, starts a server action and the WaitForCards timer, and
 * switches to a transitional state. Each frame, that state waits until the timer has set
 * cardsComplete and ServerInteraction.IsCalling is false. It then flips cards, shows wins through
 * RunWinSequence, refreshes the balance and win fields, and moves to WaitForPlayer or WaitForBet.
 * Round results such as the win amount and winning card indices are read from the static
 * CurrentState.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Static and shared: DoubleCard also writes it, and Update switches on it every frame.
	/// </summary>
	public static State CurrentGameState;
	/// <summary>
	/// Seconds WaitForCards waits before setting cardsComplete, the shortest time any transitional
	/// state can last.
	/// </summary>
	public float CardSwitchWaitTime = 1;
	public Paytable paytable;
	public Canvas MainCanvas;
	public Canvas HelpCanvas;
	public Canvas OptionsCanvas;
	public GameObject Card1;
	public GameObject Card2;
	public GameObject Card3;
	public GameObject Card4;
	public GameObject Card5;
	public HandManager PlayerHandManager;
	public GameObject DealButton;
	public BetLimits BetManager;
	public UpdateBalance updateBalanceScript;
	public UpdateWin updateWinScript;
	/// <summary>
	/// False from a button press until WaitForCards finishes; the Deal, Draw, Double, Collect and
	/// DoubleComplete states proceed only when it is true.
	/// </summary>
	public static bool cardsComplete;
	public BigWin BigWinScript;
	public GameObject ProgressPanel;
	public Text ProgressText;
	public GameObject StartButton;
	public ServerInteraction serverInteraction;
	int countTimes;
	int huaweiRetryCount = 0;
	/// <summary>
	/// Makes sure StartLogin is called only once per pass through Init.
	/// </summary>
	public bool started = false;
	public static bool GoIdle = false;
	/// <summary>
	/// Lets the big-win overlay start only once per Collect; Collect() sets it again.
	/// </summary>
	public bool canLoopBigWin = true;
	bool StartedTiming;
	/// <summary>
	/// Seconds since the first Update, never reset, so the login minimum display time counts from
	/// startup and not from Init.
	/// </summary>
	float CurrentTiming = 0f;
	public float MinimumDisplayTime = 3f;

	void OnApplicationQuit()
	{
		StatTracker.instance.AddIntStat("jobvp_playtime", Convert.ToInt32(Time.time));
		StatTracker.instance.OverrideUpload();
	}

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Reset in Awake, so SplashScreen.Start's Init (which starts the login) comes after it in any order.
		CurrentGameState = State.Idle;
	}

	void Start()
	{
		cardsComplete = true;
	}

	void Update()
	{

		if(StartedTiming)
		{
			CurrentTiming += Time.deltaTime;
		}
		
		// On the first frame this only zeroes the timer; every later frame adds deltaTime above.
		if(!StartedTiming)
		{
			StartedTiming = true;
			CurrentTiming = 0f;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ParameterScript.Quit();
		}

		switch (CurrentGameState)
		{
			// Clears the login flags so the next frame's Login state starts a fresh login.
			case State.Init:
				countTimes = 0;
				GoIdle = false;
				started = false;
				ProgressText.text = "Initializing";
				CurrentGameState = State.Login;
				break;
			case State.Login:
				ProgressText.text = "Logging in...";
				string loginStatus = "";
				loginStatus = "logincomplete";

				if(loginStatus == "logincomplete")
				{
					// Runs only when no call is pending and login has not started since Init, so
					// later frames do not call StartLogin again.
					if(!ServerInteraction.IsCalling && !started)
					{
						ProgressText.text = "Registering Player...";
						serverInteraction.StartLogin();
						started = true;
					}

					// While the login call is pending, the state stays Login; once it ends, an
					// error or GoIdle sends the game to Idle instead of to the table.
					if (ServerInteraction.IsCalling)
					{
						break;
					}
					else if (CurrentState.HasError || GoIdle)
					{
						CurrentGameState = State.Idle;
						break;
					}

					// Keeps the progress panel up for at least MinimumDisplayTime seconds; with
					// the default of 3, a login that ends at 1.2 s still waits until 3 s.
					if(CurrentTiming < MinimumDisplayTime)
					{
						break;
					}

					ProgressText.text = "Success";
					ProgressPanel.SetActive(false);
					SplashScreen.Instance.StartGame();

					CurrentGameState = State.WaitForBet;
					RefreshScripts();
				}
				else if(loginStatus == "error")
				{
					if(huaweiRetryCount < 3)
					{
						countTimes = 0;
						huaweiRetryCount++;
						CurrentGameState = State.Init;
					}
					else
					{
						ProgressText.text = "Failed";
						CurrentState.HasError = true;
						CurrentState.LastErrorMessage = "Connection Error|Please ensure that you are connected to the internet.|Error #0004";
					}
				}

				countTimes++;

				break;
			case State.Deal:
				// Waits for both the card timer and the new-game call; when doubling only
				// FlipFirst runs, otherwise StartFlip.
				if (cardsComplete && !ServerInteraction.IsCalling)
				{
					AdController.Bet();
					CurrentState.HasChanged = true;

					if(CurrentState.isDoubling)
					{
						PlayerHandManager.FlipFirst();
					}
					else
					{
						PlayerHandManager.StartFlip();
					}

					CurrentGameState = State.WaitForPlayer;
					RefreshScripts();
				}
				break;
			// Does nothing until a button handler changes the state.
			case State.WaitForPlayer:
				break;
			case State.Draw:
				if (cardsComplete && !ServerInteraction.IsCalling)
				{
					CurrentState.HasChanged = true;
					PlayerHandManager.StartFlip();
					// A winning hand returns to WaitForPlayer so the player can act again; a
					// losing hand goes straight back to betting.
					if (CurrentState.HasWin)
					{
						CurrentGameState = State.WaitForPlayer;
					}
					else
					{
						CurrentGameState = State.WaitForBet;
					}
					RunWinSequence(false);
					RefreshScripts();
				}
				break;
			case State.Double:
				// Turns off every action and sets isDoubling, which DoubleCard and
				// MimicButtonState read, then waits in DoubleSelect for a card click.
				if (cardsComplete && !ServerInteraction.IsCalling)
				{
					PlayerHandManager.FlipFirst();
					RefreshScripts();
					CurrentState.CanCollect = false;
					CurrentState.CanDeal = false;
					CurrentState.CanDouble = false;
					CurrentState.CanDraw = false;
					CurrentState.isDoubling = true;
					CurrentState.HasChanged = true;
					CurrentGameState = State.DoubleSelect;
				}
				break;
			case State.Collect:
				if (cardsComplete && !ServerInteraction.IsCalling)
				{
					// The big-win overlay starts when the win is at least ten times the bet, for
					// example a bet of 5 and a win of 50, and only when it is not already looping.
					if (CurrentState.WinAmount >= BetManager.GetBet() * 10 && !BigWinScript.isLooping && canLoopBigWin == true)
					{
						SoundController.BigWinLoopSound.Play();
						BigWinScript.gameObject.SetActive(true);
						BigWinScript.LoopWin(CurrentState.WinAmount);
						canLoopBigWin = false;
					}
					RefreshScripts();
					// While the overlay loops, the state stays Collect and this check repeats each
					// frame; the game returns to WaitForBet only after the loop ends.
					if (!BigWinScript.isLooping)
					{
						BigWinScript.gameObject.SetActive(false);
					}
					else
					{
						break;
					}
					CurrentGameState = State.WaitForBet;
				}
				break;
			case State.DoubleSelect:
				// doubleSelectIndex is -1 until DoubleCard stores a click; the index is sent once
				// and then reset to -1, so later frames do not send it again.
				if (CurrentState.doubleSelectIndex != -1)
				{
					CurrentGameState = State.DoubleComplete;
					ServerInteraction.IsCalling = true;
					serverInteraction.DoubleSelectAction(CurrentState.doubleSelectIndex);
					CurrentState.doubleSelectIndex = -1;
				}
				break;
			case State.DoubleComplete:
				if (cardsComplete && !ServerInteraction.IsCalling)
				{
					CurrentState.HasChanged = true;
					if (CurrentState.HasWin)
					{
						CurrentGameState = State.WaitForPlayer;
					}
					else
					{
						CurrentGameState = State.WaitForBet;
					}
					// Passing true plays the double win or lose sounds instead of the normal win
					// sound.
					RunWinSequence(true);
				}
				break;
		}
	}

	/// <summary>
	/// Starts a round only from WaitForBet and only when the bet fits the balance; a short balance
	/// sets an error message instead. Stats are counted whenever the bet fits, whatever the state.
	/// </summary>
	public void Deal()
	{
		SoundController.ButtonClickSound.Play();
		if (BetManager.GetBet() <= CurrentState.CurrentBalance)
		{
			StatTracker.instance.AddIntStat("jobvp_deal", 1);
			int tempIndex = BetManager.GetBetIndex();
			StatTracker.instance.AddIntStat("jobvp_coinPref_" + tempIndex.ToString(), 1);

			if (CurrentGameState == State.WaitForBet)
			{
				CurrentGameState = State.Deal;
				// cardsComplete is cleared before the server call and the timer start, so the Deal
				// state cannot finish before CardSwitchWaitTime has passed.
				cardsComplete = false;
				ResetCards();
				FreezeScripts();
				serverInteraction.NewGameAction(BetManager.GetBetIndex());
				StartCoroutine(WaitForCards());


			}


		}
		else
		{
			CurrentState.HasError = true;
			CurrentState.LastErrorMessage = "Not Enough Credits|You do not have enough credits to initiate the transaction|Error #0003";
		}
	}

	/// <summary>
	/// Sends the holds from the hand manager to the server; it acts only in WaitForPlayer, while
	/// the stat and click sound happen on every press.
	/// </summary>
	public void Draw()
	{
		StatTracker.instance.AddIntStat("jobvp_draw", 1);
		SoundController.ButtonClickSound.Play();

		if (CurrentGameState == State.WaitForPlayer)
		{
			cardsComplete = false;
			FreezeScripts();
			PlayerHandManager.StartFlip();
			serverInteraction.DrawAction(PlayerHandManager.GetHolds());
			StartCoroutine(WaitForCards());
			CurrentGameState = State.Draw;
		}
	}

	public void DoubleUp()
	{
		StatTracker.instance.AddIntStat("jobvp_double", 1);
		SoundController.ButtonClickSound.Play();

		if (CurrentGameState == State.WaitForPlayer)
		{
			// Clears any earlier pick so DoubleSelect waits for a new card click.
			CurrentState.doubleSelectIndex = -1;
			cardsComplete = false;
			FreezeScripts();
			ResetCards();
			serverInteraction.DoubleAction();
			StartCoroutine(WaitForCards());
			CurrentGameState = State.Double;
		}


	}


	public void Collect()
	{
		StatTracker.instance.AddIntStat("jobvp_collect", 1);
		SoundController.ButtonClickSound.Play();

		if (CurrentGameState == State.WaitForPlayer)
		{
			cardsComplete = false;
			FreezeScripts();
			ResetCards();
			serverInteraction.CollectAction();
			StartCoroutine(WaitForCards());
			// Allows the big-win overlay to start again for this collect.
			canLoopBigWin = true;
			CurrentGameState = State.Collect;
		}
	}

	public void ResetCards()
	{
		paytable.ResetWinItem();
		PlayerHandManager.ResetCards();
		CurrentState.doubleSelectIndex = -1;
	}

	/// <summary>
	/// Calls can overlap; each sets cardsComplete to true when its own wait ends.
	/// </summary>
	IEnumerator WaitForCards()
	{
		yield return new WaitForSeconds(CardSwitchWaitTime);
		cardsComplete = true;
	}

	void FreezeScripts()
	{
	}

	void RefreshScripts()
	{
		updateBalanceScript.UpdateField();
		updateWinScript.UpdateField();
	}

	public void HelpButton()
	{
		StatTracker.instance.AddIntStat("jobvp_tut", 1);
		SoundController.ButtonClickSound.Play();
		HelpCanvas.enabled = true;
		MainCanvas.enabled = false;
	}

	public void OptionsButton()
	{
		StatTracker.instance.AddIntStat("jobvp_sett", 1);
		SoundController.ButtonClickSound.Play();
		OptionsCanvas.enabled = true;
		MainCanvas.enabled = false;
	}

	/// <summary>
	/// Hides the hold markers on all five cards. On a win, it plays the normal or double win sound,
	/// highlights the paytable row and marks each listed card as winning or losing. On a loss, only
	/// a double plays a sound. Both index arrays are cleared at the end, so each result is shown
	/// only once.
	/// </summary>
	void RunWinSequence(bool doubleSound)
	{
		for (int i = 0; i < 5; i++)
		{
			GameObject selectedCard = IndexToCard(i);
			selectedCard.GetComponent<WinningCard>().HideHold();
		}
		if (CurrentState.HasWin)
		{
			if (!doubleSound)
			{
				SoundController.WinSound.Play();
			}
			else
			{
				SoundController.DoubleWinSound.Play();
			}


			paytable.SetWinItem(CurrentState.PaytableIndex);
			if (CurrentState.WinningCards != null)
			{
				for (int i = 0; i < CurrentState.WinningCards.Length; i++)
				{
					// Indices must be 0 to 4, because IndexToCard returns null for any other
					// value.
					GameObject selectedCard = IndexToCard(CurrentState.WinningCards[i]);
					if (CurrentState.HasWin)
					{
						selectedCard.GetComponent<WinningCard>().SetWin();
					}
				}
			}
			if (CurrentState.NonWinningCards != null)
			{
				for (int i = 0; i < CurrentState.NonWinningCards.Length; i++)
				{
					GameObject selectedCard = IndexToCard(CurrentState.NonWinningCards[i]);
					if (CurrentState.HasWin)
					{
						selectedCard.GetComponent<WinningCard>().SetLose();
					}
				}
			}
		}
		else
		{
			if (doubleSound)
			{
				SoundController.DoubleLoseSound.Play();
			}
		}

		CurrentState.NonWinningCards = null;
		CurrentState.WinningCards = null;
	}

	/// <summary>
	/// Shows a ready ad unless the game is in the Double state.
	/// </summary>
	public void AdReady()
	{
		if (CurrentGameState != State.Double)
		{
			if (AdController.AdReady)
			{
				AdController.ShowAd();
			}
		}
	}

	/// <summary>
	/// Maps 0 to 4 onto Card1 to Card5; any other index returns null.
	/// </summary>
	GameObject IndexToCard(int index)
	{
		switch (index)
		{
			case 0:
				return Card1;
			case 1:
				return Card2;
			case 2:
				return Card3;
			case 3:
				return Card4;
			case 4:
				return Card5;
			default:
				return null;
		}

	}
}
