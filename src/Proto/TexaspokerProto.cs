using System;

namespace TexaspokerProto
{
    /// <summary>
    /// A player took a chair. A player seated in the middle of a hand also brings what they had
    /// bet in the turn, their bet state and whether they are in the hand.
    /// </summary>
    [Serializable]
    public class SitDownInfo
    {
        public int chair;
        public ClientProto.RoomMember member;
        public long jetton;
        public long turnChip;
        public int betState;
        public bool playing;
    }

    [Serializable]
    public class StandUpInfo
    {
        public int chair;
        public long turnJetton;
    }

    /// <summary>
    /// A new hand: the chairs dealt in and the player's own two cards (empty for a spectator).
    /// </summary>
    [Serializable]
    public class DealInfo
    {
        public int[] chairs;
        public int[] cards;
    }

    [Serializable]
    public class BetInfo
    {
        public int chair;
        public int type;
        public long chip;
        public long jetton;
    }

    [Serializable]
    public class ChairInfo
    {
        public int chair;
    }

    [Serializable]
    public class PublicCardInfo
    {
        public int[] cards;
    }

    /// <summary>
    /// A player's hand at the showdown: the combination's type, its five cards and the player's
    /// two cards.
    /// </summary>
    [Serializable]
    public class CmpPlayer
    {
        public int chair;
        public int cardType;
        public int[] cards;
        public int[] handCards;
    }

    [Serializable]
    public class CmpInfo
    {
        public CmpPlayer[] players;
    }

    /// <summary>
    /// One player's share of the pots and their chips afterwards.
    /// </summary>
    [Serializable]
    public class PotCmpRes
    {
        public int chair;
        public long winChip;
        public long jetton;
    }

    [Serializable]
    public class PotCmpResInfo
    {
        public PotCmpRes[] results;
    }

    /// <summary>
    /// A seat of a past hand.
    /// </summary>
    [Serializable]
    public class hisMemberInfo
    {
        public int iChairId;
        public bool bIsSet;
        public string name;
        public int[] handCards;
        public long winChip;
    }

    /// <summary>
    /// One hand of the player's history, as the server keeps it.
    /// </summary>
    [Serializable]
    public class GameHistory
    {
        public string uniqueId;
        public int time;
        public int roomId;
        public int roomType;
        public int mxPlayer;
        public int smallBlindCount;
        public int bigBlindCount;
        public long JackPot;
        public int[] publicCardList;
        public int selfChair;
        public int Button;
        public hisMemberInfo[] memList;
    }

    /// <summary>
    /// The player's hands, each as its JSON text, oldest first.
    /// </summary>
    [Serializable]
    public class GameHistoryReply
    {
        public System.Collections.Generic.List<string> histories;
    }
}
