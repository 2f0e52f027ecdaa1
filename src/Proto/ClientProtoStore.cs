using System;

namespace ClientProto
{
    /// <summary>
    /// The client's credit request for a store purchase: the store's product id, receipt and
    /// transaction id.
    /// </summary>
    [Serializable]
    public class CS_SUBS_ADD_CHIPS
    {
        public enum Command
        {
            CS_SUBS_ADD_CHIPS_CODE = (int)in_cmd.CMD_STORE_ADD_CHIPS,
        }

        public int cmd;
        public string productId;
        public string receipt;
        public string transactionID;
    }

    /// <summary>
    /// A store purchase credited: the new balance and the chips added.
    /// </summary>
    [Serializable]
    public class GoldChanged
    {
        public long lGoldAmount;
        public long lCountForAdd;
    }

    /// <summary>
    /// The server's credit message, cmd CMD_STORE_GOLD_CHANGED.
    /// </summary>
    [Serializable]
    public class SC_STORE_GOLD_CHANGED
    {
        public int cmd;
        public GoldChanged body;
    }
}
