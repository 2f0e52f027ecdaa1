/*
 * Shows a whole number as a row of digit sprites, centred within this object's width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valravik {
	class UIGame42ImageText : MonoBehaviour {
		[SerializeField]
		Image[] m_ImgTextAry;

		[SerializeField]
		Sprite[] m_ImgSptAry;

		internal void SetText (int num)
		{
			// Only the leading digits that fit the images are shown, and spare images are hidden;
			// a '-' gets no sprite, since it maps to a negative index.
			var str = num.ToString ();
			int len = Mathf.Min (str.Length, m_ImgTextAry.Length);
			for (int i = 0; i < len; i++) {
				m_ImgTextAry [i].sprite = GetSprite (str [i]);
				m_ImgTextAry [i].SetNativeSize ();
				m_ImgTextAry [i].gameObject.SetActive (true);
			}

			for (int i = len; i < m_ImgTextAry.Length; i++) {
				m_ImgTextAry [i].gameObject.SetActive (false);
			}

			SetTextPos (len);
		}

		void SetTextPos (int len)
		{
			float sumLen = 0;
			for (int i = 0; i < len; i++) {
				sumLen += m_ImgTextAry [i].rectTransform.sizeDelta.x;
			}
			float maxLen = ((RectTransform)transform).sizeDelta.x;

			var pos = Vector2.zero;
			// For example, three digits each 20 wide in a 100 wide box are placed at x 20, 40 and
			// 60.
			pos.x = (maxLen - sumLen) / 2;
			for (int i = 0; i < len; i++) {
				m_ImgTextAry [i].rectTransform.anchoredPosition = pos;
				pos.x += m_ImgTextAry [i].rectTransform.sizeDelta.x;
			}
		}

		Sprite GetSprite (char org)
		{
			var index = org - '0';
			if (index < 0 || m_ImgSptAry.Length <= index) {
				return null;
			}
			return m_ImgSptAry [index];
		}
	}
}
