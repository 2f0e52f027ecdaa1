/*
 * A waiting indicator that closes itself. Start or OnReappearance records the time, and Update
 * closes the page once more than 8 seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIWaitTipsPage : MonoBehaviour
{
    float mLastTipsTime;
    public UIWaitTipsPage()
    {
    }

    // Use this for initialization
    void Start()
    {
        mLastTipsTime = Time.time;

    }

    void OnReappearance()
    {
        mLastTipsTime = Time.time;

    }

    public void HideTips()
    {
    }

    void OnDestroy()
    {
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

        // The check is strictly greater than, and any reappearance restarts the 8 second count.
        if ((Time.time - mLastTipsTime) > 8)
        {
            UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
        }
    }
}
