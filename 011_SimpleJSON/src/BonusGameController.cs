/*
 * Builds a grid of bonus pick tiles on Awake and then runs one bonus round per Show call. The grid
 * size comes from the BonusGameManager settings. Show takes the prize list, resets and fades in
 * the tiles, and hands amounts out in list order as tiles ask for them through NextPickAmount.
 * Position is the index of the next amount, and WaitingForDone counts the reveals that have not
 * yet reported back through WinDone. When that count reaches zero, everything fades out and
 * HideDone resumes payline actions and deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class BonusGameController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; tiles read it when clicked, so this Awake must have run before any pick.
	/// </summary>
	public static BonusGameController instance;

	public Text PicksLeftText;
	public List<decimal> WinAmounts;
	public BonusGameManager Manager;
	public int Position;

	// Animation
	public Image BonusGameOverlay;
	public Image Panel;
	public float FadeSpeed = 3;
	public GameObject PickContainer;
	public GameObject RowPrefab;
	public GameObject PickPrefab;
	[HideInInspector]
	public int WaitingForDone;

	void Awake()
	{
		instance = this;

		// Manager must already be assigned, and the defaults give 2 rows of 3 tiles each, 6 tiles
		// in all.
		for (int x = 0; x < Manager.PickRows; x++)
		{
			GameObject Row = Instantiate(RowPrefab);
			Row.transform.SetParent(PickContainer.transform);

			for (int i = 0; i < Manager.PicksPerRow; i++)
			{
				GameObject Pick = Instantiate(PickPrefab);
				BonusGamePick bgp = Pick.GetComponent<BonusGamePick>();
				bgp.SetSprite(Manager.BonusGame, Manager.BonusGameAnimation, Manager.AnimationFPS);
				Pick.transform.SetParent(Row.transform);
			}
			// SetParent keeps world transform by default, which can change localScale, so the row
			// is forced back to unit scale.
			Row.transform.localScale = new Vector3(1f,1f,1f);
		}
	}

	public void Show(List<decimal> WinAmounts)
	{
		Position = 0;
		// The round waits for as many reveals as there are amounts, not tiles: 3 amounts on 6
		// tiles ends after 3 picks.
		WaitingForDone = WinAmounts.Count;
		this.WinAmounts = WinAmounts;
		UpdateText();

		BonusGamePick[] allBgp = PickContainer.GetComponentsInChildren<BonusGamePick>();
		for (int x = 0; x < allBgp.Length; x++)
		{
			allBgp[x].Reset();
			// Fades each tile to full alpha while keeping its own colour.
			EnumeratorManager.instance.AddColorImage(allBgp[x].Me, null, Common.CustomVisibility(allBgp[x].Me.color, 1), FadeSpeed);
		}
		EnumeratorManager.instance.AddColorImage(BonusGameOverlay, null, Common.CustomVisibility(Color.white, 1), FadeSpeed);
		EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 1), FadeSpeed);
		EnumeratorManager.instance.AddColorText(PicksLeftText, null, Common.CustomVisibility(PicksLeftText.color, 1), FadeSpeed);
		SoundController.instance.ResetWinIncremental();
	}
	
	public void ChangeCurrency()
	{
		BonusGamePick[] allBgp = PickContainer.GetComponentsInChildren<BonusGamePick>();
		for (int x = 0; x < allBgp.Length; x++)
		{
			allBgp[x].ChangeCurrency();
		}
	}

	private void UpdateText()
	{
		// With 3 amounts and Position 1 this shows "2 Picks Left!".
		int picksLeft =  WinAmounts.Count - Position;
		PicksLeftText.text = picksLeft.ToString() + " Picks Left!";
	}

	public bool NextPickAllowed
	{
		get {
			if (Position < WinAmounts.Count) return true;
			return false;
		}
	}

	/// <summary>
	/// Reading this advances Position and refreshes the text, so each read uses up one amount; once
	/// the list is exhausted it returns 0 and changes nothing.
	/// </summary>
	public decimal NextPickAmount
	{
		get {
			decimal amount = 0;
			if (Position < WinAmounts.Count)
			{
				amount = WinAmounts[Position];
				Position++;
				UpdateText();
			}
			return amount;
		}
	}

	/// <summary>
	/// Each tile calls this once its reveal has fully finished.
	/// </summary>
	public void WinDone()
	{
		WaitingForDone--;
		if (WaitingForDone == 0)
		{
			// Fades every Image under the container, including rows and any win-number images
			// parented to tiles.
			Image[] allImages = PickContainer.GetComponentsInChildren<Image>();
			for (int x = 0; x < allImages.Length; x++)
			{
				EnumeratorManager.instance.AddColorImage(allImages[x], null, Common.CustomVisibility(allImages[x].color, 0), FadeSpeed);
			}
			// Only the overlay fade carries the HideDone callback, so hiding happens once per
			// round.
			EnumeratorManager.instance.AddColorImage(BonusGameOverlay, null, Common.CustomVisibility(Color.white, 0), FadeSpeed, false, false, false, HideDone);
			EnumeratorManager.instance.AddColorImage(Panel, null, Common.CustomVisibility(Color.white, 0), FadeSpeed);
			EnumeratorManager.instance.AddColorText(PicksLeftText, null, Common.CustomVisibility(PicksLeftText.color, 0), FadeSpeed);
		}
	}

	void HideDone(object obj)
	{
		PaylineManager.instance.PlayActions();
		gameObject.SetActive(false);
	}
}
