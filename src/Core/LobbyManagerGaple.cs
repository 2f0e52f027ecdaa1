using ClientProto;
using UnityEngine;

/// <summary>
/// The Gaple room list: the rooms of a room type and the list's notice, each reply handed to the
/// room list page as an event.
/// </summary>
public partial class LobbyManager
{
    /// <summary>
    /// Event numbers of the room list page: the rooms (GAPLEProto.SC_SUBS_QUERY_ROOMLIST), the
    /// notice (SC_CMD_LOBBY_WORD_GAME_body) and, from the page, its list replaced (no data).
    /// </summary>
    public const int EVENT_SUBS_QUERY_ROOMLIST = 42;
    public const int EVENT_LOBBY_WORD_GAME = 43;
    public const int EVENT_ROOMLIST_UPDATED = 44;

    /// <summary>
    /// Asks for the rooms of a room type; the server answers now and whenever they change.
    /// </summary>
    public void QueryRoomList(string gameId, int roomType)
    {
        GAPLEProto.CS_CMD_SUBS_QUERY_ROOMLIST req = new GAPLEProto.CS_CMD_SUBS_QUERY_ROOMLIST();
        req.cmd = (int)in_cmd.CMD_SUBS_QUERY_ROOMLIST;
        req.gameid = gameId;
        req.roomType = roomType;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    private void OnSubsQueryRoomList(NetMsg msg)
    {
        GAPLEProto.SC_CMD_SUBS_QUERY_ROOMLIST res = msg.Parse<GAPLEProto.SC_CMD_SUBS_QUERY_ROOMLIST>();
        if (res != null && res.body != null)
        {
            GlobalEventNotify.GetInstance().Notify(EVENT_SUBS_QUERY_ROOMLIST, res.body);
        }
    }

    private void OnLobbyWordGame(NetMsg msg)
    {
        SC_CMD_LOBBY_WORD_GAME res = msg.Parse<SC_CMD_LOBBY_WORD_GAME>();
        if (res != null && res.body != null)
        {
            GlobalEventNotify.GetInstance().Notify(EVENT_LOBBY_WORD_GAME, res.body);
        }
    }
}
