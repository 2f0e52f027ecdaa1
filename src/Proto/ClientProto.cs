/*
 * Message shapes for login, registration, ads, language choice, game and server lists, the
 * current-room query and in-game messages. Each is a [Serializable] class of public fields, so
 * Unity's JsonUtility maps it to JSON by field name. Requests (CS_) carry a cmd number, most with
 * a body object, and replies (SC_) wrap their data in body. Renaming a field changes its JSON key,
 * so every name must stay as the server spells it.
 */
using System;

namespace ClientProto
{
    [Serializable]
    public class AccountBaseInfo
    {
        public string id;
        public string name;
        public string icon;
        public long coin;
        public bool isInGroup;
    }

    [Serializable]
    public class CS_CMD_LOGIN
    {
        public int cmd;
        public CS_CMD_LOGIN_body body;
    }

    [Serializable]
    public class CS_CMD_LOGIN_body
    {
        public string account;
        public string password;
        public int version;
        public bool isLoginTwice;
        public string deviceToken;
        public string appId;
        public bool website;
        public string media;
        public int language;
    }

    [Serializable]
    public class SC_CMD_LOGIN
    {
        public SC_CMD_LOGIN_body body;
    }

    [Serializable]
    public class SC_CMD_LOGIN_body
    {
        public bool result;
        public string errmsg;
        public AccountBaseInfo data;
        public string gameDownloadUrlBase;
        public bool isShowCashier;
        public bool isShowChat;
        public bool isShowChat_game5;
        /// <summary>
        /// Game ids come back here as ints, while the current-room and game-message requests send
        /// gameid as a string, so an id taken from this list must be converted before it fills
        /// those requests.
        /// </summary>
        public int[] gameId;
        public int[] purchasedList;
        public bool isChips;
        public int[] newIconGameId;
        public int centerGameId;
        public string logoUrl;
        public string updateUrl;
    }

    [Serializable]
    public class CS_CMD_REGISTER
    {
        public int cmd;
        public CS_CMD_REGISTER_body body;
    }

    [Serializable]
    public class CS_CMD_REGISTER_body
    {
        public string account;
        public string password;
        public string email;
        public string phone;
        public bool website;
        /// <summary>
        /// Spelled appid here but appId in the login body; JsonUtility matches names exactly, so
        /// each must keep its own spelling.
        /// </summary>
        public string appid;
        public int version;
        public string media;
        public int language;
    }

    [Serializable]
    public class SC_CMD_REGISTER
    {
        public SC_CMD_REGISTER_body body;
    }

    [Serializable]
    public class SC_CMD_REGISTER_body
    {
        public bool result;
        public string errmsg;
    }

    [Serializable]
    public class CS_GET_URL_AD
    {
        public int cmd;
        /// <summary>
        /// Unlike login, this request puts appId beside cmd with no body wrapper, and its reply
        /// SC_GET_URL_AD has no body wrapper either.
        /// </summary>
        public string appId;
    }

    [Serializable]
    public class SC_GET_URL_AD
    {
        public bool isShow;
        public string url;
    }

    [Serializable]
    public class CS_LANGUAGE_CHOOSE
    {
        public int cmd;
        public int language;
    }

    [Serializable]
    public class SC_CMD_GAMELIST
    {
        public SC_CMD_GAMELIST_body body;
    }

    [Serializable]
    public class SC_CMD_GAMELIST_body
    {
    }

    [Serializable]
    public class SC_CMD_SERVERLIST
    {
        public SC_CMD_SERVERLIST_body body;
    }

    [Serializable]
    public class SC_CMD_SERVERLIST_body
    {
    }

    [Serializable]
    public class CS_CMD_QUERY_CURRENTFIXROOM
    {
        public int cmd;
        public CS_CMD_QUERY_CURRENTFIXROOM_body body;
    }

    [Serializable]
    public class CS_CMD_QUERY_CURRENTFIXROOM_body
    {
        public string gameid;
    }

    [Serializable]
    public class SC_CMD_QUERY_CURRENTFIXROOM
    {
        public SC_CMD_QUERY_CURRENTFIXROOM_body body;
    }

    [Serializable]
    public class SC_CMD_QUERY_CURRENTFIXROOM_body
    {
        public bool isInRoom;
        public string gameid;
        public string roomid;
    }

    [Serializable]
    public class CS_CMD_GAME_MESSAGE
    {
        public int cmd;
        public string gameid;
        public int subcmd;
        public CS_CMD_GAME_MESSAGE_body body;
    }

    [Serializable]
    public class CS_CMD_GAME_MESSAGE_body
    {
        /// <summary>
        /// privatedata is a JSON string of the game's own pack, parsed a second time with that
        /// pack's class; the server's SC_CMD_GAME_MESSAGE uses this same body type.
        /// </summary>
        public string privatedata;
    }
}
