/*
 * Runs the win display after each spin. RunSpinCompleteCycle totals the paylines that paid and
 * stores which lines won and how many symbols counted; after StartDelay, WinCycle dims every
 * middle symbol and highlights and animates the winning ones. A conditional callback waits until
 * no middle symbol is animating, then checks for a big win or jackpot, or on a bonus animates the
 * scatter symbols and starts the bonus game. Every delayed call is owned by this object or its
 * transform, which is what CancelCycle clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinController : MonoBehaviour {
	public static WinController Instance;
	public float StartDelay = 0.1f;
	public Color HighlightColor = Color.white;
	public Color DimColor = Color.grey;
	/// <summary>
	/// Symbol index that must fill every middle slot for a jackpot.
	/// </summary>
	public int JackpotSymbol = 9;
	public int BigWinMultiplier = 4;
	public double MinimumWin = 200;
	public int ScatterSymbol;

	bool TriggerBonus = false;
	double LastTotalWin = 0;

	/// <summary>
	/// Parallel lists: entry i of WinningSymbolCounts belongs to the line in entry i of
	/// WinningLines.
	/// </summary>
	List<int> WinningLines;
	List<int> WinningSymbolCounts;

	// Use this for initialization
	void Start () {
		Instance = this;
		WinningLines = new List<int>();
		WinningSymbolCounts = new List<int>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AdsReady()
	{
		// Acts only between spin cycles and when an ad is ready; auto-spin is switched off before
		// the ad is shown.
		if (!SpinButton.Instance.SpinCycleActive && AdController.AdReady)
		{
			if (SpinButton.Instance.AutoSpinEngaged)
			{
				SpinButton.Instance.AutoSpinEngaged = false;
			}

			AdController.ShowAd();
		}
	}

	public void RunSpinCompleteCycle()
	{
		Debug.Log("Spin done");
		SpinResult Result = GameController.instance.SpinResult;
		// With no result the spin is closed without any win display or bonus check.
		if (Result == null)
		{
			SpinButton.Instance.DoneSpinning();
			SpinButton.Instance.SpinCycleActive = false;
			return;
		}

		TriggerBonus = GameController.instance.HasBonus;

		// Cleared every spin because WinCycle reads whatever lines were stored last.
		WinningLines.Clear();
		WinningSymbolCounts.Clear();

		double TotalWin = 0;

		for (int i = 0; i < Result.GameResult.PaylineWinnings.Count; i++)
		{
			if (Result.GameResult.PaylineWinnings[i] > 0)
			{
				WinningLines.Add(i);
				WinningSymbolCounts.Add(Result.GameResult.SymbolCounts[i]);
				TotalWin += (double)Result.GameResult.PaylineWinnings[i];
			}
		}

		WinText.Instance.TargetText.text = TotalWin.ToString("F2");
		// Kept for the sound and big-win checks in later callbacks.
		LastTotalWin = TotalWin;

		BalanceText.Instance.UpdateBalanceText();

		SpinButton.Instance.DoneSpinning();

		// The delay is owned by the transform, one of the two owners CancelCycle clears.
		EnumeratorManager.instance.AddDelayCallback(transform, StartDelay, WinCycle);
	}

	public void WinCycle(object sender)
	{
		// FullTarget is every middle symbol of every reel; PartialTarget is the symbols on winning
		// lines, up to each line's stored count.
		List<Symbol> PartialTarget = new List<Symbol>();
		List<Symbol> FullTarget = new List<Symbol>();

		for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				FullTarget.Add(ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j]);
			}
		}

		for (int i = 0; i < WinningLines.Count; i++)
		{
			PartialTarget.AddRange(PaylineLib.Instance.GetPaylineSymbols(WinningLines[i], WinningSymbolCounts[i]));
		}

		// Every symbol gets the appear animation and dim colour first, and winning symbols are
		// then overwritten with the win animation and highlight, so these loops must stay in this
		// order; a winning symbol's animation also spreads to same-index neighbours in its column.
		for (int i = 0; i < FullTarget.Count; i++)
		{
			FullTarget[i].AppearAnim();
			FullTarget[i].SymbolImage.color = DimColor;
		}

		for (int i = 0; i < PartialTarget.Count; i++)
		{
			PartialTarget[i].WinAnim();
			PartialTarget[i].SymbolImage.color = HighlightColor;
		}

		if (LastTotalWin > 0)
		{
			SoundController.instance.AllWin();
		}

		// Waits until AnimationsDone returns true, then continues with the normal or bonus path.
		if (!TriggerBonus)
		{
			EnumeratorManager.instance.AddContditionalCallback(gameObject, AnimationsDone, 0.1f, ResetSymbols, 0, null);
		}else{
			EnumeratorManager.instance.AddContditionalCallback(gameObject, AnimationsDone, 0.1f, ResetSymbolsBonus, 0, null);
		}
	}

	/// <summary>
	/// True only when no middle symbol is animating; stops at the first one still running.
	/// </summary>
	public bool AnimationsDone()
	{
		bool Done = true;

		for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				if (ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].IsAnimating)
				{
					Done = false;
					break;
				}
			}

			if (!Done)
			{
				break;
			}
		}

		return Done;
	}

	public void ResetSymbolsBonus(object sender)
	{
		DimAll();
		AnimateScatters(null);
	}

	/// <summary>
	/// Highlights and replays the win animation on every middle symbol equal to ScatterSymbol, then
	/// waits for those animations to end before calling DoneAnimateScatters.
	/// </summary>
	public void AnimateScatters(object sender)
	{
		for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				if (ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].SymbolIndex == ScatterSymbol)
				{
					ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].SymbolImage.color = HighlightColor;
					ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].WinAnim();
				}
			}
		}

		SoundController.instance.ScatterWin();

		EnumeratorManager.instance.AddContditionalCallback(gameObject, AnimationsDone, 0.1f, DoneAnimateScatters, 0, null);
	}

	public void DoneAnimateScatters(object sender)
	{
		// The cycle is closed only if the spin button is not spinning; the bonus game starts
		// either way.
		if (!SpinButton.Instance.Spinning)
		{
			CancelCycle();
			SpinButton.Instance.SpinCycleActive = false;
		}

		BonusGameController.Instance.StartBonusGame();
	}

	public void ResetSymbols(object sender)
	{
		if (!SpinButton.Instance.Spinning)
		{
			CancelCycle();
			SpinButton.Instance.SpinCycleActive = false;
		}

		bool Jackpot = CheckForJackpot();

		// A big win must exceed both TotalBet * BigWinMultiplier and MinimumWin; e.g. a bet of 100
		// with multiplier 4 needs over 400, so 450 counts and 350 does not. A jackpot takes its
		// place.
		if (LastTotalWin > Common.TotalBet * BigWinMultiplier && LastTotalWin > MinimumWin && !Jackpot)
		{
			BigWin.Instance.StartAnim(null);
			SoundController.instance.BigWin();
		}

		if (Jackpot)
		{
			DiscoDisco.Instance.StartDisco();
			JackpotWin.Instance.StartAnim(null);
			SoundController.instance.Jackpot();
		}

		AdController.UpdateBalance((float)Common.Balance);
	}

	/// <summary>
	/// True only when every middle symbol is JackpotSymbol, returning false at the first other one;
	/// with no reels it returns true.
	/// </summary>
	public bool CheckForJackpot()
	{
		bool Jackpot = true;
		for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				if (ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].SymbolIndex != JackpotSymbol) { Jackpot = false; return false;};
			}
		}

		return Jackpot;
	}

	/// <summary>
	/// Drops pending callbacks owned by this object and by its transform, then restores full colour
	/// to all three parts; the inner loop uses the middle part's length for the top and bottom
	/// parts, so those need at least as many symbols.
	/// </summary>
	public void CancelCycle()
	{
		StatTracker.instance.AddIntStat("ROR_CancelWinCycle", 1);

		EnumeratorManager.instance.StopEnumsOnObject(gameObject);
		EnumeratorManager.instance.StopEnumsOnObject(this.transform);

		for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].SymbolImage.color = HighlightColor;
				ReelOptions.Instance.Reels[i].PartBottom.StripSymbols[j].SymbolImage.color = HighlightColor;
				ReelOptions.Instance.Reels[i].PartTop.StripSymbols[j].SymbolImage.color = HighlightColor;
			}
		}
	}

	public void HighlightPayline(int index)
	{
		if (!SpinButton.Instance.Spinning)
		{
			DimAll();

			// Passes 5 as the symbol count, whereas WinCycle passes each line's winning count.
			List<Symbol> ReturnRef = PaylineLib.Instance.GetPaylineSymbols(index, 5);

			for (int i = 0; i < ReturnRef.Count; i++)
			{
				ReturnRef[i].SymbolImage.color = HighlightColor;
				ReturnRef[i].TouchAnim();
			}
		}
	}

	public void DimAll()
	{
		for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
		{
			for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
			{
				ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].SymbolImage.color = DimColor;
			}
		}
	}

	/// <summary>
	/// Restores full colour to every symbol of all three parts, but only while not spinning.
	/// </summary>
	public void PaylinesOff()
	{
		if (!SpinButton.Instance.Spinning)
		{
			for (int i = 0; i < ReelOptions.Instance.Reels.Length; i++)
			{
				for (int j = 0; j < ReelOptions.Instance.Reels[i].PartMid.StripSymbols.Length; j++)
				{
					ReelOptions.Instance.Reels[i].PartMid.StripSymbols[j].SymbolImage.color = HighlightColor;
					ReelOptions.Instance.Reels[i].PartBottom.StripSymbols[j].SymbolImage.color = HighlightColor;
					ReelOptions.Instance.Reels[i].PartTop.StripSymbols[j].SymbolImage.color = HighlightColor;
				}
			}
		}
	}
}
