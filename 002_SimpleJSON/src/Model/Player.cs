using System;
using System.Collections.Generic;
using Assets.Scripts.Model;

namespace Model
{
    /// <summary>
    /// One seat of the table as the server reports it. Bet is the seat's whole stake, doubles, splits
    /// and insurance included; Win is what the round paid back, the stake included.
    /// </summary>
    [Serializable]
    public class Player
    {
        public int Position = -1;
        public List<Hand> Hands = new List<Hand>();
        public double Bet;
        public bool IsBot;
        public bool CanDouble;
        public bool CanSplit;
        public bool CanInsure;
        public double Win;
    }
}
