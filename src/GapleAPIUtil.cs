/*
 * Shared helpers for the Gaple screens. They give localized names for room tiers and shrink a
 * Text's font until its content fits. They set number or string text with that fit and tween a
 * displayed number. They also open the bank page with one of two prefabs and turn milliseconds
 * into seconds. None of them share state.
 */
using UnityEngine;
using UnityEngine.UI;
using GAPLEProto;
using DG.Tweening;

internal static class GapleAPIUtil
{
    internal static readonly int ItemSize = 190;
    internal static readonly float ItemGap = 40f;
    internal static string GetRoomTypeName(RoomType roomType)
    {
        // Room types without a case return this empty string.
        string result = string.Empty;
        switch (roomType)
        {
            case RoomType.enRoomType_Smallest:
                result = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_SAMLLEST);
                break;
            case RoomType.enRoomType_Small:
                result = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_SAMLL);
                break;
            case RoomType.enRoomType_Medium:
                result = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_MEDIUM);
                break;
            case RoomType.enRoomType_Large:
                result = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_LARGE);
                break;
            case RoomType.enRoomType_VIP:
                result = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_VIP);
                break;
        }
        return result;
    }
    /// <summary>
    /// Sets the requested size, then lowers it one point at a time while the preferred width or
    /// height is larger than the rect's sizeDelta. It returns how many points it removed, so 26
    /// fitting at 22 returns 4. sizeDelta equals the rect's real size only when its anchors meet at
    /// a single point.
    /// </summary>
    internal static int FitFontSize(Text text, int fontSize)
    {
        text.fontSize = fontSize;
        while (text.rectTransform.sizeDelta.x < text.preferredWidth || text.rectTransform.sizeDelta.y < text.preferredHeight)
        {
            text.fontSize--;
            // The loop stops once the size falls below 5, so the text can stay at 4 and still
            // overflow.
            if (text.fontSize < 5)
            {
                break;
            }
        }
        return fontSize - text.fontSize;
    }
    /// <summary>
    /// Money uses coinFomat, other values plain digits. The shrink count is dropped and the same
    /// Text is returned for chaining.
    /// </summary>
    internal static Text SetFitText(this Text text, long value, bool isMoney, int fontSize = 26)
    {
        if (isMoney)
        {
            text.text = WriteAllCoinData.coinFomat(value);
        }
        else
        {
            text.text = value.ToString();
        }
        FitFontSize(text, fontSize);
        return text;
    }
    internal static Text SetFitText(this Text text, string value, int fontSize = 26)
    {
        text.text = value;
        FitFontSize(text, fontSize);
        return text;
    }
    internal static Tweener TweenNumber(this Text target, long startMoney, long endMoney, bool convert)
    {
        // The setter rewrites the label on every tween update, formatting each value the same way
        // as SetFitText. The whole run takes 0.25 seconds.
        Tweener tweener = DOTween.To(() => startMoney, delegate (long x)
        {
            if (convert)
            {
                target.text = WriteAllCoinData.coinFomat(x);
            }
            else
            {
                target.text = x.ToString();
            }
        }, endMoney, 0.25f);
        return tweener;
    }
    internal static void OpenBankPage(bool openFlag)
    {
        // A non-live app identifier, or the Windows player, gets the vertical bank prefab and the
        // four-argument call. A live build on other platforms gets the new-API prefab. A missing
        // page or component does nothing.
        if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            var data = UIPageManager.OpenPage(UIPageManager.BankPagePathForVertical);
            if (data != null)
            {
                var comp = data.GetComponent<UIBankPageForVertical>();
                if (comp != null)
                {
                    comp.OpenBankPage(openFlag, true, "", false);
                }
            }
        }
        else
        {
            var data = UIPageManager.OpenPage(UIPageManager.BankPageForVerticalPathForNewApi);
            if (data != null)
            {
                var comp = data.GetComponent<UIBankPageForVertical>();
                if (comp != null)
                {
                    comp.OpenBankPage(openFlag, true, "");
                }
            }
        }
    }
    /// <summary>
    /// For example, 2500 becomes 2.5f.
    /// </summary>
    internal static float ToSeconds(int milliseconds)
    {
        return milliseconds / 1000f;
    }
}
