/*
 * Shows one shared download overlay that previews an item and reports progress. The static calls
 * open the page through UIPageManager on first use and keep its component in _instance, so GShow
 * and SetProgress need no setup, and Dispose closes it. GShow picks the horizontal or vertical
 * area from the caller's ancestor names, copies the item's display object there once and resets
 * progress to zero. SetProgress then updates both bars and both labels together.
 */
using UnityEngine;
using UnityEngine.UI;

internal class UIDoItemDownPageScp : MonoBehaviour
{
    /// <summary>
    /// The same path opens the page and pops it.
    /// </summary>
    private static string _path = "Prefabs/Special/UIDoItemDownPage";
    private static UIDoItemDownPageScp _instance = null;

    [SerializeField]
    private RectTransform m_DisareaTfH;
    [SerializeField]
    private Slider m_SliderH;
    [SerializeField]
    private Text m_ProcessTxtH;

    [SerializeField]
    private RectTransform m_DisareaTfV;
    [SerializeField]
    private Slider m_SliderV;
    [SerializeField]
    private Text m_ProcessTxtV;



    #region public api

    /// <summary>
    /// Opens the page when no instance is held, so calling it shows the overlay; false means
    /// opening failed or the prefab lacks this component.
    /// </summary>
    internal static bool IfExist() {
        if (_instance == null) {
            var go = UIPageManager.OpenPage(_path);
            if (go != null) {
                _instance = go.GetComponent<UIDoItemDownPageScp>();
            }
        }

        return _instance != null;
    }

    internal static void GShow(GameObject go) {
        if (go == null) {
            return;
        }
        if (!IfExist()) {
            return;
        }
        _instance.DownPageReset(go);
    }

    /// <summary>
    /// Clearing _instance makes the next IfExist open a fresh page.
    /// </summary>
    internal static void Dispose() {
        if (_instance != null) {
            UIPageManager.PopPage(_path);
            _instance = null;
        }
    }
    
    internal static void SetProgress(float p) {
        if (!IfExist()) {
            return;
        }
        _instance.SetSlider(p);
    }
    #endregion

    private UIWhirlScp.Orientation JudgeOrientation(GameObject uiRoot)
    {
        // The object's own name is not checked; the nearest ancestor ending in "_h" or "_v"
        // decides, up to 50 levels, and horizontal is the default.
        var tf = uiRoot.transform.parent;
        int loopCount = 0;
        int loopMax = 50;
        var whirlType = UIWhirlScp.Orientation.Horizontal;
        while (tf != null && loopCount++ < loopMax)
        {
            if (tf.name.EndsWith("_h"))
            {
                whirlType = UIWhirlScp.Orientation.Horizontal;
                break;
            }
            if (tf.name.EndsWith("_v"))
            {
                whirlType = UIWhirlScp.Orientation.Vertical;
                break;
            }
            tf = tf.parent;
        }
        return whirlType;
    }

    private void DownPageReset(GameObject go)
    {
        var whirlType = JudgeOrientation(go);
        RectTransform targetRt = null;
        if (whirlType == UIWhirlScp.Orientation.Horizontal)
        {
            targetRt = m_DisareaTfH;
        }

        else if (whirlType == UIWhirlScp.Orientation.Vertical)
        {
            targetRt = m_DisareaTfV;
        }

        if (targetRt == null)
        {
            return;
        }

        // An area that already holds a preview is left alone, so repeated GShow calls do not stack
        // copies until the page is closed.
        if (targetRt.transform.childCount > 0)
        {
            return;
        }
        GameObject preview = null;
        // A missing display item or a failing step lands in the catch, which destroys the
        // half-built copy and logs rather than throwing to the caller.
        try
        {
            var displayItem = go.GetComponentInChildren<UIDoItemDownpageDispayItem>();
            preview = Instantiate(displayItem.GetPage(), targetRt);
            preview.SetActive(true);

            UIDoItemDownpageDispayItem itemComp = preview.GetComponent<UIDoItemDownpageDispayItem>();
            itemComp.InToPage();
            SetSlider(0.0f);
        }
        catch (System.Exception ex)
        {
            if (preview != null)
            {
                Destroy(preview);
            }
            Debug.LogError("download page : " + ex.Message);
        }
    }

    private void SetSlider(float p)
    {
        p = Mathf.Clamp01(p);
        if (m_SliderH != null)
        {
            m_SliderH.value = p;
        }
        if (m_SliderV != null)
        {
            m_SliderV.value = p;
        }
        // The percentage is truncated, not rounded: 0.456 shows "45% loading...".
        var str = ((int)(p * 100)) + "% loading...";
        if (m_ProcessTxtH != null)
        {
            m_ProcessTxtH.text = str;
        }
        if (m_ProcessTxtV != null)
        {
            m_ProcessTxtV.text = str;
        }
        
    }

    private void StackStyleReset(GameObject targetGo, RectTransform content)
    {
        var itemTf = targetGo.transform as RectTransform;
        Vector2 pos = Vector2.zero;
        // Offsets the item from its anchor toward the content's centre: anchorMin x 0 in 200-wide
        // content gives x 100.
        pos.x = (0.5f - itemTf.anchorMin.x) * content.sizeDelta.x;
        pos.y = (0.5f - itemTf.anchorMin.y) * content.sizeDelta.y;
        itemTf.anchoredPosition = pos;
        Vector2 itemOri = itemTf.sizeDelta;
        // Fits by the item's longer side: a 400x100 item in 200x150 content gets 200/400 = 0.5.
        float ratio = itemOri.x > itemOri.y ? content.sizeDelta.x / itemOri.x : content.sizeDelta.y / itemOri.y;
        itemTf.localScale = Vector3.one * ratio;
    }
    
    private void OnItemAdjust(GameObject targetGo, RectTransform content,float detalY = 0.0f)
    {
        var itemTf = targetGo.transform as RectTransform;
        var itemPos = itemTf.anchoredPosition;
        // Twice the position is subtracted as a margin on both sides: a 300-wide item at x 50
        // counts as 200 wide.
        var itemSize = itemTf.sizeDelta - itemPos*2.0f;//in case the img anochor is out of parent
        float ratio = itemSize.x > itemSize.y ? content.sizeDelta.x / itemSize.x : content.sizeDelta.y / itemSize.y;
        // A nonzero detalY shrinks the item to three quarters of its fit and becomes its y; x
        // scales with the item.
        ratio *= detalY != 0.0f ? 0.75f : 1.0f;
        itemTf.localScale = Vector3.one * ratio;//解决多图在小分辨率容器中的过小问题
        itemPos.x *= ratio;
        itemPos.y = detalY; //适配加offset

        itemTf.anchoredPosition = itemPos;
    }
    private void DestroyNewImg(GameObject targetGo)
    {
        // Searches the target and all its children, and destroys only the first image whose sprite
        // is named "new".
        var imgs = targetGo.transform.GetComponentsInChildren<Image>();
        Transform trans = null;
        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i].sprite.name == "new")
            {
                trans = imgs[i].transform;
                break;
            }
        }
        if (trans != null)
        {
            Destroy(trans.gameObject);
        }
    }
}
