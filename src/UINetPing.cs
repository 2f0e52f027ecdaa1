/*
 * Pings the first IP address from the game's JSON config and shows a signal-strength sprite chosen
 * from the round-trip time. OnEnable starts the CalculatePing coroutine. The coroutine checks
 * every mCurFlashingRate seconds, stores the finished time in mCurPing and passes it to
 * SetImageByPing, which uses GetSpriteIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ClientProto;

public class UINetPing : MonoBehaviour
{
    [SerializeField]
    private Sprite[] mSpriteArray;

    [SerializeField]
    private Image mNetImage;
    private Ping mPing;
    public int mCurPing;
    private bool mIsPing = true;
	/// <summary>
	/// Seconds waited between checks of the running Ping.
	/// </summary>
	private int mCurFlashingRate = 1;
	public string mCurIp = string.Empty;

    /// <summary>
    /// Inclusive upper bounds in milliseconds for each signal level.
    /// </summary>
    private int mLevel1 = 110;
    private int mLevel2 = 220;
    private int mLevel3 = 330;
    private int mLevel4 = 460;

	void OnDestroy()
	{
		mSpriteArray = null;
		mNetImage = null;
	}
	
    public void SetImageByPing(int ping)
    {
        int spriteIndex = GetSpriteIndex(ping);
        mNetImage.sprite = mSpriteArray[spriteIndex];
    }

    void OnEnable()
    {
		JosnConfigData configData = GameManager.GetInstance ().GetJosnConfig ();
		if (configData != null) 
		{
			List<IPData> ipList = configData.ip_data;
			// With no config or an empty list, no ping starts and the image keeps its current
			// sprite.
			if ( ipList != null && ipList.Count > 0)
			{
				IPData ipData = ipList[0];
				mCurIp = ipData.ip;
				mPing = new Ping(ipData.ip);
				StartCoroutine(CalculatePing());
			}
		}
    }

    private IEnumerator CalculatePing()
    {
        while (mIsPing)
        {
            // The wait comes before the first check, so the first sprite update happens no sooner
            // than one interval after enabling.
            yield return new WaitForSeconds(mCurFlashingRate);
            // A finished Ping is shown and replaced by a new one, so each poll shows a fresh result.
            if (mPing.isDone)
            {
                mCurPing = mPing.time;
                SetImageByPing(mPing.time);
                mPing.DestroyPing();
                mPing = new Ping(mCurIp);
            }
        }
    }

    int GetSpriteIndex(int ping)
    {
        if (ping >= 0 && ping <= mLevel1)
        {
            // Up to 110 ms picks sprite 4, up to 220 picks 3, up to 330 picks 2, anything higher
            // or a failed ping (-1) picks 1; mLevel4 is never read.
            return 4;
        }
        else if (ping <= mLevel2 && ping > mLevel1)
        {
            return 3;
        }
        else if (ping <= mLevel3 && ping > mLevel2)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }
    void OnDisable()
    {
        
    }

    void Update()
    {
    }
}
