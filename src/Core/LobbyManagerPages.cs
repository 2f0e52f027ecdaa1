using System.Collections.Generic;
using ClientProto;
using UnityEngine;

/// <summary>
/// Event data of a server reply handed to a page: the parsed reply.
/// </summary>
public class struGameEvent
{
    public object info;
}

public partial class LobbyManager
{
    /// <summary>
    /// Event numbers the lobby pages listen to.
    /// </summary>
    public const int EVENT_QUERY_GAMEHISTORY = 11;
    public const int EVENT_QUERY_JACKPOT_WINLIST = 15;
    public const int EVENT_BANK_RECORD = 16;

    private SC_CMD_QUICKSEAT_INFO_body quickSeatInfo;
    private readonly Queue<string> infoQueue = new Queue<string>();

    partial void InitLobbyPages()
    {
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_SUBS_QUERY_ROOMLIST, OnSubsQueryRoomList);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_LOBBY_WORD_GAME, OnLobbyWordGame);
        g_netMessage.AddMessageHandler(in_cmd.CMD_SUBS_QUERY_ROOMLIST, OnSubsQueryRoomList);
        g_netMessage.AddMessageHandler(in_cmd.CMD_LOBBY_WORD_GAME, OnLobbyWordGame);
        quickSeatInfo = null;
        infoQueue.Clear();
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_BROADCAST, OnBroadcast);
        g_netMessage.AddMessageHandler(in_cmd.CMD_BROADCAST, OnBroadcast);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_QUERY_GAMEHISTORY, OnGameHistory);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_QUERY_JACKPOT_WINLIST, OnJackpotWinList);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_QUICKSEAT_INFO, OnQuickSeatInfo);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_BANK_RECORD, OnBankRecord);
        g_netMessage.RemoveMessageHanlder(in_cmd.CMD_NUMBERGAME_BANK_RECORD, OnBankRecord);
        g_netMessage.AddMessageHandler(in_cmd.CMD_QUERY_GAMEHISTORY, OnGameHistory);
        g_netMessage.AddMessageHandler(in_cmd.CMD_QUERY_JACKPOT_WINLIST, OnJackpotWinList);
        g_netMessage.AddMessageHandler(in_cmd.CMD_QUICKSEAT_INFO, OnQuickSeatInfo);
        g_netMessage.AddMessageHandler(in_cmd.CMD_BANK_RECORD, OnBankRecord);
        g_netMessage.AddMessageHandler(in_cmd.CMD_NUMBERGAME_BANK_RECORD, OnBankRecord);
    }

    /// <summary>
    /// Announcements waiting for the scrolling banners, each with the id of the game it is for in
    /// front ("0" for every game).
    /// </summary>
    public Queue<string> GetInfoQueue()
    {
        return infoQueue;
    }

    private void OnBroadcast(NetMsg msg)
    {
        SC_CMD_BROADCAST res = msg.Parse<SC_CMD_BROADCAST>();
        if (res != null && res.body != null && !string.IsNullOrEmpty(res.body.info))
        {
            infoQueue.Enqueue(res.body.info);
        }
    }

    /// <summary>
    /// The player's hand history reaches the history page as event 11.
    /// </summary>
    private void OnGameHistory(NetMsg msg)
    {
        g_netMessage.HideWaiting();
        SC_CMD_QUERY_GAMEHISTORY res = msg.Parse<SC_CMD_QUERY_GAMEHISTORY>();
        GlobalEventNotify.GetInstance().Notify(EVENT_QUERY_GAMEHISTORY, res != null && res.body != null ? res.body : new TexaspokerProto.GameHistoryReply());
    }

    /// <summary>
    /// Asks for a game's jackpot winners; the reply reaches the jackpot page as event 15.
    /// </summary>
    public void searchJackpotHint(string gameId)
    {
        CS_CMD_QUERY_JACKPOT_WINLIST req = new CS_CMD_QUERY_JACKPOT_WINLIST();
        req.cmd = (int)in_cmd.CMD_QUERY_JACKPOT_WINLIST;
        req.gameid = gameId;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    private void OnJackpotWinList(NetMsg msg)
    {
        struGameEvent evt = new struGameEvent();
        evt.info = msg.Parse<SC_CMD_QUERY_JACKPOT_WINLIST>();
        GlobalEventNotify.GetInstance().Notify(EVENT_QUERY_JACKPOT_WINLIST, evt);
    }

    public SC_CMD_QUICKSEAT_INFO_body GetQuickSeatInfo()
    {
        return quickSeatInfo;
    }

    public string GetQuickSeatInfoGameID()
    {
        return quickSeatInfo != null ? quickSeatInfo.gameid : string.Empty;
    }

    public void ReqQuickSeatInfo(string gameId)
    {
        CS_CMD_QUICKSEAT_INFO req = new CS_CMD_QUICKSEAT_INFO();
        req.cmd = (int)in_cmd.CMD_QUICKSEAT_INFO;
        req.gameid = gameId;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    public void ReqChickenInfo(string gameId)
    {
        CS_CMD_QUICKSEAT_INFO req = new CS_CMD_QUICKSEAT_INFO();
        req.cmd = (int)in_cmd.CMD_CHICKEN_INFO;
        req.gameid = gameId;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    public void ReqCanSeatTable(string gameId, int roomType, int maxPlayer, int isFast)
    {
        CS_CMD_CAN_SEAT_TABLE req = new CS_CMD_CAN_SEAT_TABLE();
        req.cmd = (int)in_cmd.CMD_CAN_SEAT_TABLE;
        req.gameid = gameId;
        req.roomType = roomType;
        req.maxPlayer = maxPlayer;
        req.isFast = isFast;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    /// <summary>
    /// Keeps the tables open for quick seat; the quick seat page refreshes its choices on the
    /// NET_ON_DISCONNECT event.
    /// </summary>
    private void OnQuickSeatInfo(NetMsg msg)
    {
        SC_CMD_QUICKSEAT_INFO res = msg.Parse<SC_CMD_QUICKSEAT_INFO>();
        quickSeatInfo = res != null ? res.body : null;
        GlobalEventNotify.GetInstance().Notify((int)GlobalEventNotify.EVENT_TYPE.NET_ON_DISCONNECT, quickSeatInfo);
    }

    /// <summary>
    /// Asks for the bank records of a day (all days when the date is empty) under the given
    /// request number: the lobby's bank or the number game's.
    /// </summary>
    public void QueryDayRecord(int cmd, string date, int page)
    {
        CS_CMD_QUERY_BANK_RECORD req = new CS_CMD_QUERY_BANK_RECORD();
        req.cmd = cmd;
        req.date = date;
        req.page = page;
        g_netMessage.SendMessage(JsonUtility.ToJson(req));
    }

    private void OnBankRecord(NetMsg msg)
    {
        struGameEvent evt = new struGameEvent();
        evt.info = msg.Parse<SC_CMD_QUERY_BANK_RECORD>();
        GlobalEventNotify.GetInstance().Notify(EVENT_BANK_RECORD, evt);
    }
}
