/*
 * A short tip popup. ShowTipPage sets the text and the display time, then uses DOTween to scale
 * the content image's height to 1 over 0.25 seconds. Update closes the page once mCloseCD seconds
 * have passed since Start or OnReappearance stamped the time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UITipsPage : MonoBehaviour
{

    [SerializeField]
    private Text mContentText;

    [SerializeField]
    private Image mContentImage;

    private float mCloseCD = 1;

    private float mStartPlayTime;

    public void ShowTipPage(string sData, float nCloseCD = 1)
    {
        mContentText.text = sData;
        mCloseCD = nCloseCD;

        Tweener tweener = mContentImage.rectTransform.DOScaleY(1, 0.25f).SetEase(Ease.OutQuad);
        tweener.OnComplete(() => {
        });
        Debug.LogError("OpenTipsPage:" + sData + nCloseCD);
    }

    // Use this for initialization
    void Start()
    {
        mStartPlayTime = Time.time;
    }

    void OnReappearance()
    {
        mStartPlayTime = Time.time;
    }

    void OnDestroy()
    {
        mContentText = null;
        mContentImage = null;
    }

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The timer starts at Start or OnReappearance, not at ShowTipPage. With a start at 10.0
        // and a duration of 1, the page closes on the first frame after 11.0.
        if (Time.time - mStartPlayTime > mCloseCD)
        {
            UIPageManager.PopPage(UIPageManager.TipsPagePath);
        }
    }



}
