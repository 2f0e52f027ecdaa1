using ClientProto;
using UnityEngine;

/// <summary>
/// Rooms: entering a room and adding chips, each with the amount taken to the table; the server's
/// room-enter reply opens the game's table, and its game messages reach the table as event 9.
/// </summary>
public partial class LobbyManager
{
    /// <summary>
    /// Event numbers of the tables: a game message, and the room entered again.
    /// </summary>
    public const int EVENT_GAME_MESSAGE = 9;
    public const int EVENT_ROOM_REVERT = 14;

    private SC_CMD_ROOM_ENTER_body roomEnterPack;

    /// <summary>
    /// Why the server sent the player back to the lobby, as a text to show there; empty for none.
    /// </summary>
    public string backReason = string.Empty;

    partial void InitRoom()
    {
        roomEnterPack = null;
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_ROOM_ENTER, OnRoomEnter);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_GAME_MESSAGE, OnGameMessage);
        g_netMessage.AddMessageHandler(in_cmd.CMD_ROOM_ENTER, OnRoomEnter);
        g_netMessage.AddMessageHandler(in_cmd.CMD_GAME_MESSAGE, OnGameMessage);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_ROOM_BACKLOBBY, OnRoomBackLobby);
        g_netMessage.AddMessageHandler(in_cmd.CMD_ROOM_BACKLOBBY, OnRoomBackLobby);
    }

    /// <summary>
    /// The server's reply to the last room entered.
    /// </summary>
    public SC_CMD_ROOM_ENTER_body GetRoomEnterPack()
    {
        return roomEnterPack;
    }

    /// <summary>
    /// An accepted room shows its game's table; entering the room of the table already shown
    /// tells the table to reload it.
    /// </summary>
    private void OnRoomEnter(NetMsg msg)
    {
        g_netMessage.HideWaiting();
        SC_CMD_ROOM_ENTER res = msg.Parse<SC_CMD_ROOM_ENTER>();
        if (res == null || res.body == null)
        {
            return;
        }
        if (!res.body.result)
        {
            GameManager.ShowMessage(res.body.errmsg, GameManager.EnDialogType.enType_Box);
            return;
        }
        roomEnterPack = res.body;
        bool sameTable = appTopState.GetCurStateName() == "CStateGame" && res.body.gameid == GetCurrentGameID();
        SetCurrentGameInfo(res.body.gameid, res.body.roomid, res.body.takeMoney);
        if (sameTable)
        {
            GlobalEventNotify.GetInstance().Notify(EVENT_ROOM_REVERT, roomEnterPack);
        }
        else
        {
            appTopState.LoadState("CStateGame", true);
        }
    }

    /// <summary>
    /// The server let the player leave the room: back to the lobby.
    /// </summary>
    private void OnRoomBackLobby(NetMsg msg)
    {
        g_netMessage.HideWaiting();
        roomEnterPack = null;
        SetCurrentGameInfo(null, null, 0);
        appTopState.LoadState("CStateHome", false);
    }

    private void OnGameMessage(NetMsg msg)
    {
        SC_CMD_GAME_MESSAGE res = msg.Parse<SC_CMD_GAME_MESSAGE>();
        if (res != null)
        {
            GlobalEventNotify.GetInstance().Notify(EVENT_GAME_MESSAGE, ParseGameMessage(res));
        }
    }

    /// <summary>
    /// A game message as its table takes it: by default the message itself.
    /// </summary>
    private object ParseGameMessage(SC_CMD_GAME_MESSAGE msg)
    {
        switch (msg.gameid)
        {
            case "6":
                return Game6MessageData.FromMessage(msg);
            case "7":
                return RouletteProto.SC_NOTY_GAME_MESSAGE.FromGameMessage(msg);
            default:
                return msg;
        }
    }

    public void SendRoomEnter(string gameId, string roomId, long takeMoney)
    {
        CS_CMD_ROOM_ENTER request = new CS_CMD_ROOM_ENTER();
        request.cmd = (int)in_cmd.CMD_ROOM_ENTER;
        request.body = new CS_CMD_ROOM_ENTER_body();
        request.body.gameid = gameId;
        request.body.roomid = roomId;
        request.body.takeMoney = takeMoney;
        g_netMessage.SendMessage(JsonUtility.ToJson(request));
    }

    public void SendAutoAddChips(string gameId, long takeMoney)
    {
        CS_CMD_AUTO_ADD_CHIPS request = new CS_CMD_AUTO_ADD_CHIPS();
        request.cmd = (int)in_cmd.CMD_AUTO_ADD_CHIPS;
        request.body = new CS_CMD_AUTO_ADD_CHIPS_body();
        request.body.gameid = gameId;
        request.body.takeMoney = takeMoney;
        g_netMessage.SendMessage(JsonUtility.ToJson(request));
    }
}
