using System;

namespace LotteryProto
{
    [Serializable]
    public class oneRoom
    {
    }
}
