/*
 * Manages a set of data pages found among its children: payout, statistic, history, and a second
 * payout component used as the limit page. At most one page is tracked as shown at a time, in
 * CurShowingPage. MyStart or InitPages must run first, because they locate the page components,
 * mark the limit page and deactivate every page. SetData and SetShowPanel pass incoming data to
 * the matching page without showing it. ShowDataPage and SetShowPanelAct close the tracked page
 * and activate another, optionally toggling it shut; the page classes derive from this one, so its
 * private Show and Close can be called on them.
 */
using UnityEngine;

namespace Game7
{
    public class UIGame7DataBase : MonoBehaviour
    {
        /// <summary>
        /// Chooses which of the four page fields each switch below acts on.
        /// </summary>
        public enum enDataPageType
        {
            Payout,
            Statistic,
            History,
            Limit,
        }

        private UIGame7DataPayout mDataPayout = null;
        private UIGame7DataStatistic mDataStatistic = null;
        private UIGame7DataHistory mDataHistory = null;
        /// <summary>
        /// Typed as the payout page: MyStart takes the second UIGame7DataPayout found among the
        /// children and switches its CurType to Limit.
        /// </summary>
        private UIGame7DataPayout mDataLimit = null;
        /// <summary>
        /// The page last shown by this object, or null when none is; the page queries and the
        /// toggle in ShowDataPage compare against it by reference.
        /// </summary>
        private UIGame7DataBase CurShowingPage = null;
        /// <summary>
        /// Hands data to one page without showing it, so a page can be filled while another is
        /// open.
        /// </summary>
        public void SetData(enDataPageType _type, object data)
        {
            switch (_type)
            {
                case enDataPageType.Payout:
                    mDataPayout.SetData(data);
                    break;

                case enDataPageType.Statistic:
                    mDataStatistic.SetData(data);
                    break;

                case enDataPageType.History:
                    mDataHistory.SetData(data);
                    break;

                case enDataPageType.Limit:
                    mDataLimit.SetData(data);
                    break;
            }
        }
        private void Show()
        {
            gameObject.SetActive(true);
        }
        private void OnDestroy()
        {
            mDataPayout = null;
            mDataStatistic = null;
            mDataHistory = null;
            mDataLimit = null;
            CurShowingPage = null;
        }
        /// <summary>
        /// True only while the statistic page is the one last shown and not closed since.
        /// </summary>
        public bool IsStatisticPageOpening()
        {
            return CurShowingPage == mDataStatistic;
        }
        public bool IsHistoryPageOpening()
        {
            return CurShowingPage == mDataHistory;
        }
        public bool IsHistoryPageShowing()
        {
            return CurShowingPage == mDataHistory;
        }
        /// <summary>
        /// The field's static type UIGame7DataHistory is what selects the ClearData that the
        /// history class redeclares with new, which removes its rows.
        /// </summary>
        public void ResetHistoryData()
        {
            mDataHistory.ClearData();
        }
        public void OpenDefaultPage()
        {
            // Opens payout only if nothing is shown and the table is horizontal, where a page
            // stays open beside it, so a page the user picked is never replaced.
            if (null == CurShowingPage && UIGame7Root.Instance.GetCurScenceStatus() == enSceneStatus.HorizontalScreen)
            {
                CurShowingPage = mDataPayout;
                CurShowingPage.Show();
            }
        }
        /// <summary>
        /// Same check and steps as OpenDefaultPage.
        /// </summary>
        public void TryOpenDefaultPage()
        {
            if (null == CurShowingPage && UIGame7Root.Instance.GetCurScenceStatus() == enSceneStatus.HorizontalScreen)
            {
                CurShowingPage = mDataPayout;
                CurShowingPage.Show();
            }
        }
        public bool CurIsStatisticPageOpen()
        {
            return CurShowingPage == mDataStatistic;
        }
        public bool CurIsHistoryPageOpen()
        {
            return CurShowingPage == mDataHistory;
        }
        /// <summary>
        /// Closes the tracked page first, then picks the requested one. With isNeedClose true the
        /// call toggles. For example, with History shown, ShowDataPage(History, true) leaves it
        /// closed, sets CurShowingPage to null and returns false, while ShowDataPage(Statistic,
        /// true) closes History, shows Statistic and returns true. With isNeedClose false the
        /// requested page is shown even if it was the one just closed.
        /// </summary>
        public bool ShowDataPage(enDataPageType _type, bool isNeedClose)
        {
            UIGame7DataBase nextPage = null;
            if (null != CurShowingPage)
            {
                CurShowingPage.Close();
            }
            switch (_type)
            {
                case enDataPageType.Payout:
                    nextPage = mDataPayout;
                    break;

                case enDataPageType.Statistic:
                    nextPage = mDataStatistic;
                    break;

                case enDataPageType.History:
                    nextPage = mDataHistory;
                    break;
                case enDataPageType.Limit:
                    nextPage = mDataLimit;
                    break;
            }

            if (isNeedClose)
            {
                if (CurShowingPage != nextPage)
                {
                    CurShowingPage = nextPage;
                }
                else
                {
                    CurShowingPage = null;
                    return false;
                }
            }
            else
            {
                CurShowingPage = nextPage;
            }
            CurShowingPage.Show();
            return true;
        }
        /// <summary>
        /// Opens a page only when none is tracked, so an open page is never replaced; with
        /// isNeedClose false ShowDataPage always shows it, hence the fixed true.
        /// </summary>
        public bool SpecialOpen(enDataPageType nextType)
        {
            if (null == CurShowingPage)
            {
                ShowDataPage(nextType, false);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same steps as SpecialOpen.
        /// </summary>
        public bool TrySpecialOpen(enDataPageType nextType)
        {
            if (null == CurShowingPage)
            {
                ShowDataPage(nextType, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as ResetHistoryData.
        /// </summary>
        public void ClearData()
        {
            mDataHistory.ClearData();
        }
        public bool CurPageIsHistory
        {
            get
            {
                return CurShowingPage == mDataHistory;
            }
        }
        /// <summary>
        /// Unity's GetComponentInChildren returns the first match, and by default both lookups skip
        /// inactive objects, so the pages must be active when this runs. The limit page is index 1,
        /// so at least two UIGame7DataPayout components must be found. Statistic is initialised
        /// before all four are deactivated, which leaves no page visible.
        /// </summary>
        public void MyStart()
        {
            mDataPayout = GetComponentInChildren<UIGame7DataPayout>();
            mDataStatistic = GetComponentInChildren<UIGame7DataStatistic>();
            mDataHistory = GetComponentInChildren<UIGame7DataHistory>();
            mDataLimit = GetComponentsInChildren<UIGame7DataPayout>()[1];
            mDataLimit.CurType = UIGame7DataPayout.PayoutOrLimit.Limit;
            mDataStatistic.Init();

            mDataPayout.Close();
            mDataStatistic.Close();
            mDataHistory.Close();
            mDataLimit.Close();
        }
        /// <summary>
        /// Same steps as MyStart.
        /// </summary>
        public void InitPages()
        {
            mDataPayout = GetComponentInChildren<UIGame7DataPayout>();
            mDataStatistic = GetComponentInChildren<UIGame7DataStatistic>();
            mDataHistory = GetComponentInChildren<UIGame7DataHistory>();
            mDataLimit = GetComponentsInChildren<UIGame7DataPayout>()[1];
            mDataLimit.CurType = UIGame7DataPayout.PayoutOrLimit.Limit;
            mDataStatistic.Init();

            mDataPayout.Close();
            mDataStatistic.Close();
            mDataHistory.Close();
            mDataLimit.Close();
        }

        /// <summary>
        /// Same dispatch as SetData.
        /// </summary>
        public void SetShowPanel(enDataPageType nextType, object data)
        {
            switch (nextType)
            {
                case enDataPageType.Payout:
                    mDataPayout.SetData(data);
                    break;

                case enDataPageType.Statistic:
                    mDataStatistic.SetData(data);
                    break;

                case enDataPageType.History:
                    mDataHistory.SetData(data);
                    break;

                case enDataPageType.Limit:
                    mDataLimit.SetData(data);
                    break;
            }
        }
        /// <summary>
        /// Same close, select and toggle steps as ShowDataPage, including the false return when the
        /// tracked page is requested with isNeedClose true.
        /// </summary>
        public bool SetShowPanelAct(enDataPageType nextType, bool isNeedClose)
        {
            UIGame7DataBase nextPage = null;
            if (null != CurShowingPage)
            {
                CurShowingPage.Close();
            }
            switch (nextType)
            {
                case enDataPageType.Payout:
                    nextPage = mDataPayout;
                    break;

                case enDataPageType.Statistic:
                    nextPage = mDataStatistic;
                    break;

                case enDataPageType.History:
                    nextPage = mDataHistory;
                    break;
                case enDataPageType.Limit:
                    nextPage = mDataLimit;
                    break;
            }

            if (isNeedClose)
            {
                if (CurShowingPage != nextPage)
                {
                    CurShowingPage = nextPage;
                }
                else
                {
                    CurShowingPage = null;
                    return false;
                }
            }
            else
            {
                CurShowingPage = nextPage;
            }
            CurShowingPage.Show();
            return true;
        }
        /// <summary>
        /// Clears the tracked page before closing all four, so the next ShowDataPage has nothing to
        /// close and its toggle check compares against null, meaning any page requested next is
        /// shown.
        /// </summary>
        public void CloseAllPage()
        {
            CurShowingPage = null;
            mDataHistory.Close();
            mDataStatistic.Close();
            mDataPayout.Close();
            mDataLimit.Close();
        }
        /// <summary>
        /// Same steps as CloseAllPage.
        /// </summary>
        public void ResetPanelAct()
        {
            CurShowingPage = null;
            mDataHistory.Close();
            mDataStatistic.Close();
            mDataPayout.Close();
            mDataLimit.Close();
        }
        /// <summary>
        /// With Show, this is how a page's visibility is switched; reactivating a page runs its
        /// OnEnable.
        /// </summary>
        private void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
