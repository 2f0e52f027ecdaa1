using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ready phrase of the chat panel: tapping it says it at the table.
/// </summary>
public class UIGame4ChatShortMsgItem : MonoBehaviour
{
    public UIGame4ChatPage mFather;

    [SerializeField]
    private Text mText;

    private LMGame.ChatCommonItem mItem;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Shows the phrase and names the item after its place in the list.
    /// </summary>
    public void SetContent(LMGame.ChatCommonItem item)
    {
        mItem = item;
        name = transform.GetSiblingIndex().ToString();
        mText.text = item.content;
        gameObject.SetActive(true);
    }

    private void OnClick()
    {
        mFather.OnClickShortMsgItem(gameObject, mItem.content);
    }
}
