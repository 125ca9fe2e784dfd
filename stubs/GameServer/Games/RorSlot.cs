// Part of the casino server stand-in (stubs/GameServer): RorSlot, the strip-reel slot (012_Utility).
using System.Text.Json.Nodes;

namespace GameServer.Games
{
    /// <summary>
    /// RorSlot: 5 reels of 3 rows, symbols 0-9 (7 the wild, 8 the scatter, 9 the jackpot symbol), 25 paylines.
    /// register adds Configuration.CoinSizes; nslotspin bets paylines x multiplier (coins per line) x the coin
    /// size at index coin_size. A line pays, per coin, the symbol's base pay times 1, 2 or 3 for 3, 4 or 5 alike
    /// from the left (the wild stands in; wilds alone pay the wild's base). Three or more scatters anywhere pay the
    /// scatter base per coin and line and give a pick-a-card bonus of four picks (0, 2, 5 or 10 per coin and
    /// line). A screen of jackpot symbols adds the jackpot (the wild's base per coin and line) to the first line.
    /// GameResult.Display lists each reel's rows from the top. A test may set the next outcome
    /// (Host.SetNext(112, json)): {"Display": [[3 rows of reel 0], ... 5 reels], "Picks": [per-coin-and-line
    /// amounts]}, or {"Message": "Header|Text|Code"} to make the next register or spin fail.
    /// </summary>
    public sealed class RorSlot : GameHandler
    {
        public const int Id = 112;
        public const int ReelCount = 5, Rows = 3, Symbols = 10, Wild = 7, Scatter = 8, Jackpot = 9, Picks = 4;

        /// <summary>The coin sizes, by index (register sends them).</summary>
        public static readonly decimal[] CoinSizes = { 0.1m, 0.2m, 0.5m, 1m, 2m };
        /// <summary>Base pays per coin (the scene's SymbolLib shows the same), the scatter's for 3, 4 and 5, the wild's.</summary>
        public static readonly int[] BasePays = { 1, 2, 3, 4, 5, 6, 8, 0, 0, 10 };
        static readonly int[] ScatterPays = { 2, 10, 50 };
        public const int WildPay = 20;
        static readonly int[] PickPays = { 0, 2, 5, 10 };

        /// <summary>The paylines: the row of each reel (the scene's PaylineLib has the same).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
            new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
            new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 },
            new[] { 2, 0, 0, 0, 2 }, new[] { 0, 0, 2, 0, 0 }, new[] { 2, 2, 0, 2, 2 }, new[] { 1, 0, 2, 0, 1 },
            new[] { 1, 2, 0, 2, 1 }
        };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "RorSlot"; } }
        public override string SceneName { get { return "RorSlotScene"; } }
        public override string Description { get { return "Five spinning strips, 25 lines, a jackpot and a pick-a-card bonus."; } }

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
                configuration["CoinSizes"] = Wire.Numbers(CoinSizes);
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return true;
            }
            Spin(call, reply, next);
            return true;
        }

        static void Spin(GameCall call, JsonObject reply, JsonObject next)
        {
            Session session = call.Session;
            int lines = call.GetInt("paylines", 0);
            int index = call.GetInt("coin_size", -1);
            int coins = call.GetInt("multiplier", 0);
            reply["Balance"] = session.Balance;
            if (lines < 1 || lines > Lines.Length || index < 0 || index >= CoinSizes.Length || coins < 1)
            {
                Wire.Fail(reply, "Error", "The bet is not valid.", "#1010");
                return;
            }
            decimal coin = coins * CoinSizes[index];
            decimal bet = lines * coin;
            if (bet > session.Balance)
            {
                Wire.Fail(reply, "Insufficient funds", "Your balance is too low for this bet.", "#1011");
                return;
            }

            int[][] display = next != null && next["Display"] is JsonArray ? Read((JsonArray)next["Display"]) : Reels.Random(call.Random, ReelCount, Rows, Symbols);
            decimal[] winnings = new decimal[Lines.Length];
            int[] counts = new int[Lines.Length];
            int[] paytable = new int[Lines.Length];
            decimal win = 0m;
            for (int line = 0; line < lines; line++)
            {
                int symbol;
                counts[line] = Count(display, Lines[line], out symbol);
                if (counts[line] >= 3)
                {
                    winnings[line] = (symbol == Wild ? WildPay : BasePays[symbol]) * (counts[line] - 2) * coin;
                    paytable[line] = symbol;
                }
                else
                    counts[line] = 0;
            }

            int scatters = 0, jackpots = 0;
            foreach (int[] reel in display)
                foreach (int symbol in reel)
                {
                    if (symbol == Scatter)
                        scatters++;
                    if (symbol == Jackpot)
                        jackpots++;
                }
            if (jackpots == ReelCount * Rows)
                winnings[0] += WildPay * coin * lines;
            foreach (decimal lineWin in winnings)
                win += lineWin;
            decimal scatterWin = scatters >= 3 ? ScatterPays[System.Math.Min(scatters, 5) - 3] * coin * lines : 0m;
            win += scatterWin;

            JsonObject result = new JsonObject();
            result["Display"] = Wire.Grid(display);
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["PaytableIndexes"] = Wire.Ints(paytable);
            result["Stops"] = Wire.Ints(new int[ReelCount]);
            result["HasScatter"] = scatters >= 3;
            result["ScatterWin"] = scatterWin;
            result["ScatterSymbols"] = scatters;
            reply["GameResult"] = result;
            reply["HasAttachments"] = scatters >= 3;
            if (scatters >= 3)
            {
                JsonArray set = next != null ? next["Picks"] as JsonArray : null;
                JsonArray picks = new JsonArray();
                for (int i = 0; i < (set != null ? set.Count : Picks); i++)
                {
                    decimal payout = (set != null ? Wire.ParseDecimal(Wire.Text(set[i]), 0m) : PickPays[call.Random.Next(PickPays.Length)]) * coin * lines;
                    JsonObject pick = new JsonObject();
                    pick["Symbol"] = payout > 0m ? "prize" : "blank";
                    pick["Payout"] = payout;
                    picks.Add(pick);
                    win += payout;
                }
                JsonObject bonus = new JsonObject();
                bonus["Picks"] = picks;
                reply["Attachments"] = new JsonArray(bonus);
            }
            session.Balance += win - bet;
            reply["Balance"] = session.Balance;
        }

        /// <summary>
        /// How many symbols alike stand on the line from the left, the wild standing in for any but the scatter;
        /// 'symbol' is the one they make (the first that is not wild, or the wild for wilds alone).
        /// </summary>
        public static int Count(int[][] display, int[] line, out int symbol)
        {
            symbol = Wild;
            int count = 0;
            while (count < ReelCount)
            {
                int s = display[count][line[count]];
                if (s == Scatter || (s != Wild && symbol != Wild && s != symbol))
                    break;
                if (s != Wild)
                    symbol = s;
                count++;
            }
            return count;
        }

        static int[][] Read(JsonArray reels)
        {
            int[][] display = new int[ReelCount][];
            for (int reel = 0; reel < ReelCount; reel++)
            {
                display[reel] = new int[Rows];
                for (int row = 0; row < Rows; row++)
                    display[reel][row] = int.Parse(Wire.Text(reels[reel][row]));
            }
            return display;
        }
    }
}
