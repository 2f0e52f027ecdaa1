using PelriRel.PBCommonProtoESLive;

public partial class GameManager
{
    HelperFunc_Type mCurFuncType = HelperFunc_Type.enFunc_Default;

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

    /// <summary>
    /// Clip names that count as interface sounds; none are set apart in this build.
    /// </summary>
    public string[] GetUISeList()
    {
        return null;
    }
}
