/*
 * Lobby message shapes for jackpot winners, broadcasts, game history, quick seating, table checks
 * and bank records, mapped to JSON by field name. Every request here is flat, with cmd beside its
 * fields, and every reply keeps its data under body.
 */
using System;

namespace ClientProto
{
    [Serializable]
    public class CS_CMD_QUERY_JACKPOT_WINLIST
    {
        public int cmd;
        public string gameid;
    }

    [Serializable]
    public class SC_CMD_BROADCAST
    {
        public SC_CMD_BROADCAST_body body;
    }

    [Serializable]
    public class SC_CMD_BROADCAST_body
    {
        public string info;
    }

    [Serializable]
    public class CS_CMD_QUERY_GAMEHISTORY
    {
        public int cmd;
        public string gameid;
    }

    [Serializable]
    public class SC_CMD_QUERY_GAMEHISTORY
    {
        /// <summary>
        /// The body uses GameHistoryReply from the TexaspokerProto namespace rather than a
        /// ClientProto type.
        /// </summary>
        public TexaspokerProto.GameHistoryReply body;
    }

    [Serializable]
    public class JackPotItem
    {
        public string date;
        public string name;
        public long win;
        public int roomId;
    }

    [Serializable]
    public class JackPotGroup
    {
        public int jackPotType;
        public JackPotItem[] itemList;
        public int nextSaveIndex;
    }

    [Serializable]
    public class SC_CMD_QUERY_JACKPOT_WINLIST
    {
        public SC_CMD_QUERY_JACKPOT_WINLIST_body body;
    }

    [Serializable]
    public class SC_CMD_QUERY_JACKPOT_WINLIST_body
    {
        public JackPotGroup[] jackpotGroupList;
    }

    [Serializable]
    public class CS_CMD_QUICKSEAT_INFO
    {
        public int cmd;
        public string gameid;
    }

    [Serializable]
    public class QuickSeatThing
    {
        public int roomType;
        public int maxPlayer;
        public bool isFast;
    }

    [Serializable]
    public class SC_CMD_QUICKSEAT_INFO
    {
        public SC_CMD_QUICKSEAT_INFO_body body;
    }

    [Serializable]
    public class SC_CMD_QUICKSEAT_INFO_body
    {
        public string gameid;
        /// <summary>
        /// Each entry gives roomType, maxPlayer and isFast, the same three values
        /// CS_CMD_CAN_SEAT_TABLE sends.
        /// </summary>
        public QuickSeatThing[] openThings;
    }

    [Serializable]
    public class CS_CMD_CAN_SEAT_TABLE
    {
        public int cmd;
        public string gameid;
        public int roomType;
        public int maxPlayer;
        /// <summary>
        /// isFast is an int here but a bool in QuickSeatThing, so an entry's flag must be turned
        /// into a number before it fills this request.
        /// </summary>
        public int isFast;
    }

    [Serializable]
    public class CS_CMD_QUERY_BANK_RECORD
    {
        public int cmd;
        /// <summary>
        /// date is a string and page an int; the reply carries the same date back beside its
        /// records.
        /// </summary>
        public string date;
        public int page;
    }

    [Serializable]
    public class BankRecord
    {
        public string time;
        public long amount;
    }

    [Serializable]
    public class SC_CMD_QUERY_BANK_RECORD
    {
        public SC_CMD_QUERY_BANK_RECORD_body body;
    }

    [Serializable]
    public class SC_CMD_QUERY_BANK_RECORD_body
    {
        public string date;
        public BankRecord[] records;
    }
}
