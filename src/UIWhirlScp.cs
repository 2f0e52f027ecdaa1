using UnityEngine;

/// <summary>
/// Turns a screen between its landscape and portrait layouts.
/// </summary>
public class UIWhirlScp : MonoBehaviour
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
