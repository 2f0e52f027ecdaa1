using ClientProto;
using UnityEngine;

/// <summary>
/// Room requests: entering a room and adding chips, each with the amount taken to the table.
/// </summary>
public partial class LobbyManager
{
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
