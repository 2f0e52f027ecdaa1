using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bank page: opened for saving or taking out, from the lobby or from a table.
/// </summary>
public class UIBankPageForVertical : MonoBehaviour
{
    [SerializeField]
    private Button mCloseButton;

    private bool mIsSave;
    private string mRoomId;

    void Awake()
    {
        mCloseButton.onClick.AddListener(OnClickClose);
    }

    public void OpenBankPage(bool isSave, bool showBack, string roomId, bool fromGame = false)
    {
        mIsSave = isSave;
        mRoomId = roomId;
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(gameObject.name);
    }
}
