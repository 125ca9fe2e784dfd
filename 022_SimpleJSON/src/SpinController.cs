/*
 * Runs one spin from button press to win display: it tracks hold-to-autospin, starts the server
 * spin and the spin-out animation, waits for both to finish, swaps the symbols, plays spin-in and
 * then starts the win sequence. Update works through this chain each frame using IsSpinningOut,
 * SpinOutDone and IsSpinningIn. Each flag is raised CheckDelay seconds after its animation starts,
 * so IsAnimating is not checked before then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpinController : MonoBehaviour
{
	public static SpinController Instance;
	public float CheckDelay = 0.1f;

	public bool IsSpinning = false;
	public SpinCollection SpinIns, SpinOuts;
	bool IsSpinningOut = false;
	bool IsSpinningIn = false;

	bool SpinOutDone = false;

	public float AutoSpinHoldTime;
	float HoldLength = 0f;
	public bool AutoSpin = false;
	bool Hold = false;
	bool ButtonClicked = false;
	public GameObject AutoSpinHolder;
	public Slider AutoSpinSlider;

	public ItemCountScript PaylineCount;
	public ItemCountScript CoinCount;

	/// <summary>
	/// ButtonClicked makes Update handle the release once Hold drops.
	/// </summary>
	public void SpinHoldDown()
	{
		Hold = true;
		HoldLength = 0f;
		ButtonClicked = true;

		AutoSpinHolder.SetActive(true);
		AutoSpinSlider.value = 0;
	}

	public void SpinHoldUp()
	{
		Hold = false;
		AutoSpinHolder.SetActive(false);
	}

	public void RunSpin()
	{
		// While a win sequence runs, a manual press only cancels it; during autospin the press
		// waits for the sequence to end.
		if (!IsSpinning)
		{
			SteveScript.Instance.ResetInactive();

			BigWinScript.Instance.StopBigWin();
			if (!WinSequence.Instance.WinSequenceRunning)
			{
				StatTracker.instance.AddIntStat("wsm_spin", 1);
			
				DoSpin(null);
			}
			else
			{
				if (!AutoSpin)
				{
					WinSequence.Instance.TerminateSequence();
					BigWinScript.Instance.StopBigWin();
				}
			}
		}
	}

	void DoSpin(object obj)
	{
		// The bet must be strictly below the balance: 10 × 2 × 0.5 = 10 needs a balance above 10.
		if (PaylineCount.GetValue() * CoinCount.GetValue() * Multipliers.Instance.GetValue() < GameState.Balance)
		{
			// When Bet returns true, no spin starts and IsSpinning stays false.
			if (AdController.Bet())
			{
				return;
			}

			//Turn on Spin Loop
			SoundController.Instance.PlaySpinStart();

			IsSpinning = true;

			ServerInteraction.Instance.Spin(PaylineCount.GetValue(), CoinCount.GetValue(), Multipliers.Instance.GetIndex());

			SpinOuts.PlayRandom();
			StartCoroutine(SetSpinout());
		}
	}

	IEnumerator SetSpinout()
	{
		yield return new WaitForSeconds(CheckDelay);
		IsSpinningOut = true;
	}

	IEnumerator SetSpinIn()
	{
		yield return new WaitForSeconds(CheckDelay);
		IsSpinningIn = true;
	}

	void Start ()
	{
		Instance = this;
	}

	void Update ()
	{
		if (IsSpinningIn)
		{
			if (!SpinIns.IsAnimating())
			{
				IsSpinningIn = false;
				IsSpinning = false;

				SoundController.Instance.PlayReelStop();

				WinSequence.Instance.StartSequence();

				AdController.UpdateBalance((float)GameState.Balance);
			}
		}

		// Symbols change only after the spin-out has ended and the server reply has arrived, so
		// the reels never show stale results.
		if (SpinOutDone && !ServerInteraction.IsCalling)
		{
			SwitchSymbols();

			SpinOutDone = false;

			SpinIns.PlayRandom();
			StartCoroutine(SetSpinIn());
		}

		if (IsSpinningOut)
		{
			if (!SpinOuts.IsAnimating())
			{
				IsSpinningOut = false;
				SpinOutDone = true;
			}
		}

		if (Hold)
		{
			HoldLength += Time.deltaTime;
			AutoSpinSlider.value = HoldLength;
		}
		else
		{
			if (ButtonClicked)
			{
				// With AutoSpinHoldTime 1.5, holding 2 seconds turns autospin on and holding 0.3
				// seconds spins once and turns it off.
				if (HoldLength >= AutoSpinHoldTime)
				{
					AutoSpin = true;
				}
				else
				{
					AutoSpin = false;
				}

				// If the button is pressed and released before any Update adds time, no spin
				// starts.
				if (HoldLength > 0)
				{
					RunSpin();
				}
				ButtonClicked = false;
			}
		}
		
		if(AutoSpin)
		{
			// Called every frame; RunSpin does nothing while a spin is running.
			RunSpin();
		}
	}

	void SwitchSymbols()
	{
		SymbolControl.Instance.UpdateSymbols();
	}

	public void AdReady()
	{
		// An ad is shown only between spins, and autospin stops first.
		if (AdController.AdReady)
		{
			if (!IsSpinning)
			{
				if(AutoSpin)
				{
					AutoSpin = false;
				}

				AdController.ShowAd();
			}
		}
	}
}
