/*
 * Shows queued broadcast messages as text scrolling across a horizontal and a vertical banner.
 * Update polls every tenth frame, and InUpdate takes one message only while none is playing. It
 * drops a message unless it starts with '0' or with the current game id, strips that many leading
 * characters, and lets Case7 and Case17 filter or reshape it. Play starts one tween per banner; a
 * finished tween clears bPlaying and pulls the next message, hiding the banner when nothing
 * follows.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIBroadcastForVertical : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ShowRootH;
    [SerializeField]
    private GameObject m_ShowRootV;

    [SerializeField]
    private Text m_ValueTextH;
    [SerializeField]
    private Text m_ValueTextV;

    /// <summary>
    /// "-1" means unset; Start then replaces it with the active scene's name, which becomes the
    /// prefix matched and stripped from messages.
    /// </summary>
    public string mCurGameId = "-1";
    
    /// <summary>
    /// Set when a message goes to Play and cleared when a tween completes; the queue is not read
    /// while it is set.
    /// </summary>
    private bool bPlaying = false;

    private Tweener _showHTw;
    private Tweener _showVTw;

    private Tweener ShowBroadcastInfo(Text uiText, GameObject uiRoot, string strShow)
    {
        if (uiText == null || uiRoot == null)
            return null;
        uiRoot.SetActive(true);
        uiText.text = strShow;
        // Width and speed come from the horizontal text for both banners, so both tweens last
        // equally long: a 600-wide area and 400-wide text give (400+600+100)/60 ≈ 18.3 seconds per
        // pass.
        float areaWidth = m_ValueTextH.transform.parent.GetComponent<RectTransform>().rect.width;
        float fLeftRightDist = 100.0f;
        float fTotalShowMaxDist = m_ValueTextH.preferredWidth+areaWidth+fLeftRightDist;
        float fDuration = fTotalShowMaxDist/60.0f;

        // Text starts half the margin past the right edge and ends after its own width plus half
        // the margin, so each pass begins and ends off screen.
        float fOriX = areaWidth + fLeftRightDist/2.0f;
        float fEndX = -(uiText.preferredWidth+fLeftRightDist/2.0f);

        Vector3 anchoredPosition = uiText.rectTransform.anchoredPosition;
        anchoredPosition.x = fOriX;
        uiText.rectTransform.anchoredPosition = anchoredPosition;
        return uiText.rectTransform
            .DOAnchorPosX(fEndX, fDuration)
            .SetEase(Ease.Linear)
            .SetLoops(3)
            .OnComplete(()=>
            {
                bPlaying = false;
                // Chaining into the next message keeps the root shown; it is hidden only when
                // InUpdate starts nothing.
                if (!InUpdate())
                    uiRoot.SetActive(false);
            });
    }
    void OnDestroy()
    {
        m_ValueTextH = null;
        m_ValueTextV = null;
    }
    public void Add(string info)
    {
    }

    bool InUpdate()
    {
        if (LobbyManager.GetInstance().GetInfoQueue().Count > 0 && bPlaying == false)
        {
            
            string newInfo = LobbyManager.GetInstance().GetInfoQueue().Dequeue();

            if (String.IsNullOrEmpty(newInfo))
            {
                return false;
            }

            string strPrefix = newInfo.Substring(0, mCurGameId.Length);
            // Messages starting with '0' skip the id check but still lose as many leading
            // characters as the id has; with id "7", both "7Hi" and "0Hi" become "Hi".
            if (newInfo[0] != '0' && strPrefix != mCurGameId)
            {
                return false;
            }
            newInfo = newInfo.Remove(0,mCurGameId.Length);
            // A false result discards a message that has already been dequeued.
            if (!Case7(ref newInfo))
            {
                return false;
            }
            if (!Case17(ref newInfo))
            {
                return false;
            }
            bPlaying = true;
            Play(newInfo);
            return true;
        }
        return false;
    }
    // Use this for initialization
    private void Start ()
    {
	    if (mCurGameId == "-1")
	    {
            mCurGameId = SceneManager.GetActiveScene().name;
        }
    }
    bool Case17(ref string info)
    {
        bool boolPlay = true;
        if (mCurGameId.Equals("17"))
        {
            // Text before the first backtick goes to the roll tip and the next part is shown;
            // parts after a second backtick are dropped.
            string[] arrStr = info.Split('`');
            if (arrStr.Length > 1)
            {
                string gameScore = arrStr[0];
                if (Game17.UIGame17Root.Instance() != null)
                {
                    Game17.UIGame17Root.Instance().SetGameRollTip(gameScore);
                }
                info = arrStr[1];
            }
            else
            {
                info = arrStr[0];
            }
        }
        // Always true, so this step reshapes but never rejects.
        return boolPlay;
    }
    public void Play(string info)
    {
        string[] strArr = info.Split('^');
        // For game 6 the part after '^' feeds the history scroll; only the part before '^' is
        // shown.
        if (mCurGameId.CompareTo("6") == 0 && strArr.Length >= 2)
        {
            if (UIGame6Root.GetInstance() != null)
            {
                UIGame6Root.GetInstance().OnHistoryScroll(strArr[1]);
            }
        }

        // Kill(false) skips the old tweens' callbacks, so they cannot clear bPlaying for the new
        // message.
        if (_showHTw != null)
            _showHTw.Kill(false);

        if (_showVTw != null)
            _showVTw.Kill(false);
        _showHTw = ShowBroadcastInfo(m_ValueTextH, m_ShowRootH, strArr[0]);
        _showVTw = ShowBroadcastInfo(m_ValueTextV, m_ShowRootV, strArr[0]);
        
    }

    bool Case7(ref string info)
    {
        bool boolPlay = true;
        // After the id, "24", "36" or "50" play only on the matching table type and "00" on any;
        // anything else is dropped. The code is then removed: "24Win" becomes "Win" on a T24
        // table.
        if (mCurGameId.Equals("7"))
        {
            if (info.StartsWith("24"))
            {
                if (Game7.UIGame7Root.Instance.CurTableType != Game7.enTableType.T24)
                {
                    info = null;
                    boolPlay = false;
                }
            }
            else if (info.StartsWith("36"))
            {
                if (Game7.UIGame7Root.Instance.CurTableType != Game7.enTableType.T36)
                {
                    info = null;
                    boolPlay = false;
                }
            }
            else if (info.StartsWith("50"))
            {
                if (Game7.UIGame7Root.Instance.CurTableType != Game7.enTableType.T50)
                {
                    info = null;
                    boolPlay = false;
                }
            }
            else if (info.StartsWith("00"))
            {
                boolPlay = true;
            }
            else
            {
                info = null;
                boolPlay = false;
            }
            
            if (info != null)
                info = info.Remove(0,2);
        }
        return boolPlay;
    }
    
    // Update is called once per frame
    private void Update()
    {
        // A message can wait up to nine frames here unless a completion callback starts it first.
        if (Time.frameCount % 10 == 0)
        {
            InUpdate();
        }
    }
}
