using ClientProto;
using UnityEngine;

/// <summary>
/// The slot list: the slot games the server runs, asked for with {"cmd":120} and answered with
/// {"cmd":120,"body":{"slotInfo":[{"gameId":"19"},...]}}, which reaches the list as event 35; and
/// {"cmd":121}, the player's state asked for again after a slot room (the server answers with
/// the asset change, cmd 5).
/// </summary>
public partial class LobbyManager
{
    public const int EVENT_SLOT_INFO = 35;

    partial void InitSlot()
    {
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_SLOT_INFO, OnSlotInfo);
        g_netMessage.AddMessageHandler(in_cmd.CMD_SLOT_INFO, OnSlotInfo);
    }

    public void sendGameListInfoReq()
    {
        CS_CMD_REQUEST req = new CS_CMD_REQUEST();
        req.cmd = (int)in_cmd.CMD_SLOT_INFO;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    public void sendFastPlayerReq()
    {
        CS_CMD_REQUEST req = new CS_CMD_REQUEST();
        req.cmd = (int)in_cmd.CMD_FAST_PLAYER;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    private void OnSlotInfo(NetMsg msg)
    {
        SC_CMD_SLOT_INFO res = msg.Parse<SC_CMD_SLOT_INFO>();
        if (res != null && res.body != null)
        {
            GlobalEventNotify.GetInstance().Notify(EVENT_SLOT_INFO, res.body);
        }
    }
}
