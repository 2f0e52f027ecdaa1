/*
 * Bonus page panel with a back button and a share button. The back button plays the close sound
 * and pops this page through UIPageManager, while the share button only plays the control sound
 * and logs. Listeners are attached in OnEnable and detached in OnDisable, so toggling the panel on
 * and off does not stack duplicate handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusPage : MonoBehaviour
{
    [SerializeField]
    private Button mBackButton;
    [SerializeField]
    private Button mShareButton;


    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        // Each AddListener here is matched by a RemoveListener in OnDisable with the same method,
        // so the two must be changed together.
        mBackButton.onClick.AddListener(OnBackButtonClick);
        mShareButton.onClick.AddListener(OnShareButtonClick);
    }

    private void OnDisable()
    {
        mBackButton.onClick.RemoveListener(OnBackButtonClick);
        mShareButton.onClick.RemoveListener(OnShareButtonClick);
    }

    private void OnShareButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);

        Debug.Log("分享");
    }

    private void OnDestroy()
    {
        // Unity runs OnDisable before OnDestroy, so OnDisable still has the buttons it needs to
        // detach the listeners before these references are cleared.
        mBackButton = null;
        mShareButton = null;
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnBackButtonClick()
    {
        Debug.Log("关闭Bonus");
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);


        UIPageManager.PopPage(UIPageManager.BonusPagePath);
    }

    /// <summary>
    /// 打开bouns页面
    /// </summary>
    public void OpenBonusPage()
    {


    }
}
