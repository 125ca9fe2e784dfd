/*
 * Maps a numeric suit and rank to a text key of the form suit_rank; for example, suit 2 and rank
 * 11 give clubs_11.
 */
using UnityEngine;

public class Card
{
	public static string ConvertToFileString(int suit, int rank)
	{

		string suitString = "";
		string rankString = "";

		// Ranks 1 to 13 become their own digits and 14 becomes wild; any other rank leaves this
		// part empty.
		switch (rank)
		{
			case 1:
				rankString = "1";
				break;
			case 2:
				rankString = "2";
				break;
			case 3:
				rankString = "3";
				break;
			case 4:
				rankString = "4";
				break;
			case 5:
				rankString = "5";
				break;
			case 6:
				rankString = "6";
				break;
			case 7:
				rankString = "7";
				break;
			case 8:
				rankString = "8";
				break;
			case 9:
				rankString = "9";
				break;
			case 10:
				rankString = "10";
				break;
			case 11:
				rankString = "11";
				break;
			case 12:
				rankString = "12";
				break;
			case 13:
				rankString = "13";
				break;
			case 14:
				rankString = "wild";
				break;
		}

		// Suits 0 to 3 are hearts, diamonds, clubs and spades, and 4 is wild; any other suit
		// leaves this part empty.
		switch (suit)
		{
			case 0:
				suitString = "hearts";
				break;
			case 1:
				suitString = "diamonds";
				break;
			case 2:
				suitString = "clubs";
				break;
			case 3:
				suitString = "spades";
				break;
			case 4:
				suitString = "wild";
				break;
		}

		return suitString + "_" + rankString;
	}

}
