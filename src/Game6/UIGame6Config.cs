using UnityEngine;

namespace Game6
{
    /// <summary>
    /// Phase of a game-6 round, as the server numbers it: between rounds (0), waiting for the
    /// first bet (1), then a deal and a bet for each further card, the compare and its result.
    /// </summary>
    public enum enGameState
    {
        enGameState_betOver_Deal_0 = 0,
        enGameState_waitBet_1 = 1,
        enGameState_sendCard_1 = 2,
        enGameState_waitBet_2 = 3,
        enGameState_sendCard_2 = 4,
        enGameState_waitBet_3 = 5,
        enGameState_sendCard_3 = 6,
        enGameState_waitBet_4 = 7,
        enGameState_sendCard_4 = 8,
        enGameState_waitCompareCard = 9,
        enGameState_CompareCard = 10,
        enGameState_CompareCard_2 = 11,
        enGameState_noStart = 12,
    }

    /// <summary>
    /// Pages and timings of the game-6 table.
    /// </summary>
    public static class UIGame6Config
    {
        public delegate void CountJumpDelegate();

        public const string S_GAME6_EDITFULPAGE = "Prefabs/Game6/UIGame6EditFULPage";
        public const string S_GAME6_CHIPSPAGE = "Prefabs/Game6/UIGame6ChipsPage";
        public const string S_GAME6_RULERPAGE = "Prefabs/Game6/UIGame6RulerPage";

        public const float TWEEN_PLAY_TIME = 1f;
        public const float TWEEN_JAPPY_TIME_ALL = 5f;
        public const int TWEEN_JAPPY_COUNT = 2;
        public const float TWEEN_FLASHING_TIME_TEXT = 0.5f;
        public const float TWEEN_FLASHING_TIME_IMG = 0.3f;
        public const float TWEEN_JPTEXT_TIME = 0.5f;
        public const float TWEEN_SHOWCARD_TIME = 1f;
        public const float TWEEN_BUTTON_FLY_TIME = 1.2f;

        /// <summary>
        /// The multiplier sprites of a bet: its units digit and its tens digit; bets of ten and more
        /// are shown in gold.
        /// </summary>
        public static void GetSportModeImage(int bet, out int numIdx, out int manIdx, out Color color)
        {
            numIdx = bet % 10;
            manIdx = bet / 10 % 10;
            color = bet >= 10 ? new Color(1f, 0.8f, 0.2f) : Color.white;
        }

        /// <summary>
        /// The round number as the table shows it, e.g. 42 gives "PERIODE 00000042".
        /// </summary>
        public static string GetPeriodeStr(int gameUniqueId)
        {
            return "PERIODE " + gameUniqueId.ToString().PadLeft(8, '0');
        }
    }
}
