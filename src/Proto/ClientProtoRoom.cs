/*
 * Room message shapes for the take-in prompt, sitting down, entering, automatic chip top-up, going
 * back to the lobby and in-game messages, all mapped to JSON by field name.
 */
using System;

namespace ClientProto
{
    [Serializable]
    public class CS_OPEN_INPUT_MONEY
    {
        public int cmd;
        public string gameid;
        public int sitNum;
    }

    [Serializable]
    public class CS_CMD_ROOM_SITDOWN
    {
        public int cmd;
        public CS_CMD_ROOM_SITDOWN_body body;
    }

    [Serializable]
    public class CS_CMD_ROOM_SITDOWN_body
    {
        public int chair;
        public string roomid;
        /// <summary>
        /// Chip amounts here and in takeMoney are long, matching the long coin of the account.
        /// </summary>
        public long takeInJetton;
    }

    [Serializable]
    public class CS_CMD_ROOM_ENTER
    {
        public int cmd;
        public CS_CMD_ROOM_ENTER_body body;
    }

    [Serializable]
    public class CS_CMD_ROOM_ENTER_body
    {
        public string gameid;
        public string roomid;
        public long takeMoney;
    }

    [Serializable]
    public class CS_CMD_AUTO_ADD_CHIPS
    {
        public int cmd;
        public CS_CMD_AUTO_ADD_CHIPS_body body;
    }

    [Serializable]
    public class CS_CMD_AUTO_ADD_CHIPS_body
    {
        public string gameid;
        public long takeMoney;
    }

    [Serializable]
    public class FixRoomInfo
    {
        /// <summary>
        /// fixRoomPrivate is JSON text, not an object; it is parsed again with the room's
        /// game-specific class, such as the hold'em or Gaple room info.
        /// </summary>
        public string fixRoomPrivate;
        public int roomtype;
    }

    [Serializable]
    public class CS_CMD_ROOM_BACKLOBBY
    {
        public int cmd;
    }

    [Serializable]
    public class SC_CMD_ROOM_ENTER
    {
        public SC_CMD_ROOM_ENTER_body body;
    }

    [Serializable]
    public class SC_CMD_ROOM_ENTER_body
    {
        public bool result;
        public string errmsg;
        public string gameid;
        public string roomid;
        public long takeMoney;
        public bool isReconnect;
        public FixRoomInfo roomInfo;
    }

    [Serializable]
    public class SC_CMD_GAME_MESSAGE
    {
        public int cmd;
        public string gameid;
        public int subcmd;
        /// <summary>
        /// The server's game message reuses the client's body type, so privatedata is read the same
        /// way in both directions.
        /// </summary>
        public CS_CMD_GAME_MESSAGE_body body;
    }
}
