// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Video poker (007_SimpleJSON): register gives the coin sizes; vpplay newgame deals five cards from a shuffled
    /// deck for the bet, draw replaces the cards not held and pays by the Jacks or Better table, double deals the
    /// dealer's card, doubleSelect turns the picked card against it (higher doubles, equal keeps, lower loses),
    /// collect adds the win to the balance. Cards go out as HandSuits (0..3) and HandRanks (1 ace .. 13 king).
    /// A test may set the next cards dealt: {"HandSuits":[..],"HandRanks":[..]}, or a failed register or draw: {"Message":".."}.
    /// </summary>
    public sealed class VideoPoker : GameHandler
    {
        /// <summary>Coins paid per coin bet, by PaytableIndex: 0 Jacks or better, 1 two pairs, 2 three of a kind,
        /// 3 straight, 4 flush, 5 full house, 6 four of a kind, 7 straight flush, 8 royal flush.</summary>
        public static readonly int[] Pays = { 1, 2, 3, 4, 6, 9, 25, 50, 250 };
        public static readonly decimal[] CoinSizes = { 0.5m, 1m, 2m, 5m, 10m };
        static readonly string[] CoinDisplays = { "0.50", "1.00", "2.00", "5.00", "10.00" };

        const int Idle = 0, Dealt = 1, Won = 2, Doubling = 3;

        sealed class Hand
        {
            public int Stage;
            public decimal Bet;
            public decimal Win;
            public Card[] Cards = new Card[0];
            public Deck Deck;
        }

        public override int GameId { get { return 107; } }
        public override string Title { get { return "Video Poker"; } }
        public override string SceneName { get { return "VideoPoker"; } }
        public override string Description { get { return "Jacks or Better video poker: hold, draw, and double up against the dealer's card."; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(CoinSizes);
                configuration["CoinDisplays"] = Wire.Strings(CoinDisplays);
                reply["Configuration"] = configuration;
                JsonObject next = call.TakeNext();
                if (next != null && next["Message"] != null)
                {
                    reply["IsSuccess"] = false;
                    reply["Message"] = Wire.Text(next["Message"]);
                }
                return true;
            }
            if (call.Action != "vpplay")
                return false;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return true;
            }

            object stored;
            if (!call.Session.Data.TryGetValue("hand", out stored))
                call.Session.Data["hand"] = stored = new Hand();
            Hand hand = (Hand)stored;
            int[] hold = Holds(call.Get("hold", ""));
            string play = call.Get("playaction", "").ToLowerInvariant();
            switch (play)
            {
                case "newgame":
                    int coins = call.GetInt("coins", -1);
                    if (coins < 0 || coins >= CoinSizes.Length)
                        return Fail(reply, "Bet Error", "The bet is not one of the coin sizes", "Error #0001");
                    if (hand.Stage == Won)
                        call.Session.Balance += hand.Win;
                    if (call.Session.Balance < CoinSizes[coins])
                    {
                        hand.Stage = Idle;
                        return Fail(reply, "Not Enough Credits", "You do not have enough credits to initiate the transaction", "Error #0003");
                    }
                    call.Session.Balance -= CoinSizes[coins];
                    hand.Bet = CoinSizes[coins];
                    hand.Win = 0m;
                    hand.Deck = NewDeck(call);
                    hand.Cards = new Card[5];
                    for (int i = 0; i < 5; i++)
                        hand.Cards[i] = hand.Deck.Draw();
                    hand.Stage = Dealt;
                    Answer(reply, call.Session, hand, hand.Cards, null, -1);
                    break;
                case "draw":
                    if (hand.Stage != Dealt)
                        return Fail(reply, "Game Error", "There is no hand to draw to", "Error #0002");
                    JsonObject next = call.TakeNext();
                    if (next != null && next["Message"] != null)
                    {
                        reply["IsSuccess"] = false;
                        reply["Message"] = Wire.Text(next["Message"]);
                        return true;
                    }
                    Stack(next, hand.Deck);
                    for (int i = 0; i < 5; i++)
                    {
                        if (hold[i] == 0)
                            hand.Cards[i] = hand.Deck.Draw();
                    }
                    int[] winCards;
                    int index = Evaluate(hand.Cards, out winCards);
                    hand.Win = index < 0 ? 0m : Pays[index] * hand.Bet;
                    hand.Stage = hand.Win > 0 ? Won : Idle;
                    Answer(reply, call.Session, hand, hand.Cards, winCards, index);
                    break;
                case "double":
                    if (hand.Stage != Won)
                        return Fail(reply, "Game Error", "There is no win to double", "Error #0002");
                    hand.Deck = NewDeck(call);
                    for (int i = 0; i < 5; i++)
                        hand.Cards[i] = hand.Deck.Draw();
                    hand.Stage = Doubling;
                    // Only the dealer's card is shown; the four to pick from stay face down
                    Answer(reply, call.Session, hand, new[] { hand.Cards[0] }, null, -1);
                    break;
                case "doubleselect":
                    int pick = Array.IndexOf(hold, 1);
                    if (hand.Stage != Doubling)
                        return Fail(reply, "Game Error", "There is no double-up to pick in", "Error #0002");
                    if (pick < 1)
                        return Fail(reply, "Game Error", "Pick one of the four cards beside the dealer's", "Error #0002");
                    int player = Poker.High(hand.Cards[pick].Rank), dealer = Poker.High(hand.Cards[0].Rank);
                    if (player > dealer)
                        hand.Win *= 2;
                    else if (player < dealer)
                        hand.Win = 0m;
                    hand.Stage = hand.Win > 0 ? Won : Idle;
                    int[] picked = null;
                    if (hand.Win > 0)
                    {
                        picked = new[] { -1, -1, -1, -1, -1 };
                        picked[pick] = pick;
                    }
                    Answer(reply, call.Session, hand, hand.Cards, picked, -1);
                    break;
                case "collect":
                    if (hand.Stage != Won)
                        return Fail(reply, "Game Error", "There is no win to collect", "Error #0002");
                    call.Session.Balance += hand.Win;
                    hand.Stage = Idle;
                    Answer(reply, call.Session, hand, new Card[0], null, -1);
                    break;
                default:
                    return Fail(reply, "Game Error", "Unknown play action " + play, "Error #0002");
            }
            return true;
        }

        static bool Fail(JsonObject reply, string header, string content, string code)
        {
            Wire.Fail(reply, header, content, code);
            return true;
        }

        /// <summary>"1:0:0:1:0" as five flags (missing ones 0).</summary>
        static int[] Holds(string text)
        {
            int[] hold = new int[5];
            string[] parts = text.Split(':');
            for (int i = 0; i < hold.Length && i < parts.Length; i++)
                hold[i] = parts[i].Trim() == "1" ? 1 : 0;
            return hold;
        }

        /// <summary>A fresh shuffled deck, with the cards a test set for this call on top.</summary>
        static Deck NewDeck(GameCall call)
        {
            Deck deck = new Deck(call.Random);
            Stack(call.TakeNext(), deck);
            return deck;
        }

        static void Stack(JsonObject next, Deck deck)
        {
            JsonArray suits = next == null ? null : next["HandSuits"] as JsonArray;
            JsonArray ranks = next == null ? null : next["HandRanks"] as JsonArray;
            if (suits == null || ranks == null)
                return;
            List<Card> top = new List<Card>();
            for (int i = 0; i < suits.Count && i < ranks.Count; i++)
                top.Add(new Card((int)suits[i], (int)ranks[i]));
            deck.Stack(top);
        }

        /// <summary>
        /// The paytable row of a five-card hand (-1 when it pays nothing) and, per position, the position itself
        /// when the card is part of the paying hand or -1.
        /// </summary>
        public static int Evaluate(Card[] cards, out int[] winCards)
        {
            Dictionary<int, int> counts = new Dictionary<int, int>();
            bool flush = true;
            foreach (Card card in cards)
            {
                int count;
                counts.TryGetValue(card.Rank, out count);
                counts[card.Rank] = count + 1;
                flush &= card.Suit == cards[0].Suit;
            }
            List<int> ranks = new List<int>(counts.Keys);
            ranks.Sort();
            bool straight = counts.Count == 5 && (ranks[4] - ranks[0] == 4 || (ranks[0] == 1 && ranks[1] == 10));
            bool royal = straight && ranks[0] == 1 && ranks[1] == 10;
            int pairs = 0, highPairs = 0, three = 0, four = 0;
            foreach (KeyValuePair<int, int> rank in counts)
            {
                if (rank.Value == 2)
                {
                    pairs++;
                    if (rank.Key == 1 || rank.Key >= 11)
                        highPairs++;
                }
                three += rank.Value == 3 ? 1 : 0;
                four += rank.Value == 4 ? 1 : 0;
            }

            int index = -1;
            bool allCards = false;
            if (straight && flush)
            {
                index = royal ? 8 : 7;
                allCards = true;
            }
            else if (four > 0)
                index = 6;
            else if (three > 0 && pairs > 0)
            {
                index = 5;
                allCards = true;
            }
            else if (flush || straight)
            {
                index = flush ? 4 : 3;
                allCards = true;
            }
            else if (three > 0)
                index = 2;
            else if (pairs == 2)
                index = 1;
            else if (highPairs == 1)
                index = 0;

            winCards = new int[cards.Length];
            for (int i = 0; i < cards.Length; i++)
            {
                int count = counts[cards[i].Rank];
                bool wins = index >= 0 && (allCards || (index == 6 && count == 4) || (index == 2 && count == 3) || (index <= 1 && count == 2));
                winCards[i] = wins ? i : -1;
            }
            return index;
        }

        static void Answer(JsonObject reply, Session session, Hand hand, Card[] shown, int[] winCards, int paytableIndex)
        {
            List<int> suits = new List<int>(), ranks = new List<int>();
            foreach (Card card in shown)
            {
                suits.Add(card.Suit);
                ranks.Add(card.Rank);
            }
            reply["HandSuits"] = Wire.Ints(suits);
            reply["HandRanks"] = Wire.Ints(ranks);
            reply["WinAmount"] = hand.Stage == Dealt ? 0m : hand.Win;
            reply["WinCards"] = Wire.Ints(winCards ?? new int[0]);
            reply["PaytableIndex"] = hand.Win > 0 ? paytableIndex : -1;
            reply["CanDraw"] = hand.Stage == Dealt;
            reply["CanCollect"] = hand.Stage == Won;
            reply["CanDouble"] = hand.Stage == Won;
            reply["IsDoubling"] = hand.Stage == Doubling;
            reply["IsComplete"] = hand.Stage == Idle;
            reply["Balance"] = session.Balance;
            reply["Playertoken"] = session.Token;
        }
    }
}
