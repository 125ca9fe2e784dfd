// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// PyramidSlot (010_SimpleJSON): a cascading slot on a pyramid of five columns (3, 4, 5, 4 and 3 blocks high) with
    /// ten paylines, the scatter "7" and a bonus wheel of 13 slices. Its calls: register (Configuration.CoinSizes) and
    /// cslotspin (paylines, coin_size = the index of the coin size, multiplier = the bet on each line). A spin's
    /// blocks that win explode and the blocks above fall into their places, new ones filling from the top; each
    /// drop is a state of GameResult.States, until a state wins nothing. Displays are sent column by column, each
    /// column from the top. A test may fix the next spin (Host.SetNext(11, json)): {"Display": [[column 0 from the
    /// top], ... 5 columns]} sets the first state, {"Fill": [[the blocks that fall into column 0, in order], ...]}
    /// the new blocks (random when they run out), {"Wheel": slice} the bonus wheel's slice, and {"Message": "text"}
    /// refuses the spin with that message.
    /// </summary>
    public sealed class PyramidSlot : GameHandler
    {
        public const int Id = 11;
        public const int Symbols = 8, Scatter = 7, MaxStates = 20;
        public static readonly int[] Heights = { 3, 4, 5, 4, 3 };
        public static readonly decimal[] CoinSizes = { 1m, 2m, 5m };

        /// <summary>The paylines: the row (from the bottom) of each column (the scene draws the same lines).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 0, 0, 0, 0, 0 }, new[] { 1, 1, 1, 1, 1 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 1, 2, 3, 2, 1 }, new[] { 2, 3, 4, 3, 2 }, new[] { 0, 0, 1, 0, 0 },
            new[] { 2, 2, 1, 2, 2 }, new[] { 1, 0, 0, 0, 1 }
        };

        /// <summary>The wheel's slices: coins won per coin bet on a line (the scene's wheel shows the same).</summary>
        public static readonly int[] WheelAmounts = { 10, 20, 5, 50, 15, 25, 100, 10, 30, 5, 40, 20, 200 };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "Pyramid"; } }
        public override string SceneName { get { return "PyramidSlotScene"; } }
        public override string Description { get { return "A cascading slot on a pyramid: winning blocks explode, the ones above fall, and the eye turns a bonus wheel."; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(CoinSizes);
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Action != "cslotspin")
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
        /// Takes the bet (lines × bet per line × coin size), drops the blocks (or the test's) and pays every state's
        /// lines and scatters and the bonus wheel.
        /// </summary>
        static void Spin(GameCall call, JsonObject reply)
        {
            Session session = call.Session;
            int lines = call.GetInt("paylines", 0);
            int bet = call.GetInt("multiplier", 0);
            int coin = call.GetInt("coin_size", -1);
            JsonObject next = call.TakeNext();
            reply["Balance"] = session.Balance;
            if (next != null && next["Message"] != null)
            {
                reply["IsSuccess"] = false;
                reply["Message"] = Wire.Text(next["Message"]);
                return;
            }
            if (lines < 1 || lines > Lines.Length || bet < 1 || coin < 0 || coin >= CoinSizes.Length)
            {
                Wire.Fail(reply, "Error", "The bet is not valid.", "#1010");
                return;
            }
            decimal coinSize = CoinSizes[coin];
            decimal stake = lines * bet * coinSize;
            if (stake > session.Balance)
            {
                Wire.Fail(reply, "Insufficient funds", "Your balance is too low for this bet.", "#1011");
                return;
            }

            List<int>[] fill = Fill(next != null ? next["Fill"] as JsonArray : null);
            List<int>[] display = next != null && next["Display"] is JsonArray ? Read((JsonArray)next["Display"]) : Drop(call, new List<int>[Heights.Length], fill);
            decimal win = 0m;
            JsonArray states = new JsonArray();
            JsonArray attachments = new JsonArray();
            while (true)
            {
                HashSet<int> won = new HashSet<int>();
                JsonObject state = new JsonObject();
                state["Display"] = Columns(display);
                JsonArray winnings = new JsonArray();
                for (int line = 0; line < lines; line++)
                {
                    int count = Count(display, Lines[line]);
                    if (count < 3)
                        continue;
                    int symbol = display[0][Lines[line][0]];
                    decimal amount = LineWin(symbol, count) * bet * coinSize;
                    JsonObject winning = new JsonObject();
                    winning["PaylineNumber"] = line;
                    winning["PaylineWinAmount"] = amount;
                    winning["SymbolCount"] = count;
                    winning["PaytableIndex"] = symbol;
                    winnings.Add(winning);
                    win += amount;
                    for (int column = 0; column < count; column++)
                        won.Add(column * 10 + Lines[line][column]);
                }
                state["PaylineWinnings"] = winnings;
                int scatters = 0;
                for (int column = 0; column < Heights.Length; column++)
                    for (int row = 0; row < Heights[column]; row++)
                        if (display[column][row] == Scatter)
                            scatters++;
                state["HasScatter"] = scatters >= 3;
                state["ScatterWin"] = scatters >= 3 ? stake * (scatters - 2) : 0m;
                state["ScatterSymbols"] = scatters;
                if (scatters >= 3)
                {
                    win += stake * (scatters - 2);
                    for (int column = 0; column < Heights.Length; column++)
                        for (int row = 0; row < Heights[column]; row++)
                            if (display[column][row] == Scatter)
                                won.Add(column * 10 + row);
                    // The wheel turns for the scatters of the first drop only: the game matches its bonus games
                    // to states by index
                    if (states.Count == 0)
                    {
                        int slice = next != null && next["Wheel"] != null ? (int)next["Wheel"] : call.Random.Next(WheelAmounts.Length);
                        JsonObject result = new JsonObject();
                        result["Symbol"] = "Wheel";
                        result["Index"] = slice;
                        result["Payout"] = WheelAmounts[slice] * bet * coinSize;
                        win += WheelAmounts[slice] * bet * coinSize;
                        JsonObject attachment = new JsonObject();
                        attachment["Results"] = new JsonArray(result);
                        attachments.Add(attachment);
                    }
                }
                states.Add(state);
                if (won.Count == 0 || states.Count == MaxStates)
                    break;
                display = Drop(call, Explode(display, won), fill);
            }

            JsonObject gameResult = new JsonObject();
            gameResult["StateCount"] = states.Count;
            gameResult["TotalWin"] = win;
            gameResult["States"] = states;
            reply["GameResult"] = gameResult;
            reply["HasAttachments"] = attachments.Count > 0;
            reply["Attachments"] = attachments;
            session.Balance += win - stake;
            reply["Balance"] = session.Balance;
        }

        /// <summary>How many of the line's first symbol stand in a row from the left (a scatter pays no line).</summary>
        public static int Count(List<int>[] display, int[] line)
        {
            int first = display[0][line[0]];
            if (first == Scatter)
                return 0;
            int count = 1;
            while (count < Heights.Length && display[count][line[count]] == first)
                count++;
            return count;
        }

        /// <summary>Coins a line of 3, 4 or 5 of a symbol pays per coin bet on the line: (symbol + 1) × 1, 3 or 10.</summary>
        public static int LineWin(int symbol, int count)
        {
            return (symbol + 1) * (count == 3 ? 1 : count == 4 ? 3 : 10);
        }

        /// <summary>The columns (bottom first) without the won blocks (column × 10 + row).</summary>
        static List<int>[] Explode(List<int>[] display, HashSet<int> won)
        {
            List<int>[] standing = new List<int>[Heights.Length];
            for (int column = 0; column < Heights.Length; column++)
            {
                standing[column] = new List<int>();
                for (int row = 0; row < Heights[column]; row++)
                    if (!won.Contains(column * 10 + row))
                        standing[column].Add(display[column][row]);
            }
            return standing;
        }

        /// <summary>Fills each column (bottom first) to its height with the test's blocks, then random ones.</summary>
        static List<int>[] Drop(GameCall call, List<int>[] standing, List<int>[] fill)
        {
            for (int column = 0; column < Heights.Length; column++)
            {
                if (standing[column] == null)
                    standing[column] = new List<int>();
                while (standing[column].Count < Heights[column])
                {
                    int symbol;
                    if (fill[column].Count > 0)
                    {
                        symbol = fill[column][0];
                        fill[column].RemoveAt(0);
                    }
                    else
                        symbol = Random(call);
                    standing[column].Add(symbol);
                }
            }
            return standing;
        }

        /// <summary>A random block: the scatter one time in twenty, else one of the other symbols.</summary>
        static int Random(GameCall call)
        {
            return call.Random.Next(20) == 0 ? Scatter : call.Random.Next(Symbols - 1);
        }

        static List<int>[] Fill(JsonArray columns)
        {
            List<int>[] fill = new List<int>[Heights.Length];
            for (int column = 0; column < Heights.Length; column++)
            {
                fill[column] = new List<int>();
                if (columns != null && column < columns.Count && columns[column] is JsonArray)
                    foreach (JsonNode symbol in (JsonArray)columns[column])
                        fill[column].Add(int.Parse(Wire.Text(symbol)));
            }
            return fill;
        }

        /// <summary>The columns as sent: each from the top.</summary>
        static JsonArray Columns(List<int>[] display)
        {
            JsonArray columns = new JsonArray();
            foreach (List<int> column in display)
            {
                JsonArray top = new JsonArray();
                for (int row = column.Count - 1; row >= 0; row--)
                    top.Add(column[row]);
                columns.Add(top);
            }
            return columns;
        }

        /// <summary>A test's display (each column from the top) as columns from the bottom.</summary>
        static List<int>[] Read(JsonArray columns)
        {
            List<int>[] display = new List<int>[Heights.Length];
            for (int column = 0; column < Heights.Length; column++)
            {
                display[column] = new List<int>();
                JsonArray top = (JsonArray)columns[column];
                for (int row = Heights[column] - 1; row >= 0; row--)
                    display[column].Add(int.Parse(Wire.Text(top[row])));
            }
            return display;
        }
    }
}
