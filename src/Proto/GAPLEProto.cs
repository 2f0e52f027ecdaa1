using System;

namespace GAPLEProto
{
    public enum RoomType
    {
        enRoomType_Smallest,
        enRoomType_Small,
        enRoomType_Medium,
        enRoomType_Large,
        enRoomType_VIP,
    }

    /// <summary>
    /// How a tile joins the chain: a double (66) either way; en61 with its tens pip on the left
    /// end or its units pip on the right end, en16 the other way round.
    /// </summary>
    public enum connectType
    {
        en66,
        en61,
        en16,
    }

    public enum enTPBetState
    {
        enTPBetState_WAIT,
        enTPBetState_PLAY,
        enTPBetState_PASS,
    }

    /// <summary>
    /// A tile on the table: its code (tens and units are its two pips, 35 is 3|5), how it joins
    /// and the chair that played it.
    /// </summary>
    [Serializable]
    public class cardPutInTable
    {
        public int card;
        public connectType connectType;
        public int chairId;
    }

    /// <summary>
    /// One chair of the table and the player in it; holeCards are known for the local player only.
    /// </summary>
    [Serializable]
    public class ChairStatus
    {
        public string playerid;
        public string playerNickName;
        public int charId;
        public bool bIsSet;
        public bool isPlaying;
        public bool willLobby;
        public bool willStandUp;
        public long totalJetton;
        public long allPacketJetton;
        public int cardCount;
        public int[] holeCards;
        public int[] notHaveDice;
        public enTPBetState playerAction;
    }

    /// <summary>
    /// A player at the end of a round: the chips after it and the tiles left in the hand.
    /// </summary>
    [Serializable]
    public class CmpPlayer
    {
        public int CharId;
        public string playerid;
        public string nickName;
        public long finalJetton;
        public long allPacketJetton;
        public int[] holeCards;
    }

    /// <summary>
    /// The Gaple room, the JSON text of the room-enter reply's fixRoomPrivate.
    /// </summary>
    [Serializable]
    public class FixRoomGapleInfo
    {
        public int roomType;
        public long blind;
        public long minGold;
        public long maxGold;
    }

    /// <summary>
    /// A room of the room list, with the take-in range of its tables.
    /// </summary>
    [Serializable]
    public class oneRoom
    {
        public int roomId;
        public int playerCount;
        public long blind;
        public bool fast;
        public long minGold;
        public long maxGold;
        public int[] playerIcon;
        public string[] playerName;
    }

    [Serializable]
    public class CS_CMD_SUBS_QUERY_ROOMLIST
    {
        public int cmd;
        public string gameid;
        public int roomType;
    }

    [Serializable]
    public class SC_CMD_SUBS_QUERY_ROOMLIST
    {
        public SC_SUBS_QUERY_ROOMLIST body;
    }

    [Serializable]
    public class SC_SUBS_QUERY_ROOMLIST
    {
        public int roomType;
        public oneRoom[] roomList;
        public long allJetton;
        public string willShowMessage;
    }

    [Serializable]
    public class SC_TABLE_INFO
    {
        public int gameNum;
        public ChairStatus[] chairs;
        public ClientProto.RoomMember[] members;
        public cardPutInTable midCard;
        public cardPutInTable[] leftCards;
        public cardPutInTable[] rightCards;
    }

    [Serializable]
    public class SC_SITDOWN
    {
        public ClientProto.RoomMember member;
    }

    [Serializable]
    public class SC_CHAIR
    {
        public int chair;
    }

    [Serializable]
    public class SC_READY
    {
        public int leftTime;
    }

    [Serializable]
    public class SC_GAME_START
    {
        public int gameNum;
        public int dealer;
        public ChairStatus[] chairs;
    }

    [Serializable]
    public class SC_TURN
    {
        public int chair;
        public int leftTime;
        public int totalTime;
        public bool isFirst;
        public int left;
        public int right;
    }

    /// <summary>
    /// A tile played and the table after it.
    /// </summary>
    [Serializable]
    public class SC_PUT_CARD
    {
        public int chair;
        public int card;
        public bool isLeft;
        public cardPutInTable midCard;
        public cardPutInTable[] leftCards;
        public cardPutInTable[] rightCards;
    }

    [Serializable]
    public class CS_PUT_CARD
    {
        public int card;
        public connectType connectType;
        public bool isLeft;
    }

    [Serializable]
    public class SC_PASS
    {
        public int chair;
        public int[] notHaveDice;
    }

    [Serializable]
    public class SC_RESULT
    {
        public int winner;
        public long fee;
        public long allBet;
        public CmpPlayer[] players;
    }

    [Serializable]
    public class SC_CHAT
    {
        public int chair;
        public string text;
    }

    [Serializable]
    public class SC_ROBOT
    {
        public int chair;
        public bool isRobot;
    }
}
