// Part of the casino server stand-in (stubs/GameServer): the blackjack of 003_Model.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Blackjack with one shuffled deck per player. The client sends gameid "4" (fixed in its code). A round: deal
    /// (bet), then hit / stand / double / split (once) / insurance on the open hand; when every hand is done the
    /// dealer draws to 17 and the round is settled: blackjack (any two-card 21) pays 3:2, a win 1:1, a push returns
    /// the stake, insurance pays 2:1 on a dealer blackjack. The open round is kept per account, so a new session
    /// (the game opened again) resumes it through interactivegamestate.
    /// Test-only next outcome: {"Cards":[[rank,suit],...]} puts cards on top of the deck before the call acts;
    /// {"Fail":"Header|Content|Code"} makes the call fail with that message.
    /// </summary>
    public sealed class Blackjack : GameHandler
    {
        public override int GameId { get { return 4; } }
        public override string Title { get { return "Blackjack"; } }
        public override string SceneName { get { return "Blackjack"; } }
        public override string Description { get { return "Blackjack against the dealer: hit, stand, double, split and insurance."; } }

        sealed class Seat
        {
            public readonly List<Card> Cards = new List<Card>();
            public decimal Stake;
            public bool Completed;
            public decimal Win;
            public bool IsWin;
            public bool IsPush;
        }

        sealed class Table
        {
            public Deck Deck;
            public decimal Bet;
            public readonly List<Seat> Seats = new List<Seat>();
            public readonly List<Card> House = new List<Card>();
            public int Current;
            public bool Acted;
            public decimal Insurance;
            public bool Finished = true;
            public decimal Win;
        }

        readonly Dictionary<Account, Table> tables = new Dictionary<Account, Table>();

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action != "register" && call.Action != "interactivegamestate" && call.Action != "interactivegameplay")
                return false;
            JsonObject next = call.TakeNext();
            string fail = next != null ? Wire.Text(next["Fail"]) : null;
            if (fail != null)
            {
                reply["IsSuccess"] = false;
                reply["Message"] = fail;
                return true;
            }
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Strings(new[] { "1", "5", "10", "25", "100" });
                configuration["CoinDisplays"] = Wire.Strings(new[] { "1", "5", "10", "25", "100" });
                configuration["MaxBet"] = "500";
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return true;
            }

            Table table;
            if (!tables.TryGetValue(call.Session.Account, out table))
            {
                table = new Table { Deck = new Deck(call.Random) };
                tables[call.Session.Account] = table;
            }
            if (next != null && next["Cards"] is JsonArray)
            {
                if (call["interaction"] == "deal" && table.Deck.Count < 20)
                    table.Deck.Shuffle();
                List<Card> cards = new List<Card>();
                foreach (JsonNode pair in (JsonArray)next["Cards"])
                    cards.Add(new Card((int)pair[1], (int)pair[0]));
                table.Deck.Stack(cards);
            }

            if (call.Action == "interactivegamestate")
            {
                if (table.Finished)
                    Wire.Fail(reply, "No Game", "There is no open hand.", "#0");
                else
                    reply["Body"] = Body(table, call.Session);
                return true;
            }

            string error = Act(table, call.Session, call["interaction"] ?? "", call.GetDecimal("bet", 0m));
            if (error != null)
                Wire.Fail(reply, "Game Error", error, "Error #1002");
            else
                reply["Body"] = Body(table, call.Session);
            return true;
        }

        /// <summary>Carries out one interaction; the reason when it can't be done, else null.</summary>
        static string Act(Table table, Session session, string interaction, decimal bet)
        {
            if (interaction == "deal")
            {
                if (!table.Finished)
                    return "A hand is already in play.";
                if (bet <= 0m)
                    return "Place a bet first.";
                if (bet > session.Balance)
                    return "You do not have enough credits to place this bet.";
                if (table.Deck.Count < 20)
                    table.Deck.Shuffle();
                session.Balance -= bet;
                table.Bet = bet;
                table.Seats.Clear();
                table.House.Clear();
                table.Current = 0;
                table.Acted = false;
                table.Insurance = 0m;
                table.Win = 0m;
                table.Finished = false;
                Seat seat = new Seat { Stake = bet };
                table.Seats.Add(seat);
                seat.Cards.Add(table.Deck.Draw());
                table.House.Add(table.Deck.Draw());
                seat.Cards.Add(table.Deck.Draw());
                table.House.Add(table.Deck.Draw());
                if (Total(seat.Cards) == 21)
                {
                    seat.Completed = true;
                    Advance(table, session);
                }
                return null;
            }
            if (table.Finished)
                return "There is no hand in play.";
            Seat current = table.Seats[table.Current];
            switch (interaction)
            {
                case "hit":
                    table.Acted = true;
                    current.Cards.Add(table.Deck.Draw());
                    if (Total(current.Cards) >= 21)
                    {
                        current.Completed = true;
                        Advance(table, session);
                    }
                    return null;
                case "stand":
                    table.Acted = true;
                    current.Completed = true;
                    Advance(table, session);
                    return null;
                case "double":
                    if (!CanDouble(table, session))
                        return "This hand can't be doubled.";
                    table.Acted = true;
                    session.Balance -= table.Bet;
                    current.Stake += table.Bet;
                    current.Cards.Add(table.Deck.Draw());
                    current.Completed = true;
                    Advance(table, session);
                    return null;
                case "split":
                    if (!CanSplit(table, session))
                        return "This hand can't be split.";
                    table.Acted = true;
                    session.Balance -= table.Bet;
                    Seat second = new Seat { Stake = table.Bet };
                    second.Cards.Add(current.Cards[1]);
                    current.Cards.RemoveAt(1);
                    current.Cards.Add(table.Deck.Draw());
                    table.Seats.Add(second);
                    if (Total(current.Cards) == 21)
                    {
                        current.Completed = true;
                        Advance(table, session);
                    }
                    return null;
                case "insurance":
                    if (!CanInsure(table, session))
                        return "Insurance is not offered now.";
                    table.Insurance = table.Bet / 2m;
                    session.Balance -= table.Insurance;
                    return null;
                default:
                    return "Unknown interaction " + interaction + ".";
            }
        }

        /// <summary>
        /// Moves to the next hand that is still open (a split hand gets its second card when its turn comes);
        /// when none is left the dealer plays and the round is settled.
        /// </summary>
        static void Advance(Table table, Session session)
        {
            while (table.Current < table.Seats.Count)
            {
                Seat seat = table.Seats[table.Current];
                if (seat.Cards.Count == 1)
                    seat.Cards.Add(table.Deck.Draw());
                if (!seat.Completed && Total(seat.Cards) == 21)
                    seat.Completed = true;
                if (!seat.Completed)
                    return;
                if (table.Current == table.Seats.Count - 1)
                    break;
                table.Current++;
            }

            bool anyStanding = table.Seats.Exists(s => Total(s.Cards) <= 21);
            while (anyStanding && Total(table.House) < 17)
                table.House.Add(table.Deck.Draw());
            int house = Total(table.House);
            bool houseBlackjack = IsBlackjack(table.House);
            table.Win = 0m;
            foreach (Seat seat in table.Seats)
            {
                int total = Total(seat.Cards);
                if (total > 21)
                    seat.Win = 0m;
                else if (IsBlackjack(seat.Cards))
                {
                    seat.IsPush = houseBlackjack;
                    seat.IsWin = !houseBlackjack;
                    seat.Win = houseBlackjack ? seat.Stake : seat.Stake * 2.5m;
                }
                else if (houseBlackjack)
                    seat.Win = 0m;
                else if (house > 21 || total > house)
                {
                    seat.IsWin = true;
                    seat.Win = seat.Stake * 2m;
                }
                else if (total == house)
                {
                    seat.IsPush = true;
                    seat.Win = seat.Stake;
                }
                table.Win += seat.Win;
            }
            if (houseBlackjack)
                table.Win += table.Insurance * 3m;
            session.Balance += table.Win;
            table.Finished = true;
        }

        static bool FirstDecision(Table table)
        {
            return !table.Finished && !table.Acted && table.Seats.Count == 1 && table.Seats[0].Cards.Count == 2;
        }

        static bool CanDouble(Table table, Session session)
        {
            return FirstDecision(table) && session.Balance >= table.Bet;
        }

        static bool CanSplit(Table table, Session session)
        {
            return FirstDecision(table) && table.Seats[0].Cards[0].Rank == table.Seats[0].Cards[1].Rank && session.Balance >= table.Bet;
        }

        static bool CanInsure(Table table, Session session)
        {
            return FirstDecision(table) && table.Insurance == 0m && table.House[0].Rank == 1 && session.Balance >= table.Bet / 2m;
        }

        /// <summary>The best total: aces count 11 while that keeps the hand at 21 or less.</summary>
        static int Total(List<Card> cards)
        {
            int total = 0;
            int aces = 0;
            foreach (Card card in cards)
            {
                total += Math.Min(card.Rank, 10);
                if (card.Rank == 1)
                    aces++;
            }
            if (aces > 0 && total + 10 <= 21)
                total += 10;
            return total;
        }

        static bool IsBlackjack(List<Card> cards)
        {
            return cards.Count == 2 && Total(cards) == 21;
        }

        static JsonArray Cards(IEnumerable<Card> cards)
        {
            JsonArray array = new JsonArray();
            foreach (Card card in cards)
            {
                JsonObject c = new JsonObject();
                c["CardSuit"] = card.Suit;
                c["CardType"] = card.Rank;
                array.Add(c);
            }
            return array;
        }

        /// <summary>The reply's Body: the hands as the player may see them (the dealer's hole card only once the round is over).</summary>
        static JsonObject Body(Table table, Session session)
        {
            JsonObject body = new JsonObject();
            body["Balance"] = session.Balance;
            body["Bet"] = table.Bet;
            body["CanDouble"] = CanDouble(table, session);
            body["CanInsure"] = CanInsure(table, session);
            body["CanSplit"] = CanSplit(table, session);
            body["Win"] = table.Finished ? table.Win : 0m;
            JsonArray hands = new JsonArray();
            for (int i = 0; i < table.Seats.Count; i++)
            {
                Seat seat = table.Seats[i];
                JsonObject hand = new JsonObject();
                hand["HandNo"] = i + 1;
                hand["IsBlackJack"] = IsBlackjack(seat.Cards);
                hand["IsHandCompleted"] = seat.Completed || table.Finished;
                hand["Total"] = Total(seat.Cards);
                hand["IsPush"] = table.Finished && seat.IsPush;
                hand["IsWin"] = table.Finished && seat.IsWin;
                hand["Win"] = table.Finished ? (int)seat.Win : 0;
                hand["InsuranceTaken"] = table.Insurance > 0m;
                hand["Cards"] = Cards(seat.Cards);
                hands.Add(hand);
            }
            body["PlayerHand"] = hands;
            List<Card> shown = table.Finished ? table.House : table.House.GetRange(0, 1);
            JsonObject houseHand = new JsonObject();
            houseHand["HandNo"] = 0;
            houseHand["IsBlackjack"] = table.Finished && IsBlackjack(table.House);
            houseHand["IsHandCompleted"] = table.Finished;
            houseHand["Total"] = Total(shown);
            houseHand["Cards"] = Cards(shown);
            body["HouseHand"] = houseHand;
            return body;
        }
    }
}
