using System;

namespace ClientProto
{
    /// <summary>
    /// A request that is its number alone.
    /// </summary>
    [Serializable]
    public class CS_CMD_REQUEST
    {
        public int cmd;
    }

    /// <summary>
    /// The slot games the server runs now.
    /// </summary>
    [Serializable]
    public class GS2CSlotInfoPush
    {
        public SoltUnitInfo[] slotInfo;
    }

    [Serializable]
    public class SC_CMD_SLOT_INFO
    {
        public GS2CSlotInfoPush body;
    }

    [Serializable]
    public class SoltUnitInfo
    {
        public string gameId;
    }
}
