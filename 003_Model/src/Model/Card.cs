/*
 * Represents a playing card by suit and rank, neither of which changes after construction.
 * ToString indexes the suit names by the suit's integer value. For example, suit 2 with rank 12
 * gives "card_hearts_12".
 */
namespace Model {
	public class Card {
		
		public readonly Suit suit;
		
		private int rank;
		public int Rank {
			get { return rank; }
		}
		
		private string[] suitNames = new string[4] { "clubs", "diamonds", "hearts", "spades" };
		private string suiteName;
		
		public Card(Suit suit, int rank){
			this.suit = suit;
			this.rank = rank;
		}

        /// <summary>
        /// The integer is cast without a range check. A value outside 0–3 makes ToString throw when
        /// it indexes suitNames.
        /// </summary>
        public Card(int suit, int rank)
        {
            this.suit = (Suit)suit;
            this.rank = rank;
        }

        public override string ToString (){
			return "card_" + suitNames[(int)suit] + "_" + rank;
		}
	}
}
