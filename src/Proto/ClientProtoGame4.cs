using System;

namespace ClientProto
{
    /// <summary>
    /// The hold'em room's settings, the JSON text of the room-enter reply's fixRoomPrivate.
    /// </summary>
    [Serializable]
    public class FixRoomTexasInfo
    {
        public long minGold;
        public long maxGold;
        public int maxPlayer;
        public long betChip;
    }

    /// <summary>
    /// A chat line the player sends to the table: an emoji's address or a phrase.
    /// </summary>
    [Serializable]
    public class CS_SHOW_MESSAGE
    {
        public bool isEmotion;
        public string content;
    }

    /// <summary>
    /// A chat line the table hears, with the chair that said it.
    /// </summary>
    [Serializable]
    public class SC_SHOW_MESSAGE
    {
        public int chair;
        public bool isEmotion;
        public string content;
    }
}
