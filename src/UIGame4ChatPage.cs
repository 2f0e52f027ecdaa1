/*
 * Runs a slide-in chat panel with two tabs. The chat tab holds emoji and short-message buttons
 * built from lobby lists, and the move-log tab shows the newest lines of a move list that the
 * caller owns. Init must run first: it sets the tab toggles, keeps a reference to the caller's
 * list, builds the buttons, starts the show tween and shows the chosen tab. Update then redraws
 * the log only when the caller's list no longer matches the last drawn copy. Closing slides the
 * panel out and pops the page when the tween ends, while picking an emoji or message pops the page
 * at once and sends the choice through the lobby manager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using LMGame;

public class UIGame4ChatPage : MonoBehaviour {
    #region Private Fields

    [SerializeField]
    Image mRootImage;
    [SerializeField]
    Button mCloseButton;
    [SerializeField]
    Button mCloseMask;

    [SerializeField]
    GameObject mEmotionRootObj;
    [SerializeField]
    GameObject mEmotionPrefabObj;

    [SerializeField]
    GameObject mShorMsgRootObj;
    [SerializeField]
    GameObject mShorMsgPrefabObj;

    [SerializeField]
    GameObject mChatTransFather;
    [SerializeField]
    GameObject mGameMoveTransFather;

    [SerializeField]
    Toggle mTapBarChat;
    [SerializeField]
    Toggle mTapBarGameMove;
    [SerializeField]
    Text mGameMoveText;
    [SerializeField]
    ScrollRect mGameMoveScroll;

    [SerializeField]
    Sprite[] mEmojItemSprite;

    /// <summary>
    /// Holds the caller's list itself, not a copy, so entries the caller adds after Init reach the
    /// change check in SetGameMoveListContent.
    /// </summary>
    List<string> mOriginalGameMoveList;
    #endregion

    #region Public Properties
    public static string[] CARD_TYPE_SHOW = new string[] { "♦", "♥", "♣", "♠" };
    /// <summary>
    /// Caps how many of the newest moves are rendered into the log text.
    /// </summary>
    public static int MAX_LENGTH = 180;
    #endregion

    #region Unity Methods

    private void Update() {
        // Runs the change check once every ten frames; at 60 fps that is six checks a second.
        if (Time.frameCount % 10 == 0) {
            SetGameMoveListContent();
        }
    }

    /// <summary>
    /// Handlers are added on enable and removed on disable, so enabling again does not stack
    /// duplicate listeners. Only the chat toggle is watched, and its handler reads isOn, so it
    /// covers both tab directions.
    /// </summary>
    private void OnEnable() {
        mCloseMask.onClick.AddListener(OnCloseClick);
        mCloseButton.onClick.AddListener(OnCloseClick);
        mTapBarChat.onValueChanged.AddListener(OnToggleChanged);
    }

    void Start() {
    }
    private void OnDisable() {
        mCloseMask.onClick.RemoveListener(OnCloseClick);
        mCloseButton.onClick.RemoveListener(OnCloseClick);
        mTapBarChat.onValueChanged.RemoveListener(OnToggleChanged);
    }    
    #endregion

    private void OnCloseClick() {
        SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_GAME4_CHOOSE);
        // The hide offsets mirror the show offsets in Init: portrait goes from Y 244 to -244, and
        // landscape goes from X -358 to -778. The page is popped only in the completion callback,
        // so the panel stays until the slide ends.
        if (gameObject.name.ToLower().EndsWith("v")) {
            mRootImage.rectTransform.DOAnchorPosY(-244, 0.4f).SetEase(Ease.OutQuad).OnComplete(OnHideVerticalComplete);
        } else {
            mRootImage.rectTransform.DOAnchorPosX(-778, 0.25f).SetEase(Ease.OutQuad).OnComplete(OnHideHorizontalComplete);
        }
    }

    private void OnDestroy() {
        mRootImage = null;
        mCloseButton = null;
        mCloseMask = null;

        mEmotionRootObj = null;
        mEmotionPrefabObj = null;

        mShorMsgRootObj = null;
        mShorMsgPrefabObj = null;

        mTapBarChat = null;
        mTapBarGameMove = null;
        mGameMoveText = null;
    }

    private static void OnShowHorizontalComplete() {
    }

    /// <summary>
    /// The visible tab depends only on the chat toggle. A vertical normalized position of 0 scrolls
    /// to the bottom, where the newest move is.
    /// </summary>
    internal void SetTapContentShow() {
        if (mTapBarChat.isOn) {
            UIGame4Root.GetInstance().BtnPrepar(true);
            mChatTransFather.gameObject.SetActive(true);
            mGameMoveTransFather.gameObject.SetActive(false);
        } else {
            UIGame4Root.GetInstance().BtnPrepar(false);
            mChatTransFather.gameObject.SetActive(false);
            mGameMoveTransFather.gameObject.SetActive(true);
            mGameMoveScroll.verticalNormalizedPosition = 0;
        }
    }
    /// <summary>
    /// Copy of the list as last rendered, which SetGameMoveListContent compares against the
    /// caller's list.
    /// </summary>
    private List<string> mShowContentList = new List<string>();
    private static void OnHideHorizontalComplete() {
        UIPageManager.PopPage(UIPageManager.Game4ChatPagePath);
    }
    /// <summary>
    /// The parameter shadows the field, so the field is assigned through this.
    /// </summary>
    public void Init(List<string> mOriginalGameMoveList, bool isMsgOn) {
        // When chat is off for the player, the chat tab is hidden and the move log is forced on,
        // whatever the caller asked for.
        if (!LoginManager.GetInstance().IsShowChat()) {
            isMsgOn = false;
            mTapBarChat.gameObject.SetActive(false);
        }
        if (isMsgOn) {
            mTapBarChat.isOn = true;
            mTapBarGameMove.isOn = false;
        } else {
            mTapBarChat.isOn = false;
            mTapBarGameMove.isOn = true;
        }
        this.mOriginalGameMoveList = mOriginalGameMoveList;
        // Passing false forces the first render. With an empty caller list the counts would match
        // the empty snapshot, and the log text would never be set.
        SetGameMoveListContent(false);
        List<LMGame.ChatEmojItem> emotionItemList = LobbyManager.GetInstance().GetEmojList("4");
        for (int i = 0; i < emotionItemList.Count; i++) {
            GameObject itemObj = GameObject.Instantiate(mEmotionPrefabObj);
            if (itemObj != null) {
                // SetParent keeps the world transform by default, so scale and local position are
                // reset to fit the layout parent.
                itemObj.transform.SetParent(mEmotionRootObj.transform);
                itemObj.transform.localScale = new Vector3(1, 1, 1);
                itemObj.transform.localPosition = Vector3.zero;
                UIGame4ChatEmotionItem item = itemObj.GetComponent<UIGame4ChatEmotionItem>();
                if (item != null) {
                    // Gives each item a reference back to this page.
                    item.mFather = this;
                    item.SetContent(emotionItemList[i], mEmojItemSprite);
                }
            }
        }

        List<LMGame.ChatCommonItem> shortMsgItemList = LobbyManager.GetInstance().GetCommonStringList("4");
        for (int i = 0; i < shortMsgItemList.Count; i++) {
            GameObject itemObj = GameObject.Instantiate(mShorMsgPrefabObj);
            if (itemObj != null) {
                itemObj.transform.SetParent(mShorMsgRootObj.transform);
                itemObj.transform.localScale = new Vector3(1, 1, 1);
                itemObj.transform.localPosition = Vector3.zero;
                UIGame4ChatShortMsgItem item = itemObj.GetComponent<UIGame4ChatShortMsgItem>();
                if (item != null) {
                    item.mFather = this;
                    item.SetContent(shortMsgItemList[i]);
                }
            }
        }

        // A GameObject name ending in "v" selects the portrait layout, which slides on Y. Any
        // other name slides on X. The show and hide offsets here must stay paired with those in
        // OnCloseClick.
        if (gameObject.name.ToLower().EndsWith("v")) {
            // The slide waits 0.1 s and then runs for 0.4 s.
            mRootImage.rectTransform.DOAnchorPosY(244, 0.4f).SetDelay(0.1F).SetEase(Ease.OutQuad).OnComplete(OnShowVerticalComplete);
        } else {
            mRootImage.rectTransform.DOAnchorPosX(-358, 0.4f).SetDelay(0.1F).SetEase(Ease.OutQuad).OnComplete(OnShowHorizontalComplete);
        }
        SetTapContentShow();
    }

    private static void OnHideVerticalComplete() {
        UIPageManager.PopPage(UIPageManager.Game4ChatPagePath);
    }
    private static void OnShowVerticalComplete() {
    }

    public void OnToggleChanged(bool tValueMsgChat) {
        // Treats the page's sibling index as 0 or 1, so 1 - index picks the other child. At index
        // 0 it messages child 1, and at index 1 it messages child 0, so both pages refresh their
        // tabs.
        int siblingIndex = gameObject.transform.GetSiblingIndex();
        transform.parent.GetChild(1 - siblingIndex).SendMessage("SetTapContentShow");
        SetTapContentShow();
    }
 
    /// <summary>
    /// With bycheck true, it returns early unless the counts differ or some entry differs, checked
    /// in order.
    /// </summary>
    private void SetGameMoveListContent(bool bycheck = true) {
        if (bycheck) {
            bool changed = false;
            if (mShowContentList.Count == mOriginalGameMoveList.Count) {
                for (int i = 0; i < mShowContentList.Count; i++) {
                    if (mShowContentList[i] != mOriginalGameMoveList[i]) {
                        changed = true;
                        break;
                    }
                }
            } else {
                changed = true;
            }
            if (changed == false) {
                return;
            }
        }
        mShowContentList.Clear();
        mShowContentList.AddRange(mOriginalGameMoveList);

        string moveText = string.Empty;
        // With 200 moves, index starts at 20, so entries 20 to 199 render as 180 lines, each
        // ending in a newline.
        int index = mShowContentList.Count > MAX_LENGTH ? mShowContentList.Count - MAX_LENGTH : 0;
        for (; index < mShowContentList.Count; index++) {
            moveText += mShowContentList[index] + "\n";
        }
        mGameMoveText.text = moveText;
        // Only the height is changed, set to the text's preferred height so the scroll content
        // fits every rendered line.
        mGameMoveText.GetComponent<RectTransform>().sizeDelta = new Vector2(mGameMoveText.GetComponent<RectTransform>().sizeDelta.x, mGameMoveText.preferredHeight);
    }

    public void OnClickEmotion(GameObject gGameObj, string address) {
        SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_GAME4_CHOOSE);
        // The page is popped before the message is sent; the true flag marks an emoji and the
        // false flag below marks a text message.
        UIPageManager.PopPage(UIPageManager.Game4ChatPagePath);
        LobbyManager.GetInstance().SendShowMessage(true, address);
    }
    public void OnClickShortMsgItem(GameObject gGameObj, string msg) {
        UIPageManager.PopPage(UIPageManager.Game4ChatPagePath);
        LobbyManager.GetInstance().SendShowMessage(false, msg);
    }
}
