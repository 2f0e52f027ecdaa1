using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply and notice numbers: the "cmd" of a message from the server. Replies carry the number of
/// their request.
/// </summary>
public enum in_cmd
{
    CMD_LOGIN = 1,
    CMD_REGISTER = 2,
    CMD_GAMELIST = 3,
    CMD_SERVERLIST = 4,
    CMD_ASSET_CHG = 5,
    CMD_GAME_MESSAGE = 6,
    CMD_BROADCAST = 7,
    CMD_ROOM_ENTER = 28,
    CMD_ROOM_SITDOWN = 29,
    CMD_ADD_CHIPS = 30,
    CMD_AUTO_ADD_CHIPS = 31,
    CMD_ROOM_BACKLOBBY = 32,
    CMD_QUERY_CURRENTFIXROOM = 46,
    CMD_QUERY_GAMEHISTORY = 49,
    CMD_QUERY_JACKPOT_WINLIST = 60,
    CMD_QUICKSEAT_INFO = 61,
    CMD_CHICKEN_INFO = 62,
    CMD_CAN_SEAT_TABLE = 63,
    CMD_BANK_RECORD = 67,
    CMD_GET_URL_AD = 83,
    CMD_OPEN_INPUT_MONEY = 87,
    CMD_NUMBERGAME_BANK_RECORD = 88,
    CMD_STORE_ADD_CHIPS = 90,
    CMD_STORE_GOLD_CHANGED = 91,
    CMD_SUBS_QUERY_ROOMLIST = 108,
    CMD_LOBBY_WORD_GAME = 109,
    CMD_SLOT_INFO = 120,
    CMD_FAST_PLAYER = 121,
}

/// <summary>
/// Request numbers of the messages the client sends to a game.
/// </summary>
public enum GameCommand
{
    CMD_GAME_MESSAGE = 6,
    CMD_BROADCAST = 7,
}

/// <summary>
/// One message from the server: its number and its JSON text.
/// </summary>
public class NetMsg
{
    public int cmd;
    public string msg;

    public T Parse<T>()
    {
        return JsonUtility.FromJson<T>(msg);
    }
}

/// <summary>
/// Sends the client's JSON messages and hands each message from the server to the handlers
/// registered for its cmd.
/// </summary>
public static class g_netMessage
{
    [Serializable]
    private class MsgHead
    {
        public int cmd;
    }

    private static readonly Dictionary<int, List<Action<NetMsg>>> handlers = new Dictionary<int, List<Action<NetMsg>>>();

    private static float requestTime;

    /// <summary>
    /// When the last game request went out, or, set ahead, when the next one is due.
    /// </summary>
    public static void SetRequestTime(float time)
    {
        requestTime = time;
    }

    public static void SendMessage(string json)
    {
        SocketBridge.SendText(json);
    }

    public static void AddMessageHandler(in_cmd cmd, Action<NetMsg> handler)
    {
        List<Action<NetMsg>> list;
        if (!handlers.TryGetValue((int)cmd, out list))
        {
            list = new List<Action<NetMsg>>();
            handlers[(int)cmd] = list;
        }
        list.Add(handler);
    }

    public static void RemoveMessageHanlder(in_cmd cmd, Action<NetMsg> handler)
    {
        List<Action<NetMsg>> list;
        if (handlers.TryGetValue((int)cmd, out list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// A message no handler takes is logged and dropped.
    /// </summary>
    public static void Dispatch(string json)
    {
        MsgHead head;
        try
        {
            head = JsonUtility.FromJson<MsgHead>(json);
        }
        catch (ArgumentException e)
        {
            Debug.LogError("Bad message: " + e.Message);
            return;
        }
        List<Action<NetMsg>> list;
        if (head == null || !handlers.TryGetValue(head.cmd, out list) || list.Count == 0)
        {
            Debug.LogError("No handler for message: " + json);
            return;
        }
        NetMsg msg = new NetMsg();
        msg.cmd = head.cmd;
        msg.msg = json;
        foreach (Action<NetMsg> handler in list.ToArray())
        {
            handler(msg);
        }
    }

    /// <summary>
    /// Covers the screen while a request is answered; the page closes itself if no answer comes.
    /// </summary>
    public static void ShowWaiting(string stateName)
    {
        UIPageManager.OpenPage(UIPageManager.WaitTipsPagePath);
    }

    public static void HideWaiting()
    {
        UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
    }
}
