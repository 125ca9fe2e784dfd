/*
 * Holds the dealer's Hand, which the constructor creates and the setter can replace.
 */
namespace Model {
	public class Dealer {

		private Hand hand;
		public Hand Hand{
			get {return hand;}
			set { hand = value;}
		}

		public Dealer ()
		{
			this.Hand = new Hand();
		}
		
	}
}
