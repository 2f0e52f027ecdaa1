using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Which of a seat's two layouts is shown: the one for a table the player sits at, or the one for
/// a table the player watches.
/// </summary>
public enum PlayerMode
{
    enPlayerMode_Game,
    enPlayerMode_Watch,
}

/// <summary>
/// One layout of a seat: name, chips at the table, the bet in front, the two cards, the bet state,
/// the hand's combination and result, and a talk bubble.
/// </summary>
public class UIGame4PlayerPoker : MonoBehaviour
{
    public const float TALK_TIME = 3f;

    public const string CARD_BACK = "card_back";

    /// <summary>
    /// The sprite of a card number from the cards' atlas; a negative number is the card's back.
    /// </summary>
    internal static Sprite GetCardSprite(int card)
    {
        SpriteAtlas atlas = Resources.Load<SpriteAtlas>("SpriteAtlas/cardAtlas");
        return atlas.GetSprite(card >= 0 ? "card_" + card : CARD_BACK);
    }

    /// <summary>
    /// The combinations by the server's card type: 0 is a royal flush, 9 a high card.
    /// </summary>
    private static readonly LocKey[] COMBO_KEYS = new LocKey[]
    {
        LocKey.KEY_GAME4_CARDTYPE_ROYAL_FLUSH,
        LocKey.KEY_GAME4_CARDTYPE_STRAIGHT_FLUSH,
        LocKey.KEY_GAME4_CARDTYPE_4KIND,
        LocKey.KEY_GAME4_CARDTYPE_FULL_HOUSE,
        LocKey.KEY_GAME4_CARDTYPE_FLUSH,
        LocKey.KEY_GAME4_CARDTYPE_STRAIGHT,
        LocKey.KEY_GAME4_CARDTYPE_3KIND,
        LocKey.KEY_GAME4_CARDTYPE_2PAIR,
        LocKey.KEY_GAME4_CARDTYPE_1PAIR,
        LocKey.KEY_GAME4_CARDTYPE_HIGH_CARD,
    };

    [SerializeField]
    private Text mNameText;

    [SerializeField]
    private Text mDeskChipText;

    [SerializeField]
    private GameObject mPokerPanel;

    [SerializeField]
    private Image[] mHandCards;

    [SerializeField]
    private GameObject mCardsStateObj;

    [SerializeField]
    private Text mStateText;

    [SerializeField]
    private GameObject mSelectedObj;

    [SerializeField]
    private UIGame4PlayerChip mBetChip;

    [SerializeField]
    private Text mComboText;

    [SerializeField]
    private Text mWinText;

    [SerializeField]
    private Text mTalkText;

    [SerializeField]
    private GameObject mButtonMark;

    [SerializeField]
    private UIGame4SendCardAnimation mSendCardAnimation;

    [SerializeField]
    private SpriteAtlas mCardAtlas;

    private long mDeskChip;

    public void SetPlayerInfo(ClientProto.RoomMember player)
    {
        mNameText.text = player.name;
    }

    /// <summary>
    /// Clears the hand: cards, bet, state, combination, result, the turn and button marks and the
    /// talk bubble.
    /// </summary>
    public void HideAllPlayerPokerPanel()
    {
        mSendCardAnimation.ResetAnimation();
        mPokerPanel.SetActive(false);
        for (int i = 0; i < mHandCards.Length; i++)
        {
            mHandCards[i].gameObject.SetActive(false);
        }
        mBetChip.Init();
        mCardsStateObj.SetActive(false);
        mSelectedObj.SetActive(false);
        HidePlayerState();
        HidePlayerCombo();
        mWinText.gameObject.SetActive(false);
        mButtonMark.SetActive(false);
        StopCoroutine("TalkLater");
        mTalkText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Also clears the name and the chips: a seat nobody sat at.
    /// </summary>
    public void HideAll()
    {
        HideAllPlayerPokerPanel();
        mNameText.text = string.Empty;
        SetDeskChip(0L);
        mDeskChipText.text = string.Empty;
    }

    public void HidePlayerState()
    {
        StopCoroutine("ShowStateLater");
        mStateText.gameObject.SetActive(false);
    }

    public void HideCardsState()
    {
        mCardsStateObj.SetActive(false);
    }

    public void SetPokerPanelShow(bool isShow)
    {
        mPokerPanel.SetActive(isShow);
    }

    public void SetSelected(bool isSelected)
    {
        mSelectedObj.SetActive(isSelected);
    }

    /// <summary>
    /// The chips at the table.
    /// </summary>
    public void SetDeskChip(long chips)
    {
        mDeskChip = chips;
        mDeskChipText.text = WriteAllCoinData.coinFomat(chips);
    }

    public long GetDeskChip()
    {
        return mDeskChip;
    }

    /// <summary>
    /// The bet in front of the seat is taken away.
    /// </summary>
    public void ResetDeskChip()
    {
        mBetChip.HideChips();
    }

    /// <summary>
    /// The chips at the table, the bet in front and, when above 0, the amount won.
    /// </summary>
    public void SetPlayerChipInfo(long ownChip, long deskChip, long winChip)
    {
        SetDeskChip(ownChip);
        if (deskChip > 0L)
        {
            mBetChip.ShowChips(deskChip);
        }
        else
        {
            mBetChip.HideChips();
        }
        ShowWin(winChip);
    }

    public void SetBetGoldState(ETexasWinType type, long turnAllChip)
    {
        mStateText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(type);
        if (turnAllChip > 0L)
        {
            mBetChip.ShowChips(turnAllChip);
        }
    }

    public void ShowPlayerState(float behindTime)
    {
        StopCoroutine("ShowStateLater");
        StartCoroutine("ShowStateLater", behindTime);
    }

    private IEnumerator ShowStateLater(float behindTime)
    {
        if (behindTime > 0f)
        {
            yield return new WaitForSeconds(behindTime);
        }
        mStateText.gameObject.SetActive(true);
    }

    public void ShowGiveUp()
    {
        SetBetGoldState(ETexasWinType.FOLD, 0L);
        mStateText.gameObject.SetActive(true);
        mCardsStateObj.SetActive(true);
    }

    /// <summary>
    /// Plays the state's clip, only for a player in the hand.
    /// </summary>
    public void SetPlayBetGoldAndTalkSFX(long state, bool isPlaying)
    {
        if (isPlaying)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_GAME4_BET_PREFIX + (ETexasWinType)state);
        }
    }

    /// <summary>
    /// Shows the cards, a negative id as a card's back; with isAnimation each card flies in first.
    /// </summary>
    public void SetPlayerCards(int[] pokerArray, bool isAnimation, float behindTime)
    {
        mPokerPanel.SetActive(true);
        if (isAnimation)
        {
            mSendCardAnimation.Play(mPokerPanel.transform, behindTime, () => ShowCards(pokerArray));
        }
        else
        {
            ShowCards(pokerArray);
        }
    }

    public void SetSelfCards(int[] pokerArray, bool isAnimation)
    {
        SetPlayerCards(pokerArray, isAnimation, 0f);
    }

    /// <summary>
    /// Shows rCardNum cards, the first sCardNum of them face up as last shown, the others as backs.
    /// </summary>
    public void UpdatePlayerCardNum(int rCardNum, int sCardNum)
    {
        mPokerPanel.SetActive(rCardNum > 0);
        for (int i = 0; i < mHandCards.Length; i++)
        {
            mHandCards[i].gameObject.SetActive(i < rCardNum);
            if (i >= sCardNum)
            {
                mHandCards[i].sprite = mCardAtlas.GetSprite(CARD_BACK);
            }
        }
    }

    private void ShowCards(int[] pokerArray)
    {
        for (int i = 0; i < mHandCards.Length; i++)
        {
            bool has = pokerArray != null && i < pokerArray.Length;
            mHandCards[i].gameObject.SetActive(has);
            if (has)
            {
                mHandCards[i].sprite = mCardAtlas.GetSprite(pokerArray[i] >= 0 ? "card_" + pokerArray[i] : CARD_BACK);
            }
        }
    }

    public UIGame4SendCardAnimation GetSendCardAnimation()
    {
        return mSendCardAnimation;
    }

    public Transform GetPokerPanelShowHandPokerRectTransform()
    {
        return mPokerPanel.transform;
    }

    /// <summary>
    /// With isFly the bet in front flies to the pot, quicker unless isPlayNormalFlay, and the tween
    /// is returned; without, the bet is put back at its place.
    /// </summary>
    public Tween FlyChipToPot(bool isFly, Transform targetPot, bool isPlayNormalFlay)
    {
        if (!isFly || !mBetChip.gameObject.activeSelf)
        {
            mBetChip.Init();
            return null;
        }
        return mBetChip.FlyTo(targetPot, isPlayNormalFlay ? UIGame4PlayerChip.FLY_TIME : UIGame4PlayerChip.FLY_TIME / 2f);
    }

    /// <summary>
    /// At the showdown: the two cards face up and the combination's name.
    /// </summary>
    public void UpdatePlayerCombo(TexaspokerProto.CmpPlayer cmpPlayer, int[] SelfCards)
    {
        ShowCards(SelfCards);
        mPokerPanel.SetActive(true);
        mComboText.text = cmpPlayer.cardType >= 0 && cmpPlayer.cardType < COMBO_KEYS.Length ? LMMonoSingleton<LocManager>.GetInstance().GetText(COMBO_KEYS[cmpPlayer.cardType]) : string.Empty;
        mComboText.gameObject.SetActive(true);
    }

    public void HidePlayerCombo()
    {
        mComboText.gameObject.SetActive(false);
    }

    public void ShowCMPResult(TexaspokerProto.PotCmpRes potCmpRes)
    {
        SetDeskChip(potCmpRes.jetton);
        ShowWin(potCmpRes.winChip);
    }

    private void ShowWin(long winChip)
    {
        mWinText.text = "+" + WriteAllCoinData.coinFomat(winChip);
        mWinText.gameObject.SetActive(winChip > 0L);
    }

    /// <summary>
    /// The showdown's time is over: the combination and the amount won go.
    /// </summary>
    public void CallbackCombo()
    {
        HidePlayerCombo();
        mWinText.gameObject.SetActive(false);
    }

    public void ShowPlayerTalk(string text, float behindTime)
    {
        StopCoroutine("TalkLater");
        mTalkText.text = text;
        StartCoroutine("TalkLater", behindTime);
    }

    private IEnumerator TalkLater(float behindTime)
    {
        if (behindTime > 0f)
        {
            yield return new WaitForSeconds(behindTime);
        }
        mTalkText.gameObject.SetActive(true);
        yield return new WaitForSeconds(TALK_TIME);
        mTalkText.gameObject.SetActive(false);
    }

    /// <summary>
    /// A seat of a past hand: name, cards face up, the amount won and the dealer's button.
    /// </summary>
    public void SetHisInfo(TexaspokerProto.hisMemberInfo information, bool isButton)
    {
        HideAllPlayerPokerPanel();
        mNameText.text = information.name;
        ShowCards(information.handCards);
        mPokerPanel.SetActive(true);
        ShowWin(information.winChip);
        mButtonMark.SetActive(isButton);
    }
}
