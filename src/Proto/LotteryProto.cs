using System;
using System.Collections.Generic;

namespace LotteryProto
{
    /// <summary>
    /// The lottery room: the odds of every bet code, by the category of its panel.
    /// </summary>
    [Serializable]
    public class oneRoom
    {
        public List<roomOdds> odds;
    }

    [Serializable]
    public class roomOdds
    {
        public int betType;
        public int category;
        public int odds;
    }

    /// <summary>
    /// A pick on the bet slip: its bet code and the odds its panel showed.
    /// </summary>
    [Serializable]
    public class oneBet
    {
        public int betType;
        public float odds;
    }

    [Serializable]
    public class CS_BET
    {
        public List<oneBet> bets;
    }

    [Serializable]
    public class SC_BET
    {
        public bool result;
        public string errmsg;
    }

    /// <summary>
    /// A draw: the four-digit number and the lucky digit.
    /// </summary>
    [Serializable]
    public class SC_DRAW
    {
        public int number;
        public int lucky;
    }
}

namespace ClientProto
{
    /// <summary>
    /// One bet of the player's lottery history, as a row of the history list holds it.
    /// </summary>
    [Serializable]
    public class oneBetHistory_Lottery
    {
    }
}
