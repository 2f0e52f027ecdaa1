using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
    /// <summary>
    /// A seat's speech bubble: the words, with a picture when one is given, for a few seconds.
    /// </summary>
    public class UIPointTalk : MonoBehaviour
    {
        const float SHOW_TIME = 3f;

        [SerializeField] Text mTalkText;
        [SerializeField] Image mFaceImage;

        public void SetTalk(bool isShow, string text, Sprite[] pSprites)
        {
            CancelInvoke("Hide");
            bool hasFace = isShow && pSprites != null && pSprites.Length > 0;
            mTalkText.text = isShow ? text : string.Empty;
            mTalkText.gameObject.SetActive(isShow);
            mFaceImage.sprite = hasFace ? pSprites[0] : null;
            mFaceImage.gameObject.SetActive(hasFace);
            if (isShow)
            {
                Invoke("Hide", SHOW_TIME);
            }
        }

        void Hide()
        {
            SetTalk(false, null, null);
        }
    }
}
