using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box: a title, a text and the buttons that answer the caller: OK, or OK and Cancel.
/// </summary>
public class UIMessageBoxPage : MonoBehaviour
{
    public enum enMessageBoxType
    {
        enMessageBoxType_OK,
        enMessageBoxType_OK_CANCEL,
    }

    public enum CallbackTag
    {
        OK,
        CANCEL,
    }

    [SerializeField]
    private Text mTitleText;
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Button mOkButton;
    [SerializeField]
    private Button mCancelButton;

    private Action<CallbackTag> mCallback;

    void Awake()
    {
        mOkButton.onClick.AddListener(OnClickOk);
        mCancelButton.onClick.AddListener(OnClickCancel);
    }

    /// <summary>
    /// The callback decides what the button does, closing the box included.
    /// </summary>
    public void ShowMessageBox(enMessageBoxType type, string title, string content, Action<CallbackTag> callback)
    {
        mTitleText.text = title;
        mContentText.text = content;
        mCallback = callback;
        mCancelButton.gameObject.SetActive(type == enMessageBoxType.enMessageBoxType_OK_CANCEL);
    }

    void OnClickOk()
    {
        if (mCallback != null)
        {
            mCallback(CallbackTag.OK);
        }
    }

    void OnClickCancel()
    {
        if (mCallback != null)
        {
            mCallback(CallbackTag.CANCEL);
        }
    }
}
