using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// The player's cash and the bet taken from it. Bet is what is on the table before a deal; InGameBet is the
    /// bet of a hand already in play.
    /// </summary>
    public class Player
    {
        public string Name { get; set; }

        public double Cash { get; set; }

        public double Bet { get; set; }

        public double InGameBet { get; set; }

        public List<Hand> Hands { get; set; }

        public Player(string name, double cash)
        {
            this.Name = name;
            this.Cash = cash;
            this.Hands = new List<Hand>();
        }

        /// <summary>
        /// Moves the amount from the cash to the bet; false, with nothing moved, when the cash is short.
        /// </summary>
        public bool BetCash(double amount)
        {
            if (amount > this.Cash)
            {
                return false;
            }
            this.Cash -= amount;
            this.Bet += amount;
            return true;
        }

        /// <summary>
        /// Gives the bet back to the cash.
        /// </summary>
        public void ResetBet()
        {
            this.Cash += this.Bet;
            this.Bet = 0;
        }
    }
}
