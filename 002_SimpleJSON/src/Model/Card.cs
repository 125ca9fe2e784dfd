using System;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// A card of a hand: rank 1 (ace) to 13 (king).
    /// </summary>
    [Serializable]
    public class Card
    {
        public Common.Suit suit;
        public int rank;
    }
}
