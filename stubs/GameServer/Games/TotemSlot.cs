// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// TotemSlot (021_SimpleJSON): a cascading slot of 5 totems, 3 blocks high, up to 20 paylines, the scatter "12"
    /// and a cloud-popping pick bonus. Its calls: register (Configuration.CoinSizes) and nslotspin. A test may fix the
    /// next spin (Host.SetNext(15, json)): {"Display": [[5 symbols of the top row], [middle], [bottom]]} sets the
    /// blocks, {"Picks": [coins, ...]} the bonus's pick values (coins per coin bet).
    /// </summary>
    public sealed class TotemSlot : GameHandler
    {
        public const int Id = 15;
        public const int Columns = 5, Rows = 3, Scatter = 12, Picks = 5;
        public const decimal CoinSize = 0.25m;

        /// <summary>The paylines: the block row on each totem, 1 at the bottom (the scene draws the same lines).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 2, 2, 2, 2, 2 }, new[] { 3, 3, 3, 3, 3 }, new[] { 1, 1, 1, 1, 1 }, new[] { 3, 2, 1, 2, 3 },
            new[] { 1, 2, 3, 2, 1 }, new[] { 3, 3, 2, 1, 1 }, new[] { 1, 1, 2, 3, 3 }, new[] { 2, 3, 3, 3, 2 },
            new[] { 2, 1, 1, 1, 2 }, new[] { 3, 2, 2, 2, 3 }, new[] { 1, 2, 2, 2, 1 }, new[] { 2, 3, 2, 1, 2 },
            new[] { 2, 1, 2, 3, 2 }, new[] { 3, 2, 3, 2, 3 }, new[] { 1, 2, 1, 2, 1 }, new[] { 2, 2, 3, 2, 2 },
            new[] { 2, 2, 1, 2, 2 }, new[] { 3, 1, 3, 1, 3 }, new[] { 1, 3, 1, 3, 1 }, new[] { 3, 1, 1, 1, 3 }
        };

        /// <summary>What a popped cloud can hold: coins per coin bet.</summary>
        public static readonly int[] PickValues = { 5, 10, 15, 20, 25, 50 };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "Totem Slot"; } }
        public override string SceneName { get { return "TotemSlotScene"; } }
        public override string Description { get { return "Totems of blocks drop in on 20 lines; three scatters open the cloud-popping bonus."; } }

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
        /// Takes the bet (lines × multiplier × coin size), drops new blocks (or the test's) and pays the lines, the
        /// scatter and the clouds' picks.
        /// </summary>
        static void Spin(GameCall call, JsonObject reply)
        {
            Session session = call.Session;
            int lines = call.GetInt("paylines", 0);
            int multiplier = call.GetInt("multiplier", 0);
            decimal bet = lines * multiplier * CoinSize;
            JsonObject next = call.TakeNext();
            if (lines < 1 || lines > Lines.Length || multiplier < 1)
            {
                Wire.Fail(reply, "Error", "The bet is not valid.", "#1010");
                return;
            }
            if (bet > session.Balance)
            {
                Wire.Fail(reply, "Insufficient funds", "Your balance is too low for this bet.", "#1011");
                return;
            }

            int[][] display = next != null && next["Display"] is JsonArray ? Read((JsonArray)next["Display"]) : Random(call);
            decimal[] winnings = new decimal[Lines.Length];
            int[] counts = new int[Lines.Length];
            decimal win = 0m;
            for (int line = 0; line < lines; line++)
            {
                int count = Count(display, Lines[line]);
                if (count < 3)
                    continue;
                counts[line] = count;
                winnings[line] = LineWin(Symbol(display, 0, Lines[line][0]), count) * multiplier * CoinSize;
                win += winnings[line];
            }

            int scatters = 0;
            foreach (int[] row in display)
                foreach (int symbol in row)
                    if (symbol == Scatter)
                        scatters++;
            decimal scatterWin = scatters >= 3 ? bet * (scatters - 2) : 0m;
            win += scatterWin;

            JsonObject result = new JsonObject();
            result["Display"] = Wire.Grid(display);
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["PaytableIndexes"] = Wire.Ints(new int[Lines.Length]);
            result["Stops"] = Wire.Ints(new int[Columns]);
            result["HasScatter"] = scatters >= 3;
            result["ScatterSymbols"] = scatters;
            result["ScatterWin"] = scatterWin;
            reply["GameResult"] = result;
            reply["HasAttachments"] = scatters >= 3;
            if (scatters >= 3)
            {
                // The clouds' picks, one for each of the bonus's picks
                JsonArray values = next != null ? next["Picks"] as JsonArray : null;
                JsonArray picks = new JsonArray();
                for (int i = 0; i < Picks; i++)
                {
                    int coins = values != null && i < values.Count ? (int)values[i] : PickValues[call.Random.Next(PickValues.Length)];
                    JsonObject pick = new JsonObject();
                    pick["Symbol"] = "Cloud";
                    pick["Payout"] = coins * multiplier * CoinSize;
                    picks.Add(pick);
                    win += coins * multiplier * CoinSize;
                }
                JsonObject attachment = new JsonObject();
                attachment["Picks"] = picks;
                reply["Attachments"] = new JsonArray(attachment);
            }
            session.Balance += win - bet;
            reply["Balance"] = session.Balance;
        }

        /// <summary>The symbol on a totem (column 0..4) at a block row (1 at the bottom); the display lists the top row first.</summary>
        public static int Symbol(int[][] display, int column, int row)
        {
            return display[Rows - row][column];
        }

        /// <summary>How many of the line's first symbol stand in a row from the left (a scatter pays no line).</summary>
        public static int Count(int[][] display, int[] line)
        {
            int first = Symbol(display, 0, line[0]);
            if (first == Scatter)
                return 0;
            int count = 1;
            while (count < Columns && Symbol(display, count, line[count]) == first)
                count++;
            return count;
        }

        /// <summary>Coins a line of 3, 4 or 5 of a symbol pays per coin bet: the symbol's number times 1, 2 or 3.</summary>
        public static int LineWin(int symbol, int count)
        {
            return symbol * (count - 2);
        }

        /// <summary>New blocks: symbols 1..12 (the game's own symbols; 0 is never dropped).</summary>
        static int[][] Random(GameCall call)
        {
            int[][] display = new int[Rows][];
            for (int row = 0; row < Rows; row++)
            {
                display[row] = new int[Columns];
                for (int column = 0; column < Columns; column++)
                    display[row][column] = 1 + call.Random.Next(Scatter);
            }
            return display;
        }

        static int[][] Read(JsonArray rows)
        {
            int[][] display = new int[Rows][];
            for (int row = 0; row < Rows; row++)
            {
                display[row] = new int[Columns];
                for (int column = 0; column < Columns; column++)
                    display[row][column] = int.Parse(Wire.Text(rows[row][column]));
            }
            return display;
        }
    }
}
