using System;

namespace DominoProto
{
    /// <summary>
    /// Bet types as the server numbers them (1 check, 2 call, 3 raise, 4 all in); their texts are
    /// keyed by number ("EnBetType.2").
    /// </summary>
    public enum EnBetType
    {
    }

    /// <summary>
    /// The fixRoomPrivate JSON of a domino room: the take-in range and the table size (5, else 7).
    /// </summary>
    [Serializable]
    public class FixRoomTexasInfo
    {
        public long minGold;
        public long maxGold;
        public int maxPlayer;
    }

    /// <summary>
    /// One chair of a hand's record; bIsSet is false for an empty chair.
    /// </summary>
    [Serializable]
    public class hisMemberInfo
    {
        public bool bIsSet;
        public string name;
        public int[] cards;
    }

    /// <summary>
    /// A hand shown at the end: its chair, its cards and their type (a LocGame5Key win type, 0 none).
    /// </summary>
    [Serializable]
    public class CmpPlayer
    {
        public int chair;
        public int[] cards;
        public int cardType;
    }

    /// <summary>
    /// What a chair wins from the pot.
    /// </summary>
    [Serializable]
    public class PotCmpRes
    {
        public int chair;
        public long win;
    }

    [Serializable]
    public class SC_SITDOWN
    {
        public int chair;
        public ClientProto.RoomMember member;
    }

    [Serializable]
    public class SC_STANDUP
    {
        public int chair;
        public long jetton;
    }

    [Serializable]
    public class SC_GAME_START
    {
        public int banker;
        public int[] chairs;
    }

    [Serializable]
    public class SC_DEAL
    {
        public int chair;
        public int[] cards;
        public int cardType;
    }

    [Serializable]
    public class SC_TURN
    {
        public int chair;
        public int leftTime;
        public int betType;
        public int minChip;
    }

    [Serializable]
    public class SC_BET
    {
        public int chair;
        public int betType;
        public long chip;
    }

    [Serializable]
    public class SC_FOLD
    {
        public int chair;
    }

    [Serializable]
    public class SC_SEAT_MOVE
    {
        public int from;
        public int to;
    }

    [Serializable]
    public class SC_RESULT
    {
        public CmpPlayer[] players;
        public PotCmpRes[] pots;
    }

    [Serializable]
    public class SC_CHAT
    {
        public int chair;
        public string text;
        public bool isSystem;
        public int shortId;
    }

    [Serializable]
    public class SC_HISTORY
    {
        public hisMemberInfo[] members;
    }
}
