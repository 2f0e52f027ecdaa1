/*
 * Plays a dealing animation for a horizontal and a vertical row of card images. Start gathers each
 * row's Images, inactive ones included, hides both containers and fills 28 target positions.
 * SendAnim shows the containers and flies the cards from one start point into those targets,
 * ending once both rows are done. PopLastCards hides and returns the last shown card of each row,
 * and StopAnim kills the tweens and hides both rows. SendAnim needs Start to have run first, since
 * the targets are filled there.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik {
	/// <summary>
	/// Conect UI Card Anim
	/// </summary>
	class UIGame42ForUICardStart : MonoBehaviour {
		[Header("Horizontal")]
		[SerializeField]
		RectTransform m_ContentH;
		[Header("Vertical")]
		[SerializeField]
		RectTransform m_ContentV;

		Image[] m_TableCardH;

		Image[] m_TableCardV;

		[SerializeField]
		float m_SpaceTime = 0.02f;

		[SerializeField]
		float m_FlyTime = 0.15f;

		Sequence _flySeqH;

		Sequence _flySeqV;

		/// <summary>
		/// Card i is reset to the start point at 0.6 scale and zero alpha, then starts after i *
		/// m_SpaceTime, moving over m_FlyTime, scaling to 1 in 0.75 of it and fading in over half
		/// of it; with the defaults card 2 starts at 0.04s and lands at 0.19s.
		/// </summary>
		Sequence setAnim (Image[] imgs)
		{
			var seq = DOTween.Sequence();

			for (int i = 0; i < imgs.Length; i++) {
				imgs [i].gameObject.SetActive (true);
				imgs [i].rectTransform.anchoredPosition = _startPst;
				imgs [i].rectTransform.localScale = Vector3.one * 0.6f;
				var color = imgs [i].color;
				color.a = 1f;
				var colW = color;
				colW.a = 0f;
				imgs [i].color = colW;

				seq.Insert (
					i * m_SpaceTime, 
					imgs [i].rectTransform.DOAnchorPos (_cardLocalPst [i], m_FlyTime));
				seq.Insert (
					i * m_SpaceTime, 
					imgs [i].rectTransform.DOScale (1f, m_FlyTime * 0.75f));
				seq.Insert (
					i * m_SpaceTime, 
					imgs [i].DOColor (color, m_FlyTime * 0.5f));
			}

			return seq;
		}

		/// <summary>
		/// 機能：カード配布
		/// 関数名: SendAnim
		/// </summary>
		internal IEnumerator SendAnim ()
		{
			if (m_ContentH != null) {
				m_ContentH.gameObject.SetActive (true);
			}
			if (m_ContentV != null) {
				m_ContentV.gameObject.SetActive (true);
			}

			if (m_TableCardH != null && m_TableCardH.Length > 0) {
				_flySeqH = setAnim (m_TableCardH).OnComplete (() => _flySeqH = null);
			}
			if (m_TableCardV != null && m_TableCardV.Length > 0) {
				_flySeqV = setAnim (m_TableCardV).OnComplete (() => _flySeqV = null);
			}

			Debug.Log ("start");
			// If the vertical sequence finishes while the horizontal one is awaited, its
			// OnComplete has already cleared _flySeqV, so that wait is skipped.
			if (_flySeqH != null) {
				yield return _flySeqH.WaitForCompletion ();
			}
			if (_flySeqV != null) {
				yield return _flySeqV.WaitForCompletion ();
			}
			Debug.Log ("end");
		}

		/// <summary>
		/// Scanning stops at the first inactive card, so each call hides the next card from the end
		/// of each row; a slot stays null for a missing or empty row.
		/// </summary>
		internal Transform[] PopLastCards ()
		{
			var lastCards = new Transform[2];
			if (m_TableCardH != null) {
				for (int i = 0; i < m_TableCardH.Length; i++) {
					if (!m_TableCardH [i].gameObject.activeSelf) {
						break;
					}
					lastCards [0] = m_TableCardH [i].rectTransform;
				}
			}
			if (m_TableCardV != null) {
				for (int i = 0; i < m_TableCardV.Length; i++) {
					if (!m_TableCardV [i].gameObject.activeSelf) {
						break;
					}
					lastCards [1] = m_TableCardV [i].rectTransform;
				}
			}

			if (lastCards [0] != null) {
				lastCards [0].gameObject.SetActive (false);
			}
			if (lastCards [1] != null) {
				lastCards [1].gameObject.SetActive (false);
			}
			return lastCards;
		}

		private List<Vector2> _cardLocalPst = new List<Vector2> ();
		private Vector2 _startPst = new Vector2 (19,118);
		// Use this for initialization
		void Start () {
			if (m_ContentH == null && m_ContentV == null) {
				return;
			}

			Image card_img = null;
			RectTransform content = null;
			if (m_ContentH != null) {
				m_TableCardH = m_ContentH.GetComponentsInChildren<Image> (true);
				m_ContentH.gameObject.SetActive (false);
				if (m_TableCardH.Length > 0) {
					card_img = m_TableCardH [0];
					content = m_ContentH;
				}
			}
			if (m_ContentV != null) {
				m_TableCardV = m_ContentV.GetComponentsInChildren<Image> (true);
				m_ContentV.gameObject.SetActive (false);
				if (m_TableCardV.Length > 0) {
					card_img = m_TableCardV [0];
					content = m_ContentV;
				}
			}
			if (card_img == null && content == null) {
				return;
			}

			int max = 28;
			float y_space1 = 0f;
			float y_space2 = 4f;

			float card_w = card_img.rectTransform.sizeDelta.x;

			float contentW = content.sizeDelta.x;

			// For example, with content 800 wide and cards 40 wide, x = (800 - 40 * 13) / 2 = 140,
			// so targets 0 and 1 sit at x 140 (y 0 and 4) and targets 2 and 3 at 180.
			float x = (contentW - card_w * (max / 2 - 1)) / 2;

			for (int i = 0; i < max; i++) {
				Vector2 pos = Vector2.zero;
				pos.y = (i % 2 == 0) ? y_space1 : y_space2;
				pos.x = i / 2 * card_w + x;

				_cardLocalPst.Add (pos);
			}
		}

		internal void StopAnim ()
		{
			if (_flySeqH != null) {
				_flySeqH.Kill ();
			}
			if (_flySeqV != null) {
				_flySeqV.Kill ();
			}

			if (m_ContentH != null) {
				m_ContentH.gameObject.SetActive (false);
			}
			if (m_ContentV != null) {
				m_ContentV.gameObject.SetActive (false);
			}
		}
	}
}
