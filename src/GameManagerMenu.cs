using PelriRel.PBCommonProtoESLive;

public partial class GameManager
{
    HelperFunc_Type mCurFuncType = HelperFunc_Type.enFunc_Default;
    bool mOpenSpecialFunc = false;
    /// <summary>
    /// The game a screen asked to open by its id on arrival, or empty.
    /// </summary>
    string mCurEnterGameId = string.Empty;

    internal string[] getGameMode()
    {
        return mCheckModelArray;
    }

    /// <summary>
    /// Shows or hides the lobby's game menu.
    /// </summary>
    public void OpenGameMenu(bool isOpen)
    {
        if (isOpen)
        {
            UIPageManager.OpenPage(UIPageManager.LobbyPagePath);
        }
        else
        {
            UIPageManager.PopPage(UIPageManager.LobbyPagePath);
        }
    }

    public void SetCurFuncType(HelperFunc_Type funcType)
    {
        mCurFuncType = funcType;
    }

    public HelperFunc_Type GetCurFuncType()
    {
        return mCurFuncType;
    }

    public string GetCurEnterFunctionId1()
    {
        return mCurEnterGameId;
    }

    public void SetCurEnterFunctionId1(string gameId)
    {
        mCurEnterGameId = gameId;
    }

    /// <summary>
    /// The special function is the horizontal layout of the number-game table; it starts off and
    /// the table turns it on and off as the device turns.
    /// </summary>
    public void SetOpenSpecialFunc(bool isOpen)
    {
        mOpenSpecialFunc = isOpen;
    }

    public bool CanUseSpecialFunction()
    {
        return mOpenSpecialFunc;
    }

    /// <summary>
    /// The player asked to leave the game's room: the screen waits for the server's answer, which
    /// goes back to the lobby.
    /// </summary>
    public void SendLeaveRoomReq(string gameId)
    {
        g_netMessage.ShowWaiting("CStateGame");
    }

    /// <summary>
    /// Clip names that count as interface sounds; none are set apart in this build.
    /// </summary>
    public string[] GetUISeList()
    {
        return null;
    }
}
