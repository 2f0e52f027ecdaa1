/// <summary>
/// Texts of the hold'em table, looked up as "Localization.MEMBER".
/// </summary>
public enum Localization
{
    KEY_GAME4_SITDOWN_MONEY_NOT_ENOUGH,
    KEY_GAME4_MOVE_NEW_HAND,
    KEY_GAME4_MOVE_BOARD,
    KEY_GAME4_MOVE_WIN,
    KEY_GAME4_HISTORY_ROOMID_PRE,
    KEY_GAME4_TABLE,
}

/// <summary>
/// A seat's bet state, by the number the server sends; its text is "ETexasWinType.MEMBER" and its
/// sound the clip "Game4_MEMBER".
/// </summary>
public enum ETexasWinType
{
    NONE,
    BLIND,
    CHECK,
    CALL,
    RAISE,
    ALLIN,
    FOLD,
}
