using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen of the program: login, lobby or a game table.
/// </summary>
public abstract class CState
{
    public virtual void Enter()
    {
    }

    public virtual void Exit()
    {
    }

    public virtual void Update()
    {
    }
}

/// <summary>
/// Login screen: the connecting page, which hands over to the login page.
/// </summary>
public class CStateLogin : CState
{
    public override void Enter()
    {
        UIPageManager.OpenPage(UIPageManager.NetTipsPagePath);
    }

    public override void Exit()
    {
        UIPageManager.PopPage(UIPageManager.NetTipsPagePath);
        UIPageManager.PopPage(UIPageManager.LoginPagePath);
    }
}

/// <summary>
/// Lobby screen: the game menu.
/// </summary>
public class CStateHome : CState
{
    public override void Enter()
    {
        LMMonoSingleton<GameManager>.GetInstance().OpenGameMenu(true);
    }

    public override void Exit()
    {
        LMMonoSingleton<GameManager>.GetInstance().OpenGameMenu(false);
    }
}

/// <summary>
/// Game screen: the table of the game the player is in.
/// </summary>
public class CStateGame : CState
{
    private string rootPath;

    public override void Enter()
    {
        string gameId = LMMonoSingleton<LobbyManager>.GetInstance().GetCurrentGameID();
        rootPath = GetRootPath(gameId);
        if (rootPath == null)
        {
            Debug.LogError("No table for game " + gameId);
            return;
        }
        UIPageManager.OpenPage(rootPath);
    }

    public override void Exit()
    {
        if (rootPath != null)
        {
            UIPageManager.PopPage(rootPath);
        }
    }

    /// <summary>
    /// The view of each game's table, by game id.
    /// </summary>
    public static string GetRootPath(string gameId)
    {
        switch (gameId)
        {
            case "4":
                return "Prefabs/Game4/UIGame4Root";
            case "5":
                return LoginManager.IsSkin11 ? PointGame.UGUIHelper.S_ROOMPAGE_POINTGAME : "Prefabs/Game5/UIGame5Root";
            case "6":
                return "Prefabs/Game6/UIGame6Root";
            case "7":
                return "Prefabs/Game7/UIGame7Root";
            case "10":
                return "Prefabs/Game10/UIGame10Root";
            case "14":
                return "Prefabs/Game14/UIGame14Root";
            case "40":
                return "Prefabs/Game40/UIGame40Root";
            case "42":
                return "Prefabs/Game42/UIGame42Root";
            default:
                return null;
        }
    }
}

/// <summary>
/// The program's screen state machine: one current state, entered and left as the player moves
/// between login, lobby and game.
/// </summary>
public static class appTopState
{
    private static readonly Dictionary<string, CState> states = new Dictionary<string, CState>();
    private static CState curState;
    private static string curStateName = string.Empty;

    public static void Init()
    {
        states.Clear();
        states["CStateLogin"] = new CStateLogin();
        states["CStateHome"] = new CStateHome();
        states["CStateGame"] = new CStateGame();
        curState = null;
        curStateName = string.Empty;
        LoadState("CStateLogin", false);
    }

    /// <summary>
    /// Leaves the current state and enters the named one; with reload false, asking for the
    /// current state again does nothing.
    /// </summary>
    public static void LoadState(string name, bool reload)
    {
        CState next;
        if (!states.TryGetValue(name, out next))
        {
            Debug.LogError("Unknown state " + name);
            return;
        }
        if (next == curState && !reload)
        {
            return;
        }
        if (curState != null)
        {
            curState.Exit();
        }
        curState = next;
        curStateName = name;
        Debug.Log("State " + name);
        curState.Enter();
    }

    public static string GetCurStateName()
    {
        return curStateName;
    }

    public static void Update()
    {
        if (curState != null)
        {
            curState.Update();
        }
    }
}
