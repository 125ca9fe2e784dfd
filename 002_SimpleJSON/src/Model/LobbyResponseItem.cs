using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// One multiplayer table and the seats (0 to 2) still free at it.
    /// </summary>
    [Serializable]
    public class LobbyResponseItem
    {
        public int LobbyId;
        public string Name = "";
        public List<int> OpenPositions = new List<int>();
    }
}
