using System;

namespace ClientProto
{
    /// <summary>
    /// Asks for the notice a game's room list shows (cmd 109).
    /// </summary>
    [Serializable]
    public class CS_CMD_LOBBY_WORD_GAME
    {
        public int cmd;
        public CS_CMD_LOBBY_WORD_GAME_body body;
    }

    [Serializable]
    public class CS_CMD_LOBBY_WORD_GAME_body
    {
        public string gameId;
    }

    [Serializable]
    public class SC_CMD_LOBBY_WORD_GAME
    {
        public SC_CMD_LOBBY_WORD_GAME_body body;
    }

    [Serializable]
    public class SC_CMD_LOBBY_WORD_GAME_body
    {
        public string word;
    }
}
