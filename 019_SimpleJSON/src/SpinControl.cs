using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one spin: checks the stake, starts the reels in stagger, waits for the server result,
/// then stops the reels normally or with the slow scatter stop.
/// </summary>
public class SpinControl : MonoBehaviour 
{
	/// <summary>
	/// Set in Start, so it is null for any caller that runs before this object's Start.
	/// </summary>
	public static SpinControl Instance;
	public DiscReel[] Reels;
	public bool IsSpinning = false;
	public ParticleSystem[] Particles;
	public ParticleSystem[] ScatterParticles;

	public NumberSelector PaylineNumber;
	public NumberSelector CoinNumber;

	public float Wait = 1.0f;
	public float ReelDelay = 0.5f;
	public float ScatterDelay = 2.0f;

	/// <summary>
	/// Ignored while any reel is still turning or a spin is in progress, so a repeated press never
	/// charges twice.
	/// </summary>
	public void Spin()
	{
		//If reels are still busy, we don't go any further
		for (int i = 0; i < Reels.Length; i++)
		{
			if (Reels[i].DoneSpinning == false)
				return;
		}

		//If the machine is still spinning from a previous call, we don't go any further'
		if (IsSpinning == true)
			return;

		// Negative stake in whole coins, like the balance check below: coins times paylines, e.g.
		// 2 coins, 5 lines gives -10.
		int amount = -(CoinNumber.CurrentNumber * PaylineNumber.CurrentNumber);

		//If balance is not sufficient we don't go any further
		if (amount + GameState.Balance / GameState.CoinSize < 0)
			return;

		// Set before the coroutine starts so a second Spin in the same frame returns early.
		IsSpinning = true;

		//Reset any previous combo
		PaylineMap.Instance.WinIndicator.DisplayNumber = 0;
		PaylineMap.Instance.WinIndicator.Refresh();

		//Play a sound schedule
		SoundController.Instance.PlaySteamBlow();
		SoundController.Instance.PlayWoosh();

		//Update the balance
		GameState.Instance.UpdateBalance(amount);

		//Call coroutine for spin sequence
		StartCoroutine(StartSpinSequence());
	}

	/// <summary>
	/// The counts are captured before the request so the win sequence uses the stake that was
	/// charged, even if the selectors change mid-spin.
	/// </summary>
	IEnumerator StartSpinSequence()
	{
		GameState.LastCoinCount = CoinNumber.CurrentNumber;
		GameState.LastPaylineCount = PaylineNumber.CurrentNumber;

		ServerInteraction.Instance.Spin(GameState.LastPaylineCount, GameState.LastCoinCount, GameState.CoinSize);
		
		for (int i = 0; i < Particles.Length; i++)
		{
			Particles[i].Play();
		}

		// The delay comes before each start, so the first reel also waits ReelDelay; with 5 reels
		// and 0.5 s the last starts after 2.5 s.
		for (int j = 0; j < Reels.Length; j++)
		{
			yield return new WaitForSeconds(ReelDelay);
			Reels[j].StartSpin();
		}

		// Polls until the server reply has filled GameState.Display, which the stop decision
		// reads.
		while(ServerInteraction.IsCalling == true)
		{
			yield return new WaitForSeconds(Wait);
		}

		//If enough scatters are showing, stop with the scatter sequence
		if (IsScatterStop() == true)
		{
			StartCoroutine(StopScatterSequence());
		}
		else
		{
			StartCoroutine(StopSequence());
		}
	}

	/// <summary>
	/// Counts scatter codes on every reel except the last; two or more means the last reel gets the
	/// delayed, slow stop.
	/// </summary>
	private bool IsScatterStop()
	{
		int countScatter = 0;
		for (int j = 0; j < GameState.MachineReels - 1; j++)
		{
			for (int k = 0; k < GameState.MachineRows; k++)
			{
				if (GameState.Display[j, k] == "11")
				{
					countScatter++;
				}
			}
		}

		if (countScatter >= 2)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Stops reels left to right, then polls every ReelDelay until all report done before running
	/// the win sequence.
	/// </summary>
	IEnumerator StopSequence()
	{
		for (int k = 0; k < Reels.Length; k++)
		{
			Reels[k].StopSpin();
			yield return new WaitForSeconds(ReelDelay);
		}

		bool DoneSpin = false;
		while(DoneSpin == false)
		{
			yield return new WaitForSeconds(ReelDelay);

			DoneSpin = true;
			for (int i = 0; i < Reels.Length; i++)
			{
				if (Reels[i].DoneSpinning == false)
					DoneSpin = false;
			}
		}

		// Cleared only after every reel is done, so Spin cannot start again while symbols are
		// still settling.
		IsSpinning = false;

		PaylineMap.Instance.RunWinSequence ();
	}

	/// <summary>
	/// Stops all but the last reel, plays the screech and scatter particles, then stops the last
	/// reel after ScatterDelay.
	/// </summary>
	IEnumerator StopScatterSequence()
	{
		yield return new WaitForSeconds(Wait);

		for (int k = 0; k < Reels.Length - 1; k++)
		{
			Reels[k].StopSpin();
			yield return new WaitForSeconds(ReelDelay);
		}

		bool DoneSpin = false;
		while(DoneSpin == false)
		{
			bool AllDone = true;
			for (int i = 0; i < Reels.Length - 1; i++)
			{
				if (Reels[i].DoneSpinning == false)
					AllDone = false;
			}

			// Reel state is sampled before the wait, so the loop ends one 0.1 s tick after the
			// last reel settles.
			yield return new WaitForSeconds(0.1f);

			DoneSpin = AllDone;
		}

		//Activate scatter triggering
		SoundController.Instance.PlayScreech();
		for (int j = 0; j < ScatterParticles.Length; j++)
		{
			ScatterParticles[j].Play();
		}

		yield return new WaitForSeconds(ScatterDelay);

		Reels[Reels.Length - 1].StopSpin();

		//Trigger slow stop for scatter spin
		bool DoneStop = false;
		while(DoneStop == false)
		{
			DoneStop = true;
			// Each symbol on the last reel is paired by index with a scatter particle, so
			// ScatterParticles needs at least as many entries as that reel has symbols.
			for (int j = 0; j < Reels[Reels.Length - 1].Symbols.Length; j++)
			{
				if (Reels[Reels.Length - 1].Symbols[j].SpinSequenceDone == true)
				{
					SoundController.Instance.StopScreech();
					ScatterParticles[j].Stop();
				}
				else
				{
					DoneStop = false;
				}
			}

			yield return new WaitForSeconds(0.01f);
		}

		IsSpinning = false;

		PaylineMap.Instance.RunWinSequence();
	}

	// Use this for initialization
	void Start () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
