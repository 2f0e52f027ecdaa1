using UnityEngine;
using UnityEngine.UI;

namespace Game14
{
    /// <summary>
    /// A seat's speech bubble for a few seconds: a player's words, or the picture of an emotion.
    /// </summary>
    public class UIGame14Talk : MonoBehaviour
    {
        const float SHOW_TIME = 3f;

        [SerializeField] Text mWordsText;
        [SerializeField] Image mFaceImage;

        void Awake()
        {
            HideTalk();
        }

        /// <summary>
        /// Words are shown as they are; otherwise the content is the number of a picture of the
        /// chat's pictures, and one it does not name shows nothing.
        /// </summary>
        public void ShowTalk(bool isWords, string content, Sprite[] faces)
        {
            int face;
            bool hasFace = !isWords && int.TryParse(content, out face) && face >= 0 && faces != null && face < faces.Length;
            mWordsText.text = isWords ? content : string.Empty;
            mWordsText.gameObject.SetActive(isWords);
            mFaceImage.sprite = hasFace ? faces[int.Parse(content)] : null;
            mFaceImage.gameObject.SetActive(hasFace);
            CancelInvoke("HideTalk");
            Invoke("HideTalk", SHOW_TIME);
        }

        void HideTalk()
        {
            mWordsText.gameObject.SetActive(false);
            mFaceImage.gameObject.SetActive(false);
        }
    }
}
