// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The multi-wheel American roulette (001_part). register adds the table's configuration; spinroulette
    /// takes "area:amount" bets (the board's area numbers) played on each of 1 to 3 wheels, spins each wheel
    /// and pays every area that covers its number at the board's odds, the stake included. A test may set
    /// the next wheels' numbers: {"Numbers":["17","00"]}.
    /// </summary>
    public sealed class MultiWheelRoulette : GameHandler
    {
        /// <summary>The pocket "00"; 0..36 are the numbers themselves.</summary>
        const int DoubleZero = 37;

        public override int GameId { get { return 101; } }
        public override string Title { get { return "Multi-Wheel Roulette"; } }
        public override string SceneName { get { return "MultiWheelRouletteScene"; } }
        public override string Description { get { return "American roulette on one, two or three wheels at once"; } }
        public override int Orientation { get { return 3; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject config = new JsonObject();
                config["CoinSizes"] = Wire.Ints(new[] { 1, 5, 25, 50, 100 });
                config["DisplayFormat"] = "0.00";
                config["MinBet"] = "1";
                config["MaxBet"] = "500";
                reply["Configuration"] = config;
                return true;
            }
            if (call.Action != "spinroulette")
                return false;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return true;
            }

            int wheels = Math.Max(1, Math.Min(3, call.GetInt("spincount", 1)));
            List<KeyValuePair<int, decimal>> bets = new List<KeyValuePair<int, decimal>>();
            decimal stake = 0m;
            foreach (string pair in call.Get("bets", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(':');
                int area;
                decimal amount = parts.Length == 2 ? Wire.ParseDecimal(parts[1], -1m) : -1m;
                if (!int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out area) || Covers(area) == null || amount <= 0m)
                {
                    Wire.Fail(reply, "Invalid Bet", "The bet " + pair + " is not on the table.", "#2002");
                    return true;
                }
                bets.Add(new KeyValuePair<int, decimal>(area, amount));
                stake += amount;
            }
            if (stake * wheels > call.Session.Balance)
            {
                Wire.Fail(reply, "Insufficient Funds", "Your balance is too low for this bet.", "#2001");
                return true;
            }

            JsonObject next = call.TakeNext();
            JsonArray numbers = next != null ? next["Numbers"] as JsonArray : null;
            decimal won = 0m;
            JsonArray results = new JsonArray();
            for (int wheel = 0; wheel < wheels; wheel++)
            {
                string set = numbers != null && wheel < numbers.Count ? Wire.Text(numbers[wheel]) : null;
                int number = set == "00" ? DoubleZero : set != null ? int.Parse(set, CultureInfo.InvariantCulture) : call.Random.Next(38);
                JsonArray betResults = new JsonArray();
                foreach (KeyValuePair<int, decimal> bet in bets)
                {
                    int[] covered = Covers(bet.Key);
                    decimal win = Array.IndexOf(covered, number) >= 0 ? bet.Value * (36 / covered.Length) : 0m;
                    won += win;
                    betResults.Add(Wire.Strings(new[] { bet.Key.ToString(CultureInfo.InvariantCulture), win.ToString(CultureInfo.InvariantCulture) }));
                }
                JsonObject symbol = new JsonObject();
                symbol["Character"] = number == DoubleZero ? "00" : number.ToString(CultureInfo.InvariantCulture);
                JsonObject winnings = new JsonObject();
                winnings["BetResults"] = betResults;
                JsonObject result = new JsonObject();
                result["GameSymbol"] = symbol;
                result["Winnings"] = new JsonArray(winnings);
                results.Add(result);
            }

            call.Session.Balance += won - stake * wheels;
            reply["Balance"] = call.Session.Balance.ToString("0.00", CultureInfo.InvariantCulture);
            reply["GameResult"] = results;
            return true;
        }

        /// <summary>
        /// The pockets a board area covers (null for no area): 0 "0", 1 "00", 2..37 the numbers 1..36, 38..40
        /// the columns 3-6-9.., 2-5-8.., 1-4-7.., 41..43 the dozens, 44 1-18, 45 even, 46 red, 47 black, 48 odd,
        /// 49 19-36, 50..56 the bets on the zeros, 57..68 streets, 69..79 six-lines, 80..112 splits across the
        /// rows, 113..136 splits along them, 137..158 corners, 159 0+2, 160 00+2. A win pays 36 / pockets
        /// times the stake (35 to 1 on one number, 17 to 1 on two, ...).
        /// </summary>
        public static int[] Covers(int area)
        {
            if (area == 0)
                return new[] { 0 };
            if (area == 1)
                return new[] { DoubleZero };
            if (area <= 37 && area > 1)
                return new[] { area - 1 };
            if (area >= 38 && area <= 49)
            {
                List<int> list = new List<int>();
                for (int n = 1; n <= 36; n++)
                {
                    bool red = Array.IndexOf(Red, n) >= 0;
                    bool[] inArea = { n % 3 == 0, n % 3 == 2, n % 3 == 1, n <= 12, n > 12 && n <= 24, n > 24, n <= 18, n % 2 == 0, red, !red, n % 2 == 1, n > 18 };
                    if (inArea[area - 38])
                        list.Add(n);
                }
                return list.ToArray();
            }
            switch (area)
            {
                case 50: return new[] { 0, 1 };
                case 51: return new[] { 0, 1, 2 };
                case 52: return new[] { 0, DoubleZero, 2 };
                case 53: return new[] { DoubleZero, 2, 3 };
                case 54: return new[] { DoubleZero, 3 };
                case 55: return new[] { 0, DoubleZero };
                case 56: return new[] { 0, DoubleZero, 1, 2, 3 };
                case 159: return new[] { 0, 2 };
                case 160: return new[] { DoubleZero, 2 };
            }
            int k;
            if (area >= 57 && area <= 68)
            {
                k = 3 * (area - 57);
                return new[] { k + 1, k + 2, k + 3 };
            }
            if (area >= 69 && area <= 79)
            {
                k = 3 * (area - 69);
                return new[] { k + 1, k + 2, k + 3, k + 4, k + 5, k + 6 };
            }
            if (area >= 80 && area <= 90)
                return new[] { 3 * (area - 80) + 1, 3 * (area - 80) + 4 };
            if (area >= 91 && area <= 101)
                return new[] { 32 - 3 * (area - 91), 35 - 3 * (area - 91) };
            if (area >= 102 && area <= 112)
                return new[] { 3 * (area - 102) + 3, 3 * (area - 102) + 6 };
            if (area >= 113 && area <= 136)
            {
                k = 3 * ((area - 113) / 2) + 1 + (area - 113) % 2;
                return new[] { k, k + 1 };
            }
            if (area >= 137 && area <= 158)
            {
                k = area <= 147 ? 3 * (area - 137) + 2 : 3 * (area - 148) + 1;
                return new[] { k, k + 1, k + 3, k + 4 };
            }
            return null;
        }

        static readonly int[] Red = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
    }
}
