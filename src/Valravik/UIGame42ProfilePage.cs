/*
 * Shows a player's profile panel, filling a horizontal and a vertical layout with the same head
 * sprite, name and chip counts. The static show call reuses the panel cached in _ptr, or loads the
 * page and caches its component. Closing slides both roots out and fades both mask buttons. When
 * the horizontal mask fade finishes, _ptr is cleared and the page is popped. While the object is
 * enabled, every close button and mask button calls the same close handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Valravik
{
	public class UIGame42ProfilePage : MonoBehaviour
	{
		/// <summary>
		/// Holds the shown panel between calls; it is set when the page loads and cleared on close,
		/// so a null value makes the next show call load the page again.
		/// </summary>
		public static UIGame42ProfilePage _ptr;

		[Header("Horizontal")]
		[SerializeField] private Image m_HeadImgH;
		[SerializeField] private Text m_PlayerNameTxtH;
		[SerializeField] private Text m_CurChipsTxtH;
		[SerializeField] private Text m_TotalChipsTxtH;
		[SerializeField] private Button m_CloseBtnH;
		[SerializeField] private Button m_CloseMaskBtnH;
		[SerializeField] private RectTransform m_RootH;
		[SerializeField] private RectTransform m_CurChipsRootH;
		[SerializeField] private RectTransform m_TotalChipsRootH;

		[Header("Vertical")]
		[SerializeField] private Image m_HeadImgV;
		[SerializeField] private Text m_PlayerNameTxtV;
		[SerializeField] private Text m_CurChipsTxtV;
		[SerializeField] private Text m_TotalChipsTxtV;
		[SerializeField] private Button m_CloseBtnV;
		[SerializeField] private Button m_CloseMaskBtnV;
		[SerializeField] private RectTransform m_RootV;
		[SerializeField] private RectTransform m_CurChipsRootV;
		[SerializeField] private RectTransform m_TotalChipsRootV;
		/// <summary>
		/// If LoadPage returns null or the loaded object lacks this component, nothing is shown and
		/// _ptr stays null.
		/// </summary>
		public static void ShowGame42Profile(int iconId, string playerNickName, long playerCurChips, long playerTotalChips, bool isShowTotalChips)
		{
			if (_ptr != null)
			{
				_ptr.ShowPanel(iconId, playerNickName, playerCurChips, playerTotalChips, isShowTotalChips);
				return;
			}
			GameObject obj = UIPageManager.LoadPage(UIPageManager.ProfilePage, "Game42");
			if (obj != null)
			{
				_ptr = obj.GetComponent<UIGame42ProfilePage>();
				if (_ptr != null)
				{
					_ptr.ShowPanel(iconId, playerNickName, playerCurChips, playerTotalChips, isShowTotalChips);
				}
			}
		}

		/// <summary>
		/// Listeners are added here and removed in OnDisable in matching pairs, so a panel enabled
		/// again does not run the close handler twice per click.
		/// </summary>
		private void OnEnable()
		{
			if (null != m_CloseBtnH)
			{
				m_CloseBtnH.onClick.AddListener(_OnClickCloseBtn);
			}
			if (null != m_CloseBtnV)
			{
				m_CloseBtnV.onClick.AddListener(_OnClickCloseBtn);
			}
			if (null != m_CloseMaskBtnH)
			{
				m_CloseMaskBtnH.onClick.AddListener(_OnClickCloseBtn);
			}
			if (null != m_CloseMaskBtnV)
			{
				m_CloseMaskBtnV.onClick.AddListener(_OnClickCloseBtn);
			}
		}

		private void OnDisable()
		{
			if (null != m_CloseBtnH)
			{
				m_CloseBtnH.onClick.RemoveListener(_OnClickCloseBtn);
			}
			if (null != m_CloseBtnV)
			{
				m_CloseBtnV.onClick.RemoveListener(_OnClickCloseBtn);
			}
			if (null != m_CloseMaskBtnH)
			{
				m_CloseMaskBtnH.onClick.RemoveListener(_OnClickCloseBtn);
			}
			if (null != m_CloseMaskBtnV)
			{
				m_CloseMaskBtnV.onClick.RemoveListener(_OnClickCloseBtn);
			}
		}

		/// <summary>
		/// Plays the control sound before closing plays the close sound, so a click gives both
		/// sounds while CloseGame42Profile gives only the close sound.
		/// </summary>
		private void _OnClickCloseBtn()
		{
			SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
			_ClosePanelInternal();
		}

		private void _ClosePanelInternal()
		{
			SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);

			// Both roots slide back to the off-screen positions ShowPanel starts them from (555 on
			// X, -888 on Y), over 0.4 s after a 0.1 s delay, ending at 0.5 s.
			m_RootH.DOAnchorPosX(555, 0.4f).SetDelay(0.1f).SetEase(Ease.OutQuad);
			m_RootV.DOAnchorPosY(-888, 0.4f).SetDelay(0.1f).SetEase(Ease.OutQuad);

			// Unlike the field checks in ShowPanel, the roots and mask buttons are used here
			// without null checks, so they must be assigned on the prefab.
			var clearColor = m_CloseMaskBtnH.image.color;
			clearColor.a = 0;
            // Only the horizontal mask fade carries the unload callback; it runs from 0.3 s to 0.5
            // s, ending with the slides, so the page is popped once both layouts are off screen.
            Tweener DimTween = m_CloseMaskBtnH.image.DOColor(clearColor, 0.2f).SetDelay(0.3f);
            DimTween.OnComplete(() =>
            {
                _ptr = null;
                UIPageManager.PopPage(UIPageManager.ProfilePage);
            });
            m_CloseMaskBtnV.image.DOColor(clearColor, 0.2f).SetDelay(0.3f);
        }

		public static void CloseGame42Profile()
		{
			if (_ptr != null)
			{
				_ptr._ClosePanelInternal();
				// The reference is cleared at once here; a show call made during the closing
				// animation finds the panel in the page stack again and takes it back.
				_ptr = null;
			}
		}

		private void ShowPanel(int iconId, string playerNickName, long playerCurChips, long playerTotalChips, bool isShowTotalChips)
		{
			// One sprite lookup serves both layouts.
			Sprite headSprite = UIPageManager.loadHeadSprite(iconId);

			if (null != m_HeadImgH)
			{
                m_HeadImgH.sprite = headSprite;
            }
            if (null != m_HeadImgV)
			{
                m_HeadImgV.sprite = headSprite;
            }

            if (null != m_PlayerNameTxtH)
			{
				// Each value is written to both layouts; a null field is skipped, so a layout the
				// prefab lacks is simply left out.
				m_PlayerNameTxtH.SetFitText(playerNickName, 32);
			}
			if (null != m_PlayerNameTxtV)
			{
				m_PlayerNameTxtV.SetFitText(playerNickName, 32);
			}

            if (null != m_CurChipsTxtH)
			{
				m_CurChipsTxtH.SetFitText(playerCurChips, true, 18);
			}
			if (null != m_CurChipsTxtV)
			{
				m_CurChipsTxtV.SetFitText(playerCurChips, true, 18);
			}

            if (null != m_TotalChipsTxtH)
			{
				m_TotalChipsTxtH.SetFitText(playerTotalChips, true, 18);
			}
			if (null != m_TotalChipsTxtV)
			{
				m_TotalChipsTxtV.SetFitText(playerTotalChips, true, 18);
			}
			if (null != m_TotalChipsRootH)
			{
				m_TotalChipsRootH.gameObject.SetActive(isShowTotalChips);
			}
			if (null != m_TotalChipsRootV)
			{
				m_TotalChipsRootV.gameObject.SetActive(isShowTotalChips);
			}
			if (null != m_CurChipsRootV)
			{
				// With total chips shown, the vertical current-chips block moves left to x -120 on
				// the y -315 row; when they are hidden it centres at x 0. The horizontal block is
				// not moved.
				m_CurChipsRootV.anchoredPosition = isShowTotalChips ? new Vector2(-120, -315) : new Vector2(0, -315);
			}

            // A show during the closing animation takes the panel back: the closing tweens, and the
            // unload at their end, are dropped.
            DOTween.Kill(m_CloseMaskBtnH.image);
            DOTween.Kill(m_CloseMaskBtnV.image);
            DOTween.Kill(m_RootH);
            DOTween.Kill(m_RootV);
            // Both colours keep the horizontal mask's RGB, so the vertical mask takes that colour
            // too; both masks are set clear, then fade to full alpha over 0.2 s.
            var clearColor = m_CloseMaskBtnH.image.color;
			clearColor.a = 0;
			Color opaqueColor = m_CloseMaskBtnH.image.color;
			opaqueColor.a = 1;
			m_CloseMaskBtnH.image.color = clearColor;
			m_CloseMaskBtnV.image.color = clearColor;
			m_CloseMaskBtnH.image.DOColor(opaqueColor, 0.2f);
			m_CloseMaskBtnV.image.DOColor(opaqueColor, 0.2f);

			// Roots are placed off screen and, after 0.2 s, slide in over 0.4 s: horizontal to x
			// 25, vertical to y 0, finishing at 0.6 s.
			m_RootH.anchoredPosition = new Vector2(555, 0);
			m_RootH.DOAnchorPosX(25, 0.4f).SetDelay(0.2f).SetEase(Ease.OutQuad);
			m_RootV.anchoredPosition = new Vector2(0, -888);
			m_RootV.DOAnchorPosY(0, 0.4f).SetDelay(0.2f).SetEase(Ease.OutQuad);

        }

	}
}
