/*
 * Displays one row of the history list. SetData parses a GameHistory JSON string and shows its
 * timestamp, and SetSelected and SetUnselected toggle the highlight image that UIHistoryPage moves
 * on clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TexaspokerProto;
using DG.Tweening;

public class UIHistoryPageItem : MonoBehaviour
{
    [SerializeField]
    private Text mDateText;

    [SerializeField]
    private Image mSelectImage;

    private void OnDisable()
    {
        
    }

    private void OnDestroy()
    {
        mDateText = null;
        mSelectImage = null;
    }

    public void SetUnselected()
    {
        mSelectImage.gameObject.SetActive(false);
    }

    public void SetSelected()
    {
        mSelectImage.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {

    }

    public void SetData(string historyJson)
    {
        // The string is parsed again here, separately from the page's own parse when this row is
        // selected.
        GameHistory history = JsonUtility.FromJson<GameHistory>(historyJson);

        ////s为时间戳是秒
        int seconds = history.time;
        DateTime dateTimeStart = new DateTime(1970, 1, 1);/// 1970 1 1 utc时间
        dateTimeStart = dateTimeStart.AddSeconds(seconds);    ////加上时间戳获取当前utc时间这里收到的是秒
        dateTimeStart = dateTimeStart.AddHours(7);        ////加7个小时
        // The offset is a fixed seven hours with no daylight rule. A time of 0 prints "1970-01-01
        // 07:00", with two spaces between date and time.
        mDateText.text = dateTimeStart.ToString("yyyy-MM-dd  HH:mm");
    }
}
