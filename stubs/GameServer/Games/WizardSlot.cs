// Part of the casino server stand-in (stubs/GameServer), a plain replacement for the casino's servers.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Wizard slot (005_part with 016_part): 5 reels of 3 rows and 20 lines. Its calls: register
    /// (Configuration.CoinSizes, DisplayFormat) and nslotspin (paylines, multiplier = coins per line, coin_size).
    /// Symbols 0-8 pay on a line from the left (the game's paytable: 3, 4 or 5 in a row, times coins per line times
    /// the coin size); 9 is the scatter; 10-13 are wilds: 10 plain, 11 fire (fills its reel), 12 thunder (doubles the
    /// line), 13 ice (freezes its reel for one free spin). Three scatters anywhere pay the paytable's scatter amount
    /// and open the pick-a-door bonus, four or five the three-round chest bonus; the bonus win is paid with the spin.
    /// A test may fix the next spin (Host.SetNext(105, json)): {"Display": [[3 symbols of reel 0], ... 5 reels]} sets
    /// the reels (a frozen reel keeps its symbols), "Bonus": amount the bonus win, and {"Error": "Title|Text|Error #n"}
    /// refuses the spin with that message.
    /// </summary>
    public sealed class WizardSlot : GameHandler
    {
        public const int Id = 105;
        public const int ReelCount = 5, Rows = 3, Scatter = 9, Fire = 11, Thunder = 12, Ice = 13;
        public static readonly decimal[] CoinSizes = { 0.1m, 0.2m, 0.3m, 0.5m, 1m };

        public static readonly int[][] Lines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 }, new[] { 2, 2, 1, 0, 0 }, new[] { 1, 0, 0, 0, 1 },
            new[] { 1, 2, 2, 2, 1 }, new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 2, 1 },
            new[] { 1, 2, 1, 0, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
            new[] { 1, 1, 2, 1, 1 }, new[] { 0, 2, 0, 2, 0 }, new[] { 2, 0, 2, 0, 2 }, new[] { 0, 2, 2, 2, 0 }
        };

        /// <summary>Coins a line pays per coin for 5, 4 and 3 of symbols 0-8, and the scatter's for 5, 4 and 3.</summary>
        public static readonly int[,] Pays =
        {
            { 6, 4, 2 }, { 12, 8, 4 }, { 24, 16, 8 }, { 36, 24, 12 }, { 42, 28, 14 },
            { 60, 40, 20 }, { 120, 80, 40 }, { 150, 100, 50 }, { 300, 200, 100 }
        };
        public static readonly int[] ScatterPays = { 15, 10, 5 };

        /// <summary>How often each symbol lands: the nine line symbols, the scatter, then the four wilds.</summary>
        static readonly int[] Weights = { 12, 12, 11, 11, 10, 10, 9, 8, 7, 3, 2, 2, 2, 2 };

        public override int GameId { get { return Id; } }
        public override string Title { get { return "Wizard Slot"; } }
        public override string SceneName { get { return "Game"; } }
        public override string Description { get { return "A wizard's 5-reel slot: fire, thunder and ice wilds, a chest bonus and a door bonus."; } }

        public override bool Handle(GameCall call, JsonObject reply)
        {
            if (call.Action == "register")
            {
                JsonObject configuration = new JsonObject();
                configuration["CoinSizes"] = Wire.Numbers(CoinSizes);
                configuration["DisplayFormat"] = "0.00";
                reply["Configuration"] = configuration;
                return true;
            }
            if (call.Action != "nslotspin")
                return false;
            if (call.Session == null)
            {
                Wire.Fail(reply, "Invalid Session", "Your session has ended. Please open the game again.", "Error #1000");
                return true;
            }
            Spin(call, reply);
            return true;
        }

        /// <summary>
        /// Takes the bet (lines × coins × coin size; nothing on a free spin), turns the reels (or takes the test's)
        /// and pays the lines, the scatter and the bonus.
        /// </summary>
        static void Spin(GameCall call, JsonObject reply)
        {
            Session session = call.Session;
            JsonObject next = call.TakeNext();
            if (next != null && next["Error"] != null)
            {
                string[] parts = Wire.Text(next["Error"]).Split('|');
                Wire.Fail(reply, parts[0], parts.Length > 1 ? parts[1] : "", parts.Length > 2 ? parts[2] : "");
                return;
            }

            // A free spin plays at the bet that won it, with the frozen reels as they were
            object pending;
            int[][] frozen = session.Data.TryGetValue("WizardFrozen", out pending) ? (int[][])pending : null;
            session.Data.Remove("WizardFrozen");
            int lines, coins;
            decimal size;
            if (frozen != null)
            {
                int[] stake = (int[])session.Data["WizardStake"];
                lines = stake[0];
                coins = stake[1];
                size = (decimal)session.Data["WizardCoin"];
            }
            else
            {
                lines = call.GetInt("paylines", 0);
                coins = call.GetInt("multiplier", 0);
                // The game sends its float coin size as a double (0.1 comes as 0.10000000149011612)
                size = System.Math.Round(call.GetDecimal("coin_size", 0m), 4);
            }
            decimal bet = frozen != null ? 0m : lines * coins * size;
            reply["Balance"] = session.Balance;
            if (lines < 1 || lines > Lines.Length || coins < 1 || System.Array.IndexOf(CoinSizes, size) < 0)
            {
                Wire.Fail(reply, "Invalid Bet", "The bet is not valid.", "Error #1002");
                return;
            }
            if (bet > session.Balance)
            {
                Wire.Fail(reply, "Insufficient Funds", "Your balance is too low for this bet.", "Error #1001");
                return;
            }

            int[][] display = next != null && next["Display"] is JsonArray ? Read((JsonArray)next["Display"]) : Turn(call);
            for (int reel = 0; reel < ReelCount; reel++)
            {
                if (frozen != null && frozen[reel] != null)
                    display[reel] = frozen[reel];
            }

            decimal unit = coins * size;
            decimal[] winnings = new decimal[Lines.Length];
            int[] counts = new int[Lines.Length];
            int[][] burnt = Burn(display);
            decimal win = 0m;
            for (int line = 0; line < lines; line++)
            {
                bool doubled;
                int symbol;
                int count = Count(burnt, Lines[line], out symbol, out doubled);
                if (count < 3)
                    continue;
                counts[line] = count;
                winnings[line] = Pays[symbol, 5 - count] * unit * (doubled ? 2 : 1);
                win += winnings[line];
            }

            int scatters = 0;
            foreach (int[] reel in display)
                foreach (int symbol in reel)
                    if (symbol == Scatter)
                        scatters++;
            decimal scatterWin = scatters >= 3 ? ScatterPays[5 - System.Math.Min(scatters, 5)] * unit : 0m;
            win += scatterWin;

            // An ice wild on a reel that spun freezes it for one free spin
            List<int> freeze = new List<int>();
            int[][] keep = new int[ReelCount][];
            for (int reel = 0; reel < ReelCount; reel++)
            {
                if ((frozen == null || frozen[reel] == null) && System.Array.IndexOf(display[reel], Ice) >= 0)
                {
                    freeze.Add(reel);
                    keep[reel] = display[reel];
                }
            }
            if (freeze.Count > 0)
            {
                session.Data["WizardFrozen"] = keep;
                session.Data["WizardStake"] = new[] { lines, coins };
                session.Data["WizardCoin"] = size;
            }

            JsonObject result = new JsonObject();
            result["Display"] = Wire.Grid(display);
            result["PaylineWinnings"] = Wire.Numbers(winnings);
            result["SymbolCounts"] = Wire.Ints(counts);
            result["HasScatter"] = scatters >= 3;
            result["ScatterWin"] = scatterWin;
            result["FrozenReels"] = Wire.Ints(freeze);
            result["FreeSpins"] = freeze.Count > 0 ? 1 : 0;
            reply["GameResult"] = result;
            reply["HasAttachments"] = scatters >= 3;
            if (scatters >= 3)
            {
                decimal bonusWin = next != null && next["Bonus"] != null ? Wire.ParseDecimal(Wire.Text(next["Bonus"]), 0m) : lines * unit * 5 * (scatters - 2);
                JsonObject bonus = new JsonObject();
                bonus["Bonus"] = scatters == 3 ? "Door" : "Chest";
                bonus["Win"] = bonusWin;
                reply["Attachments"] = new JsonArray(bonus);
                win += bonusWin;
            }
            session.Balance += win - bet;
            reply["Balance"] = session.Balance;
        }

        /// <summary>A fire wild fills its reel with fire wilds.</summary>
        public static int[][] Burn(int[][] display)
        {
            int[][] burnt = new int[ReelCount][];
            for (int reel = 0; reel < ReelCount; reel++)
            {
                burnt[reel] = (int[])display[reel].Clone();
                if (System.Array.IndexOf(burnt[reel], Fire) >= 0)
                    for (int row = 0; row < Rows; row++)
                        burnt[reel][row] = Fire;
            }
            return burnt;
        }

        /// <summary>
        /// How many symbols from the left make one symbol's run on a line, wilds standing in for it (a run of wilds
        /// only pays as the top symbol, 8); a thunder wild in the run doubles it. A scatter ends the run.
        /// </summary>
        public static int Count(int[][] display, int[] line, out int symbol, out bool doubled)
        {
            symbol = -1;
            doubled = false;
            int count = 0;
            for (int reel = 0; reel < ReelCount; reel++)
            {
                int s = display[reel][line[reel]];
                if (s == Scatter || (s < Scatter && symbol >= 0 && s != symbol))
                    break;
                if (s < Scatter)
                    symbol = s;
                else if (s == Thunder)
                    doubled = true;
                count++;
            }
            if (symbol < 0)
                symbol = 8;
            return count;
        }

        static int[][] Turn(GameCall call)
        {
            int total = 0;
            foreach (int w in Weights)
                total += w;
            int[][] display = new int[ReelCount][];
            for (int reel = 0; reel < ReelCount; reel++)
            {
                display[reel] = new int[Rows];
                for (int row = 0; row < Rows; row++)
                {
                    int pick = call.Random.Next(total), symbol = 0;
                    while (pick >= Weights[symbol])
                        pick -= Weights[symbol++];
                    display[reel][row] = symbol;
                }
            }
            return display;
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
