/*
 * Creates one card per suit and rank 1–13, each stored at index suit*13+rank-1, then shuffles.
 * Deal hands the cards out in order and reshuffles the whole deck after all 52 have gone.
 */
using UnityEngine;

namespace Model {
	public class Deck {
		
		int dealIndex;
		Card[] cards = new Card[52];
		public Deck(){
			foreach(Suit suit in System.Enum.GetValues(typeof(Suit))){
				for(int rank = 1; rank<14;rank++){
					//For each suit and for each number a new card is made.
					cards[(int)suit * 13 + rank - 1] = new Card(suit, rank);
				}
			}
			Shuffle ();
		}
		
		public void Shuffle(){
			dealIndex = 0;
			
			for(int i =0; i < 51; i++){
				// Random.Range with integers excludes its upper bound, so r lies in i..51, which
				// gives a uniform Fisher–Yates shuffle.
				int r = Random.Range (i, 52);
				Card tmp = cards[i];
				cards[i] = cards[r];
				cards[r] = tmp;
			}
		}
		
		public Card Deal(){
			if(dealIndex > 51)
				Shuffle ();
			return cards[dealIndex++];
		}
	}
}
