// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The 3-D blackjack (002_SimpleJSON), three seats and the dealer, a six-deck shoe. Each account has one
    /// table. deal places a seat's bet (the player's own, taken from the balance, or a computer player's),
    /// start deals two cards to each seat with a bet and one open card to the dealer; hit, stand, double,
    /// split and insurance play the player's seat, autoplay a computer player's (it draws to 17 and may double
    /// on 10 or 11). When every hand is complete the dealer draws to 17 and the round is paid: a win pays
    /// twice the stake, a blackjack two and a half times, a push the stake, insurance three times itself
    /// against the dealer's blackjack. gethand gives the table as it stands (no round in play: "No session
    /// exist"); with a position after that seat's turn ran out, the seat stands. Every game reply carries the
    /// whole table. A test may set the next cards drawn: {"Cards":[{"rank":1,"suit":0},...]} (suit 0 clubs,
    /// 1 diamonds, 2 hearts, 3 spades).
    /// </summary>
    public class Blackjack3D : GameHandler
    {
        const decimal MinBet = 1m;
        const decimal MaxBet = 500m;
        static readonly int[] CoinSizes = { 1, 5, 25, 100, 500 };

        sealed class Hand
        {
            public readonly List<Card> Cards = new List<Card>();
            public decimal Stake;
            public bool Doubled;
            public bool Complete;
        }

        sealed class Seat
        {
            public readonly List<Hand> Hands = new List<Hand>();
            public decimal Bet;
            public decimal Insurance;
            public bool IsBot;
            public decimal Win;
        }

        sealed class Table
        {
            public Deck Deck;
            public readonly Seat[] Seats = new Seat[3];
            public readonly List<Card> Dealer = new List<Card>();
            public int PlayerPos = -1;
            /// <summary>0 taking bets, 1 cards dealt, 2 paid.</summary>
            public int Stage;
            public int LobbyId;
        }

        readonly Dictionary<Account, Table> tables = new Dictionary<Account, Table>();

        public override int GameId { get { return 102; } }
        public override string Title { get { return "Blackjack 3D"; } }
        public override string SceneName { get { return "Blackjack3DScene"; } }
        public override string Description { get { return "Blackjack at a table of three; the server plays the other two seats"; } }
        public override int Orientation { get { return 3; } }

        /// <summary>Multiplayer tables are joined through lobbies; their taken seats are played by the server.</summary>
        protected virtual bool Multiplayer { get { return false; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject config = new JsonObject();
                config["CoinSizes"] = Wire.Ints(CoinSizes);
                config["MinBet"] = MinBet;
                config["MaxBet"] = MaxBet;
                reply["Configuration"] = config;
                reply["PlayerName"] = call.Session.Account.UserName ?? "Guest";
                return true;
            }
            switch (call.Action)
            {
                case "gethand":
                case "deal":
                case "start":
                case "hit":
                case "stand":
                case "double":
                case "split":
                case "insurance":
                case "autoplay":
                case "getlobbies":
                case "joinlobby":
                case "quickjoinlobby":
                    break;
                default:
                    return false;
            }
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return true;
            }

            Table table;
            if (!tables.TryGetValue(call.Session.Account, out table))
            {
                table = new Table { Deck = new Deck(call.Random, 6) };
                tables[call.Session.Account] = table;
            }
            JsonObject next = call.TakeNext();
            JsonArray stacked = next != null ? next["Cards"] as JsonArray : null;
            if (stacked != null)
            {
                List<Card> cards = new List<Card>();
                foreach (JsonNode card in stacked)
                    cards.Add(new Card((int)card["suit"], (int)card["rank"]));
                table.Deck.Stack(cards);
            }

            string error = null;
            int pos = call.GetInt("position", -1);
            switch (call.Action)
            {
                case "getlobbies":
                    reply["Lobbies"] = Lobbies(-1);
                    return true;
                case "joinlobby":
                case "quickjoinlobby":
                    int lobby = call.Action == "joinlobby" ? call.GetInt("lobbyid", -1) : Array.FindIndex(Taken, taken => pos >= 0 && pos < 3 && !taken[pos]) + 1;
                    if (lobby < 1 || lobby > Taken.Length || pos < 0 || pos > 2 || Taken[lobby - 1][pos])
                    {
                        Wire.Fail(reply, "General failure", "That seat is not free.", "#3001");
                        return true;
                    }
                    table.LobbyId = lobby;
                    reply["Lobbies"] = Lobbies(lobby);
                    return true;
                case "gethand":
                    if (table.Stage != 1)
                    {
                        Wire.Fail(reply, "No session exist", "There is no game in play.", "#4001");
                        return true;
                    }
                    if (pos == table.PlayerPos)
                    {
                        foreach (Hand hand in table.Seats[pos].Hands)
                            hand.Complete = true;
                    }
                    break;
                case "deal":
                    error = Deal(table, call, pos);
                    break;
                case "start":
                    error = Start(table, call);
                    break;
                case "autoplay":
                    error = Autoplay(table, call, pos);
                    break;
                default:
                    error = Play(table, call, pos);
                    break;
            }
            if (error != null)
            {
                string[] parts = error.Split('|');
                Wire.Fail(reply, parts[0], parts[1], parts[2]);
                return true;
            }
            Settle(table, call.Session);
            Write(table, call.Session, reply);
            return true;
        }

        /// <summary>The lobbies' seats taken by other players (the server plays them), by lobby id 1, 2, 3.</summary>
        static readonly bool[][] Taken = { new[] { true, false, false }, new[] { false, false, true }, new[] { false, false, false } };

        static JsonArray Lobbies(int only)
        {
            JsonArray lobbies = new JsonArray();
            for (int id = 1; id <= Taken.Length; id++)
            {
                if (only > 0 && id != only)
                    continue;
                List<int> open = new List<int>();
                for (int seat = 0; seat < 3; seat++)
                {
                    if (!Taken[id - 1][seat])
                        open.Add(seat);
                }
                JsonObject lobby = new JsonObject();
                lobby["LobbyId"] = id;
                lobby["Name"] = "Table " + id;
                lobby["OpenPositions"] = Wire.Ints(open);
                lobbies.Add(lobby);
            }
            return lobbies;
        }

        /// <summary>
        /// The player's bet opens a new round (a round still in play is given up); a computer player's bet
        /// (single player) joins it.
        /// </summary>
        string Deal(Table table, GameCall call, int pos)
        {
            decimal bet = call.GetDecimal("bet", 0m);
            bool external = string.Equals(call["isexternal"], "true", StringComparison.OrdinalIgnoreCase);
            if (pos < 0 || pos > 2 || bet < MinBet || bet > MaxBet)
                return "Gameplay failed|The bet is not one this table takes.|#2002";
            if (external)
            {
                if (Multiplayer || table.Stage != 0 || table.PlayerPos < 0 || pos == table.PlayerPos)
                    return "Gameplay failed|The computer player's bet came out of turn.|#2003";
                table.Seats[pos] = new Seat { Bet = bet, IsBot = true };
                return null;
            }
            if (Multiplayer && (table.LobbyId == 0 || Taken[table.LobbyId - 1][pos]))
                return "Gameplay failed|Join a table first.|#2004";
            if (bet > call.Session.Balance)
                return "Not Enough Credits|Your balance is too low for this bet.|#2001";
            for (int seat = 0; seat < 3; seat++)
                table.Seats[seat] = null;
            table.Dealer.Clear();
            table.Stage = 0;
            table.PlayerPos = pos;
            table.Seats[pos] = new Seat { Bet = bet };
            call.Session.Balance -= bet;
            return null;
        }

        /// <summary>Two cards to each seat with a bet, one at a time round the table, and one open card to the dealer.</summary>
        string Start(Table table, GameCall call)
        {
            if (table.Stage != 0 || table.PlayerPos < 0)
                return "Gameplay failed|Place a bet first.|#2005";
            if (Multiplayer)
            {
                for (int seat = 0; seat < 3; seat++)
                {
                    if (Taken[table.LobbyId - 1][seat])
                        table.Seats[seat] = new Seat { Bet = CoinSizes[call.Random.Next(3)], IsBot = true };
                }
            }
            foreach (Seat seat in table.Seats)
            {
                if (seat != null)
                    seat.Hands.Add(new Hand { Stake = seat.Bet });
            }
            for (int round = 0; round < 2; round++)
            {
                foreach (Seat seat in table.Seats)
                {
                    if (seat != null)
                        seat.Hands[0].Cards.Add(table.Deck.Draw());
                }
                if (round == 0)
                    table.Dealer.Add(table.Deck.Draw());
            }
            foreach (Seat seat in table.Seats)
            {
                if (seat != null && Total(seat.Hands[0].Cards) == 21)
                    seat.Hands[0].Complete = true;
            }
            table.Stage = 1;
            return null;
        }

        /// <summary>The player's own moves, on the first hand not yet complete.</summary>
        string Play(Table table, GameCall call, int pos)
        {
            Seat seat = pos >= 0 && pos < 3 ? table.Seats[pos] : null;
            Hand hand = seat != null ? seat.Hands.Find(h => !h.Complete) : null;
            if (table.Stage != 1 || pos != table.PlayerPos || hand == null)
                return "Gameplay failed|That seat has no hand to play.|#2006";
            switch (call.Action)
            {
                case "hit":
                    Draw(table, hand);
                    break;
                case "stand":
                    hand.Complete = true;
                    break;
                case "double":
                    if (!CanDouble(seat, hand, call.Session))
                        return "Unable to double|This hand can't be doubled.|#2007";
                    call.Session.Balance -= hand.Stake;
                    hand.Stake *= 2;
                    hand.Doubled = true;
                    Draw(table, hand);
                    hand.Complete = true;
                    break;
                case "split":
                    if (!CanSplit(table, seat, call.Session))
                        return "Unable to split|This hand can't be split.|#2008";
                    call.Session.Balance -= seat.Bet;
                    Hand second = new Hand { Stake = seat.Bet };
                    second.Cards.Add(hand.Cards[1]);
                    hand.Cards.RemoveAt(1);
                    seat.Hands.Add(second);
                    Draw(table, hand);
                    Draw(table, second);
                    break;
                case "insurance":
                    if (!CanInsure(table, seat, call.Session))
                        return "Unable to insure|Insurance is not offered now.|#2009";
                    seat.Insurance = seat.Bet / 2;
                    call.Session.Balance -= seat.Insurance;
                    break;
            }
            return null;
        }

        /// <summary>A computer player draws to 17, doubling a first 10 or 11 half the time.</summary>
        string Autoplay(Table table, GameCall call, int pos)
        {
            Seat seat = pos >= 0 && pos < 3 ? table.Seats[pos] : null;
            if (table.Stage != 1 || seat == null || !seat.IsBot)
                return "Autoplay conflict|That seat is not played by the server.|#2010";
            foreach (Hand hand in seat.Hands)
            {
                int total = Total(hand.Cards);
                if (!hand.Complete && (total == 10 || total == 11) && call.Random.Next(2) == 0)
                {
                    hand.Stake *= 2;
                    hand.Doubled = true;
                    Draw(table, hand);
                }
                while (!hand.Complete && Total(hand.Cards) < 17)
                    Draw(table, hand);
                hand.Complete = true;
            }
            return null;
        }

        static void Draw(Table table, Hand hand)
        {
            hand.Cards.Add(table.Deck.Draw());
            if (Total(hand.Cards) >= 21)
                hand.Complete = true;
        }

        static bool CanDouble(Seat seat, Hand hand, Session session)
        {
            return hand.Cards.Count == 2 && !hand.Complete && session.Balance >= hand.Stake;
        }

        static bool CanSplit(Table table, Seat seat, Session session)
        {
            Hand hand = seat.Hands[0];
            return table.Stage == 1 && seat.Hands.Count == 1 && hand.Cards.Count == 2 && !hand.Complete
                && hand.Cards[0].Rank == hand.Cards[1].Rank && session.Balance >= seat.Bet;
        }

        static bool CanInsure(Table table, Seat seat, Session session)
        {
            return table.Stage == 1 && table.Dealer.Count == 1 && table.Dealer[0].Rank == 1 && seat.Insurance == 0m
                && seat.Hands.Count == 1 && seat.Hands[0].Cards.Count == 2 && !seat.Hands[0].Complete && session.Balance >= seat.Bet / 2;
        }

        /// <summary>The best total: aces count 11 while that keeps the hand at 21 or under.</summary>
        public static int Total(IList<Card> cards)
        {
            int total = 0, aces = 0;
            foreach (Card card in cards)
            {
                total += card.Rank == 1 ? 11 : Math.Min(card.Rank, 10);
                if (card.Rank == 1)
                    aces++;
            }
            for (; total > 21 && aces > 0; aces--)
                total -= 10;
            return total;
        }

        static bool Blackjack(IList<Card> cards, int hands)
        {
            return hands == 1 && cards.Count == 2 && Total(cards) == 21;
        }

        /// <summary>Once every hand at the table is complete, the dealer draws to 17 and each seat is paid.</summary>
        void Settle(Table table, Session session)
        {
            if (table.Stage != 1)
                return;
            foreach (Seat seat in table.Seats)
            {
                if (seat != null && seat.Hands.Exists(h => !h.Complete))
                    return;
            }
            table.Dealer.Add(table.Deck.Draw());
            while (Total(table.Dealer) < 17)
                table.Dealer.Add(table.Deck.Draw());
            int dealer = Total(table.Dealer);
            bool dealerBlackjack = Blackjack(table.Dealer, 1);
            for (int pos = 0; pos < 3; pos++)
            {
                Seat seat = table.Seats[pos];
                if (seat == null)
                    continue;
                seat.Win = dealerBlackjack ? seat.Insurance * 3 : 0m;
                foreach (Hand hand in seat.Hands)
                {
                    int total = Total(hand.Cards);
                    bool blackjack = Blackjack(hand.Cards, seat.Hands.Count);
                    if (total > 21 || (dealerBlackjack && !blackjack))
                        continue;
                    if (blackjack && !dealerBlackjack)
                        seat.Win += hand.Stake * 2.5m;
                    else if (dealer > 21 || total > dealer)
                        seat.Win += hand.Stake * 2;
                    else if (total == dealer)
                        seat.Win += hand.Stake;
                }
                if (pos == table.PlayerPos)
                    session.Balance += seat.Win;
            }
            table.Stage = 2;
        }

        /// <summary>The whole table: the player's seat, the two others in seat order, and the dealer (one card while the round is in play).</summary>
        void Write(Table table, Session session, JsonObject reply)
        {
            reply["Balance"] = session.Balance;
            int other = 0;
            for (int pos = 0; pos < 3; pos++)
            {
                JsonObject seat = WriteSeat(table, pos, session);
                if (pos == table.PlayerPos)
                    reply["Player"] = seat;
                else
                    reply["ExternalPlayer" + (++other)] = seat;
            }
            JsonObject dealer = WriteHand(table.Dealer, 1, false, false, table.Stage == 2);
            reply["DealerHand"] = dealer;
            reply["GameStage"] = table.Stage;
        }

        JsonObject WriteSeat(Table table, int pos, Session session)
        {
            Seat seat = table.Seats[pos];
            JsonObject json = new JsonObject();
            json["Position"] = pos;
            JsonArray hands = new JsonArray();
            decimal stake = 0m;
            if (seat != null)
            {
                for (int i = 0; i < seat.Hands.Count; i++)
                {
                    Hand hand = seat.Hands[i];
                    hands.Add(WriteHand(hand.Cards, i + 1, hand.Doubled, seat.Insurance > 0m, hand.Complete));
                    stake += hand.Stake;
                }
                if (seat.Hands.Count == 0)
                    stake = seat.Bet;
                stake += seat.Insurance;
            }
            json["Hands"] = hands;
            json["Bet"] = stake;
            json["IsBot"] = seat != null && seat.IsBot;
            bool mine = seat != null && pos == table.PlayerPos && table.Stage == 1;
            Hand playing = mine ? seat.Hands.Find(h => !h.Complete) : null;
            json["CanDouble"] = playing != null && CanDouble(seat, playing, session);
            json["CanSplit"] = mine && CanSplit(table, seat, session);
            json["CanInsure"] = mine && CanInsure(table, seat, session);
            json["Win"] = seat != null ? seat.Win : 0m;
            return json;
        }

        static JsonObject WriteHand(List<Card> cards, int handNo, bool doubled, bool insured, bool complete)
        {
            JsonObject json = new JsonObject();
            json["HandNo"] = handNo;
            JsonArray list = new JsonArray();
            foreach (Card card in cards)
            {
                JsonObject c = new JsonObject();
                c["suit"] = card.Suit;
                c["rank"] = card.Rank;
                list.Add(c);
            }
            json["Cards"] = list;
            json["DoubleTaken"] = doubled;
            json["InsuranceTaken"] = insured;
            json["IsHandComplete"] = complete;
            json["Total"] = Total(cards);
            return json;
        }
    }

    /// <summary>The multiplayer tables of the 3-D blackjack: the same game, reached through its lobbies.</summary>
    public sealed class Blackjack3DMultiplayer : Blackjack3D
    {
        public override int GameId { get { return 202; } }
        public override string Title { get { return "Blackjack 3D Multiplayer"; } }
        public override string SceneName { get { return "Blackjack3DMultiplayerScene"; } }
        public override string Description { get { return "Blackjack 3D at the tables of the lobbies"; } }

        protected override bool Multiplayer { get { return true; } }
    }
}
