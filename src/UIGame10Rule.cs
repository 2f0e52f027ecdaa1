/*
 * Fills three text fields with localized titles on Start and again from OnChangeLanguage, and
 * wires both close buttons to Close while the object is enabled. Close plays a sound effect whose
 * name is itself fetched through LocManager, then asks UIPageManager to pop the rule page by its
 * path. Listener registration depends on the OnEnable and OnDisable pairing, so the buttons reach
 * Close only while the panel is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rules panel: shows three localized titles and closes through either of two buttons, playing a
/// sound and closing itself.
/// </summary>
public class UIGame10Rule : MonoBehaviour
{
    [SerializeField] private Button close;
    [SerializeField] private Button close_v;

    private GameObject homeButton;

    [SerializeField] GameObject Root_h;
    [SerializeField] GameObject Root_v;
    [SerializeField] Text title1;
    [SerializeField] Text title2;
    [SerializeField] Text title3;

    private void Update()
    {
        
    }

    void Start()
    {
        homeButton = GameObject.Find("ButtonHoom");

        string menuTit1 = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_GAME10BDADuQ_TITLE1);
        string menuTit2 = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_GAME10BDADuQ_TITLE2);
        string menuTit3 = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_GAME10BDADuQ_TITLE3);

        // Localized titles carry commas as the {CM} placeholder; for example "Win{CM} then bet" is
        // shown as "Win, then bet".
        title1.text = menuTit1.Replace("{CM}", ",");
        title2.text = menuTit2.Replace("{CM}", ",");
        title3.text = menuTit3.Replace("{CM}", ",");
    }

    void UnregisterCloseButtons()
    {
        this.close.onClick.RemoveListener(Close);
        close_v.onClick.RemoveListener(Close);
    }

    /// <summary>
    /// Repeats the Start lookups, so the titles can be refreshed to LocManager's current language
    /// after Start has run.
    /// </summary>
    void OnChangeLanguage()
    {
        homeButton = GameObject.Find("ButtonHoom");

        string menuTit1 = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_GAME10BDADuQ_TITLE1);
        string menuTit2 = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_GAME10BDADuQ_TITLE2);
        string menuTit3 = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_GAME10BDADuQ_TITLE3);

        title1.text = menuTit1.Replace("{CM}", ",");
        title2.text = menuTit2.Replace("{CM}", ",");
        title3.text = menuTit3.Replace("{CM}", ",");
    }

    private void PlaySoundClose()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(BANDERA.BANDERADuQ_UICLOSE));
        UIPageManager.PopPage(UIPageManager.BandarADuQRulePagePath);
    }

    /// <summary>
    /// Listeners are added on every enable and removed on disable, so each press runs Close once.
    /// </summary>
    private void OnEnable()
    {
        this.close.onClick.AddListener(Close);
        close_v.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        // Balances the AddListener calls in OnEnable; without it each re-enable would stack
        // another Close listener on each button.
        UnregisterCloseButtons();
    }

    void Refresh()
    {

    }
    void RemoveCloseListeners()
    {
        this.close.onClick.RemoveListener(Close);
        close_v.onClick.RemoveListener(Close);

    }
    void AddCloseListeners()
    {
        this.close.onClick.AddListener(Close);
        close_v.onClick.AddListener(Close);
    }

    void Close()
    {
        // The effect name is a text lookup, so the sound played depends on what LocManager returns
        // for this key.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(BANDERA.BANDERADuQ_UICLOSE));
        UIPageManager.PopPage(UIPageManager.BandarADuQRulePagePath);
    }
}
