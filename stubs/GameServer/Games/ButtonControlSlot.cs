// Part of the casino server stand-in (stubs/GameServer): ButtonControlSlot, the chest / free-spins slot engine
// (013_ButtonControl, 015_ButtonControl, 017_ButtonControl).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer.Games
{
    /// <summary>
    /// ButtonControlSlot: 5 reels of 3 rows, symbols 0-15 (14 the scatter, 15 the wild), up to 25 paylines.
    /// register adds the coin sizes; nslotspin bets paylines x multiplier coins of the coin size ("0" is the first
    /// size). A line pays from the leftmost reel, wilds standing in for its symbol s: 3 in a row pay s+1, 4 pay
    /// 3(s+1), 5 pay 10(s+1) coins per coin bet (five wilds count as s = 15). Three or more scatters anywhere pay
    /// their count times the bet and give 10 free spins (Attachments[0].Results, played by the client without a
    /// call, their wins already in Balance); a free spin with three or more scatters adds 10 more, at most 3 times.
    /// Display is [reel][row], row 0 the top. A test may set the next outcome: {"Display":[[3 symbols] x 5 reels]}
    /// for the spin, with "FreeSpins":[display, ...] for the first free spins of a bonus it starts, or
    /// {"Message":"Title|Text|Error #code"} to make the next register or spin fail.
    /// </summary>
    public sealed class ButtonControlSlot : GameHandler
    {
        public const int Id = 113;
        public const int ReelCount = 5, Rows = 3, Symbols = 16, Scatter = 14, Wild = 15;
        public const int FreeSpins = 10, MaxRetriggers = 3;
        public const decimal CoinSize = 0.5m;

        /// <summary>The row each payline takes on each reel (the client's PayLines_SetUp.payLineArr).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 },
            new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 }, new[] { 1, 2, 2, 2, 1 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 },
            new[] { 1, 1, 0, 1, 1 }, new[] { 1, 1, 2, 1, 1 }, new[] { 0, 0, 2, 0, 0 }, new[] { 2, 2, 0, 2, 2 }, new[] { 0, 2, 2, 2, 0 },
            new[] { 2, 0, 0, 0, 2 }, new[] { 1, 0, 2, 0, 1 }, new[] { 1, 2, 0, 2, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }
        };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "ButtonControl"; } }
        public override string SceneName { get { return "Slot_Game"; } }
        public override string Description { get { return "A treasure slot: 25 lines, a big-win chest and free spins on three scatters."; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action != "register" && call.Action != "nslotspin")
                return false;
            JsonObject next = call.TakeNext();
            if (next != null && next["Message"] != null)
            {
                reply["IsSuccess"] = false;
                reply["Message"] = Wire.Text(next["Message"]);
                return true;
            }
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(new[] { CoinSize });
                configuration["DisplayFormat"] = "0.00";
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "Error #1004");
                return true;
            }

            int lines = System.Math.Min(System.Math.Max(call.GetInt("paylines", Lines.Length), 1), Lines.Length);
            int multiplier = System.Math.Max(call.GetInt("multiplier", 1), 1);
            decimal coinSize = call.GetDecimal("coin_size", 0m);
            if (coinSize <= 0m)
                coinSize = CoinSize;
            decimal bet = lines * multiplier * coinSize;
            if (call.Session.Balance < bet)
            {
                Wire.Fail(reply, "Not Enough Credits", "You do not have enough credits to initiate the transaction.", "Error #1001");
                return true;
            }

            JsonArray fixedSpins = next != null ? next["FreeSpins"] as JsonArray : null;
            int[][] display = next != null && next["Display"] is JsonArray ? Read((JsonArray)next["Display"]) : Reels.Random(call.Random, ReelCount, Rows, Symbols);
            decimal win;
            JsonObject result = Result(display, lines, multiplier, coinSize, bet, out win);
            decimal total = win;
            if (CountScatters(display) >= 3)
            {
                JsonArray results = new JsonArray();
                int spins = FreeSpins, retriggers = 0;
                for (int i = 0; i < spins; i++)
                {
                    int[][] free = fixedSpins != null && i < fixedSpins.Count ? Read((JsonArray)fixedSpins[i]) : Reels.Random(call.Random, ReelCount, Rows, Symbols);
                    decimal freeWin;
                    JsonObject freeResult = Result(free, lines, multiplier, coinSize, bet, out freeWin);
                    freeResult["ScatterSymbols"] = CountScatters(free);
                    results.Add(freeResult);
                    total += freeWin;
                    if (CountScatters(free) >= 3 && retriggers < MaxRetriggers)
                    {
                        retriggers++;
                        spins += FreeSpins;
                    }
                }
                JsonObject attachment = new JsonObject();
                attachment["Results"] = results;
                reply["Attachments"] = new JsonArray(attachment);
                reply["HasAttachments"] = true;
            }
            else
                reply["HasAttachments"] = false;

            call.Session.Balance += total - bet;
            reply["Balance"] = call.Session.Balance;
            reply["TrackId"] = call.Session.Account.TrackId;
            reply["GameResult"] = result;
            return true;
        }

        /// <summary>One result: the wins of the lines in play (25 entries, 0 for the others), their symbol counts,
        /// the scatter win and the display; 'win' is their sum in money.</summary>
        static JsonObject Result(int[][] display, int lines, int multiplier, decimal coinSize, decimal bet, out decimal win)
        {
            decimal[] winnings = new decimal[Lines.Length];
            int[] counts = new int[Lines.Length];
            win = 0m;
            for (int line = 0; line < lines; line++)
            {
                int count;
                int pays = LinePays(display, Lines[line], out count);
                winnings[line] = pays * multiplier * coinSize;
                counts[line] = pays > 0 ? count : 0;
                win += winnings[line];
            }
            int scatters = CountScatters(display);
            decimal scatterWin = scatters >= 3 ? scatters * bet : 0m;
            win += scatterWin;

            JsonObject result = new JsonObject();
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["HasScatter"] = scatters >= 3;
            result["ScatterWin"] = scatterWin;
            result["Display"] = Wire.Grid(display);
            return result;
        }

        /// <summary>Coins per coin bet that a line pays, and how many symbols from the left make it.</summary>
        public static int LinePays(int[][] display, int[] rows, out int count)
        {
            int symbol = Wild;
            count = 0;
            for (int reel = 0; reel < ReelCount; reel++)
            {
                int s = display[reel][rows[reel]];
                if (s == Scatter || (s != Wild && symbol != Wild && s != symbol))
                    break;
                if (s != Wild)
                    symbol = s;
                count++;
            }
            if (count < 3)
                return 0;
            return (symbol + 1) * (count == 3 ? 1 : count == 4 ? 3 : 10);
        }

        public static int CountScatters(int[][] display)
        {
            int scatters = 0;
            foreach (int[] reel in display)
                foreach (int s in reel)
                    if (s == Scatter)
                        scatters++;
            return scatters;
        }

        static int[][] Read(JsonArray grid)
        {
            List<int[]> reels = new List<int[]>();
            foreach (JsonNode reel in grid)
            {
                List<int> rows = new List<int>();
                foreach (JsonNode s in (JsonArray)reel)
                    rows.Add((int)s);
                reels.Add(rows.ToArray());
            }
            return reels.ToArray();
        }
    }
}
