using System;
using System.Collections;
using UnityEngine;

namespace Game17
{
    /// <summary>
    /// The download of a slot game's room, kept on the game's list entry (named by its game id):
    /// the inspector marks a room that does not ship with the app, a finished download is
    /// remembered on the device, and the entry's mark shows while the download is still owed.
    /// </summary>
    internal class UIDoItemDownScp : MonoBehaviour
    {
        private const string DownloadedKey = "SlotRoomDownloaded_";

        [SerializeField] private bool m_NeedDownload;
        /// <summary>
        /// How long the download runs: this build has no package server, so it only shows progress.
        /// </summary>
        [SerializeField] private float m_DownloadSeconds = 2f;
        [SerializeField] private GameObject m_DownloadMark;

        private bool _downloading;

        internal bool IsNeedDownload()
        {
            return m_NeedDownload && PlayerPrefs.GetInt(DownloadedKey + name, 0) == 0;
        }

        /// <summary>
        /// Asks whether to download the room; OK runs the callback and starts the download.
        /// Returns whether the room has to wait: true while asking or downloading.
        /// </summary>
        internal bool ShowDownloadPrompt(string prompt, Action onConfirm)
        {
            if (_downloading)
            {
                return true;
            }
            GameObject page = UIPageManager.OpenPage(UIPageManager.MessageBoxPagePath);
            if (page == null)
            {
                return false;
            }
            string title = LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_NOTICE_TITLE);
            page.GetComponent<UIMessageBoxPage>().ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK_CANCEL, title, prompt, tag =>
            {
                UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
                if (tag == UIMessageBoxPage.CallbackTag.OK && !_downloading)
                {
                    onConfirm();
                    StartCoroutine(Download());
                }
            });
            return true;
        }

        internal void SyncDownloadState()
        {
            m_DownloadMark.SetActive(IsNeedDownload());
        }

        /// <summary>
        /// Progress goes to the download page, which closes at the end; every entry of the game
        /// then drops its mark.
        /// </summary>
        private IEnumerator Download()
        {
            _downloading = true;
            for (float time = 0f; time < m_DownloadSeconds; time += Time.deltaTime)
            {
                UIDoItemDownPageScp.SetProgress(time / m_DownloadSeconds);
                yield return null;
            }
            PlayerPrefs.SetInt(DownloadedKey + name, 1);
            _downloading = false;
            UIDoItemDownPageScp.Dispose();
            foreach (UIDoItemDownScp item in FindObjectsOfType<UIDoItemDownScp>())
            {
                if (item.name == name)
                {
                    item.SyncDownloadState();
                }
            }
        }
    }
}
