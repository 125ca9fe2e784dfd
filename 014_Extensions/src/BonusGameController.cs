/*
 * Runs a pick-style bonus round. Show takes the list of win amounts, resets the picks under
 * PickContainer and fades them in, and NextPickAmount then hands the amounts out in order as picks
 * are clicked. Each pick reports through WinDone once its reveal finishes. When as many reports
 * have arrived as there were amounts, everything fades out, and HideDone resumes payline actions
 * and deactivates the object. Show must run before any pick, because it sets the list, the counter
 * and the position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BonusGameController : MonoBehaviour {

	public static BonusGameController instance;

	public float FadeSpeed = 3f;
	public Text PicksLeftText;
	public List<decimal> WinAmounts;
	public int Position;

	/// <summary>
	/// Show sets this to WinAmounts.Count, and each finished reveal lowers it by one; the fade-out
	/// starts only when it reaches exactly zero.
	/// </summary>
	public int WaitingForDone;

	public Image BonusGameOverlay;
	public Image Panel;

	public GameObject PickContainer;

	void Awake() {
		instance = this;
	}

	public void Show(List<decimal> WinAmounts) {
		Position = 0;
		WaitingForDone = WinAmounts.Count;
		this.WinAmounts = WinAmounts;
		UpdateText ();
		BonusGamePick[] picks = PickContainer.GetComponentsInChildren<BonusGamePick>();
		for(int i = 0; i < picks.Length; i ++) {
			picks[i].Reset();
			EnumeratorManager.instance.AddColorImage(picks[i].Me, null, Common.CustomVisibility(picks[i].Me.color, 1f), FadeSpeed);
		}
		EnumeratorManager.instance.AddColorImage(BonusGameOverlay, null, Common.CustomVisibility(Color.white, 1f), FadeSpeed);
		EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 1f), FadeSpeed);
		EnumeratorManager.instance.AddColorText(PicksLeftText, null, Common.CustomVisibility(PicksLeftText.color, 1f), FadeSpeed);
	
		SoundController.instance.ResetWinIncremental();
	}

	public void ChangeCurrency () {
		BonusGamePick[] picks = PickContainer.GetComponentsInChildren<BonusGamePick>();
		for(int i = 0; i < picks.Length; i ++) {
			picks [i].ChangeCurrency ();
		}
	}

	private void UpdateText() {
		// With three amounts and one already taken, this shows "2 Picks Left!".
		int picksLeft = WinAmounts.Count - Position;
		PicksLeftText.text = picksLeft.ToString() + " Picks Left!";
	}

	public decimal NextPickAmount() {
		decimal nextAmount = 0;
		// Once every amount is handed out, further picks get 0 and Position stays where it is.
		if(Position < WinAmounts.Count) {
			nextAmount = WinAmounts[Position];
			Position ++;
			UpdateText ();
		}
		return nextAmount;
	}

	public void WinDone() {
		WaitingForDone --;
		if(WaitingForDone == 0) {

			Image[] imgs = PickContainer.GetComponentsInChildren<Image>();
			for(int i = 0; i < imgs.Length; i ++) {
				EnumeratorManager.instance.AddColorImage(imgs[i], null, Common.CustomVisibility(imgs[i].color, 0f), FadeSpeed);
			}
			// Only the overlay fade carries the HideDone callback, so the round ends when that
			// fade completes.
			EnumeratorManager.instance.AddColorImage(BonusGameOverlay, null, Common.CustomVisibility(Color.white, 0f), FadeSpeed, false, false, false, HideDone);
			EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 0f), FadeSpeed);
			EnumeratorManager.instance.AddColorText(PicksLeftText, null, Common.CustomVisibility(PicksLeftText.color, 0f), FadeSpeed);
		
		}
	}

	private void HideDone(object obj) {
		PaylineManager.instance.PlayActions ();
		gameObject.SetActive(false);
	}

}
