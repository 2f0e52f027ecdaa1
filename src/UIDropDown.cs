using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The language choice the requests carry: one toggle per language, the first by default.
/// Choosing another language tells the server.
/// </summary>
public class UIDropDown : MonoBehaviour
{
    [SerializeField]
    private Toggle[] mLanguageToggles;

    private static int selectedId = 0;

    public static int GetSelectedId()
    {
        return selectedId;
    }

    void Awake()
    {
        for (int i = 0; i < mLanguageToggles.Length; i++)
        {
            int id = i;
            mLanguageToggles[i].SetIsOnWithoutNotify(i == selectedId);
            mLanguageToggles[i].onValueChanged.AddListener(isOn => OnToggle(id, isOn));
        }
    }

    void OnToggle(int id, bool isOn)
    {
        if (!isOn || id == selectedId)
        {
            return;
        }
        selectedId = id;
        for (int i = 0; i < mLanguageToggles.Length; i++)
        {
            mLanguageToggles[i].SetIsOnWithoutNotify(i == id);
        }
        LoginManager.GetInstance().SendLanguageChoose();
    }
}
