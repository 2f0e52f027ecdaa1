using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Display texts for the key enums, read from Resources/Text/LANG.json ("en", "th", "in") as
/// "EnumType.Member": text, in the language chosen on the login page; a text the language lacks
/// is taken from English.
/// </summary>
public class LocManager : LMMonoSingleton<LocManager>
{
    private readonly Dictionary<LanguageKey, Dictionary<string, string>> texts = new Dictionary<LanguageKey, Dictionary<string, string>>();

    public void Init()
    {
        texts.Clear();
    }

    /// <summary>
    /// The language chosen on the login page; its toggles are in LanguageKey order.
    /// </summary>
    public LanguageKey GetLanguageVer()
    {
        return (LanguageKey)UIDropDown.GetSelectedId();
    }

    /// <summary>
    /// The text stored for "EnumType.Member" (an undefined value's member is its number, e.g.
    /// "KEY.12"), or the member name itself when none is stored.
    /// </summary>
    public string GetText<T>(T key) where T : struct, Enum
    {
        string name = key.ToString();
        string id = typeof(T).Name + "." + name;
        string text;
        if (Texts(GetLanguageVer()).TryGetValue(id, out text) || Texts(LanguageKey.KEY_EN).TryGetValue(id, out text))
        {
            return text;
        }
        return name;
    }

    private Dictionary<string, string> Texts(LanguageKey language)
    {
        Dictionary<string, string> table;
        if (!texts.TryGetValue(language, out table))
        {
            // KEY_EN -> Text/en
            TextAsset asset = Resources.Load<TextAsset>("Text/" + language.ToString().Substring(4).ToLowerInvariant());
            table = asset != null ? JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
            texts[language] = table;
        }
        return table;
    }
}

/// <summary>
/// The languages of the login page's choice, in its order.
/// </summary>
public enum LanguageKey
{
    KEY_EN,
    KEY_TH,
    KEY_IN,
}

/// <summary>
/// Server message codes (GameManager casts a numeric message to KEY); named keys start at 1000,
/// above the codes.
/// </summary>
public enum KEY
{
    KEY_NOTICE_TITLE = 1000,
    KEY_GAME10BDADuQ_TITLE1,
    KEY_GAME10BDADuQ_TITLE2,
    KEY_GAME10BDADuQ_TITLE3,
}

public enum Loc
{
    KEY_REGISTER_SUCCESS,
    KEY_NOTICE_TITLE,
    KEY_VERSION_IS_OLD,
}

/// <summary>
/// Cast from the locID set on a UGUILocText; 0 means unset.
/// </summary>
public enum LocKey
{
    KEY_STILL_AT_GAME = 1,
    KEY_TITLE,
    KEY_GAME4_CARDTYPE_ROYAL_FLUSH,
    KEY_GAME4_CARDTYPE_STRAIGHT_FLUSH,
    KEY_GAME4_CARDTYPE_4KIND,
    KEY_GAME4_CARDTYPE_FULL_HOUSE,
    KEY_GAME4_CARDTYPE_FLUSH,
    KEY_GAME4_CARDTYPE_STRAIGHT,
    KEY_GAME4_CARDTYPE_3KIND,
    KEY_GAME4_CARDTYPE_2PAIR,
    KEY_GAME4_CARDTYPE_1PAIR,
    KEY_GAME4_CARDTYPE_HIGH_CARD,
}

public enum LocGame5Key
{
    KEY_TITLE,
    KEY_GAME5_WIN_TYPE_SIX_GOD,
    KEY_GAME5_WIN_TYPE_TWIN_SERIES,
    KEY_GAME5_WIN_TYPE_BIG_SERIES,
    KEY_GAME5_WIN_TYPE_SMALL_SERIES,
}

public enum LocGame10Key
{
    KEY_GAME10BDADuQ_RULE = 1,
}

public enum KeyWords
{
    KEY_ROOMLIST_TAP_SAMLLEST,
    KEY_ROOMLIST_TAP_SAMLL,
    KEY_ROOMLIST_TAP_MEDIUM,
    KEY_ROOMLIST_TAP_LARGE,
    KEY_ROOMLIST_TAP_VIP,
}

public enum LocalString
{
    KEY_TAKECOIN_BTN_BUY,
    KEY_TAKECOIN_BTN_ADD,
    KEY_TAKEMONEY_MIN_MAX_NOTICE,
    KEY_SEAT_HAVE_PLAYER,
}
