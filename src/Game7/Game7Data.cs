namespace Game7
{
    /// <summary>
    /// Rows of the payout page ({1, odds}) or of the limit page ({min, max}), one pair per bet
    /// type; a pair ending in 0 is not shown.
    /// </summary>
    public class PayoutData
    {
        public float[] straight;
        public float[] redblack;
        public float[] smallbig;
        public float[] evenodd;
        public float[] dozen;
        public float[] head;
        public float[] evenoddbig;
        public float[] evenoddsmall;
    }

    /// <summary>
    /// The ball road of the statistic page.
    /// </summary>
    public class StatisticData
    {
        public int[] evenLst;
        public int[] bigLst;
        public int[] historys;
    }

    /// <summary>
    /// One row of the history page; roomId is the round's history id.
    /// </summary>
    public class HistoryData
    {
        public string game;
        public string periode;
        public string type;
        public long amount;
        public long balance;
        public int roomId;
        public bool isAdd;
    }
}
