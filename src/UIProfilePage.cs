/*
 * Fills the profile with the logged-in account's name, id, formatted chips and head picture each
 * time UpdateCurPage is called, and pops the page when close is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

/// <summary>
/// The player's profile: name, id, chips and avatar.
/// </summary>
public class UIProfilePage : MonoBehaviour
{
    [SerializeField]
    private Image mHeadImage;
    [SerializeField]
    private Text mNameText;
    [SerializeField]
    private Text mIdText;
    [SerializeField]
    private Text mChipsText;
    [SerializeField]
    private Button mCloseButton;

    void Awake()
    {
        mCloseButton.onClick.AddListener(OnClickClose);
    }

    void OnDestroy()
    {
        // Pairs with the listener added in Awake, so the button holds no handler of a destroyed
        // page.
        mCloseButton.onClick.RemoveListener(OnClickClose);
    }

    public void UpdateCurPage()
    {
        AccountBaseInfo accountInfo = LoginManager.GetInstance().GetAccountBaseInfo();
        // Before an account is known, every text and the picture keep whatever they showed before.
        if (accountInfo == null)
        {
            return;
        }
        mNameText.text = accountInfo.name;
        mIdText.text = accountInfo.id;
        mChipsText.text = WriteAllCoinData.coinFomat(accountInfo.coin);
        // An empty or non-numeric icon shows head 0.
        int headId;
        int.TryParse(accountInfo.icon, out headId);
        mHeadImage.sprite = UIPageManager.getHeadSprite(headId);
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(UIPageManager.ProfilePagePath);
    }
}
