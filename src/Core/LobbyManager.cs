using System.Collections.Generic;
using ClientProto;

/// <summary>
/// Lobby state: the game and room the player is in.
/// </summary>
public partial class LobbyManager : LMMonoSingleton<LobbyManager>
{
    private string currentGameId;
    private string currentRoomId;
    private long currentTakeMoney;
    private object videoYule;
    private readonly List<FixRoomInfo> vipFixRoomPool = new List<FixRoomInfo>();
    private readonly List<string> tempMessageBoxList = new List<string>();

    public void Init()
    {
        currentGameId = null;
        currentRoomId = null;
        currentTakeMoney = 0;
        videoYule = null;
        InitStore();
        InitRoom();
        InitLobbyPages();
        InitSlot();
    }

    partial void InitStore();

    partial void InitRoom();

    partial void InitLobbyPages();

    partial void InitSlot();

    /// <summary>
    /// The VIP rooms the lobby knows of; a table empties it when it opens.
    /// </summary>
    public List<FixRoomInfo> GetVIPFixRoomPool()
    {
        return vipFixRoomPool;
    }

    /// <summary>
    /// Message boxes kept for the lobby to show later; a table empties it when it opens.
    /// </summary>
    public List<string> GetTempMessageBoxList()
    {
        return tempMessageBoxList;
    }

    public void SetVideoYuleClear(object value)
    {
        videoYule = value;
    }

    /// <summary>
    /// Null while the player is in no game.
    /// </summary>
    public string GetCurrentGameID()
    {
        return currentGameId;
    }

    public void SetCurrentGameInfo(string gameId, string roomId, long takeMoney)
    {
        currentGameId = gameId;
        currentRoomId = roomId;
        currentTakeMoney = takeMoney;
        int id;
        if (int.TryParse(gameId, out id))
        {
            LoginManager.SetLastGame(id);
        }
    }

    /// <summary>
    /// The id of the game the player is in, or empty.
    /// </summary>
    public string GetInGameName()
    {
        return currentGameId ?? string.Empty;
    }
}
