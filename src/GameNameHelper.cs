/// <summary>
/// Display names of the games, by game id.
/// </summary>
public static class GameNameHelper
{
    /// <summary>
    /// An id with no name is returned as it is.
    /// </summary>
    public static string GetGameName(string gameId)
    {
        switch (gameId)
        {
            case "4":
                return "Texas Hold'em";
            case "5":
                return "Domino";
            case "6":
                return "Seven Poker";
            case "7":
                return "Roulette";
            case "14":
                return "Big 2";
            case "42":
                return "Gaple";
            default:
                return gameId;
        }
    }
}
