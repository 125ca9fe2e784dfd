/*
 * One bonus tile. Pick takes the next amount from the controller at once, then optionally plays
 * its frame animation before revealing the result. A positive amount spawns a WinNumber, whose
 * hide event reports back to the controller. A zero amount only fades the tile, and that fade's
 * callback reports back instead. Reset restores the sprite and colour for a new round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BonusGamePick : MonoBehaviour
{
	public Image Me;
	public GameObject WinNumberPrefab;
	public float WinNumberShowTime = 1;
	private WinNumber currentWinNumber;
	public float FadeSpeed = 3;
	public bool Picked = false;
	private Sprite MainSprite;
	private Sprite[] Animation;
	private float AnimationFPS;
	decimal nextPickAmount; 

	public void Pick()
	{
		if (!Picked && BonusGameController.instance.NextPickAllowed)
		{
			Picked = true;
			// Taken at click time, before the animation, so amounts follow click order.
			nextPickAmount = BonusGameController.instance.NextPickAmount;

			// Animation is set through SetSprite and must not be null here.
			if (Animation.Length > 0)
			{
				StartCoroutine(Animate());
			}
			else
			{
				FinishPick();
			}
		}
	}

	void FinishPick()
	{
		if (nextPickAmount > 0)
		{
			SoundController.instance.WinIncremental();
			GameObject WinNumberObject = Instantiate(WinNumberPrefab);
			WinNumberObject.transform.SetParent(transform);
			WinNumberObject.transform.localScale = new Vector3(1f,1f,1f);
			currentWinNumber = WinNumberObject.GetComponent<WinNumber>();
			TargetedEvent te = new TargetedEvent();
			te.AddListener(NumberHideDone);
			// Here WinDone is reached through the WinNumber's event, since the tile fade below has
			// no callback.
			currentWinNumber.Show(nextPickAmount, transform.position, WinNumberShowTime, te);

			EnumeratorManager.instance.AddColorImage(Me, null, Common.CustomVisibility(Color.white, 0), FadeSpeed);
		}
		else
		{
			EnumeratorManager.instance.AddColorImage(Me, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false, NumberHideDone);
		}
	}

	IEnumerator Animate()
	{
		// With AnimationFPS 3 each frame lasts about 0.33 s, so 6 frames take about 2 s; the last
		// frame stays shown.
		float period = 1 / AnimationFPS;

		for (int x = 0; x < Animation.Length; x++)
		{
			Me.sprite = Animation[x];
			yield return new WaitForSeconds(period);
		}

		FinishPick();
	}

	public void SetSprite(Sprite MainSprite, Sprite[] Animation, float AnimationFPS)
	{
		this.MainSprite = MainSprite;
		this.Animation = Animation;
		this.AnimationFPS = AnimationFPS;
	}

	public void ChangeCurrency()
	{
		if (currentWinNumber != null)
		{
			currentWinNumber.ChangeCurrency();
		}
	}

	void NumberHideDone(object obj)
	{
		BonusGameController.instance.WinDone();
	}

	/// <summary>
	/// Colour goes back to full white; Show then also fades it to alpha 1.
	/// </summary>
	public void Reset()
	{
		Me.sprite = MainSprite;
		Me.color = Color.white;
		Picked = false;
	}
}
