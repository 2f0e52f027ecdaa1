using System;

namespace Big2Proto
{
    /// <summary>
    /// What a chair did last in the running round, as the server numbers it: 0 nothing yet, any
    /// other number played (its cards) or passed (no cards).
    /// </summary>
    public enum PLAYER_ACTION
    {
        PA_DEFAULT,
    }

    /// <summary>
    /// The fixRoomPrivate JSON of a Big2 room: the take-in range and the table as it was when the
    /// room was entered.
    /// </summary>
    [Serializable]
    public class FixRoomBig2Info
    {
        public long minGold;
        public long maxGold;
        public SC_SUBS_GAME_STATUS gameStatus;
    }

    /// <summary>
    /// The table at room entry: whether a hand runs, each seated chair, and the player's own cards
    /// when the player is back at a chair in the middle of a hand.
    /// </summary>
    [Serializable]
    public class SC_SUBS_GAME_STATUS
    {
        public bool isPlaying;
        public ChairStatus[] chairs = new ChairStatus[0];
        public int[] handCards = new int[0];
    }

    /// <summary>
    /// One seated chair at room entry: its player, whether the player is in the hand, the last move
    /// of the round and the cards left.
    /// </summary>
    [Serializable]
    public class ChairStatus
    {
        public int chair;
        public ClientProto.RoomMember member;
        public bool isPlaying;
        public PLAYER_ACTION playerAction;
        public int[] playCardList = new int[0];
        public int cardCount;
    }

    [Serializable]
    public class SC_STANDUP
    {
        public int chair;
    }

    /// <summary>
    /// A hand starts: the chairs dealt in and the player's own thirteen cards (none for a
    /// spectator).
    /// </summary>
    [Serializable]
    public class SC_GAME_START
    {
        public int[] chairs = new int[0];
        public int[] cards = new int[0];
    }

    /// <summary>
    /// The chair to play, with its time in milliseconds.
    /// </summary>
    [Serializable]
    public class SC_TURN
    {
        public int chair;
        public int maxTime;
        public int leftTime;
    }

    /// <summary>
    /// A chair's move: the cards played (none is a pass) and the cards it has left.
    /// </summary>
    [Serializable]
    public class SC_PLAY
    {
        public int chair;
        public int[] cards = new int[0];
        public int cardCount;
    }

    /// <summary>
    /// The player's own move: the cards to play, none to pass.
    /// </summary>
    [Serializable]
    public class CS_PLAY
    {
        public int[] cards;
    }

    /// <summary>
    /// What a chair won (negative: lost) in the hand and the chips it now has at the table.
    /// </summary>
    [Serializable]
    public class SettleInfo
    {
        public int chair;
        public int win;
        public int jetton;
    }

    [Serializable]
    public class SC_RESULT
    {
        public SettleInfo[] results = new SettleInfo[0];
    }

    /// <summary>
    /// A seated player took more chips to the table: the amount added and the chips now there.
    /// </summary>
    [Serializable]
    public class SC_ADD_CHIPS
    {
        public int chair;
        public long add;
        public long jetton;
    }
}
