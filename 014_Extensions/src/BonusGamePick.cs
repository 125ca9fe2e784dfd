/*
 * One clickable tile of the bonus round. The first click takes the next amount from
 * BonusGameController and either shows it on a spawned WinNumber or just fades the tile out. Both
 * paths end in NumberHideDone, which reports to WinDone so the controller can count finished
 * picks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusGamePick : MonoBehaviour {
	
	public Image Me;
	public GameObject WinNumberPrefab;
	public float WinNumberShowTime = 1f;
	public float FadeSpeed = 3f;
	public bool Picked;

	private WinNumber currentWinNumber;

	public void Pick() {
		// Picked blocks repeat clicks, so each tile draws at most one amount per round; Reset
		// clears it for the next round.
		if(!Picked) {
			Picked = true;
			decimal winAmount = BonusGameController.instance.NextPickAmount ();
			if(winAmount > 0) {
				
				SoundController.instance.WinIncremental();
				
				GameObject winNumObj = (GameObject)Instantiate(WinNumberPrefab);
				winNumObj.transform.SetParent(transform);
				winNumObj.transform.localScale = new Vector3(1, 1, 1);
				currentWinNumber = winNumObj.GetComponent<WinNumber>();
				TargetedEvent hideDone = new TargetedEvent();
				hideDone.AddListener(NumberHideDone);
				currentWinNumber.Show(winAmount, transform.position, WinNumberShowTime, hideDone);
				EnumeratorManager.instance.AddColorImage(Me, null, Common.CustomVisibility(Color.white, 0f), FadeSpeed);
			} else {
				// A zero amount shows no number, so the fade's completion callback takes the place
				// of the number's hide event.
				EnumeratorManager.instance.AddColorImage(Me, null, Common.CustomVisibility(Color.white, 0f), FadeSpeed, false, false, false, NumberHideDone);
			}
		}
	}

	public void ChangeCurrency() {
		if(currentWinNumber != null) {
			currentWinNumber.ChangeCurrency();
		}
	}

	private void NumberHideDone(object obj) {
		BonusGameController.instance.WinDone();
	}

	public void Reset() {
		Me.color = Color.white;
		Picked = false;
	}

}
