namespace Game17
{
    /// <summary>
    /// The slot games: their asset keys (a room page lives in the folder of its key) and which
    /// variant of a game the list opens.
    /// </summary>
    internal static class GameDefine
    {
        /// <summary>
        /// A game's asset key is its name here; the number is its server game id.
        /// </summary>
        internal enum EnFunctionType
        {
            SlotMachine = 17,
            CashCove = 18,
            SuperDragon = 19,
            SuperDragonDeluxe = 20,
            BirdsParty = 21,
            NostrumGems = 25,
            FiveDragonNew = 1017,
            CashCoveNew = 1018,
        }

        internal static readonly string FiveDragonKey = "FiveDragon";
        internal static readonly string NostrumGemsKey = EnFunctionType.NostrumGems.ToString();

        /// <summary>
        /// This build opens the base variants of games 17 and 18.
        /// </summary>
        internal static readonly bool IsOpenFiveDragonDeluxe = false;
        internal static readonly bool IsOpenCashCoveDeluxe = false;
    }

    /// <summary>
    /// Clip names of the sounds the slot games share.
    /// </summary>
    internal static class SoundDefine
    {
        /// <summary>
        /// The lobby's music, played again when a slot screen goes.
        /// </summary>
        internal const string RESTORE_BG_SOUND = "LobbyBg";
    }
}
