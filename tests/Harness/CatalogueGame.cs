using System.Text.Json.Nodes;
using GameServer;

namespace Casino.Tests
{
    /// <summary>
    /// A catalogue entry a test adds to the server stand-in (to fill the lobby's grids past one page); it has no
    /// scene and answers no game call.
    /// </summary>
    public sealed class CatalogueGame : GameHandler
    {
        readonly int id;
        readonly string title;

        public CatalogueGame(int id, string title)
        {
            this.id = id;
            this.title = title;
        }

        public override int GameId { get { return id; } }
        public override string Title { get { return title; } }
        public override string SceneName { get { return "Catalogue" + id; } }
        public override string Description { get { return "About " + title; } }
        public override bool Handle(GameCall call, JsonObject reply) { return false; }

        /// <summary>
        /// A server stand-in with every game; with 'count' above 0 its catalogue is only 'count' games titled "Game 01",
        /// "Game 02" ... (so the lobby's grids show a known catalogue whatever games have joined).
        /// </summary>
        public static Host ServerWith(int count)
        {
            Host host = Host.Start(0, true);
            if (count > 0) host.RemoveHandlers();
            for (int i = 1; i <= count; i++) host.AddHandler(new CatalogueGame(900 + i, "Game " + i.ToString("00")));
            return host;
        }
    }
}
