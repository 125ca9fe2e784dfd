// Part of the casino server stand-in (stubs/GameServer): JuicyFruit, the 3-reel fruit slot (008_Model).
using System.Text.Json.Nodes;

namespace GameServer.Games
{
    /// <summary>
    /// JuicyFruit: three reels of 64 stops (symbols 0-8, 0 a blank) and one payline, the row of the stops.
    /// register adds the coin sizes; nslotspin bets multiplier (1-3) coins of the coin size ("0" is the first
    /// size) and pays, per coin bet, 20 x the symbol for three of a kind on the payline (paytable index 0),
    /// else 2 for a 6 on the middle reel in any row shown (paytable index 2). Display holds the rows shown:
    /// [0] the payline, [1] the stops after, [2] the stops before, each as [reel] symbol strings.
    /// A test may set the next outcome: {"Stops":[a,b,c]} for a spin, or {"Message":"Title|Text|Error #code"}
    /// to make the next register or spin fail.
    /// </summary>
    public sealed class JuicyFruit : GameHandler
    {
        public const decimal CoinSize = 0.5m;
        const int StopCount = 64;
        static readonly int[] Strip = { 0, 1, 0, 2, 3, 0, 4, 5, 0, 6, 7, 0, 8, 1, 0, 6 };

        public override int GameId { get { return 108; } }
        public override string Title { get { return "JuicyFruit"; } }
        public override string SceneName { get { return "JuicyFruit_Game"; } }
        public override string Description { get { return "A classic 3-reel fruit machine: bet 1 to 3 coins, spin or pull the lever."; } }

        /// <summary>The symbol at a stop of a reel; each reel runs the strip from its own offset.</summary>
        public static int Symbol(int reel, int stop)
        {
            return Strip[(((stop % StopCount) + StopCount) % StopCount + reel * 5) % Strip.Length];
        }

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

            int multiplier = call.GetInt("multiplier", 1);
            decimal coinSize = call.GetDecimal("coin_size", 0m);
            if (coinSize <= 0m)
                coinSize = CoinSize;
            decimal bet = multiplier * coinSize;
            if (call.Session.Balance < bet)
            {
                Wire.Fail(reply, "Not Enough Credits", "You do not have enough credits to initiate the transaction.", "Error #1001");
                return true;
            }

            JsonArray fixedStops = next != null ? next["Stops"] as JsonArray : null;
            int[] stops = new int[3];
            int[][] shown = new int[3][];
            for (int row = 0; row < 3; row++)
                shown[row] = new int[3];
            for (int reel = 0; reel < 3; reel++)
            {
                stops[reel] = fixedStops != null ? (int)fixedStops[reel] : call.Random.Next(StopCount);
                shown[0][reel] = Symbol(reel, stops[reel]);
                shown[1][reel] = Symbol(reel, stops[reel] + 1);
                shown[2][reel] = Symbol(reel, stops[reel] - 1);
            }

            int pays = 0;
            int paytableIndex = -1;
            if (shown[0][0] != 0 && shown[0][0] == shown[0][1] && shown[0][1] == shown[0][2])
            {
                pays = 20 * shown[0][0];
                paytableIndex = 0;
            }
            else if (shown[0][1] == 6 || shown[1][1] == 6 || shown[2][1] == 6)
            {
                pays = 2;
                paytableIndex = 2;
            }
            decimal win = pays * multiplier * coinSize;
            call.Session.Balance += win - bet;

            JsonArray display = new JsonArray();
            foreach (int[] row in shown)
                display.Add(Wire.Strings(System.Array.ConvertAll(row, s => s.ToString(System.Globalization.CultureInfo.InvariantCulture))));
            JsonObject result = new JsonObject();
            result["Stops"] = Wire.Ints(stops);
            result["PaylineWinnings"] = Wire.Numbers(new[] { win });
            result["PaytableIndexes"] = paytableIndex < 0 ? new JsonArray() : Wire.Ints(new[] { paytableIndex });
            result["Display"] = display;
            reply["Balance"] = call.Session.Balance;
            reply["TrackId"] = call.Session.Account.TrackId;
            reply["GameResult"] = result;
            return true;
        }
    }
}
