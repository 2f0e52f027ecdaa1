/*
 * A back-button menu for the Game42 table. Its three buttons are wired once in Awake, and ShowPage
 * opens it through UIPageManager. Each button first closes the page, which plays the control sound
 * and pops BackPage. So the rule and history buttons remove this menu before they open their own
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// The table's menu behind its back button: the rules and the move history.
    /// </summary>
    internal class UIGame42BackPage : MonoBehaviour
    {
        [SerializeField]
        private Button m_RuleBtn;
        [SerializeField]
        private Button m_HistoryBtn;
        [SerializeField]
        private Button m_CloseBtn;

        internal static void ShowPage()
        {
            UIPageManager.LoadPage(UIPageManager.BackPage, "Game42");
        }

        private void Awake()
        {
            m_RuleBtn.onClick.AddListener(OnRuleBtnClick);
            m_HistoryBtn.onClick.AddListener(OnHistoryBtnClick);
            m_CloseBtn.onClick.AddListener(ClosePage);
        }

        private void OnRuleBtnClick()
        {
            ClosePage();
            UIGame42RulePage.MyShowMe();
        }

        private void OnHistoryBtnClick()
        {
            ClosePage();
            UIPageManager.LoadPage(UIPageManager.HistoryPage, "Game42");
        }

        private void ClosePage()
        {
            // Every way out, the rule and history buttons included, passes through here, so each
            // click plays the control sound exactly once.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            UIPageManager.PopPage(UIPageManager.BackPage);
        }
    }
}
