using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box: a title, a text and a button that answers the caller.
/// </summary>
public class UIMessageBoxPage : MonoBehaviour
{
    public enum enMessageBoxType
    {
        enMessageBoxType_OK,
    }

    public enum CallbackTag
    {
        OK,
    }

    [SerializeField]
    private Text mTitleText;
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Button mOkButton;

    private Action<CallbackTag> mCallback;

    void Awake()
    {
        mOkButton.onClick.AddListener(OnClickOk);
    }

    /// <summary>
    /// The callback decides what the button does, closing the box included.
    /// </summary>
    public void ShowMessageBox(enMessageBoxType type, string title, string content, Action<CallbackTag> callback)
    {
        mTitleText.text = title;
        mContentText.text = content;
        mCallback = callback;
    }

    void OnClickOk()
    {
        if (mCallback != null)
        {
            mCallback(CallbackTag.OK);
        }
    }
}
