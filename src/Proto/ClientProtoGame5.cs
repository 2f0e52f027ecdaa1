using System;

namespace ClientProto
{
    /// <summary>
    /// A player in a room's chair.
    /// </summary>
    [Serializable]
    public class RoomMember
    {
        public string id;
        public string name;
        public string icon;
        public long jetton;
        public int chair;
        public bool bReady;
    }
}
