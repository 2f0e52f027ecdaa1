using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An emoji of the chat panel: tapping it sends it to the table.
/// </summary>
public class UIGame4ChatEmotionItem : MonoBehaviour
{
    public UIGame4ChatPage mFather;

    [SerializeField]
    private Image mImage;

    private LMGame.ChatEmojItem mItem;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Shows the emoji's sprite, by its id, and names the item after the id.
    /// </summary>
    public void SetContent(LMGame.ChatEmojItem item, Sprite[] sprites)
    {
        mItem = item;
        name = item.id.ToString();
        mImage.sprite = sprites != null && item.id >= 0 && item.id < sprites.Length ? sprites[item.id] : null;
        gameObject.SetActive(true);
    }

    private void OnClick()
    {
        mFather.OnClickEmotion(gameObject, mItem.address);
    }
}
