using System.Globalization;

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
}
