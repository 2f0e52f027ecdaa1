/*
 * Shows either a text or a sprite over the table and hides it after a delay. Each Show restarts
 * that delay, so a new tip replaces the current one and stays for its full seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// A tip over the table, a text or a picture, that goes away by itself.
    /// </summary>
    public class UIGame7Prompt : MonoBehaviour
    {
        [SerializeField] private Text mText;
        [SerializeField] private Image mImage;

        public void Show(string text, float seconds = 2f)
        {
            mText.text = text;
            Open(true, seconds);
        }

        public void Show(Sprite sprite, float seconds = 2f)
        {
            mImage.sprite = sprite;
            Open(false, seconds);
        }

        private void Open(bool isText, float seconds)
        {
            gameObject.SetActive(true);
            mText.gameObject.SetActive(isText);
            mImage.gameObject.SetActive(!isText);
            // Without this cancel, a Hide still pending from an earlier tip would close the new
            // one early.
            CancelInvoke(nameof(Hide));
            Invoke(nameof(Hide), seconds);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
