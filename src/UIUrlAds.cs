using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Advertising page: the link the server sends, opened in the browser on request.
/// </summary>
public class UIUrlAds : MonoBehaviour
{
    [SerializeField]
    private Text mUrlText;
    [SerializeField]
    private Button mOpenButton;
    [SerializeField]
    private Button mCloseButton;

    private string mUrl;

    void Awake()
    {
        mOpenButton.onClick.AddListener(OnClickOpen);
        mCloseButton.onClick.AddListener(OnClickClose);
    }

    public void ShowUrl(string url)
    {
        mUrl = url;
        mUrlText.text = url;
    }

    void OnClickOpen()
    {
        Application.OpenURL(mUrl);
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(UIPageManager.urlAdsPagePath);
    }
}
