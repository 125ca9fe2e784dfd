using System;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// One hand of a seat or the dealer. HandNo counts from 1 (a split gives hands 1 and 2); Total is
    /// the server's count of the cards.
    /// </summary>
    [Serializable]
    public class Hand
    {
        public int HandNo = 1;
        public List<Card> Cards = new List<Card>();
        public bool DoubleTaken;
        public bool InsuranceTaken;
        public bool IsHandComplete;
        public int Total;
    }
}
