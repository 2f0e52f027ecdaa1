using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat's bubble at the end of a hand: the amount won or lost and its mark.
/// </summary>
public class UIGame4Talk : MonoBehaviour
{
    public const float SHOW_TIME = 2f;

    [SerializeField]
    private Text mText;

    [SerializeField]
    private Image mImage;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The first sprite marks a win, the second a loss.
    /// </summary>
    public void GiveUpBetShow(bool isPlayerWin, string info, Sprite[] sprites)
    {
        int index = isPlayerWin ? 0 : 1;
        mText.text = info;
        mImage.sprite = sprites != null && index < sprites.Length ? sprites[index] : null;
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", SHOW_TIME);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
