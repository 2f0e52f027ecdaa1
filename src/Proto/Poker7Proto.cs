/*
 * Message shapes for a game-6 table, using enGameState from the Game6 namespace. The room-enter
 * JSON, PveRoomPoker7Info, nests a whole SC_SUBS_GAME_STATUS, which holds the player's ChairStatus
 * and the last SC_SUBS_COMP_CARDS_RES, so the snapshot carries both the table and its last result.
 * Every server pack except SC_SUBS_ROOM_BACKLOBBY carries logicSeq; the three CS_ requests do not.
 */
using System;
using Game6;

namespace Poker7Proto
{
    /// <summary>
    /// The seat of the table: who sits in it, the cards, the credit and the wins of the round.
    /// A null playerid is an empty seat.
    /// </summary>
    [Serializable]
    public class ChairStatus
    {
        public string playerid;
        public string playerNickName;
        public int[] holeCards;
        public long totalJetton;
        public long allPacketJetton;
        public int[] betLists;
        public int fullSet;
        public long jpWin;
        public long winJetton;
        public long fullWin;
        public long murniWin;
        public long shadowWin;
    }

    /// <summary>
    /// roomInfo.fixRoomPrivate of a game-6 room.
    /// </summary>
    [Serializable]
    public class PveRoomPoker7Info
    {
        public int blind;
        public int coinToCash;
        public int callInCoin;
        public SC_SUBS_GAME_STATUS gameStatus;
    }

    [Serializable]
    public class SC_SUBS_GAME_STATUS
    {
        public int logicSeq;
        /// <summary>
        /// The status carries a single ChairStatus, nowPlayer, rather than a list of seats.
        /// </summary>
        public ChairStatus nowPlayer;
        public int gameUniqueId;
        /// <summary>
        /// The status pack keys this array mWinGet, while the start and bet packs use murniWinGet;
        /// JsonUtility fills each one only from its own key.
        /// </summary>
        public int[] mWinGet;
        public int fullSet;
        public int[] bBet;
        public enGameState gameStatus;
        public SC_SUBS_COMP_CARDS_RES gameResult;
    }

    [Serializable]
    public class SC_SUBS_COMP_CARDS_RES
    {
        public int logicSeq;
        public ChairStatus nowPlayer;
        public int cardType;
        public int jPCardType;
        public int[] cardList;
        public int[] ShowKeyCard;
    }

    [Serializable]
    public class SC_SUBS_SEND_BET
    {
        public int logicSeq;
        public int[] betLists;
        public int betType;
        public long totalJetton;
        public long allPacketJetton;
        /// <summary>
        /// mGameState is a plain int here, unlike the enGameState fields of the status and start
        /// packs, so it needs a cast before it can be compared with them.
        /// </summary>
        public int mGameState;
        public int[] murniWinGet;
    }

    [Serializable]
    public class SC_SUBS_GAME_START
    {
        public int logicSeq;
        public ChairStatus nowPlayer;
        public int gameUniqueId;
        public int[] murniWinGet;
        public enGameState gameStatus;
    }

    [Serializable]
    public class SC_SUBS_SEND_HAND_CARD
    {
        public int logicSeq;
        public int[] cardList;
    }

    [Serializable]
    public class SC_SUBS_SEND_OVER
    {
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_SET_FULL
    {
        public int logicSeq;
        public int card;
    }

    [Serializable]
    public class SC_SUBS_CALL_IN
    {
        public int logicSeq;
        public long nowCoin;
        public long allPacketJetton;
    }

    [Serializable]
    public class SC_SUBS_REFRESH_BALANCE
    {
        public int logicSeq;
        public long allPacketJetton;
    }

    [Serializable]
    public class SC_SUBS_ROOM_BACKLOBBY
    {
        public bool result;
        public string reason;
        public string levelPlayerId;
        public long jetton;
    }

    [Serializable]
    public class CS_SUBS_CALL_IN
    {
        public long nowCoin;
        public int callCoinCount;
    }

    [Serializable]
    public class CS_SUBS_SEND_BET
    {
        /// <summary>
        /// betType is an int here and in SC_SUBS_SEND_BET, with no enum type given for it.
        /// </summary>
        public int betType;
    }

    [Serializable]
    public class CS_SUBS_SET_FULL
    {
        public int card;
    }
}
