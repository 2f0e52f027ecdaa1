using ClientProto;
using UnityEngine;

public partial class LobbyManager
{
    /// <summary>
    /// The handler is static, so a second Init (a new session) replaces it instead of adding one.
    /// </summary>
    partial void InitStore()
    {
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_STORE_GOLD_CHANGED, OnStoreGoldChanged);
        g_netMessage.AddMessageHandler(in_cmd.CMD_STORE_GOLD_CHANGED, OnStoreGoldChanged);
    }

    /// <summary>
    /// The server credited a store purchase: the store page takes it as StoreGoldChanged.
    /// </summary>
    private static void OnStoreGoldChanged(NetMsg msg)
    {
        SC_STORE_GOLD_CHANGED goldChanged = msg.Parse<SC_STORE_GOLD_CHANGED>();
        if (goldChanged == null || goldChanged.body == null)
        {
            Debug.LogError("Store credit without body: " + msg.msg);
            return;
        }
        GlobalEventNotify.GetInstance().Notify((int)GlobalEventNotify.EVENT_TYPE.StoreGoldChanged, goldChanged.body);
    }
}
