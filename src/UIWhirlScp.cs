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

    /// <summary>
    /// Raised with the layout the screen turned to.
    /// </summary>
    public event System.Action<Orientation> onWhirlEventHandle;

    [SerializeField] private GameObject[] mHorizontal;
    [SerializeField] private GameObject[] mVertical;

    /// <summary>
    /// Shows the parts of the given layout and hides those of the other.
    /// </summary>
    public void SetOrientation(Orientation orientation)
    {
        foreach (GameObject go in mHorizontal)
        {
            go.SetActive(orientation == Orientation.Horizontal);
        }
        foreach (GameObject go in mVertical)
        {
            go.SetActive(orientation == Orientation.Vertical);
        }
        if (onWhirlEventHandle != null)
        {
            onWhirlEventHandle(orientation);
        }
    }
}
