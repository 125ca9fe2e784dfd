using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// The reply to getlobbies, joinlobby and quickjoinlobby: the lobbies (for a join, only the lobby
    /// joined).
    /// </summary>
    [Serializable]
    public class LobbyResponse
    {
        public bool IsSuccess;
        public string Message = "";
        public List<LobbyResponseItem> Lobbies = new List<LobbyResponseItem>();
    }
}
