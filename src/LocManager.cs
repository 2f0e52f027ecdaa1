using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Display texts for the key enums, read from Resources/Text/en.json as "EnumType.Member": text.
/// </summary>
public class LocManager : LMMonoSingleton<LocManager>
{
    private Dictionary<string, string> texts;

    public void Init()
    {
        TextAsset asset = Resources.Load<TextAsset>("Text/en");
        texts = asset != null ? JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
    }

    /// <summary>
    /// The text stored for "EnumType.Member" (an undefined value's member is its number, e.g.
    /// "KEY.12"), or the member name itself when none is stored.
    /// </summary>
    public string GetText<T>(T key) where T : struct, Enum
    {
        if (texts == null)
        {
            Init();
        }
        string name = key.ToString();
        string text;
        return texts.TryGetValue(typeof(T).Name + "." + name, out text) ? text : name;
    }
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

public enum d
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
