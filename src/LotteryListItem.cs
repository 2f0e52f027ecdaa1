/*
 * One row of a scrolling lottery list. Each constructor stores one payload (a history entry, bet,
 * win and total amounts, a bet, or a title), negates posY into y and sets the row height. The top
 * is y and the bottom is y minus length. The range tests compare those edges with a visible
 * window.
 */
using UnityEngine;

public class LotteryListItem
{
    public LotteryItemPool.ItemType itemType = LotteryItemPool.ItemType.Money;
    public float y;
    public float length;
    public GameObject itemObject;
    public UIGame40HisBetList.TitleData hisBetTitle;
    public UILotteryDetailsPage.TitleData detailTitle;
    public ClientProto.oneBetHistory_Lottery betHistory;
    public LotteryProto.oneBet bet;
    public int typeIndex;
    public long betAmount;
    public long winAmount;
    public long totalAmount;
    public LotteryListItem(float posY, ClientProto.oneBetHistory_Lottery history, int index, LotteryItemPool.ItemType type)
    {
        this.betHistory = history;
        this.itemType = type;
        // y is negated, so posY 300 gives a top of -300 and, with height 100, a bottom of -400.
        this.y = posY * -1f;
        this.length = 100f;
        this.typeIndex = index;
    }
    /// <summary>
    /// Both bounds are strict, so a top exactly on top or bottom counts as out of range.
    /// </summary>
    public bool IsTopInRange(float top, float bottom)
    {
        if (this.y < top && this.y > bottom)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Height comes from the title's typeIndex, not from length. Above 0 gives 116, otherwise 100.
    /// </summary>
    public float GetHisBetBottom()
    {
        if (this.hisBetTitle.typeIndex > 0)
        {
            return this.y - 116f;
        }
        return this.y - 100f;
    }
    public LotteryListItem(float posY, long bet, long win, long total, int index = -1, LotteryItemPool.ItemType type = LotteryItemPool.ItemType.Money)
    {
        this.betAmount = bet;
        this.winAmount = win;
        this.totalAmount = total;
        this.typeIndex = index;
        this.itemType = type;
        this.y = posY * -1f;
        this.length = 100f;
    }
    public LotteryListItem(float posY, LotteryProto.oneBet oneBet, LotteryItemPool.ItemType type)
    {
        this.bet = oneBet;
        this.itemType = type;
        this.y = posY * -1f;
        this.length = 116f;
        if (type == LotteryItemPool.ItemType.Money)
        {
            this.typeIndex = -1;
        }
        else
        {
            // Non-money types store their enum value plus one, so value 2 gives typeIndex 3.
            this.typeIndex = (int)(type + 1);
        }
    }
    public LotteryListItem(float posY, UIGame40HisBetList.TitleData title, LotteryItemPool.ItemType type = LotteryItemPool.ItemType.Title)
    {
        this.hisBetTitle = title;
        this.itemType = type;
        this.y = posY * -1f;
        this.length = 116f;
        this.typeIndex = title.typeIndex;
    }
    public float GetBottom()
    {
        return this.y - this.length;
    }
    /// <summary>
    /// True when either point lies strictly between top and bottom. With y -300 and length 100,
    /// -350 is inside but -300 and -400 are not.
    /// </summary>
    public bool ContainsEither(float first, float second)
    {
        if (this.y > first && first > GetBottom())
        {
            return true;
        }
        if (this.y > second && second > GetBottom())
        {
            return true;
        }
        return false;
    }
    public bool IsBottomInRange(float top, float bottom)
    {
        if (GetBottom() < top && GetBottom() > bottom)
        {
            return true;
        }
        return false;
    }
    public float GetDetailBottom()
    {
        if (this.detailTitle.typeIndex > 0)
        {
            return this.y - 116f;
        }
        return this.y - 100f;
    }
    /// <summary>
    /// This constructor leaves itemType at its initializer value, Money.
    /// </summary>
    public LotteryListItem(float posY, UILotteryDetailsPage.TitleData title)
    {
        this.detailTitle = title;
        this.y = posY * -1f;
        this.length = 116f;
        this.typeIndex = title.typeIndex;
    }
}
