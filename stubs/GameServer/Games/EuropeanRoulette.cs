// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// The European roulette (004_Model): register gives the table's limits and coin sizes; a spin
    /// ("huaweiroulettespin") takes the bets "ID:amount,ID:amount", lands on a random number 0..36 and pays each
    /// bet that covers it 36 / (numbers covered) times its stake (straight 35:1 ... even chances 1:1).
    /// A test may set the next landing number with {"Landing":17}.
    /// </summary>
    public sealed class EuropeanRoulette : GameHandler
    {
        static readonly int[] RedNumbers = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
        static readonly string[] CoinSizes = { "1", "2", "5", "10", "20" };

        /// <summary>The numbers each bet spot covers, by the spot's ID (the IDs the scene gives TouchGridObject.ID).</summary>
        static readonly List<int[]> Spots = BuildSpots();

        public override int GameId { get { return 104; } }
        public override string Title { get { return "European Roulette"; } }
        public override string SceneName { get { return "Roulette_Game"; } }
        public override string Description { get { return "Single-zero roulette: drag your chips onto the table and spin the wheel."; } }
        public override int Orientation { get { return 3; } }

        /// <summary>
        /// IDs 0..36 are the single numbers; 37..72 the other areas in TouchGrid.otherGridEle order (dozens, halves,
        /// odd/even, colours, columns, streets Line_1..12, six-lines Line_1_2..Line_11_12, Line_0_1_2_3); 73..156 the
        /// splits, trios and corners in TouchGrid.SetMultipleNumberBoard order.
        /// </summary>
        public static List<int[]> BuildSpots()
        {
            List<int[]> spots = new List<int[]>();
            for (int n = 0; n <= 36; n++)
                spots.Add(new[] { n });
            spots.Add(Range(1, 12));
            spots.Add(Range(13, 24));
            spots.Add(Range(25, 36));
            spots.Add(Range(1, 18));
            spots.Add(Range(19, 36));
            spots.Add(Where(n => n % 2 == 1));
            spots.Add(Where(n => n % 2 == 0));
            spots.Add(Where(n => Array.IndexOf(RedNumbers, n) < 0));
            spots.Add(Where(n => Array.IndexOf(RedNumbers, n) >= 0));
            spots.Add(Where(n => n % 3 == 0));
            spots.Add(Where(n => n % 3 == 2));
            spots.Add(Where(n => n % 3 == 1));
            for (int line = 1; line <= 12; line++)
                spots.Add(Range(3 * line - 2, 3 * line));
            for (int line = 1; line <= 11; line++)
                spots.Add(Range(3 * line - 2, 3 * line + 3));
            spots.Add(Range(0, 3));
            foreach (int[] numbers in Multiples())
                spots.Add(numbers);
            return spots;
        }

        /// <summary>The 84 split, trio and corner spots in TouchGrid.SetMultipleNumberBoard order (Num_0_1 ... Num_32_35_33_36).</summary>
        public static List<int[]> Multiples()
        {
            List<int[]> list = new List<int[]>();
            list.Add(new[] { 0, 1 });
            list.Add(new[] { 0, 2 });
            list.Add(new[] { 0, 3 });
            list.Add(new[] { 0, 1, 2 });
            list.Add(new[] { 0, 2, 3 });
            for (int row = 1; row <= 3; row++)
                for (int col = 0; col < 11; col++)
                    list.Add(new[] { row + 3 * col, row + 3 * col + 3 });
            for (int row = 1; row <= 2; row++)
                for (int col = 0; col < 12; col++)
                    list.Add(new[] { row + 3 * col, row + 3 * col + 1 });
            for (int row = 1; row <= 2; row++)
                for (int col = 0; col < 11; col++)
                    list.Add(new[] { row + 3 * col, row + 3 * col + 3, row + 3 * col + 1, row + 3 * col + 4 });
            return list;
        }

        static int[] Range(int from, int to)
        {
            List<int> numbers = new List<int>();
            for (int n = from; n <= to; n++)
                numbers.Add(n);
            return numbers.ToArray();
        }

        static int[] Where(Func<int, bool> rule)
        {
            List<int> numbers = new List<int>();
            for (int n = 1; n <= 36; n++)
                if (rule(n))
                    numbers.Add(n);
            return numbers.ToArray();
        }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["MinBet"] = "1";
                configuration["MaxBet"] = "500";
                configuration["CoinSizes"] = Wire.Strings(CoinSizes);
                configuration["CoinDisplays"] = Wire.Strings(CoinSizes);
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Action != "huaweiroulettespin")
                return false;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "Error #1000");
                return true;
            }

            // "ID:amount,ID:amount"
            List<KeyValuePair<int, decimal>> bets = new List<KeyValuePair<int, decimal>>();
            decimal total = 0m;
            foreach (string part in call.Get("bet", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = part.Split(':');
                int id;
                decimal amount = pair.Length == 2 ? Wire.ParseDecimal(pair[1], -1m) : -1m;
                if (pair.Length != 2 || !int.TryParse(pair[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) || id < 0 || id >= Spots.Count || amount <= 0m)
                {
                    Wire.Fail(reply, "Invalid Bet", "The bet " + part + " is not on the table.", "Error #1002");
                    return true;
                }
                bets.Add(new KeyValuePair<int, decimal>(id, amount));
                total += amount;
            }
            if (bets.Count == 0)
            {
                Wire.Fail(reply, "Invalid Bet", "Place a bet before spinning.", "Error #1002");
                return true;
            }
            if (total > call.Session.Balance)
            {
                Wire.Fail(reply, "Insufficient Credits", "You do not have enough credits for this bet.", "Error #1001");
                return true;
            }

            JsonObject next = call.TakeNext();
            int landing = next != null && next["Landing"] != null ? int.Parse(Wire.Text(next["Landing"]), CultureInfo.InvariantCulture) : call.Random.Next(37);
            decimal win = 0m;
            JsonArray payOuts = new JsonArray();
            foreach (KeyValuePair<int, decimal> bet in bets)
            {
                int[] covered = Spots[bet.Key];
                if (Array.IndexOf(covered, landing) < 0)
                    continue;
                win += bet.Value * 36 / covered.Length;
                JsonObject payOut = new JsonObject();
                payOut["Id"] = bet.Key.ToString(CultureInfo.InvariantCulture);
                payOuts.Add(payOut);
            }
            call.Session.Balance += win - total;

            JsonObject body = new JsonObject();
            body["Landing"] = landing.ToString(CultureInfo.InvariantCulture);
            body["Win"] = win.ToString(CultureInfo.InvariantCulture);
            body["Balance"] = call.Session.Balance.ToString(CultureInfo.InvariantCulture);
            body["PayOuts"] = payOuts;
            reply["Body"] = body;
            return true;
        }
    }
}
