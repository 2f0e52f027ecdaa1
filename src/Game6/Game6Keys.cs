/// <summary>
/// Texts of the game-6 table.
/// </summary>
public enum Game6LangKeys
{
    KEY_GAME6_INFO_SCALE,
    KEY_GAME6_INFO_ROOM,
    KEY_GAME6_INFO_PALYING,
    KEY_GAME6_REVERT_OVER,
    KEY_GAME6_INFO_NOCHIPS,
    KEY_GAME6_TEXT_CRDIT,
    KEY_GAME6_TEXT_FUL,
    KET_GAME6_TEXT_BET,
    KEY_GAME6_BUTTON_BET,
    KEY_GAME6_BUTTON_SAVE,
    KEY_ESCAPE_TABLE,
}

/// <summary>
/// Sounds of the game-6 table; each member's name is its clip's name. The ones from GAME_IN to
/// JIPPY_LOOP are in a row.
/// </summary>
public enum GameSoundTypeEnum
{
    SevenPoker_BG,
    SevenPoker_GAME_IN,
    SevenPoker_CLICK,
    SevenPoker_GAME_OUT,
    SevenPoker_GAME_BET,
    SevenPoker_GAME_FOLD,
    SevenPoker_GAME_WIN,
    SevenPoker_GAME_WIN_BIG,
    SevenPoker_GAME_LOSE,
    SevenPoker_CHIPS_TAKEOUT,
    SevenPoker_CHIPS_REDEEM,
    SevenPoker_CHIPS_MOVETO_TABLE,
    SevenPoker_FUL_GOLD,
    SevenPoker_CARDTYPE_ROYALFLUSH,
    SevenPoker_CARDTYPE_5OFKIND,
    SevenPoker_CARDTYPE_STRAIGHTFLUSH,
    SevenPoker_CARDTYPE_4OFKIND,
    SevenPoker_JIPPY_WIN,
    SevenPoker_JIPPY_LOOP,
}
