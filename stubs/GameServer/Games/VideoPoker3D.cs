// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The 3-D video poker (009_SimpleJSON), gameid 109. Calls: register (adds Configuration.CoinSizes and
    /// CoinDisplays) and vpplay with playaction newgame (coins = the bet's index), draw (hold "1:0:0:1:0"), double,
    /// doubleSelect (hold marks the picked card, 1 to 4) and collect. One deck, Jacks or Better on the paytable the
    /// game shows (PaytableIndex 0 Jacks or Better .. 8 Royal Flush); a win waits until collect or is staked on
    /// double (the dealer's card 0 against the picked one: higher doubles, equal keeps, lower loses, ace high).
    /// Cards are [suit, rank] as the game reads them: suits 0 hearts, 1 diamonds, 2 clubs, 3 spades; ranks 1 (ace)
    /// .. 13 (king). A test's next outcome {"Cards":[[suit,rank],...]} gives the first cards the next newgame, draw
    /// or double deals, in order.
    /// </summary>
    public sealed class VideoPoker3D : GameHandler
    {
        /// <summary>The pay of PaytableIndex 0..8 per coin (the scene's drum shows the same).</summary>
        public static readonly int[] Pays = { 1, 2, 3, 4, 6, 9, 25, 50, 250 };
        static readonly decimal[] CoinSizes = { 1m, 2m, 3m, 4m, 5m };
        static readonly string[] CoinDisplays = { "1", "2", "3", "4", "5" };

        public override int GameId { get { return 109; } }
        public override string Title { get { return "Video Poker 3D"; } }
        public override string SceneName { get { return "VideoPoker3DScene"; } }
        public override string Description { get { return "Jacks or Better with 3-D cards and a paytable drum; double your wins."; } }
        public override int Orientation { get { return 3; } }

        sealed class Round
        {
            public int Coin;
            public Deck Deck;
            public Card[] Cards;
            public bool Drawn;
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
            if (call.Action != "vpplay")
                return false;
            // The game reads these from every reply, a refused one's too
            Answer(reply, new Card[0], -1, 0m, -1);
            reply["IsComplete"] = true;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "Error #1004");
                return true;
            }
            Session session = call.Session;
            reply["Balance"] = session.Balance;
            object saved;
            Round round = session.Data.TryGetValue("round", out saved) ? (Round)saved : null;
            string play = call.Get("playaction", "").ToLowerInvariant();
            switch (play)
            {
                case "newgame":
                    {
                        int coin = call.GetInt("coins", -1);
                        if (coin < 0 || coin >= CoinSizes.Length)
                            return Refuse(reply, "The bet is not valid.");
                        if (round != null && round.Win > 0)
                            session.Balance += round.Win;
                        session.Data.Remove("round");
                        if (session.Balance < CoinSizes[coin])
                        {
                            reply["Balance"] = session.Balance;
                            Wire.Fail(reply, "Insufficient Balance", "Sorry! Insufficient balance. Please top-up your account.", "Error #1001");
                            return true;
                        }
                        session.Balance -= CoinSizes[coin];
                        round = new Round { Coin = coin, Deck = new Deck(call.Random) };
                        round.Deck.Stack(NextCards(call.TakeNext()));
                        round.Cards = new Card[5];
                        for (int i = 0; i < 5; i++)
                            round.Cards[i] = round.Deck.Draw();
                        session.Data["round"] = round;
                        Answer(reply, round.Cards, -1, 0m, -1);
                        reply["CanDraw"] = true;
                        reply["IsComplete"] = false;
                        break;
                    }
                case "draw":
                    {
                        if (round == null || round.Drawn)
                            return Refuse(reply, "Deal first.");
                        string[] hold = call.Get("hold", "").Split(':');
                        round.Deck.Stack(NextCards(call.TakeNext()));
                        for (int i = 0; i < 5; i++)
                        {
                            if (i >= hold.Length || hold[i].Trim() != "1")
                                round.Cards[i] = round.Deck.Draw();
                        }
                        round.Drawn = true;
                        int rank = Poker.Rank(round.Cards);
                        round.Win = rank < 0 ? 0m : Pays[rank] * CoinSizes[round.Coin];
                        Answer(reply, round.Cards, rank, round.Win, rank);
                        Won(reply, session, round);
                        break;
                    }
                case "double":
                    {
                        if (round == null || round.Win <= 0)
                            return Refuse(reply, "There is no win to double.");
                        Deck deck = new Deck(call.Random);
                        deck.Stack(NextCards(call.TakeNext()));
                        round.Double = new Card[5];
                        for (int i = 0; i < 5; i++)
                            round.Double[i] = deck.Draw();
                        // Only the dealer's card shows; the player picks one of the other four
                        Answer(reply, new[] { round.Double[0] }, -1, round.Win, -1);
                        reply["IsDoubling"] = true;
                        reply["IsComplete"] = false;
                        break;
                    }
                case "doubleselect":
                    {
                        if (round == null || round.Double == null)
                            return Refuse(reply, "There is no double to play.");
                        int pick = Array.IndexOf(call.Get("hold", "").Split(':'), "1");
                        if (pick < 1 || pick > 4)
                            return Refuse(reply, "Pick one of the four cards.");
                        int dealer = Poker.High(round.Double[0].Rank), player = Poker.High(round.Double[pick].Rank);
                        if (player > dealer)
                            round.Win *= 2;
                        else if (player < dealer)
                            round.Win = 0m;
                        Answer(reply, round.Double, -1, round.Win, -1);
                        round.Double = null;
                        Won(reply, session, round);
                        break;
                    }
                case "collect":
                    {
                        if (round == null || round.Win <= 0 || round.Double != null)
                            return Refuse(reply, "There is no win to collect.");
                        session.Balance += round.Win;
                        session.Data.Remove("round");
                        // The amount collected, which the game measures a big win by
                        reply["WinAmount"] = round.Win;
                        break;
                    }
                default:
                    return Refuse(reply, "Unknown play action " + play);
            }
            reply["Balance"] = session.Balance;
            return true;
        }

        static bool Refuse(JsonObject reply, string content)
        {
            Wire.Fail(reply, "Error", content, "Error #1003");
            return true;
        }

        /// <summary>A win waits for collect or double; without one the round is over.</summary>
        static void Won(JsonObject reply, Session session, Round round)
        {
            bool win = round.Win > 0;
            reply["CanCollect"] = win;
            reply["CanDouble"] = win;
            reply["IsComplete"] = !win;
            if (!win)
                session.Data.Remove("round");
        }

        /// <summary>The hand, its win and the flags as the game reads them (no action open).</summary>
        static void Answer(JsonObject reply, Card[] cards, int rank, decimal win, int paytableIndex)
        {
            List<int> suits = new List<int>(), ranks = new List<int>();
            foreach (Card card in cards)
            {
                suits.Add(card.Suit);
                ranks.Add(card.Rank);
            }
            reply["HandSuits"] = Wire.Ints(suits);
            reply["HandRanks"] = Wire.Ints(ranks);
            reply["WinCards"] = Wire.Ints(WinCards(cards, rank));
            reply["WinAmount"] = win;
            reply["PaytableIndex"] = paytableIndex;
            reply["IsDoubling"] = false;
            reply["CanDraw"] = false;
            reply["CanCollect"] = false;
            reply["CanDouble"] = false;
        }

        static List<Card> NextCards(JsonObject outcome)
        {
            List<Card> cards = new List<Card>();
            JsonArray list = outcome == null ? null : outcome["Cards"] as JsonArray;
            if (list != null)
            {
                foreach (JsonNode pair in list)
                    cards.Add(new Card((int)pair[0], (int)pair[1]));
            }
            return cards;
        }

        /// <summary>Per card its position when it makes the win, -1 when not.</summary>
        static List<int> WinCards(Card[] cards, int rank)
        {
            int[] counts = new int[15];
            foreach (Card card in cards)
                counts[Poker.High(card.Rank)]++;
            List<int> marks = new List<int>();
            for (int i = 0; i < cards.Length; i++)
            {
                int high = Poker.High(cards[i].Rank), count = counts[high];
                bool part = rank == 3 || rank == 4 || rank == 5 || rank == 7 || rank == 8 || (rank == 6 && count == 4)
                    || (rank == 2 && count == 3) || (rank == 1 && count == 2) || (rank == 0 && count == 2 && high >= 11);
                marks.Add(part ? i : -1);
            }
            return marks;
        }
    }
}
