using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The language choice the requests carry and the texts follow: one toggle per language
/// (LanguageKey order), the first by default. Choosing another language tells the server, the
/// labels (event 5) and the open pages (OnChangeLanguage).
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
        if (id == selectedId)
        {
            mLanguageToggles[id].SetIsOnWithoutNotify(true);
            return;
        }
        if (!isOn)
        {
            return;
        }
        selectedId = id;
        for (int i = 0; i < mLanguageToggles.Length; i++)
        {
            mLanguageToggles[i].SetIsOnWithoutNotify(i == id);
        }
        LoginManager.GetInstance().SendLanguageChoose();
        LMMonoSingleton<GlobalEventNotify>.GetInstance().Notify((int)GlobalEventNotify.EVENT_TYPE.LanguageChanged, null);
        GameObject.Find("DyUIRoot").BroadcastMessage("OnChangeLanguage", null, SendMessageOptions.DontRequireReceiver);
    }
}
