/*
 * Shows or hides a seat's chat bubble and fills it with either text or one sprite from anim. The
 * content counts as an emoji only when anim is given and the content parses to an int inside
 * anim's bounds; anything else is shown as words.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// A seat's chat bubble: words, or an emoji when the words are the emoji's number.
    /// </summary>
    internal class UIGame42PlayerTalk : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_TalkRoot;
        [SerializeField]
        private Text m_TalkTxt;
        [SerializeField]
        private Image m_EmojiImg;

        internal void ShowTalk(bool open, string content, Sprite[] anim)
        {
            m_TalkRoot.SetActive(open);
            if (!open)
            {
                return;
            }
            int emoji;
            // With 10 sprites in anim, "3" shows anim[3], while "12", "-1" and "hi" all show as
            // text.
            bool isEmoji = anim != null && int.TryParse(content, out emoji) && emoji >= 0 && emoji < anim.Length;
            m_EmojiImg.gameObject.SetActive(isEmoji);
            m_TalkTxt.gameObject.SetActive(!isEmoji);
            if (isEmoji)
            {
                m_EmojiImg.sprite = anim[int.Parse(content)];
            }
            else
            {
                m_TalkTxt.text = content;
            }
        }
    }
}
