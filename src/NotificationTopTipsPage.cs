/*
 * Sets the banner's text through SetData and, when its close button is pressed, pops the
 * notification page off the page manager by its path.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Banner for a push notification's text.
/// </summary>
public class NotificationTopTipsPage : MonoBehaviour
{
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Button mCloseButton;

    void Awake()
    {
        mCloseButton.onClick.AddListener(OnClickClose);
    }

    public void SetData(string content)
    {
        mContentText.text = content;
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(UIPageManager.NotificationTopTipsPagePath);
    }
}
