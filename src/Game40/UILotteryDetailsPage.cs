using UnityEngine;

/// <summary>
/// The lottery's draw details page, as far as its rows go.
/// </summary>
public class UILotteryDetailsPage : MonoBehaviour
{
    /// <summary>
    /// A title row: typeIndex is the bet kind it heads, 0 or less for none.
    /// </summary>
    public struct TitleData
    {
        public int typeIndex;
    }
}
