/*
 * Animates a row of cards and sets their faces from GameState. Each cascade coroutine raises a
 * shared busy flag, calls Flip on the FlipScripts one after another with CascadeWait seconds
 * between calls, and clears the flag after the last wait. UpdateCards copies the rank and suit
 * numbers from GameState onto the sprite renderers. GetHolds and RemoveHolds read and clear the
 * hold on each card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardManager : MonoBehaviour
{
	public SpriteRenderer[] CardRanks;
	public SpriteRenderer[] CardSuits;

	public FlipScript[] Flips;

	public Sprite[] Ranks;
	public Sprite[] Suits;

	public float CascadeWait;

	private bool OverAllFlipping = false;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// True while a cascade coroutine is running or any card is still rotating. The busy flag
	/// covers the gaps between staggered starts, when no card may be moving yet.
	/// </summary>
	public bool IsFlipping ()
	{
		bool cardFlipping = false;

		for (int i = 0; i < Flips.Length; i++)
		{
			if (Flips[i].IsActive)
			{
				cardFlipping = true;
			}
		}

		return cardFlipping || OverAllFlipping;
	}

	public void RemoveHolds ()
	{
		for (int i = 0; i < Flips.Length; i++)
		{
			Flips[i].UnHoldCard ();
		}
	}

	public IEnumerator FlipBack ()
	{
		OverAllFlipping = true;
		for (int i = 0; i < Flips.Length; i++)
		{
			Flips[i].Flip (false);
			yield return new WaitForSeconds (CascadeWait);
		}
		OverAllFlipping = false;
	}

	public IEnumerator FlipAllFromLeft ()
	{
		OverAllFlipping = true;
		for (int i = 0; i < Flips.Length; i++)
		{
			Flips[i].Flip (true);
			yield return new WaitForSeconds (CascadeWait);
		}
		OverAllFlipping = false;
	}

	public IEnumerator FlipFromCard (int card)
	{
		OverAllFlipping = true;
		// Spreads outward from the chosen card. With 5 cards and card = 2, step 0 flips card 2
		// twice, step 1 flips 3 and 1, and step 2 flips 4 and 0. The loop then ends because both 5
		// and -1 are out of range.
		for (int i = 0; card + i < Flips.Length || card - i >= 0; i++)
		{
			if (card + i < Flips.Length)
			{
				Flips[card + i].Flip (true);
			}

			if (card - i >= 0)
			{
				Flips[card - i].Flip (true);
			}

			yield return new WaitForSeconds (CascadeWait);
		}
		OverAllFlipping = false;
	}

	public IEnumerator FlipFirst ()
	{
		OverAllFlipping = true;
		Flips[0].Flip (true);
		yield return new WaitForSeconds (CascadeWait);
		OverAllFlipping = false;
	}

	public int[] GetHolds ()
	{
		int[] holds = new int[Flips.Length];
		for (int i = 0; i < Flips.Length; i++)
		{
			if (Flips[i].IsHeld)
			{
				holds[i] = 1;
			}
			else
			{
				holds[i] = 0;
			}
		}
		return holds;
	}

	public void UpdateCards ()
	{
		// Fixed at five cards, so CardRanks, CardSuits and the GameState arrays each need at least
		// five entries. Suit numbers index Suits directly, while ranks go through GetRankIndex.
		for (int i = 0; i < 5; i++)
		{
			CardRanks[i].sprite = Ranks[GetRankIndex (GameState.CardRanks[i])];
			CardSuits[i].sprite = Suits[GameState.CardSuits[i]];
		}
	}

	/// <summary>
	/// Places Ace after King in the sprite order. Rank 2 gives index 0, 13 gives 11, 1 gives 12 and
	/// 14 gives 13. Any other value falls back to 0.
	/// </summary>
	public int GetRankIndex (int r)
	{
		int retVal = 0;
		switch (r)
		{
			case 1:
				retVal = 12;
				break;
			case 2:
				retVal = 0;
				break;
			case 3:
				retVal = 1;
				break;
			case 4:
				retVal = 2;
				break;
			case 5:
				retVal = 3;
				break;
			case 6:
				retVal = 4;
				break;
			case 7:
				retVal = 5;
				break;
			case 8:
				retVal = 6;
				break;
			case 9:
				retVal = 7;
				break;
			case 10:
				retVal = 8;
				break;
			case 11:
				retVal = 9;
				break;
			case 12:
				retVal = 10;
				break;
			case 13:
				retVal = 11;
				break;
			case 14: // Joker
				retVal = 13;
				break;
		}
		return retVal;
	}

	public string GetRank (int rank)
	{
		string Return = "";

		switch (rank)
		{
			case 1:
				Return = "Ranks_Ace";
				break;
			case 2:
				Return = "Ranks_Two";
				break;
			case 3:
				Return = "Ranks_Three";
				break;
			case 4:
				Return = "Ranks_Four";
				break;
			case 5:
				Return = "Ranks_Five";
				break;
			case 6:
				Return = "Ranks_Six";
				break;
			case 7:
				Return = "Ranks_Seven";
				break;
			case 8:
				Return = "Ranks_Eight";
				break;
			case 9:
				Return = "Ranks_Nine";
				break;
			case 10:
				Return = "Ranks_Ten";
				break;
			case 11:
				Return = "Ranks_Jack";
				break;
			case 12:
				Return = "Ranks_Queen";
				break;
			case 13:
				Return = "Ranks_King";
				break;
			case 14:
				Return = "wild";
				break;
		}
		return Return;
	}

	public string GetSuites (int suit)
	{
		string Return = "";
		switch (suit)
		{
			case 0:
				Return = "Card_Heart";
				break;
			case 1:
				Return = "Card_Diamond";
				break;
			case 2:
				Return = "Card_Clover";
				break;
			case 3:
				Return = "Card_Spade";
				break;
			case 4:
				Return = "wild";
				break;
		}
		return Return;
	}

}
