using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    /// <summary>
    /// A seat's speech bubble: a player's words or a system notice, with an optional picture,
    /// shown for a few seconds.
    /// </summary>
    public class UIGame5Talk : MonoBehaviour
    {
        const float SHOW_TIME = 3f;

        [SerializeField] Text mSayText;
        [SerializeField] GameObject mSystemObj;
        [SerializeField] Image mFaceImage;

        void Awake()
        {
            HideSay();
        }

        public void ShowSay(bool _isSystem, string _text, Sprite[] _sprites)
        {
            mSayText.text = _text;
            mSayText.gameObject.SetActive(true);
            mSystemObj.SetActive(_isSystem);
            bool hasFace = _sprites != null && _sprites.Length > 0;
            mFaceImage.sprite = hasFace ? _sprites[0] : null;
            mFaceImage.gameObject.SetActive(hasFace);
            CancelInvoke("HideSay");
            Invoke("HideSay", SHOW_TIME);
        }

        void HideSay()
        {
            mSayText.gameObject.SetActive(false);
            mSystemObj.SetActive(false);
            mFaceImage.gameObject.SetActive(false);
        }
    }
}
