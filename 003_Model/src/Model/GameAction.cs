/*
 * Holds the state of one blackjack action as plain settable properties with no logic of its own:
 * amounts, allowed options, outcome flags, a message, the dealer's hand and the player's hands.
 */
using System.Collections.Generic;

namespace Model
{
    public class GameAction
    {
        /// <summary>
        /// String constants for the action kinds; GameActionType is a plain string, so nothing
        /// limits it to these values.
        /// </summary>
        public static readonly string DEAL = "deal";
        public static readonly string HIT = "hit";
        public static readonly string STAND = "stand";
        public static readonly string SPLIT = "split";
        public static readonly string DOUBLE = "double";
        public static readonly string INSURANCE = "insurance";
        public static readonly string SURRENDER = "surrender";

        private readonly List<Hand> _playerHands = new List<Hand>();

        public double Balance { get; set; }

        public double Bet { get; set; }

        public bool CanDouble { get; set; }

        public bool CanInsure { get; set; }

        public bool hasInsured { get; set; }

        public bool CanSplit { get; set; }

        public string GameActionType { get; set; }

        public double Win { get; set; }

        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public Hand DealerHand { get; set; }

        /// <summary>
        /// The list is created with the object and cannot be replaced, only filled or emptied
        /// through this reference, so it is never null.
        /// </summary>
        public List<Hand> PlayerHands { get { return this._playerHands; } }
    }
}
