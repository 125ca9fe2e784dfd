// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Warp Speed Millions (022_SimpleJSON): a 5-reel slot with 20 paylines over the top three rows of a 5×5
    /// display, a scatter and a pirate-ship bonus. Its calls: register (Configuration.CoinSizes) and nslotspin.
    /// A test may set the next register or spin (Host.SetNext(122, json)): {"Display": [[row 0 of 5 symbols], ...
    /// 5 rows]} fixes the reels, {"Picks": [payouts]} the bonus ships, {"Message": "Header|Content|Code"} makes the
    /// call fail.
    /// </summary>
    public sealed class WarpSpeedMillions : GameHandler
    {
        public const int Id = 122;
        public const int Rows = 5, Columns = 5, VisibleRows = 3, Scatter = 10, Symbols = 11, ReadLines = 57;

        /// <summary>The coin sizes the player picks from (the spin's coin_size is an index into them).</summary>
        public static readonly decimal[] CoinSizes = { 0.1m, 0.5m, 1m, 2m, 5m };

        /// <summary>A line of 3, 4 or 5 of symbol s from the left pays coin size × coins × BaseValues[s] × 1, 2 or 3.</summary>
        public static readonly int[] BaseValues = { 5, 5, 10, 10, 15, 20, 25, 40, 50, 100 };

        /// <summary>The paylines: the visible row of each reel (the scene draws the same lines; the last five start as
        /// five of the first do, so the client shows such wins as one).</summary>
        public static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
            new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 0, 0, 0, 1, 2 },
            new[] { 2, 2, 2, 1, 0 }, new[] { 1, 1, 1, 2, 1 }, new[] { 0, 1, 2, 2, 2 }, new[] { 2, 1, 0, 0, 0 }
        };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "Warp Speed Millions"; } }
        public override string SceneName { get { return "WarpSpeedMillions"; } }
        public override string Description { get { return "A space slot: 20 lines, and a pirate fleet to shoot down for the bonus."; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject failed = call.TakeNext();
                if (failed != null && failed["Message"] != null)
                    return Fail(reply, Wire.Text(failed["Message"]));
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(CoinSizes);
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Action != "nslotspin")
                return false;
            if (call.Session == null)
                return Fail(reply, "Invalid Token|The player token is not known. Please log in again.|#1004");
            Spin(call, reply);
            return true;
        }

        static bool Fail(JsonObject reply, string message)
        {
            reply["IsSuccess"] = false;
            reply["Message"] = message;
            return true;
        }

        /// <summary>Takes the bet, turns the reels (or takes the test's), pays the lines, the scatter and the bonus.</summary>
        static void Spin(GameCall call, JsonObject reply)
        {
            Session session = call.Session;
            int lines = call.GetInt("paylines", 0);
            int coins = call.GetInt("multiplier", 0);
            int size = call.GetInt("coin_size", -1);
            reply["Balance"] = session.Balance;
            reply["Playertoken"] = session.Token;
            JsonObject next = call.TakeNext();
            if (next != null && next["Message"] != null)
            {
                Fail(reply, Wire.Text(next["Message"]));
                return;
            }
            if (lines < 1 || lines > Lines.Length || coins < 1 || size < 0 || size >= CoinSizes.Length)
            {
                Fail(reply, "Error|The bet is not valid.|#1010");
                return;
            }
            decimal coinValue = CoinSizes[size] * coins;
            decimal bet = coinValue * lines;
            if (bet > session.Balance)
            {
                Fail(reply, "Insufficient funds|Your balance is too low for this bet.|#1011");
                return;
            }

            int[][] display = next != null && next["Display"] is JsonArray ? Read(next["Display"] as JsonArray) : Reels.Random(call.Random, Rows, Columns, Symbols);
            decimal[] winnings = new decimal[ReadLines];
            int[] counts = new int[ReadLines];
            decimal win = 0m;
            for (int line = 0; line < lines; line++)
            {
                int count = Count(display, Lines[line]);
                if (count < 3)
                    continue;
                winnings[line] = coinValue * BaseValues[display[Lines[line][0]][0]] * (count - 2);
                counts[line] = count;
                win += winnings[line];
            }

            int scatters = Scatters(display);
            JsonObject result = new JsonObject();
            result["Display"] = Wire.Grid(display);
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["HasScatter"] = scatters >= 3;
            result["ScatterWin"] = scatters >= 3 ? bet * (scatters - 2) : 0m;
            reply["GameResult"] = result;
            reply["HasAttachments"] = scatters >= 3;
            if (scatters >= 3)
            {
                win += bet * (scatters - 2);
                JsonArray fixedPicks = next != null ? next["Picks"] as JsonArray : null;
                JsonArray picks = new JsonArray();
                for (int i = 0; i < (fixedPicks != null ? fixedPicks.Count : scatters); i++)
                {
                    decimal payout = fixedPicks != null ? Wire.ParseDecimal(Wire.Text(fixedPicks[i]), 0m) : bet * (1 + call.Random.Next(5));
                    JsonObject pick = new JsonObject();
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

        /// <summary>How many of the line's first symbol stand in a row from the left (a scatter pays no line).</summary>
        public static int Count(int[][] display, int[] line)
        {
            int first = display[line[0]][0];
            if (first == Scatter)
                return 0;
            int count = 1;
            while (count < Columns && display[line[count]][count] == first)
                count++;
            return count;
        }

        /// <summary>Scatters anywhere on the visible rows.</summary>
        public static int Scatters(int[][] display)
        {
            int count = 0;
            for (int row = 0; row < VisibleRows; row++)
                foreach (int symbol in display[row])
                    if (symbol == Scatter)
                        count++;
            return count;
        }

        static int[][] Read(JsonArray rows)
        {
            int[][] display = new int[Rows][];
            for (int row = 0; row < Rows; row++)
            {
                display[row] = new int[Columns];
                JsonArray cells = row < rows.Count ? rows[row] as JsonArray : null;
                for (int column = 0; column < Columns; column++)
                    display[row][column] = cells != null && column < cells.Count ? (int)Wire.ParseDecimal(Wire.Text(cells[column]), 0m) : 0;
            }
            return display;
        }
    }
}
