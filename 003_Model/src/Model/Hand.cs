/*
 * Keeps a growing list of cards plus outcome fields that callers set themselves; Total, IsBust and
 * the other flags are not computed from the cards.
 */
using System.Collections.Generic;

namespace Model
{
    public class Hand
    {
        private readonly List<Card> _cards;

        public List<Card> Cards { get { return this._cards; } }

        public int HandNo { get; set; }

        public bool IsBlackjack { get; set; }

        public bool IsHandComplete { get; set; }

        public int Total { get; set; }

        public bool IsBust { get; set; }

        public bool IsPush { get; set; }
        public bool IsWin { get; set; }

        public int Win { get; set; }

        /// <summary>
        /// Reads the list count each time, so it follows AddCard and Reset.
        /// </summary>
        public int Size { get { return this._cards.Count; } }

        public Hand()
        {
            this._cards = new List<Card>();
        }

        public void AddCard(Card card)
        {
            this._cards.Add(card);
        }

        /// <summary>
        /// Only the cards are removed; Total, HandNo and every flag keep their values until set
        /// again.
        /// </summary>
        public void Reset()
        {
            this._cards.Clear();
        }
    }
}
