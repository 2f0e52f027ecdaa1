using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    class UIGame42DeckTracker : MonoBehaviour
    {
        /// <summary>
        /// Init expects this root's first seven children to be the point entries, each with a Text
        /// at child 1 that has a Text child of its own, plus an optional "roo_select" child and a
        /// required "info" child.
        /// </summary>
        [SerializeField]
        GameObject m_DeckTrackerUIRoot;

        /// <summary>
        /// Shown while the card panel is open; clicking it runs ClickMask, which closes the panel
        /// again.
        /// </summary>
        [SerializeField]
        Button m_FullScreenMaskBtn;

        int[] _cards = new int[] { 66, 55, 44, 33, 22, 11,0 ,
            65, 64, 64, 62, 61,6,
            54, 53, 52, 51,5,
            43, 42, 41,4,
            32, 31,3,
            32, 2,
            1 };

        /// <summary>
        /// Row i holds the seven values that DisplayCard puts into the panel for point i, each with
        /// i as one of its digits; for example, row 2 is 2,12,22,23,24,25,26.
        /// </summary>
        int[][] _cardDis = new int[][] {
            new int[] {0,1,2,3,4,5,6 },
            new int[] {1,11,12,13,14,15,16 },
            new int[]{ 2,12,22,23,24,25,26 },
            new int[]{ 3,13,23,33,34,35,36 },
            new int[]{ 4,14,24,34,44,45,46 },
            new int[]{ 5,15,25,35,45,55,56 },
            new int[]{ 6,16,26,36,46,56,66 },
        };

        /// <summary>
        /// These four arrays each have seven slots, indexed by point, and are built only in Init.
        /// </summary>
        Button[] m_PointDisBtnAry;
        Image[] m_PointClickImgAry;
        Text[] m_PointCntDisTextAry;
        Text[] m_PointCntChangeTextAry;

        /// <summary>
        /// The count text rests here and slides to y = +33 or y = -33 while it changes.
        /// </summary>
        Vector2 _disTextPst = new Vector2(12, 0);
        Vector2 _changeTopTextPst = new Vector2(12, 33);
        Vector2 _changeBotTextPst = new Vector2(12, -33);
        /// <summary>
        /// The change text is a child of the count text, so placing it at y = -33 while its parent
        /// slides to +33 brings it to the resting spot (12,0) when the slide ends.
        /// </summary>
        Vector2 _changeChangeTopTextPst = new Vector2(0, 33);
        Vector2 _changeChangeBotTextPst = new Vector2(0, -33);

        /// <summary>
        /// The whole tracker slides between these two anchored positions in MoveRootTo.
        /// </summary>
        Vector2 _rootShowPst = new Vector2(12, 0);
        Vector2 _rootHidePst = new Vector2(12, -55);

        GameObject m_CardDisRoot;
        UIGame42Card[] m_DisCardAry;

        /// <summary>
        /// Each entry is null while its point is idle, so a non-null entry means a count roll is
        /// still running.
        /// </summary>
        Tweener[] _changeTwAry = new Tweener[7];

        Tweener _rootMoveTw;

        /// <summary>
        /// Holds the last target count per point, which lets DisAnimToCnt skip repeat requests.
        /// </summary>
        int[] _curDisplayCnt = new int[7];
        /// <summary>
        /// Displayed count is this total minus the reported value, so a value of 3 shows 5.
        /// </summary>
        static int _total_point_ = 8;
        /// <summary>
        /// Stays false until Init finishes, and DisAnimToCnt does nothing until then.
        /// </summary>
        bool _initSuccess;

        /// <summary>
        /// Closes the panel and clears every point highlight that DisplayCard may have switched on.
        /// </summary>
        private void ClickMask()
        {
            m_FullScreenMaskBtn.gameObject.SetActive(false);
            if (m_CardDisRoot != null)
            {
                m_CardDisRoot.SetActive(false);
            }
            for (int i = 0; i < m_PointClickImgAry.Length; i++)
            {
                // Without a select child, Init leaves the highlights null.
                if (m_PointClickImgAry[i] != null)
                {
                    m_PointClickImgAry[i].enabled = false;
                }
            }
        }

        void MoveRootTo(Vector2 dstPst)
        {
            if (m_DeckTrackerUIRoot == null) return;

            // The running slide is killed so that a new Show or Hide call takes over rather than
            // fighting it.
            if (_rootMoveTw != null)
            {
                _rootMoveTw.Kill();
            }

            _rootMoveTw=(m_DeckTrackerUIRoot.transform as RectTransform).DOAnchorPos(dstPst, 1).OnComplete(() => _rootMoveTw = null);
        }

        /// <summary>
        /// Fills the seven panel cards from row index of _cardDis, masks those already collected,
        /// then highlights the point and opens the panel and mask.
        /// </summary>
        private void DisplayCard(int index)
        {
            if (m_CardDisRoot == null || m_DisCardAry.Length == 0)
            {
                return;
            }

            var hadCollect = new List<int>();

            // The two lists are only checked for membership, so a value that appears in both does
            // no harm.
            hadCollect.AddRange(UIGame42Root.Instance.GetHideCardUnfocusColCard());
            hadCollect.AddRange(UIGame42Root.Instance.GetHideCardDownFiveCollectCard());

            var ary = _cardDis[index];
            for (int cardIndex = 0; cardIndex < ary.Length; cardIndex++)
            {
                // The row length (7) matches the seven panel cards built in Init.
                m_DisCardAry[cardIndex].SetValue(ary[cardIndex]);

                if (hadCollect.Contains(ary[cardIndex]))
                {
                    m_DisCardAry[cardIndex].ShowFrontWithMask();
                }
                else
                {
                    m_DisCardAry[cardIndex].ShowFront();
                }
            }

            if (m_PointClickImgAry[index] != null)
            {
                m_PointClickImgAry[index].enabled = true;
            }

            m_CardDisRoot.SetActive(true);
            if (m_FullScreenMaskBtn != null)
            {
                m_FullScreenMaskBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Entry i drives point i.
        /// </summary>
        internal void UpdateCurCardPowInfo(int[] powValAry)
        {
            if (powValAry == null) return;

            for (int index = 0; index < powValAry.Length; index++)
            {
                DisAnimToCnt(index, _total_point_ - powValAry[index]);
            }
        }

        /// <summary>
        /// Parks the root at the hidden position, binds the seven point entries and the seven panel
        /// cards, and sets _initSuccess only once all of this is done.
        /// </summary>
        internal void Init()
        {
            _initSuccess = false;
            if (m_DeckTrackerUIRoot == null) return;
            (m_DeckTrackerUIRoot.transform as RectTransform).anchoredPosition = _rootHidePst;
            int discardCount = 7;
            m_PointDisBtnAry = new Button[discardCount];
            m_PointClickImgAry = new Image[discardCount];
            m_PointCntDisTextAry = new Text[discardCount];
            m_PointCntChangeTextAry = new Text[discardCount];
            var selectPoint = m_DeckTrackerUIRoot.transform.Find("roo_select");

            for (int discardIndex = 0; discardIndex < discardCount; discardIndex++)
            {
                // A per-iteration copy, so that each button's listener opens its own row.
                var index = discardIndex;
                var pointTrans = m_DeckTrackerUIRoot.transform.GetChild(discardIndex);
                if (selectPoint != null)
                {
                    m_PointClickImgAry[discardIndex] = selectPoint.GetChild(discardIndex).GetComponent<Image>();
                    m_PointClickImgAry[discardIndex].enabled = false;
                }

                // Every count starts at "0" with the change text parked above it.
                m_PointCntDisTextAry[discardIndex] = pointTrans.GetChild(1).GetComponent<Text>();
                m_PointCntDisTextAry[discardIndex].rectTransform.anchoredPosition = _disTextPst;
                m_PointCntDisTextAry[discardIndex].text = "0";

                m_PointCntChangeTextAry[discardIndex] = m_PointCntDisTextAry[discardIndex].rectTransform.GetChild(0).GetComponent<Text>();
                m_PointCntChangeTextAry[discardIndex].rectTransform.anchoredPosition = _changeChangeTopTextPst;

                m_PointDisBtnAry[discardIndex] = pointTrans.GetComponent<Button>();
                m_PointDisBtnAry[discardIndex].onClick.AddListener(() => DisplayCard(index));

                _curDisplayCnt[discardIndex] = 0;
            }

            //初始化牌面
            m_CardDisRoot = m_DeckTrackerUIRoot.transform.Find("info").gameObject;

            // Child i of "info" becomes panel card i.
            m_DisCardAry = new UIGame42Card[7];

            for (int index = 0; index < 7; index++)
            {
                m_DisCardAry[index] = m_CardDisRoot.transform.GetChild(index).GetComponent<UIGame42Card>();
                m_DisCardAry[index].Init();
            }

            m_CardDisRoot.SetActive(false);

            if (m_FullScreenMaskBtn != null)
            {
                m_FullScreenMaskBtn.gameObject.SetActive(false);
                m_FullScreenMaskBtn.onClick.AddListener(ClickMask);
            }

            _initSuccess = true;
        }

        internal void Hide()
        {
            MoveRootTo(_rootHidePst);
        }

        /// <summary>
        /// Rolls every point back to the full total of 8.
        /// </summary>
        internal void DisShow()
        {
            for (int index = 0; index < _curDisplayCnt.Length; index++)
            {
                DisAnimToCnt(index, _total_point_);
            }
        }

        /// <summary>
        /// Rolls the count text of one point to cnt, skipping the roll when cnt is already the
        /// target, already shown at rest, or already waiting in the change text.
        /// </summary>
        private void DisAnimToCnt(int index, int cnt)
        {
            if (!_initSuccess) return;
            //无需改变
            if (_curDisplayCnt[index] == cnt) return;

            //无需动画
            // A roll still under way is taking the display elsewhere, so it is replaced.
            if (_changeTwAry[index] == null && m_PointCntDisTextAry[index].text == cnt.ToString()) return;

            //无需动画
            if (m_PointCntChangeTextAry[index].text == cnt.ToString()) return;

            if (_changeTwAry[index] != null)
            {
                // Killing the old roll skips its OnComplete, so the text stays where it was until
                // the new roll finishes.
                _changeTwAry[index].Kill();
            }

            _curDisplayCnt[index] = cnt;

            //上下切换
            m_PointCntChangeTextAry[index].text = cnt.ToString();
            // A count of zero or more rolls the text upward, with the new value coming in from
            // below; a negative count rolls the text downward.
            var topPst = cnt >= 0 ? _changeTopTextPst : _changeBotTextPst;
            m_PointCntChangeTextAry[index].rectTransform.anchoredPosition = cnt >= 0 ? _changeChangeBotTextPst : _changeChangeTopTextPst;
            // When the roll ends, the count text snaps back to rest and takes the new value, which
            // looks unchanged because its child was showing that value in the same spot.
            _changeTwAry[index] = m_PointCntDisTextAry[index].rectTransform.DOAnchorPos(topPst, 1.5f).SetEase(Ease.InOutQuint).OnComplete(() =>
              {
                  m_PointCntDisTextAry[index].rectTransform.anchoredPosition = _disTextPst;
                  m_PointCntDisTextAry[index].text = cnt.ToString();
                  _changeTwAry[index] = null;
              });
        }

        internal void Show()
        {
            MoveRootTo(_rootShowPst);
        }

        /// <summary>
        /// This only toggles the root's active state; the slide position is left as it is.
        /// </summary>
        internal void EnableUI(bool state)
        {
            if (m_DeckTrackerUIRoot != null)
            {
                m_DeckTrackerUIRoot.SetActive(state);
            }
        }
    }
}
