using System.Globalization;
using UnityEngine.UI;

/// <summary>
/// Money as the screens show it.
/// </summary>
public static class WriteAllCoinData
{
    /// <summary>
    /// Thousands grouped with commas: 1234567 gives "1,234,567".
    /// </summary>
    public static string coinFomat(long coin)
    {
        return coin.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The label shows the value as coinFomat writes it.
    /// </summary>
    public static void InitAllCoinDataValue(Text text, long value)
    {
        text.text = coinFomat(value);
    }
}
