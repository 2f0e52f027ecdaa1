using System;
using System.Reflection;
using UnityEngine;

namespace RouletteProto
{
    /// <summary>
    /// Bet types; the value is the index into the room's odds and limit arrays.
    /// </summary>
    public enum enOneOdds
    {
        enOdds_straightSingle,
        enOdds_redBlack,
        enOdds_smallBig,
        enOdds_evenOdd,
        enOdds_dozen,
        enOdds_2to1,
        enOdds_head,
        enOdds_bigEvenOdd,
        enOdds_smallEvenOdd,
    }

    public enum enGameState
    {
        enGameState_noStart,
        enGameState_bet,
        enGameState_waitDealing,
        enGameState_dealing,
        enGameState_result,
    }

    /// <summary>
    /// A room's table, by its number of balls (FixRoomInfo.roomtype, history rows' roomType).
    /// </summary>
    public enum enRoomType
    {
        enRoomType_24ball = 24,
        enRoomType_36ball = 36,
        enRoomType_50ball = 50,
    }

    /// <summary>
    /// The sub-command of a game-7 message. A request goes out under the number of the reply it
    /// asks for; the private data of a message is the pack class of the same name.
    /// </summary>
    public enum fbGameMessageType
    {
        SC_SUBS_GAME_START = 1,
        SC_SUBS_SEND_BET = 2,
        SC_SUBS_SEND_BET_2X = 3,
        SC_SUBS_SEND_BET_CLEAR = 4,
        SC_SUBS_SEND_SAME_GAME = 5,
        SC_SUBS_SEND_BET_UNDO = 6,
        SC_SUBS_SEND_BET_CONFIRM = 7,
        SC_SUBS_BET_ERROR = 8,
        SC_SUBS_GAME_STOP_BET = 9,
        SC_SUBS_GAME_DEALING = 10,
        SC_SUBS_GAME_RESULET = 11,
        SC_SUBS_QUERY_HISTORY = 12,
        SC_SUBS_QUERY_ROW_HISTORY = 13,
        SC_SUBS_QUERY_HISTORY_Detail = 14,
        SC_SUBS_ROOM_BACKLOBBY = 15,
    }

    /// <summary>
    /// One stake: betType is an enOneOdds, betStart the number that names the area.
    /// </summary>
    [Serializable]
    public class oneBet
    {
        public int betType;
        public int betStart;
        public long betCount;
    }

    /// <summary>
    /// The ball road: the last balls, and the counts {even, odd} and {big, small} over them.
    /// </summary>
    [Serializable]
    public class historyBallLists
    {
        public int[] evenLists;
        public int[] bigLists;
        public int[] balls;
    }

    /// <summary>
    /// The player at the table. jetton is the balance with confirmed stakes taken off.
    /// </summary>
    [Serializable]
    public class ChairStatus
    {
        public string playerid;
        public string playerNickName;
        public long jetton;
        public oneBet[] notSureBetList;
        public oneBet[] confirmBetLists;
    }

    /// <summary>
    /// The round as the room snapshot holds it; times in milliseconds.
    /// </summary>
    [Serializable]
    public class RouletteGameStatus
    {
        public enGameState gameStatus;
        public int logicSeq;
        public string gameUniqueId;
        public int curOpAllSce;
        public int curOpRemainSec;
        public string vedioAddress;
        public ChairStatus nowPlayer;
        public oneBet[] allConfirmBetLists;
        public historyBallLists bigBallList;
        public SC_SUBS_GAME_RESULET lastResult;
    }

    /// <summary>
    /// The room snapshot (FixRoomInfo.fixRoomPrivate). odds and the two limit lists are indexed by
    /// enOneOdds; blindShow holds the chip values.
    /// </summary>
    [Serializable]
    public class PveRoomRouletteInfo
    {
        public RouletteGameStatus gameStatus;
        public long blindMin;
        public long blindMax;
        public long[] blindShow;
        public float[] odds;
        public long[] blindMinLists;
        public long[] blindMaxLists;
    }

    /// <summary>
    /// A game-7 message as the table takes it: fbGameMessageType and the one pack it carries.
    /// </summary>
    [Serializable]
    public class SC_NOTY_GAME_MESSAGE
    {
        public int fbGameMessageType;
        public SC_SUBS_GAME_START packGameStart;
        public SC_SUBS_SEND_BET packSendBet;
        public SC_SUBS_SEND_BET_2X pack2xBet;
        public SC_SUBS_SEND_BET_CLEAR packClearBet;
        public SC_SUBS_SEND_SAME_GAME packSameBet;
        public SC_SUBS_SEND_BET_UNDO packUndoBet;
        public SC_SUBS_SEND_BET_CONFIRM packConfirmBet;
        public SC_SUBS_BET_ERROR packBetError;
        public SC_SUBS_GAME_STOP_BET packGameStopBet;
        public SC_SUBS_GAME_DEALING packGameDealing;
        public SC_SUBS_GAME_RESULET packGameRes;
        public SC_SUBS_QUERY_HISTORY packHistory;
        public SC_SUBS_QUERY_ROW_HISTORY packRowHistory;
        public SC_SUBS_QUERY_HISTORY_Detail packHistoryDetail;
        public SC_SUBS_ROOM_BACKLOBBY packLeave;

        /// <summary>
        /// Reads the server's game message: the sub-command names the pack, and the private data
        /// fills the pack field of that class.
        /// </summary>
        public static SC_NOTY_GAME_MESSAGE FromGameMessage(ClientProto.SC_CMD_GAME_MESSAGE msg)
        {
            SC_NOTY_GAME_MESSAGE noty = new SC_NOTY_GAME_MESSAGE();
            noty.fbGameMessageType = msg.subcmd;
            string packName = ((fbGameMessageType)msg.subcmd).ToString();
            foreach (FieldInfo field in typeof(SC_NOTY_GAME_MESSAGE).GetFields())
            {
                if (field.FieldType.Name == packName && msg.body != null)
                {
                    field.SetValue(noty, JsonUtility.FromJson(msg.body.privatedata, field.FieldType));
                }
            }
            return noty;
        }
    }

    [Serializable]
    public class SC_SUBS_GAME_START
    {
        public string gameUniqueId;
        public int waitTime;
        public string vedioAddress;
        public int logicSeq;
    }

    [Serializable]
    public class CS_SUBS_SEND_BET
    {
        public enOneOdds betType;
        public int betStart;
        public long betCount;
    }

    /// <summary>
    /// A stake taken; totalJetton is the balance, which unconfirmed stakes do not lower.
    /// </summary>
    [Serializable]
    public class SC_SUBS_SEND_BET
    {
        public string playerid;
        public oneBet bet;
        public long totalJetton;
        public int logicSeq;
    }

    /// <summary>
    /// Also the (empty) request. newBetLists is the whole unconfirmed set after the change.
    /// </summary>
    [Serializable]
    public class SC_SUBS_SEND_BET_2X
    {
        public string playerid;
        public string errorMsg;
        public oneBet[] newBetLists;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_SEND_BET_CLEAR
    {
        public string playerid;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_SEND_SAME_GAME
    {
        public string playerid;
        public string errorMsg;
        public oneBet[] newBetLists;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_SEND_BET_UNDO
    {
        public string playerid;
        public oneBet[] newBetLists;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_SEND_BET_CONFIRM
    {
        public string playerid;
        public oneBet[] betConfirm;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_BET_ERROR
    {
        public string errorMsg;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_GAME_STOP_BET
    {
        public enGameState gameStatus;
        public string gameUniqueId;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_GAME_DEALING
    {
        public enGameState gameStatus;
        public string gameUniqueId;
        public int logicSeq;
    }

    /// <summary>
    /// totalJetton is the balance before the winnings in winBet are added.
    /// </summary>
    [Serializable]
    public class ResultPlayer
    {
        public string playerid;
        public string nickName;
        public long confirmBet;
        public long bet;
        public long totalJetton;
        public long winLose;
    }

    [Serializable]
    public class WinBet
    {
        public enOneOdds betType;
        public long winJetton;
    }

    [Serializable]
    public class SC_SUBS_GAME_RESULET
    {
        public ResultPlayer nowPlayer;
        public int ball;
        public historyBallLists bigBallList;
        public WinBet[] winBet;
        public int logicSeq;
    }

    [Serializable]
    public class SC_SUBS_QUERY_HISTORY
    {
        public historyBallLists bigBallList;
    }

    /// <summary>
    /// One of the player's rounds; roomType is an enRoomType for game "7".
    /// </summary>
    [Serializable]
    public class RowHistory
    {
        public int periode;
        public string type;
        public long amount;
        public long finalJetton;
        public int historyUniqueId;
        public string gameId;
        public int roomType;
    }

    /// <summary>
    /// Also the (empty) request for the player's rounds.
    /// </summary>
    [Serializable]
    public class SC_SUBS_QUERY_ROW_HISTORY
    {
        public RowHistory[] his;
    }

    [Serializable]
    public class CS_SUBS_QUERY_HISTORY_DETAIL
    {
        public int historyUniqueId;
    }

    [Serializable]
    public class SC_SUBS_QUERY_HISTORY_Detail
    {
        public oneBet[] betLists;
        public int ball;
        public string gameId;
    }

    [Serializable]
    public class SC_SUBS_ROOM_BACKLOBBY
    {
        public string levelPlayerId;
        public bool result;
        public long jetton;
        public string reason;
    }
}
