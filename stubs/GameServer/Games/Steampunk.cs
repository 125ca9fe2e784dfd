// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Steampunk (019_SimpleJSON): a 5-reel, 3-row disc slot with up to 20 paylines, the scatter "11" and a
    /// wheel-of-fortune bonus. Its calls: register (Configuration.CoinSizes) and nslotspin. A test may fix the next
    /// spin (Host.SetNext(119, json)): {"Display": [[3 symbols of reel 0], ... 5 reels]} sets the reels,
    /// {"Wheel": [slot, ...]} the bonus wheel's stops.
    /// </summary>
    public sealed class Steampunk : GameHandler
    {
        public const int Id = 119;
        public const int ReelCount = 5, Rows = 3, Symbols = 13, Scatter = 11;
        public const decimal CoinSize = 0.25m;

        /// <summary>The paylines: the row of each reel (the scene lights the same lines).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
            new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
            new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 }
        };

        /// <summary>The wheel's slots: coins won per coin bet (the scene's wheel shows the same).</summary>
        public static readonly int[] WheelAmounts = { 10, 20, 50, 15, 100, 25, 40, 200 };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "Steampunk"; } }
        public override string SceneName { get { return "SteampunkScene"; } }
        public override string Description { get { return "A steam-driven slot: 20 lines on disc reels, and a wheel of fortune."; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(new[] { CoinSize });
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Action != "nslotspin")
                return false;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Token", "The player token is not known. Please log in again.", "#1004");
                return true;
            }
            Spin(call, reply);
            return true;
        }

        /// <summary>
        /// Takes the bet (lines × coins × coin size), turns the reels (or takes the test's) and pays the lines, the
        /// scatter and the wheel. The balance is in every reply, a refused spin's too.
        /// </summary>
        static void Spin(GameCall call, JsonObject reply)
        {
            Session session = call.Session;
            int lines = call.GetInt("paylines", 0);
            int coins = call.GetInt("multiplier", 0);
            decimal bet = lines * coins * CoinSize;
            reply["Balance"] = session.Balance;
            JsonObject next = call.TakeNext();
            if (lines < 1 || lines > Lines.Length || coins < 1)
            {
                Wire.Fail(reply, "Error", "The bet is not valid.", "#1010");
                return;
            }
            if (bet > session.Balance)
            {
                Wire.Fail(reply, "Insufficient funds", "Your balance is too low for this bet.", "#1011");
                return;
            }

            int[][] display = next != null && next["Display"] is JsonArray ? Read((JsonArray)next["Display"]) : Reels.Random(call.Random, ReelCount, Rows, Symbols);
            decimal[] winnings = new decimal[Lines.Length];
            int[] counts = new int[Lines.Length];
            decimal win = 0m;
            for (int line = 0; line < lines; line++)
            {
                counts[line] = Count(display, Lines[line]);
                if (counts[line] < 3)
                    counts[line] = 0;
                else
                    winnings[line] = LineWin(display[0][Lines[line][0]], counts[line]) * coins * CoinSize;
                win += winnings[line];
            }

            int scatters = 0;
            JsonArray grid = new JsonArray();
            foreach (int[] reel in display)
            {
                JsonArray column = new JsonArray();
                foreach (int symbol in reel)
                {
                    column.Add(symbol.ToString());
                    if (symbol == Scatter)
                        scatters++;
                }
                grid.Add(column);
            }
            JsonObject result = new JsonObject();
            result["Display"] = grid;
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["HasScatter"] = scatters >= 3;
            result["ScatterWin"] = scatters >= 3 ? bet * (scatters - 2) : 0m;
            reply["GameResult"] = result;
            reply["HasAttachments"] = scatters >= 3;
            if (scatters >= 3)
            {
                // One turn of the wheel for each scatter past two
                win += bet * (scatters - 2);
                JsonArray stops = next != null ? next["Wheel"] as JsonArray : null;
                JsonArray results = new JsonArray();
                for (int i = 0; i < (stops != null ? stops.Count : scatters - 2); i++)
                {
                    int slot = stops != null ? (int)stops[i] : call.Random.Next(WheelAmounts.Length);
                    JsonObject turn = new JsonObject();
                    turn["Index"] = slot;
                    turn["Payout"] = WheelAmounts[slot] * coins * CoinSize;
                    results.Add(turn);
                    win += WheelAmounts[slot] * coins * CoinSize;
                }
                JsonObject wheel = new JsonObject();
                wheel["Results"] = results;
                reply["Attachments"] = new JsonArray(wheel);
            }
            session.Balance += win - bet;
            reply["Balance"] = session.Balance;
        }

        /// <summary>How many of the line's first symbol stand in a row from the left (a scatter pays no line).</summary>
        public static int Count(int[][] display, int[] line)
        {
            int first = display[0][line[0]];
            if (first == Scatter)
                return 0;
            int count = 1;
            while (count < ReelCount && display[count][line[count]] == first)
                count++;
            return count;
        }

        /// <summary>Coins a line of 3, 4 or 5 of a symbol pays per coin bet: the symbol's number plus one, times 1, 2 or 3.</summary>
        public static int LineWin(int symbol, int count)
        {
            return (symbol + 1) * (count - 2);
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
