/// <summary>
/// Game ids, as the page table and the server number them.
/// </summary>
public class GameInfo
{
    public enum GameId
    {
    }
}
