using System;

namespace ClientProto
{
    /// <summary>
    /// A player took a chair of the table.
    /// </summary>
    [Serializable]
    public class SC_CMD_ROOM_SITDOWN_body
    {
        public int chair;
        public RoomMember member;
    }
}
