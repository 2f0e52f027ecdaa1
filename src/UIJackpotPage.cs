/*
 * Shows the latest jackpot winners for two games, split across four win-type tabs. Awake wires the
 * tab and game buttons, registers HandleQueryJackpotWinList for event 15 and labels the tabs.
 * ShowJackpotPage or a game button shows the wait circle and sends a query with game code "4" or
 * "5". The reply handler stores the result in mShowData, relabels the tabs for mENCurGame and
 * draws tab 0. onSelectBar then finds the group for the chosen tab and fills the content rows
 * newest first, walking the item list backward and wrapping at zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

public class UIJackpotPage : MonoBehaviour
{
    /// <summary>
    /// Chooses which labels SetWinTypeStrs loads; DEFAULT gets the same labels as TEXAS, and the
    /// field stays DEFAULT until a game button is pressed.
    /// </summary>
    private enum EnGame
    {
        DEFAULT,
        TEXAS,
        DOMINO,
    }

    /// <summary>
    /// Message id under which GlobalEventNotify delivers the win-list reply; it is added in Awake
    /// and removed in OnDestroy.
    /// </summary>
    private const int EVENT_QUERY_JACKPOT_WINLIST = 15;

    [SerializeField]
    private Button mBackButton;
    [SerializeField]
    private GameObject mWaitCircle;
    /// <summary>
    /// Awake reads entries 0 to 3, and SetButtonText reads mWinTypeStrs[i], so this array needs
    /// exactly four tabs, each with "Image" and "Text" children.
    /// </summary>
    [SerializeField]
    private Transform[] mTapBar;
    /// <summary>
    /// Result rows, each with date, name, prize, win and roomId children; the array length caps how
    /// many winners are shown.
    /// </summary>
    [SerializeField]
    private Transform[] mContent;
    [SerializeField]
    private Button mTexasItemButton;
    [SerializeField]
    private Button mDuominoButton;

    Color mBarTextChooseColor = new Color(1, 1, 1, 1);
    Color mBarTextNotChooseColor = new Color(95.0f / 255.0f, 142.0f / 255.0f, 222.0f / 255.0f, 1);

    private EnGame mENCurGame;

    private string[] mWinTypeStrs;

    /// <summary>
    /// Last reply received; null means no reply since initUI, which makes onSelectBar ignore tab
    /// clicks.
    /// </summary>
    private SC_CMD_QUERY_JACKPOT_WINLIST mShowData;
    void OnEnable()
    {
        // Paired with the removal in OnDisable so the listener is not added twice when the page is
        // re-enabled.
        mBackButton.onClick.AddListener(onClickBack);
    }
    // Use this for initialization
    void Start()
    {

    }
    private void initUI()
    {
        Debug.LogError("initUI");
        mShowData = null;
        // forceShow resets the tab highlight to the first tab even though mShowData was just
        // cleared; with no data the rows are left alone, so the loop below hides them.
        onSelectBar(0, true);
        for (int i = 0; i < mContent.Length; i++)
        {
            mContent[i].gameObject.SetActive(false);
        }
        mWaitCircle.gameObject.SetActive(true);
    }

    //设置搜索类型
    private void SetWinTypeStrs()
    {
        // Always four labels; entry i labels tab i and matches jackPotType i + 1 in the reply.
        mWinTypeStrs = new string[4];
        switch (mENCurGame)
        {
            case EnGame.TEXAS:
                mWinTypeStrs[0] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_ROYAL_FLUSH);
                mWinTypeStrs[1] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_STRAIGHT_FLUSH);
                mWinTypeStrs[2] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_4KIND);
                mWinTypeStrs[3] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_FULL_HOUSE);
                break;
            case EnGame.DOMINO:
                mWinTypeStrs[0] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocGame5Key.KEY_GAME5_WIN_TYPE_SIX_GOD);
                mWinTypeStrs[1] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocGame5Key.KEY_GAME5_WIN_TYPE_TWIN_SERIES);
                mWinTypeStrs[2] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocGame5Key.KEY_GAME5_WIN_TYPE_BIG_SERIES);
                mWinTypeStrs[3] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocGame5Key.KEY_GAME5_WIN_TYPE_SMALL_SERIES);
                break;
            default:
                mWinTypeStrs[0] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_ROYAL_FLUSH);
                mWinTypeStrs[1] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_STRAIGHT_FLUSH);
                mWinTypeStrs[2] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_4KIND);
                mWinTypeStrs[3] = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_CARDTYPE_FULL_HOUSE);
                break;
        }
    }

    //设置搜索文本
    private void SetButtonText()
    {
        for (int i = 0; i < mTapBar.Length; i++)
        {
            mTapBar[i].Find("Text").GetComponent<Text>().text = mWinTypeStrs[i];
        }
    }

    public void ShowJackpotPage()
    {
        initUI();
        // Queries code "4", matching the Texas mark that Awake set, but leaves mENCurGame
        // unchanged.
        LMMonoSingleton<LobbyManager>.GetInstance().searchJackpotHint("4");
    }

    private void Awake()
    {
        mTexasItemButton.gameObject.transform.Find("Value").GetComponent<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_TITLE);
        mDuominoButton.gameObject.transform.Find("Value").GetComponent<Text>().text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocGame5Key.KEY_TITLE);
        //查询制订请求结果
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(EVENT_QUERY_JACKPOT_WINLIST, HandleQueryJackpotWinList);

        // BarTab设置回调
        mTapBar[0].GetComponent<Button>().onClick.AddListener(onButtonTapBar0);
        mTapBar[1].GetComponent<Button>().onClick.AddListener(onButtonTapBar1);
        mTapBar[2].GetComponent<Button>().onClick.AddListener(onButtonTapBar2);
        mTapBar[3].GetComponent<Button>().onClick.AddListener(onButtonTapBar3);

        // 菜单设置回调
        mTexasItemButton.onClick.AddListener(onButtonTexasItem);
        mDuominoButton.onClick.AddListener(onButtonDominoItem);
        //根据游戏设置搜索条目
        SetWinTypeStrs();

        //设置搜索条目
        SetButtonText();

        // Only sets the selection mark; no query is sent until ShowJackpotPage or a game button is
        // used.
        onSelectItem(mTexasItemButton.gameObject);
    }

    private void OnDisable()
    {
        mBackButton.onClick.RemoveListener(onClickBack);
    }
    private void onClickBack()
    {
        Debug.Log("关闭 Jackpot");
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);
        UIPageManager.PopPage(UIPageManager.JackpotPagePath);
    }

    void OnDestroy()
    {
        mBackButton = null;
        // Removes the handler so the notifier stops calling into this destroyed page.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEvent(EVENT_QUERY_JACKPOT_WINLIST, HandleQueryJackpotWinList);
    }

    void onButtonTapBar0()
    {
        onSelectBar(0);
    }

    void onButtonTapBar1()
    {
        onSelectBar(1);
    }

    void onButtonTapBar2()
    {
        onSelectBar(2);
    }

    void onButtonTapBar3()
    {
        onSelectBar(3);
    }

    void onButtonTexasItem()
    {
        onSelectTexasItem(mTexasItemButton.gameObject);
    }

    void onButtonDominoItem()
    {
        onSelectDominoItem(mDuominoButton.gameObject);
    }

    public void HandleQueryJackpotWinList(int iMsgID, object iParam)
    {
        Debug.LogError("HandleQueryJackpotWinList");
        // If info is not the expected reply type, the as-cast gives null, so the redraw below
        // returns early and tab clicks stay ignored.
        mShowData = ((struGameEvent)iParam).info as SC_CMD_QUERY_JACKPOT_WINLIST;
        mWaitCircle.gameObject.SetActive(false);
        SetWinTypeStrs();
        SetButtonText();
        // Redraws the first tab without forceShow, so nothing changes when the cast above produced
        // null.
        onSelectBar(0);
    }

    //设置游戏搜索
    void onSelectBar(int index, bool forceShow = false)
    {
        Debug.LogError("SelectBar：" + index + ":" + mShowData);
        if (!forceShow && mShowData == null)
        {
            return;
        }
        for (int j = 0; j < mTapBar.Length; j++)
        {
            var iter = mTapBar[j];
            if (j == index)
            {
                iter.Find("Image").gameObject.SetActive(true);
                iter.Find("Text").GetComponent<Text>().color = mBarTextChooseColor;
            }
            else
            {
                iter.Find("Image").gameObject.SetActive(false);
                iter.Find("Text").GetComponent<Text>().color = mBarTextNotChooseColor;
            }
        }

        if (mShowData != null)
        {
            //查询总个数
            int jpItemCount = 0;
            JackPotGroup jpGroup = null;
            if (mShowData.body != null && mShowData.body.jackpotGroupList != null)
            {
                for (int i = 0; i < mShowData.body.jackpotGroupList.Length; i++)
                {
                    // The tab index is one less than jackPotType; if several groups share a type,
                    // the last one wins.
                    if (mShowData.body.jackpotGroupList[i].jackPotType == index + 1)
                    {
                        jpGroup = mShowData.body.jackpotGroupList[i];
                        jpItemCount = mShowData.body.jackpotGroupList[i].itemList == null ? 0 : mShowData.body.jackpotGroupList[i].itemList.Length;
                    }
                }
            }

            //获得最新的索引
            int itemIndex = 0;
            string winTypeStr = mWinTypeStrs[index];
            if (jpGroup != null)
            {
                // nextSaveIndex is read as the slot that takes the next record, so the slot before
                // it holds the newest. Example: with five items and nextSaveIndex 2, rows read
                // slots 1, 0, 4, 3 and 2; with nextSaveIndex 0, reading starts at slot 4.
                itemIndex = jpGroup.nextSaveIndex - 1;
                if (itemIndex < 0)
                {
                    itemIndex = jpItemCount - 1;
                }
            }

            for (int i = 0; i < mContent.Length; i++)
            {
                // Rows past the item count are hidden; for example, three items and five rows
                // leave rows 3 and 4 hidden. When there are more items than rows, only the newest
                // are shown.
                if (jpItemCount > i)
                {
                    JackPotItem data = jpGroup.itemList[itemIndex];
                    mContent[i].Find("date").GetComponent<Text>().text = data.date;
                    mContent[i].Find("name").GetComponent<Text>().text = data.name;
                    // The prize column shows the tab's win-type label, not data from the item.
                    mContent[i].Find("prize").GetComponent<Text>().text = winTypeStr;
                    mContent[i].Find("win").GetComponent<Text>().text = data.win.ToString();
                    mContent[i].Find("roomId").GetComponent<Text>().text = data.roomId.ToString();
                    mContent[i].gameObject.SetActive(true);
                    itemIndex--;
                    if (itemIndex < 0)
                    {
                        itemIndex = jpItemCount - 1;
                    }
                }
                else
                {
                    mContent[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void onSelectDominoItem(GameObject target)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        onSelectItem(target);
        // The wait circle stays up until the reply arrives; mShowData is not cleared here, so tab
        // clicks keep drawing the previous reply until then.
        mWaitCircle.gameObject.SetActive(true);
        // Set before the query so the reply handler loads this game's tab labels.
        mENCurGame = EnGame.DOMINO;
        LMMonoSingleton<LobbyManager>.GetInstance().searchJackpotHint("5");
    }
    void onSelectTexasItem(GameObject target)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        onSelectItem(target);
        mWaitCircle.gameObject.SetActive(true);
        mENCurGame = EnGame.TEXAS;
        LMMonoSingleton<LobbyManager>.GetInstance().searchJackpotHint("4");
    }

    void onSelectItem(GameObject target)
    {
        // Any target other than the Texas button marks the Domino button.
        if (target == mTexasItemButton.gameObject)
        {
            mTexasItemButton.transform.Find("Mark").gameObject.SetActive(true);
            mDuominoButton.transform.Find("Mark").gameObject.SetActive(false);
        }
        else
        {
            mTexasItemButton.transform.Find("Mark").gameObject.SetActive(false);
            mDuominoButton.transform.Find("Mark").gameObject.SetActive(true);
        }
    }
}
