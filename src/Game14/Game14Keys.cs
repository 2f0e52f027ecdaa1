/// <summary>
/// Texts of the Big2 table, looked up as "Game14LocKey.MEMBER".
/// </summary>
public enum Game14LocKey
{
    KEY_GAME14_CHOOSE_CARDS,
    KEY_GAME14_INVALID_CARDS,
}
