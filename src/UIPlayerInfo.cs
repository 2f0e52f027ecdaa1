/*
 * Shows the logged-in account's head icon, name and coin count. Start fills them in once. While
 * the object is enabled, handlers for global events 3 and 18 re-read the account from LoginManager
 * and refresh the head and name, or the coins. Clicking the head button opens the profile page.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

public class UIPlayerInfo : MonoBehaviour {

    /// <summary>
    /// The same event ids are added in OnEnable and removed in OnDisable, so the handlers are
    /// registered only while this object is enabled.
    /// </summary>
    private const int kGetRoleInfoEvent = 3;
    private const int kCoinChangedEvent = 18;

        [SerializeField]
    private Button mHeadButton;
    [SerializeField]
    private Image mHeadImage;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mChipsText;
    /// <summary>
    /// When this is 6, the coin count is divided by 100 before formatting. For example, 12345 shows
    /// as 123 because long division truncates.
    /// </summary>
    [SerializeField]
    private int CurId;

    void OnDestroy()
    {
        mHeadButton = null;
        mHeadImage = null;
        mNameText = null;
        mChipsText = null;
    }


    /// <summary>
    /// The event id and param are ignored, and the current account is read again from LoginManager.
    /// </summary>
    private void OnEventForGetCurRoleMessage(int eventId, object param)
    {
        int headId = 0;
        AccountBaseInfo accountInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (accountInfo != null)
        {
            string icon = accountInfo.icon;
            // A null or empty icon gives head 0. Any other value must be numeric, since int.Parse
            // throws on anything else.
            if (icon == null || (icon != null && icon.Length == 0))
            {
                headId = 0;
            }
            else
            {
                headId = int.Parse(icon);
            }
        }
        Sprite headSprite = UIPageManager.getHeadSprite(headId);
        // The sprite is replaced only when the lookup returns one, so an unknown head id keeps the
        // current image.
        if (headSprite != null && mHeadImage != null)
        {
            mHeadImage.sprite = headSprite;
        }

        if (accountInfo != null)
        {
            mNameText.text = accountInfo.name;
        }
    }

    void OnEnable()
    {
        GlobalEventNotify.GetInstance().AddEvent(kGetRoleInfoEvent, OnEventForGetCurRoleMessage);
        GlobalEventNotify.GetInstance().AddEvent(kCoinChangedEvent, OnEventForPlayerCoinChanged);

        // The listener is added on each enable and removed on each disable, so one click never
        // calls OnClickEventForPerson twice.
        mHeadButton.onClick.AddListener(OnClickEventForPerson);
    }
    // Use this for initialization
    void Start()
    {
        AccountBaseInfo accountInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (accountInfo != null)
        {
            string playerName = accountInfo.name;
            mNameText.text = playerName;

            long coin = accountInfo.coin;
            if (CurId == 6)
            {
                coin = coin / 100;
            }
            mChipsText.text = WriteAllCoinData.coinFomat(coin);
            int headId = 0;
            string icon = accountInfo.icon;
            if (icon == null || (icon != null && icon.Length == 0))
            {
                headId = 0;
            }
            else
            {
                headId = int.Parse(icon);
            }
            Sprite headSprite = UIPageManager.getHeadSprite(headId);
            if (headSprite != null)
            {
                mHeadImage.sprite = headSprite;
            }
        }
    }

    /// <summary>
    /// Only the chips text changes here. Name and head are left to the role-info handler.
    /// </summary>
    private void OnEventForPlayerCoinChanged(int eventId, object param)
    {
        AccountBaseInfo accountInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        if (accountInfo != null)
        {
            long coin = accountInfo.coin;
            if (CurId == 6)
            {
                coin = coin / 100;
            }
            mChipsText.text = WriteAllCoinData.coinFomat(coin);
        }
    }
        void OnClickEventForPerson()
    {
        Debug.Log("弹出用户详情");
        SoundManager.GetInstance().PlayEffect("ButtonClick");
        // If the page fails to open, nothing else happens.
        GameObject profileObject = UIPageManager.OpenPage(UIPageManager.ProfilePagePath);
        if (profileObject != null)
        {
            UIProfilePage profilePage = profileObject.GetComponent<UIProfilePage>();
            if (profilePage != null)
            {
                profilePage.UpdateCurPage();
            }
        }
    }

    void OnDisable()
    {
        // When the accessor returns null, handler removal is skipped, but the button listener is
        // still removed below.
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEvent(kGetRoleInfoEvent, OnEventForGetCurRoleMessage);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEvent(kCoinChangedEvent, OnEventForPlayerCoinChanged);
        }

        mHeadButton.onClick.RemoveListener(OnClickEventForPerson);
    }
}
