/*
 * Keeps one selected index into the parallel arrays Bets (labels) and Amounts (values).
 * IncreaseBet and DecreaseBet move that index within bounds, record a stat, update the fade state
 * of the two buttons and play a click sound. Instance is only assigned in Start, so it stays null
 * until then.
 */
using UnityEngine;

public class BetLimits : MonoBehaviour {
	public static BetLimits Instance;

	// Display text for the bets
	public string[] Bets;

	// Actual bet amount
	public double[] Amounts;

	public int CurrentPosition = 0;

	public MimicButtonState IncBet;
	public MimicButtonState DecBet;

	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void UpdateImages() {
		// IncBet fades at the last index and DecBet at index 0; with three bets, position 2 fades
		// only IncBet.
		if (CurrentPosition == Bets.Length - 1) {
			IncBet.Fade = true;
		} else {
			IncBet.Fade = false;		
		}
		if (CurrentPosition == 0) {
			DecBet.Fade = true;
		} else {
			DecBet.Fade = false;
		}
	}

	public void IncreaseBet() {
		// Bounds are checked against Bets.Length, so Amounts must be at least as long as Bets for
		// GetBet to stay in range.
		if (CurrentPosition < Bets.Length - 1) {
			StatTracker.instance.AddIntStat("jobvp_betUp", 1);
			CurrentPosition++;
		}	

		UpdateImages ();

		SoundController.ButtonClickSound.Play ();
	}

	public void DecreaseBet() {
		if (CurrentPosition > 0) {
			StatTracker.instance.AddIntStat("jobvp_betDown", 1);
			CurrentPosition--;
		}	

		UpdateImages ();

		SoundController.ButtonClickSound.Play ();
	}

	public double GetBet() {
		return Amounts [CurrentPosition];
	}

	public string GetBetDisplay() {
		return Bets [CurrentPosition];
	}

	public int GetBetIndex() {
		return CurrentPosition;
	}
}
