using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game 10's table (Bandar ADuQ), as far as this build has it: its rule button opens the rule
/// page over the table.
/// </summary>
public class UIGame10Root : MonoBehaviour
{
    [SerializeField] private Button m_RuleButton;

    void Awake()
    {
        m_RuleButton.onClick.AddListener(OnClickRule);
    }

    void OnClickRule()
    {
        UIPageManager.LoadPage(UIPageManager.BandarADuQRulePagePath, "Game10");
    }
}
