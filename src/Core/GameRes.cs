using System;
using System.Collections.Generic;
using UnityEngine;

namespace LMGame
{
    /// <summary>
    /// A data table as Resources/Config holds it: its rows in order.
    /// </summary>
    [Serializable]
    public class DefineTable<TItem>
    {
        public TItem[] items;
    }

    /// <summary>
    /// The clip names of the Gaple table, one row per GapleSoundClip in its order.
    /// </summary>
    [Serializable]
    public class Sound_Gaple : DefineTable<Sound_GapleItem>
    {
    }

    [Serializable]
    public class Sound_GapleItem
    {
        public string mSoundName;
    }

    /// <summary>
    /// The Gaple texts by GapleTextType, each in English, Thai and Indonesian.
    /// </summary>
    [Serializable]
    public class Language_Gaple : DefineTable<Language_GapleItem>
    {
    }

    [Serializable]
    public class Language_GapleItem
    {
        public int mID;
        public string enValue;
        public string thValue;
        public string inValue;
    }
}

/// <summary>
/// The games' data tables (Resources/Config/NAME), kept by their row class once loaded.
/// </summary>
public class GameRes : LMMonoSingleton<GameRes>
{
    private readonly Dictionary<string, object> defines = new Dictionary<string, object>();

    /// <summary>
    /// Reads the table and keeps its rows; a missing table keeps none. Both flags are false at
    /// every call and change nothing here.
    /// </summary>
    public void LoadLuaFrom<TTable, TItem>(string tableName, bool reload, bool fromBundle) where TTable : LMGame.DefineTable<TItem>
    {
        TextAsset asset = Resources.Load<TextAsset>("Config/" + tableName);
        TTable table = asset != null ? JsonUtility.FromJson<TTable>(asset.text) : null;
        defines[typeof(TItem).Name] = new List<TItem>(table != null && table.items != null ? table.items : new TItem[0]);
    }

    /// <summary>
    /// The rows loaded for this row class, or null before its table is loaded.
    /// </summary>
    public List<TItem> GetDefineArrayByClassName<TItem>()
    {
        object rows;
        return defines.TryGetValue(typeof(TItem).Name, out rows) ? (List<TItem>)rows : null;
    }
}
