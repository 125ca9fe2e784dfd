// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Multi-hand video poker (020_SimpleJSON), gameid 14. Calls: register (adds Configuration.CoinSizes and
    /// CoinDisplays) and mvpplay with playaction newgame, draw, double, doubleselect and collect.
    /// newgame deals hand 0 from a shuffled deck and takes coinsize x hands; draw keeps the held cards for every
    /// hand and fills each hand from its own shuffle of the 47 cards left; hands are paid by Jacks or Better
    /// on the paytable the game shows; the win waits in the session until collect, or is staked on double
    /// (dealer card against the one the player picks of four; higher doubles, equal keeps, lower loses, ace high).
    /// A test's next outcome {"Cards":[[suit,rank],...]} gives the next cards dealt by one call, in order, or
    /// {"Message":"header|text|code"} refuses the next mvpplay call with that message.
    /// </summary>
    public sealed class MultiHandVideoPoker : GameHandler
    {
        /// <summary>
        /// The paytable the game shows (Menu_Control.SetUpPaytable): per coin choice 0..4, the pay for PaytableIndex
        /// 0..8 (Jacks or Better .. Royal Flush) in units of the smallest coin size.
        /// </summary>
        static readonly int[,] Pays = { { 1, 2, 3, 4, 5, 9, 25, 50, 800 }, { 2, 4, 6, 8, 12, 18, 50, 100, 1600 }, { 3, 6, 9, 12, 18, 27, 75, 150, 2400 }, { 4, 8, 12, 16, 24, 36, 100, 200, 3200 }, { 5, 10, 15, 20, 30, 45, 125, 250, 4000 } };
        static readonly decimal[] CoinSizes = { 1m, 2m, 3m, 4m, 5m };
        static readonly string[] CoinDisplays = { "1 COIN", "2 COINS", "3 COINS", "4 COINS", "5 COINS" };

        public override int GameId { get { return 14; } }
        public override string Title { get { return "Multi-Hand Video Poker"; } }
        public override string SceneName { get { return "MultHandVidPokerGame"; } }
        public override string Description { get { return "Play up to five hands of Jacks or Better at once, then double your win."; } }
        /// <summary>The game uses no physics layers; one entry that changes nothing (the lobby reads at least one).</summary>
        public override string PhysicsSettings { get { return "0-0|0"; } }

        sealed class Round
        {
            public int Coin;
            public int Hands;
            public Card[] Dealt;
            public decimal Win;
            public Card[] Double;
        }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(CoinSizes);
                configuration["CoinDisplays"] = Wire.Strings(CoinDisplays);
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Action != "mvpplay")
                return false;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "Error #1004");
                return true;
            }
            object saved;
            Round round = call.Session.Data.TryGetValue("round", out saved) ? (Round)saved : null;
            JsonObject outcome = call.TakeNext();
            if (outcome != null && outcome["Message"] != null)
            {
                reply["IsSuccess"] = false;
                reply["Message"] = Wire.Text(outcome["Message"]);
                return true;
            }
            Queue<Card> next = NextCards(outcome);
            string play = call.Get("playaction", "");
            JsonObject result = new JsonObject();
            JsonArray hands = new JsonArray();
            switch (play)
            {
                case "newgame":
                    {
                        int coin = call.GetInt("coins", -1);
                        int count = call.GetInt("handcount", 0);
                        if (coin < 0 || coin >= CoinSizes.Length || count < 1 || count > 5)
                        {
                            Wire.Fail(reply, "Error", "Choose 1 to 5 coins and 1 to 5 hands.", "Error #1002");
                            return true;
                        }
                        if (round != null && round.Win > 0)
                            call.Session.Balance += round.Win;
                        decimal bet = CoinSizes[coin] * count;
                        if (call.Session.Balance < bet)
                        {
                            Wire.Fail(reply, "Insufficient Balance", "The balance does not cover " + bet.ToString("F2", CultureInfo.InvariantCulture) + ".", "Error #1001");
                            return true;
                        }
                        call.Session.Balance -= bet;
                        round = new Round { Coin = coin, Hands = count };
                        round.Dealt = Deal(new List<Card>(), 5, next, call.Random);
                        call.Session.Data["round"] = round;
                        hands.Add(HandResult(round.Dealt, -1, 0m));
                        break;
                    }
                case "draw":
                    {
                        if (round == null || round.Dealt == null)
                        {
                            Wire.Fail(reply, "Error", "Deal first.", "Error #1003");
                            return true;
                        }
                        string[] hold = call.Get("hold", "").Split(':');
                        round.Win = 0m;
                        for (int h = 0; h < round.Hands; h++)
                        {
                            // each hand draws from its own deck, less the five cards dealt
                            Card[] cards = new Card[5];
                            bool[] held = new bool[5];
                            int fresh = 5;
                            for (int i = 0; i < 5; i++)
                            {
                                held[i] = i < hold.Length && hold[i].Trim() == "1";
                                fresh -= held[i] ? 1 : 0;
                            }
                            Card[] drawn = Deal(new List<Card>(round.Dealt), fresh, next, call.Random);
                            for (int i = 0, d = 0; i < 5; i++)
                                cards[i] = held[i] ? round.Dealt[i] : drawn[d++];
                            int rank = Poker.Rank(cards);
                            decimal win = rank < 0 ? 0m : Pays[round.Coin, rank] * CoinSizes[0];
                            round.Win += win;
                            hands.Add(HandResult(cards, rank, win));
                        }
                        round.Dealt = null;
                        break;
                    }
                case "double":
                    {
                        if (round == null || round.Win <= 0)
                        {
                            Wire.Fail(reply, "Error", "There is no win to double.", "Error #1003");
                            return true;
                        }
                        round.Double = Deal(new List<Card>(), 5, next, call.Random);
                        Card[] shown = { round.Double[0], new Card(0, 0), new Card(0, 0), new Card(0, 0), new Card(0, 0) };
                        hands.Add(HandResult(shown, -1, round.Win));
                        break;
                    }
                case "doubleselect":
                    {
                        if (round == null || round.Double == null || round.Win <= 0)
                        {
                            Wire.Fail(reply, "Error", "There is no double to play.", "Error #1003");
                            return true;
                        }
                        int pick = Array.IndexOf(call.Get("hold", "").Split(':'), "1");
                        if (pick < 1 || pick > 4)
                        {
                            Wire.Fail(reply, "Error", "Pick one of the four cards.", "Error #1002");
                            return true;
                        }
                        int dealer = Poker.High(round.Double[0].Rank), player = Poker.High(round.Double[pick].Rank);
                        if (player > dealer)
                            round.Win *= 2;
                        else if (player < dealer)
                            round.Win = 0m;
                        result["CanDouble"] = player >= dealer;
                        hands.Add(HandResult(round.Double, -1, round.Win));
                        round.Double = null;
                        break;
                    }
                case "collect":
                    {
                        if (round != null)
                        {
                            call.Session.Balance += round.Win;
                            round.Win = 0m;
                        }
                        break;
                    }
                default:
                    Wire.Fail(reply, "Error", "Unknown play action " + play, "Error #1002");
                    return true;
            }
            if (!result.ContainsKey("CanDouble"))
                result["CanDouble"] = round != null && round.Win > 0;
            result["HandResults"] = hands;
            reply["GameResult"] = result;
            reply["Balance"] = call.Session.Balance;
            return true;
        }

        static JsonObject HandResult(Card[] cards, int rank, decimal win)
        {
            JsonObject hand = new JsonObject();
            List<int> suits = new List<int>(), ranks = new List<int>();
            foreach (Card card in cards)
            {
                suits.Add(card.Suit);
                ranks.Add(card.Rank);
            }
            hand["HandSuits"] = Wire.Ints(suits);
            hand["HandRanks"] = Wire.Ints(ranks);
            hand["WinCards"] = Wire.Ints(WinCards(cards, rank));
            hand["WinAmount"] = win.ToString("F2", CultureInfo.InvariantCulture);
            hand["PaytableIndex"] = rank;
            return hand;
        }

        /// <summary>The test's cards, if it set any.</summary>
        static Queue<Card> NextCards(JsonObject outcome)
        {
            Queue<Card> cards = new Queue<Card>();
            JsonArray list = outcome == null ? null : outcome["Cards"] as JsonArray;
            if (list != null)
            {
                foreach (JsonNode pair in list)
                    cards.Enqueue(new Card((int)pair[0], (int)pair[1]));
            }
            return cards;
        }

        /// <summary>'count' cards of a shuffled deck less 'seen' (the test's next cards first).</summary>
        static Card[] Deal(List<Card> seen, int count, Queue<Card> next, Random random)
        {
            List<Card> deck = new List<Card>();
            for (int suit = 0; suit < 4; suit++)
                for (int rank = 1; rank <= 13; rank++)
                    if (!seen.Contains(new Card(suit, rank)))
                        deck.Add(new Card(suit, rank));
            Card[] cards = new Card[count];
            for (int i = 0; i < count; i++)
            {
                if (next.Count > 0)
                {
                    cards[i] = next.Dequeue();
                    deck.Remove(cards[i]);
                    continue;
                }
                int pick = random.Next(deck.Count);
                cards[i] = deck[pick];
                deck.RemoveAt(pick);
            }
            return cards;
        }

        /// <summary>Per card 1 when it makes the win, -1 when not.</summary>
        static List<int> WinCards(Card[] cards, int rank)
        {
            int[] counts = new int[15];
            foreach (Card card in cards)
                counts[Poker.High(card.Rank)]++;
            List<int> marks = new List<int>();
            foreach (Card card in cards)
            {
                int count = counts[Poker.High(card.Rank)];
                bool part = rank >= 3 && rank != 6 || rank == 6 && count == 4 || (rank == 2 && count == 3)
                    || (rank == 1 && count == 2) || (rank == 0 && count == 2 && Poker.High(card.Rank) >= 11);
                marks.Add(part ? 1 : -1);
            }
            return marks;
        }
    }
}
