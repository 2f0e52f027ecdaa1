using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announcement shown after login; closing it goes on to the lobby.
/// </summary>
public class UIAnnouncementPage : MonoBehaviour
{
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Button mCloseButton;

    void Awake()
    {
        mCloseButton.onClick.AddListener(OnClickClose);
    }

    public void ShowAnnouncement(string content)
    {
        mContentText.text = content;
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(UIPageManager.AnnouncementPagePath);
        LoginManager.GetInstance().OpenGameManager();
    }
}
