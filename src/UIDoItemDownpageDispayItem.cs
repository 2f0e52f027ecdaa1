/*
 * Copies one set of labels into another and places the object inside the download page. On each
 * enable it waits 0.1 seconds, then fills each display label from the matching source label.
 * InToPage marks a copy as placed so that Start keeps its first child visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDoItemDownpageDispayItem : MonoBehaviour
{
    [Header("Data From")]
    [SerializeField]
    private Text[] m_TxtFrom;

    [Header("Data Show")]
    [SerializeField]
    private Text[] m_TxtShow;

    //在布局面板
    private bool _isInPage = false;

    public struct TextData
    {
        public string[] txts;
    }

    internal GameObject GetPage()
    {
	    return gameObject;
    }
    
	internal void InToPage()
    {
        _isInPage = true;
        (transform as RectTransform).anchoredPosition3D = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        transform.GetChild(0).gameObject.SetActive(true);
    }

    TextData GetTextData()
    {
        return new TextData { txts = GetText() };
    }

    void ShowText(string[] txts)
    {
        // Extra display labels are hidden; extra values are ignored.
        int count = Mathf.Min(txts.Length, m_TxtShow.Length);
        for (int i = 0; i < count; i++)
        {
            m_TxtShow[i].text = txts[i];
            m_TxtShow[i].gameObject.SetActive(true);
        }
        for (int i = count; i < m_TxtShow.Length; i++)
        {
            m_TxtShow[i].gameObject.SetActive(false);
        }
    }
    string[] GetText()
    {
        var arr = new string[m_TxtFrom.Length];
        for (int i = 0; i < m_TxtFrom.Length; i++)
        {
            // Disabled or inactive sources yield empty text, so their display slots stay active
            // but blank.
            arr[i] = (m_TxtFrom[i].enabled && m_TxtFrom[i].gameObject.activeSelf) ? m_TxtFrom[i].text : string.Empty;
        }
        return arr;
    }
    //同步数据
    void UpdateDataDisplay()
    {
	    TextData data = GetTextData();
        ShowText(data.txts);
    }

    #region MonoBehaviorMethods

    // Use this for initialization
    void Start()
    {
        // The page calls InToPage right after Instantiate, before Start runs, so only objects that
        // were not placed hide their first child.
        if (!_isInPage)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    
    void OnEnable()
    {
        // Invoked by name, so renaming UpdateDataDisplay stops the copy.
        Invoke("UpdateDataDisplay", 0.1f);
    }
    #endregion
}
