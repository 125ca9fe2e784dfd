// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>A playing card: Suit 0..3 (0 clubs, 1 diamonds, 2 hearts, 3 spades), Rank 1..13 (1 ace, 11 jack, 12 queen, 13 king).</summary>
    public struct Card
    {
        public int Suit;
        public int Rank;

        public Card(int suit, int rank)
        {
            Suit = suit;
            Rank = rank;
        }

        public override string ToString() { return Rank + "/" + Suit; }
    }

    /// <summary>Poker hands (the video pokers).</summary>
    public static class Poker
    {
        /// <summary>The rank with the ace high (14).</summary>
        public static int High(int rank) { return rank == 1 ? 14 : rank; }

        /// <summary>Jacks or Better: PaytableIndex 0..8 (Jacks or Better .. Royal Flush), -1 no win.</summary>
        public static int Rank(Card[] cards)
        {
            int[] counts = new int[15];
            bool flush = true;
            foreach (Card card in cards)
            {
                counts[High(card.Rank)]++;
                flush &= card.Suit == cards[0].Suit;
            }
            int pairs = 0, three = 0, four = 0, highPair = 0, run = 0;
            bool straight = false;
            for (int r = 2; r <= 14; r++)
            {
                if (counts[r] == 2)
                {
                    pairs++;
                    if (r >= 11)
                        highPair++;
                }
                else if (counts[r] == 3)
                    three++;
                else if (counts[r] == 4)
                    four++;
                run = counts[r] == 1 ? run + 1 : 0;
                straight |= run == 5;
            }
            // the ace also counts low (A 2 3 4 5)
            straight |= counts[14] == 1 && counts[2] == 1 && counts[3] == 1 && counts[4] == 1 && counts[5] == 1;
            if (straight && flush)
                return counts[14] == 1 && counts[13] == 1 ? 8 : 7;
            if (four == 1)
                return 6;
            if (three == 1 && pairs == 1)
                return 5;
            if (flush)
                return 4;
            if (straight)
                return 3;
            if (three == 1)
                return 2;
            if (pairs == 2)
                return 1;
            return highPair == 1 ? 0 : -1;
        }
    }

    /// <summary>A shuffled shoe of one or more 52-card decks; a fresh shoe is shuffled when it runs out.</summary>
    public sealed class Deck
    {
        readonly Random random;
        readonly int decks;
        readonly List<Card> cards = new List<Card>();

        public Deck(Random random) : this(random, 1) { }

        public Deck(Random random, int decks)
        {
            this.random = random;
            this.decks = Math.Max(1, decks);
            Shuffle();
        }

        public int Count { get { return cards.Count; } }

        /// <summary>Refills the shoe and shuffles it (Fisher-Yates).</summary>
        public void Shuffle()
        {
            cards.Clear();
            for (int d = 0; d < decks; d++)
                for (int suit = 0; suit < 4; suit++)
                    for (int rank = 1; rank <= 13; rank++)
                        cards.Add(new Card(suit, rank));
            for (int i = cards.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                Card swap = cards[i];
                cards[i] = cards[j];
                cards[j] = swap;
            }
        }

        public Card Draw()
        {
            if (cards.Count == 0)
                Shuffle();
            Card card = cards[cards.Count - 1];
            cards.RemoveAt(cards.Count - 1);
            return card;
        }

        /// <summary>Puts these cards on top, to be drawn next in the given order (for a test-set outcome).</summary>
        public void Stack(IList<Card> next)
        {
            for (int i = next.Count - 1; i >= 0; i--)
                cards.Add(next[i]);
        }
    }

    public static class Reels
    {
        /// <summary>A reels x rows grid of symbol ids 0..symbols-1, indexed [reel][row].</summary>
        public static int[][] Random(Random random, int reels, int rows, int symbols)
        {
            int[][] grid = new int[reels][];
            for (int reel = 0; reel < reels; reel++)
            {
                grid[reel] = new int[rows];
                for (int row = 0; row < rows; row++)
                    grid[reel][row] = random.Next(symbols);
            }
            return grid;
        }

        /// <summary>Turns [reel][row] into [row][reel] and back.</summary>
        public static int[][] Transpose(int[][] grid)
        {
            int rows = grid.Length == 0 ? 0 : grid[0].Length;
            int[][] result = new int[rows][];
            for (int row = 0; row < rows; row++)
            {
                result[row] = new int[grid.Length];
                for (int reel = 0; reel < grid.Length; reel++)
                    result[row][reel] = grid[reel][row];
            }
            return result;
        }
    }
}
