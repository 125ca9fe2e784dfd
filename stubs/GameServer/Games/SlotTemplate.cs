// Part of the casino server stand-in (stubs/GameServer): SlotTemplate, the uGUI slot template (011_SimpleJSON,
// 014_Extensions, 018_part).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer.Games
{
    /// <summary>
    /// SlotTemplate: 5 reels of 3 rows, symbols 0-11, the scatter 12 and the wild 13, up to 20 paylines. nslotspin
    /// bets paylines x multiplier (coins per line) x the coin size at index coin_size. A line pays, per coin, the
    /// symbol's number plus one times 1, 2 or 3 for 3, 4 or 5 alike from the left (the wild stands in; five wilds
    /// pay as symbol 11). Three or more scatters anywhere pay 5, 20 or 100 per coin and give one bonus pick per
    /// scatter, each 5, 10, 20 or 50 per coin. The reply's GameResult.Display lists each reel's rows from the top.
    /// A test may set the next outcome (Host.SetNext(111, json)): {"Display": [[3 rows of reel 0], ... 5 reels],
    /// "Picks": [per-coin amounts]}, or {"Message": "Header|Text|Code"} to make the next register or spin fail.
    /// </summary>
    public sealed class SlotTemplate : GameHandler
    {
        public const int Id = 111;
        public const int ReelCount = 5, Rows = 3, Symbols = 14, Scatter = 12, Wild = 13;

        /// <summary>The coin sizes, by index (the scene's GameController offers the same).</summary>
        public static readonly decimal[] CoinSizes = { 0.1m, 0.25m, 0.5m, 1m, 2m };

        /// <summary>The paylines: the row of each reel (the scene draws the same lines).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
            new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
            new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 }
        };

        static readonly int[] ScatterPays = { 5, 20, 100 };
        static readonly int[] PickPays = { 5, 10, 20, 50 };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "SlotTemplate"; } }
        public override string SceneName { get { return "SlotTemplateScene"; } }
        public override string Description { get { return "A 5-reel video slot: 20 lines, scatters and a pick-a-tile bonus."; } }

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
                return true;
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
            decimal coins = call.GetDecimal("multiplier", 0m);
            reply["Balance"] = session.Balance;
            if (lines < 1 || lines > Lines.Length || index < 0 || index >= CoinSizes.Length || coins <= 0m)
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
            decimal win = 0m;
            for (int line = 0; line < lines; line++)
            {
                int symbol;
                counts[line] = Count(display, Lines[line], out symbol);
                if (counts[line] >= 3)
                    winnings[line] = (symbol + 1) * (counts[line] - 2) * coin;
                else
                    counts[line] = 0;
                win += winnings[line];
            }

            int scatters = 0;
            foreach (int[] reel in display)
                foreach (int symbol in reel)
                    if (symbol == Scatter)
                        scatters++;
            decimal scatterWin = scatters >= 3 ? ScatterPays[System.Math.Min(scatters, 5) - 3] * coin : 0m;
            win += scatterWin;

            JsonObject result = new JsonObject();
            result["Display"] = Wire.Grid(display);
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["HasScatter"] = scatters >= 3;
            result["ScatterWin"] = scatterWin;
            reply["GameResult"] = result;
            reply["HasAttachments"] = scatters >= 3;
            if (scatters >= 3)
            {
                JsonArray set = next != null ? next["Picks"] as JsonArray : null;
                JsonArray picks = new JsonArray();
                for (int i = 0; i < (set != null ? set.Count : scatters); i++)
                {
                    decimal payout = (set != null ? Wire.ParseDecimal(Wire.Text(set[i]), 0m) : PickPays[call.Random.Next(PickPays.Length)]) * coin;
                    JsonObject pick = new JsonObject();
                    pick["Symbol"] = "coin";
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
        /// 'symbol' is the one they make (the first that is not wild; five wilds make symbol 11). A scatter pays
        /// no line.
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
            if (symbol == Wild)
                symbol = 11;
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
