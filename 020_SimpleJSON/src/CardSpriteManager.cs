/*
 * Supplies the sprites and labels that card views draw, choosing art by values read from
 * PlayerPrefs on every call rather than by cached state. Most deck lookups use "DeckInUse", but
 * when that is 0 they fall back to "RandomDeckInUse", so the caller never sees deck 0 itself. Gift
 * lookups are keyed by "SetGiftNum" instead. Only ReturnCardSprite uses the deckSet field, reading
 * a 52-card sheet laid out in suit blocks of 13.
 */
using UnityEngine;

public class CardSpriteManager : MonoBehaviour {

	/// <summary>
	/// Read only by ReturnCardSprite, where 0 is the only value that selects a sheet.
	/// </summary>
	public int deckSet;

	//Grab loop image
	public Sprite [] cardUp = new Sprite[6];

	//Grab Back image
	public Sprite [] cardSpriteBacks = new Sprite[9];


	//Grab character images
	public Sprite [] cardCharHolder = new Sprite[27];
	

	//Grab Suit images
	public Sprite [] cardSuitHolder = new Sprite[27];

	//Grab the deck backdrops
	public Sprite [] deckBackdropsArr = new Sprite[6];

	//Grab deck Views
	public Sprite [] deckViewsArr = new Sprite[6];

	//Grab deck images
	public Sprite [] deckImageArr = new Sprite[5];

	//Grab gift images
	public Sprite [] giftImgArr = new Sprite[5];
	
	//Grab cards
	public Sprite [] cardSprites_0 = new Sprite[52];

	//Gift card sprite
	public Sprite ReturnGift()
	{
		Sprite giftImg = null;
		// PlayerPrefs.GetInt returns 0 for a missing key, so a player with no stored gift gets the
		// first gift image; the stored number must stay within the array's length.
		giftImg = giftImgArr [PlayerPrefs.GetInt ("SetGiftNum")];
		return giftImg;
	}

	//Deck mini view sprite
	public Sprite ReturnDeck()
	{
		Sprite deckSprite = null;
		// The mini deck image is chosen by the gift number, not by the deck in use.
		deckSprite = deckImageArr [PlayerPrefs.GetInt ("SetGiftNum")];
		return deckSprite;
	}

	//card backdrop sprite
	public Sprite ReturnField()
	{
		Sprite field = null;
		// Example: DeckInUse 0 and RandomDeckInUse 3 give deckBackdropsArr[3]; DeckInUse 2 gives
		// deckBackdropsArr[2] whatever the random value is.
		if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
			field = deckBackdropsArr [PlayerPrefs.GetInt ("RandomDeckInUse")];
		} else {
			field = deckBackdropsArr [PlayerPrefs.GetInt ("DeckInUse")];
		}
		return field;
	}

	//closeup deck view sprite
	public Sprite ReturnView()
	{
		Sprite deckViews = null;
		if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
			deckViews = deckViewsArr [PlayerPrefs.GetInt ("RandomDeckInUse")];
		} else {
			deckViews = deckViewsArr [PlayerPrefs.GetInt ("DeckInUse")];
		}
		return deckViews;
	}

	//card loop sprite
	public Sprite ReturnCardUp()
	{
		Sprite cardUpSprite = null;
		if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
			cardUpSprite = cardUp [PlayerPrefs.GetInt ("RandomDeckInUse")];
		} else {
			cardUpSprite = cardUp [PlayerPrefs.GetInt ("DeckInUse")];
		}
		return cardUpSprite;
	}

	//Card up gift sprite
	public Sprite ReturnCardUpGift()
	{
		Sprite cardUpSprite = null;
		// Gift entries sit two places after the start of cardUp, so SetGiftNum 1 reads cardUp[3].
		cardUpSprite = cardUp [PlayerPrefs.GetInt ("SetGiftNum") + 2];
		return cardUpSprite;
	}

	//card back sprite
	public Sprite ReturnCardBack()
	{
		if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
			return cardSpriteBacks [PlayerPrefs.GetInt ("RandomDeckInUse")];
		} else {
			return cardSpriteBacks [PlayerPrefs.GetInt ("DeckInUse")];
		}
	}

	//return letter of card for view
	public string CardLetter(int rank)
	{
		// A rank outside 1 to 13 matches no case and returns this initial value unchanged.
		string letter = "";

		switch(rank)
		{
		case 1:
			letter = "A";
			break;
		case 2:
			letter = "2";
			break;
		case 3:
			letter = "3";
			break;
		case 4:
			letter = "4";
			break;
		case 5:
			letter = "5";
			break;
		case 6:
			letter = "6";
			break;
		case 7:
			letter = "7";
			break;
		case 8:
			letter = "8";
			break;
		case 9:
			letter = "9";
			break;
		case 10:
			letter = "10";
			break;
		case 11:
			letter = "J";
			break;
		case 12:
			letter = "Q";
			break;
		case 13:
			letter = "K";
			break;
		}

		return letter;
	}

	//Set gift suit sprite
	public Sprite CardSuitGift()
	{
		Sprite cardSuit = null;
		// Gifts 2 and 3 share suit sprite 0; a gift number outside 0 to 4 returns null.
		switch (PlayerPrefs.GetInt("SetGiftNum")) {
		case 0:
			cardSuit = cardSuitHolder[4];
			break;
		case 1:
			cardSuit = cardSuitHolder[8];
			break;
		case 2:
			cardSuit = cardSuitHolder[0];
			break;
		case 3:
			cardSuit = cardSuitHolder[0];
			break;
		case 4:
			cardSuit = cardSuitHolder[12];
			break;
		}
		return cardSuit;
	}

	//Return card suit for view
	public Sprite CardSuit(int suit)
	{
		Sprite cardSuit = null;
		int deckNum = 0;
		if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
			deckNum = PlayerPrefs.GetInt ("RandomDeckInUse");
		} else {
			deckNum = PlayerPrefs.GetInt ("DeckInUse");
		}
		// Each deck owns a block of four suit sprites: decks 1, 4 and 5 share indices 0 to 3, deck
		// 2 uses 4 to 7, deck 3 uses 8 to 11 and deck 6 uses 12 to 15. Example: deck 3, suit 2
		// gives cardSuitHolder[10]. A deck number outside 1 to 6 or a suit outside 0 to 3 returns
		// null.
		switch (deckNum) {
		case 1:
			if (suit == 0) {
				cardSuit = cardSuitHolder[0];
			} else if (suit == 1) {
				cardSuit = cardSuitHolder[1];
			} else if (suit == 2) {
				cardSuit = cardSuitHolder[2];
			} else if (suit == 3) {
				cardSuit = cardSuitHolder[3];
			}
			break;
		case 2:
			if (suit == 0) {
				cardSuit = cardSuitHolder[4];
			} else if (suit == 1) {
				cardSuit = cardSuitHolder[5];
			} else if (suit == 2) {
				cardSuit = cardSuitHolder[6];
			} else if (suit == 3) {
				cardSuit = cardSuitHolder[7];
			}
			break;
		case 3:
			if (suit == 0) {
				cardSuit = cardSuitHolder[8];
			} else if (suit == 1) {
				cardSuit = cardSuitHolder[9];
			} else if (suit == 2) {
				cardSuit = cardSuitHolder[10];
			} else if (suit == 3) {
				cardSuit = cardSuitHolder[11];
			}
			break;
		case 4:
			if (suit == 0) {
				cardSuit = cardSuitHolder[0];
			} else if (suit == 1) {
				cardSuit = cardSuitHolder[1];
			} else if (suit == 2) {
				cardSuit = cardSuitHolder[2];
			} else if (suit == 3) {
				cardSuit = cardSuitHolder[3];
			}
			break;
		case 5:
			if (suit == 0) {
				cardSuit = cardSuitHolder[0];
			} else if (suit == 1) {
				cardSuit = cardSuitHolder[1];
			} else if (suit == 2) {
				cardSuit = cardSuitHolder[2];
			} else if (suit == 3) {
				cardSuit = cardSuitHolder[3];
			}
			break;
		case 6:
			if (suit == 0) {
				cardSuit = cardSuitHolder[12];
			} else if (suit == 1) {
				cardSuit = cardSuitHolder[13];
			} else if (suit == 2) {
				cardSuit = cardSuitHolder[14];
			} else if (suit == 3) {
				cardSuit = cardSuitHolder[15];
			}
			break;
		}
		return cardSuit;
	}

	//Set gift character sprite
	public Sprite CardCharGift()
	{
		Sprite cardChar = null;
		// Gift n reads index 5 + 3n, which is the rank-13 slot of deck n + 2 in CardChar's layout;
		// for example, gift 1 gives index 8, deck 3's king.
		switch (PlayerPrefs.GetInt ("SetGiftNum")) {
		case 0:
			cardChar = cardCharHolder[5];
			break;
		case 1:
			cardChar = cardCharHolder[8];
			break;
		case 2:
			cardChar = cardCharHolder[11];
			break;
		case 3:
			cardChar = cardCharHolder[14];
			break;
		case 4:
			cardChar = cardCharHolder[17];
			break;
		}
		return cardChar;
	}

	//Return card character for view
	public Sprite CardChar(int rank)
	{
		Sprite cardChar = null;
		int deckNum = 0;
		if (PlayerPrefs.GetInt ("DeckInUse") == 0) {
			deckNum = PlayerPrefs.GetInt ("RandomDeckInUse");
		} else {
			deckNum = PlayerPrefs.GetInt ("DeckInUse");
		}
		// Face sprites are stored three per deck, so the index is 3 × (deckNum − 1) + (rank − 11).
		// Example: deck 4, rank 12 gives 9 + 1 = 10. Ranks 1 to 10 have no character sprite and
		// return null.
		switch (deckNum) {
		case 1:
			if (rank == 11) {
				cardChar = cardCharHolder[0];
			} else if (rank == 12) {
				cardChar = cardCharHolder[1];
			} else if (rank == 13) {
				cardChar = cardCharHolder[2];
			}
			break;
		case 2:
			if (rank == 11) {
				cardChar = cardCharHolder[3];
			} else if (rank == 12) {
				cardChar = cardCharHolder[4];
			} else if (rank == 13) {
				cardChar = cardCharHolder[5];
			}
			break;
		case 3:
			if (rank == 11) {
				cardChar = cardCharHolder[6];
			} else if (rank == 12) {
				cardChar = cardCharHolder[7];
			} else if (rank == 13) {
				cardChar = cardCharHolder[8];
			}
			break;
		case 4:
			if (rank == 11) {
				cardChar = cardCharHolder[9];
			} else if (rank == 12) {
				cardChar = cardCharHolder[10];
			} else if (rank == 13) {
				cardChar = cardCharHolder[11];
			}
			break;
		case 5:
			if (rank == 11) {
				cardChar = cardCharHolder[12];
			} else if (rank == 12) {
				cardChar = cardCharHolder[13];
			} else if (rank == 13) {
				cardChar = cardCharHolder[14];
			}
			break;
		case 6:
			if (rank == 11) {
				cardChar = cardCharHolder[15];
			} else if (rank == 12) {
				cardChar = cardCharHolder[16];
			} else if (rank == 13) {
				cardChar = cardCharHolder[17];
			}
			break;
		}
		return cardChar;
	}

	//Return card suit for in game play
	public Sprite ReturnCardSprite(int suit, int rank)
	{
		Sprite[] cardSprite = new Sprite[1];
		//Spade = 0
		//Clubs = 13
		//Diamonds = 26
		//Hearts = 39
		//Place in size regardless for rank
		int arrLocate = 0;
		// Ranks arrive 1-based (ace = 1), but the sheet is 0-based within each suit block.
		rank--;
		switch(suit)
		{
		case 0:
			arrLocate = 0;
			break;
		case 1:
			arrLocate = 13;
			break;
		case 2:
			arrLocate = 26;
			break;
		case 3:
			arrLocate = 39;
			break;
		}
		// Example: suit 2 with rank 12 gives 26 + 11 = 37. A suit outside 0 to 3 keeps offset 0,
		// so it reads from the first block.
		arrLocate += rank;
		//Determine which deck
		switch(deckSet)
		{
		// For any deckSet other than 0, cardSprite stays the one-element array created at the top.
		case 0:
				cardSprite = cardSprites_0;
			break;
		}

		return cardSprite[arrLocate];
	}
}
