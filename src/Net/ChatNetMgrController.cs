using System;

/// <summary>
/// Owns the connection to the game server: opens it, polls it each frame and hands the messages
/// to g_netMessage.
/// </summary>
public static class ChatNetMgrController
{
    /// <summary>
    /// True while a reconnect after a lost connection is under way, so another failure does not
    /// start a second one.
    /// </summary>
    public static bool isServerLocked = false;

    private static Action<bool> onConnected;
    private static Action<string> onConnectedFailed;
    private static bool connecting = false;
    private static bool connected = false;

    /// <summary>
    /// Connecting or connected: a new server address is not needed.
    /// </summary>
    public static bool IsBusy
    {
        get { return connecting || connected; }
    }

    public static void Init()
    {
        connecting = false;
        connected = false;
        onConnected = null;
        onConnectedFailed = null;
        SocketBridge.RemoveTextHandler(g_netMessage.Dispatch);
        SocketBridge.RemoveConnectedHandler(OnOpen);
        SocketBridge.RemoveErrorHandler(OnError);
        SocketBridge.AddTextHandler(g_netMessage.Dispatch);
        SocketBridge.AddConnectedHandler(OnOpen);
        SocketBridge.AddErrorHandler(OnError);
    }

    public static void Connected(Action<bool> callback)
    {
        onConnected += callback;
    }

    public static void ConnectedFailed(Action<string> callback)
    {
        onConnectedFailed += callback;
    }

    public static void Connect(string url, int port)
    {
        connected = false;
        connecting = true;
        w.Coroutiner.StartCoroutine(SocketBridge.Connect("ws://" + url + ":" + port + "/"));
    }

    public static void Update()
    {
        SocketBridge.PollMessages();
    }

    /// <summary>
    /// Asks the server list again and connects to the server that answers; with backToLogin the
    /// player goes back to the login page, which logs in again once connected.
    /// </summary>
    public static void ReconnectToUsefulnessServer(bool backToLogin)
    {
        isServerLocked = true;
        if (backToLogin)
        {
            appTopState.LoadState("CStateLogin", false);
        }
        Boot.GetInstance().GetServerAddress();
    }

    private static void OnOpen(string url)
    {
        connecting = false;
        connected = true;
        isServerLocked = false;
        if (onConnected != null)
        {
            onConnected(true);
        }
    }

    private static void OnError(string error)
    {
        bool wasConnected = connected;
        connecting = false;
        connected = false;
        if (!wasConnected && onConnected != null)
        {
            onConnected(false);
        }
        if (onConnectedFailed != null)
        {
            onConnectedFailed(error);
        }
    }
}
