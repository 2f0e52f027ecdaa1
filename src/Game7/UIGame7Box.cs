/*
 * A confirm box shown over the table. OpenBox fills the title and content, stores the confirm
 * callback and shows the box. The cancel button only hides it, and IsOpen reports whether the box
 * is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// A question over the table with confirm and cancel.
    /// </summary>
    public class UIGame7Box : MonoBehaviour
    {
        [SerializeField] private Text mTitleText;
        [SerializeField] private Text mContentText;
        [SerializeField] private Button mConfirmButton;
        [SerializeField] private Button mCancelButton;

        private Action mOnConfirm;

        public bool IsOpen
        {
            get { return gameObject.activeSelf; }
        }

        private void Awake()
        {
            mConfirmButton.onClick.AddListener(HandleConfirm);
            mCancelButton.onClick.AddListener(CloseBox);
        }

        public void OpenBox(string title, string content, Action onConfirm)
        {
            mTitleText.text = title;
            mContentText.text = content;
            mOnConfirm = onConfirm;
            gameObject.SetActive(true);
        }

        public void CloseBox()
        {
            gameObject.SetActive(false);
        }

        private void HandleConfirm()
        {
            // The box is hidden before the callback runs, so a callback that calls OpenBox again
            // leaves the new box showing.
            CloseBox();
            if (mOnConfirm != null)
            {
                mOnConfirm();
            }
        }
    }
}
