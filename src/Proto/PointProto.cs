using System;

namespace DominoProto
{
    /// <summary>
    /// A jackpot ticket asked for: the tier's amount, 0 for none.
    /// </summary>
    [Serializable]
    public class CS_SUBS_BUY_JACKPOT
    {
        public int jackpotVal;
    }

    /// <summary>
    /// The server's answer to a ticket asked for, with the amount now held.
    /// </summary>
    [Serializable]
    public class SC_SUBS_BUY_JACKPOT
    {
        public bool result;
        public int jackpotVal;
    }

    /// <summary>
    /// The room's three ticket tiers and the amount the player holds, 0 for none.
    /// </summary>
    [Serializable]
    public class SC_SUBS_JACKPOT_INFO
    {
        public int[] tiers;
        public int jackpotVal;
    }
}
