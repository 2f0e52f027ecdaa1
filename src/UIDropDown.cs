using UnityEngine;

/// <summary>
/// The language choice the requests carry: 0 is the default language.
/// </summary>
public class UIDropDown : MonoBehaviour
{
    private static int selectedId = 0;

    public static int GetSelectedId()
    {
        return selectedId;
    }
}
