/*
 * Drives the local player's row of two-faced tiles at the bottom of the screen: it lays out fixed
 * slots, shows, lights or masks tiles, and lets a tile be dragged either to reorder the hand or to
 * be placed on the table. Init or RefreshForward must run first, because they build the slot lists
 * and wire each slot's drag callbacks to OnBeginDragHandler, OnDragHandler and OnDragEndHandler. A
 * drag starts by copying the visible tiles into _cardsDragDisLst, and the order of that list
 * decides which slot each tile tweens to. Drag moves either reorder that list or pull the tile out
 * toward the table, and the drop is handled by the CalculateFly coroutine. The shared flags
 * _isMyDragTurn and _isFirstTurn, together with the saved table end points, decide whether a drop
 * places a tile and which table end is suggested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GAPLEProto;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// 自己牌管理(底部显示)
    /// </summary>
    internal class UIGame42PlayerCard : MonoBehaviour 
    {
        /// <summary>
        /// 牌管理状态(0待机、1拖拽、2展示)
        /// </summary>
        internal enum ManageState
        {
            /// <summary>
            /// SetWaitState chooses Wait when its isState argument is false, which hides both the
            /// drag root and the hand-count root.
            /// </summary>
            Wait,
            /// <summary>
            /// The drag root is active only in Play. SetTipsState, HighlightAllCard and the enabled
            /// branch of SetSelectCard return without effect in any other state.
            /// </summary>
            Play,
            /// <summary>
            /// Watch shows the hand-count root instead of the drag root. SetHandCardCnt shows a
            /// count only in this state.
            /// </summary>
            Watch
        }

        /// <summary>
        /// 牌拖拽状态(手牌或桌牌)
        /// </summary>
        internal enum DragType
        {
            /// <summary>
            /// The dragged tile is still inside the hand band, so moving it reorders it among the
            /// other tiles.
            /// </summary>
            Hand,
            /// <summary>
            /// The tile has been lifted above the hand. On the player's turn a drop places it on
            /// the table; otherwise the drop only reinserts it into the hand.
            /// </summary>
            Table
        }


        #region 变量

        /// <summary>
        /// Root of the hand-count display, switched on by SetWaitState only in Watch state.
        /// </summary>
        [SerializeField]
        private GameObject m_CardCntRootGo;
        /// <summary>
        /// Root of the draggable hand, switched on only in Play state.
        /// </summary>
        [SerializeField]
        private GameObject m_CardDragRootGo;
        /// <summary>
        /// The parent of this text is the count panel that SetHandCardCnt toggles. It is also the
        /// pose that GetFlyCardFromCnt copies.
        /// </summary>
        [SerializeField]
        private Text m_HandCardCntTxt;
        /// <summary>
        /// Every call to SetHandCardCnt hides this object.
        /// </summary>
        [SerializeField]
        private GameObject m_HandCardLastOneGo;
        /// <summary>
        /// The parent transform of this card is the object that gets reparented and toggled, not
        /// the card itself.
        /// </summary>
        [SerializeField]
        private UIGame42Card m_FlyCard;
        /// <summary>
        /// Hand slots. An index into this array is what the drag callbacks capture and what most
        /// methods take, while the left-to-right order during a drag lives in _cardsDragDisLst.
        /// </summary>
        [SerializeField]
        private UIGame42Card[] m_CardDragAry;
        /// <summary>
        /// Masked display tiles, filled by RefreshDisplayCard and SetTableClientCard independently
        /// of the hand slots.
        /// </summary>
        [SerializeField]
        private UIGame42Card[] m_CardDisplayAry;
        /// <summary>
        /// Paired by index with m_CardDragAry in OpenCardImage: showing image i hides hand slot i.
        /// </summary>
        [SerializeField]
        private Image[] m_CardOpenAry;
        /// <summary>
        /// Its width is recomputed from the visible tile count by RefreshCardTimerImageSize.
        /// </summary>
        [SerializeField]
        private Image m_CardTimerImg;

        /// <summary>
        /// Raised after each drop that CalculateFly finishes, with the tile values in their new
        /// left-to-right order. A tile that was placed is no longer in the list.
        /// </summary>
        internal Action<int[]> onDragEndCardSync;

        /// <summary>
        /// 当前索引
        /// </summary>
        private int _curCardDragIndex = -1;
        /// <summary>
        /// 牌的高度
        /// </summary>
        private float _cardHeight = 140f;
        /// <summary>
        /// 摆牌在桌面上的高度
        /// </summary>
        private float _cardPutTableHeight = 50f;
        /// <summary>
        /// 手牌宽度
        /// </summary>
        private int _cardWidth = 70;
        /// <summary>
        /// One reference point per slot: the slot position from GetPosition2D plus half a card
        /// width. GetInsertIndex compares the dragged x against the x of these points.
        /// </summary>
        private List<Vector3> _cardWorldPst = new List<Vector3>();
        /// <summary>
        /// Anchored slot positions: (40,0), (110,0), (180,0) and so on, 70 apart. Entry i of the
        /// drag list always tweens to entry i here.
        /// </summary>
        private List<Vector2> _cardPstLst = new List<Vector2>();
        /// <summary>
        /// 当前拖拽牌组
        /// </summary>
        private List<UIGame42Card> _cardsDragDisLst = new List<UIGame42Card>();

        /// <summary>
        /// Starts as Wait until SetWaitState is called.
        /// </summary>
        private ManageState _enType;
        private bool _isFirstTurn;

        /// <summary>
        /// Saved only while in Play, so RefreshTipsState can replay them.
        /// </summary>
        private int _tableLeftPutPoint;
        private int _tableRightPutPoint;

        /// <summary>
        /// Filled only when a first-turn drag begins.
        /// </summary>
        private Vector3 _midPutPst;
        /// <summary>
        /// Set to 7777 on every axis when that side has no valid spot, so CalculateTableChoice
        /// prefers the other side.
        /// </summary>
        private Vector3 _leftPutPst;
        private Vector3 _rightPutPst;

        /// <summary>
        /// Set by OpenTurn and OpenMyTurn. Cleared when a tile is placed and by LockDrag, which
        /// allows at most one placement per opened turn.
        /// </summary>
        private bool _isMyDragTurn;
        /// <summary>
        /// The last side chosen during the drag. CalculateFly passes it on when placing.
        /// </summary>
        private UIGame42CardTable.PutSide _curChoiceType = UIGame42CardTable.PutSide.Mid;
        private UIWhirlScp.Orientation _curForwardType;

        private int[] _cards;

        /// <summary>
        /// Updated on every drag move. The drop can still force Table by its height.
        /// </summary>
        private DragType _curDragType;

        /// <summary>
        /// Null when no tween runs. DragTweenOnComplete and StopCardRunningIn reset it because
        /// Kill(false) does not fire OnComplete.
        /// </summary>
        private Sequence _cardMoveSeq;
        /// <summary>
        /// Handle of the running drop coroutine, kept so a new drag or StopCardRunningIn can stop
        /// it.
        /// </summary>
        private Coroutine _dragEndCor;

        #endregion


        #region 初始化

        /// <summary>
        /// 初始化牌逻辑
        /// </summary>
        internal void Init(UIWhirlScp.Orientation forwardType)
        {
            _curForwardType = forwardType;
            if (m_FlyCard != null)
                m_FlyCard.Init();
            // Slots are laid out only when slots exist. Slot i gets anchored position (40 + 70i,
            // 0).
            if (m_CardDragAry.Length > 0)
            {
                _cardPstLst.Clear();
                _cardWorldPst.Clear();

                Vector2 orignPst = new Vector2(40, 0);
                Vector2 stepPst = new Vector2(_cardWidth, 0);
                Vector2 halfPst = stepPst / 2;

                for (int i = 0; i < m_CardDragAry.Length; i++)
                {
                    _cardPstLst.Add(orignPst + stepPst * i);
                    m_CardDragAry[i].SetAnchoredPosition(_cardPstLst[i]);
                    // The reference point is read after SetAnchoredPosition so that it reflects
                    // the slot just placed.
                    _cardWorldPst.Add(m_CardDragAry[i].GetPosition2D() + halfPst);
                }
            }

            UIGame42PlayerCardDrag playerCardDrag = null;
            for (int i = 0; i < m_CardDragAry.Length; i++)
            {
                m_CardDragAry[i].Init();
                playerCardDrag = m_CardDragAry[i].GetComponent<UIGame42PlayerCardDrag>();
                if (playerCardDrag != null)
                {
                    // The for variable is shared across iterations, so it is copied; each closure
                    // then keeps its own slot number.
                    int index = i;
                    playerCardDrag.beginDragAction = () => OnBeginDragHandler(index);
                    playerCardDrag.dragAction = (pst) => OnDragHandler(index, pst);
                    playerCardDrag.endDragAction = (pst, rot) => OnDragEndHandler(index, pst, rot);
                }
            }
            // playerCardDrag holds the lookup from the last slot only. The height therefore comes
            // from the last tile and is 0 if that slot has no drag component. With a height of 0,
            // any drag above this transform counts as leaving the hand.
            _cardHeight = playerCardDrag == null
                ? 0
                : playerCardDrag.GetComponent<UIGame42Card>().GetHalfSize().y * 2 * transform.lossyScale.y;
            for (int i = 0; i < m_CardDisplayAry.Length; i++)
                m_CardDisplayAry[i].Init();
        }

        #endregion


        #region 切牌视角

        /// <summary>
        /// 切牌视角
        /// </summary>
        internal void RefreshForward(UIWhirlScp.Orientation forwardType)
        {
            // Repeats the whole Init setup for a new orientation. The handlers are assigned, not
            // added, so repeated calls do not stack callbacks.
            _curForwardType = forwardType;
            if (m_FlyCard != null)
                m_FlyCard.Init();
            if (m_CardDragAry.Length > 0)
            {
                _cardPstLst.Clear();
                _cardWorldPst.Clear();

                Vector2 orignPst = new Vector2(40, 0);
                Vector2 stepPst = new Vector2(_cardWidth, 0);
                Vector2 halfPst = stepPst / 2;

                for (int i = 0; i < m_CardDragAry.Length; i++)
                {
                    _cardPstLst.Add(orignPst + stepPst * i);
                    m_CardDragAry[i].SetAnchoredPosition(_cardPstLst[i]);
                    _cardWorldPst.Add(m_CardDragAry[i].GetPosition2D() + halfPst);
                }
            }

            UIGame42PlayerCardDrag playerCardDrag = null;
            for (int i = 0; i < m_CardDragAry.Length; i++)
            {
                m_CardDragAry[i].Init();
                playerCardDrag = m_CardDragAry[i].GetComponent<UIGame42PlayerCardDrag>();
                if (playerCardDrag != null)
                {
                    int index = i;
                    playerCardDrag.beginDragAction = () => OnBeginDragHandler(index);
                    playerCardDrag.dragAction = (pst) => OnDragHandler(index, pst);
                    playerCardDrag.endDragAction = (pst, rot) => OnDragEndHandler(index, pst, rot);
                }
            }
            _cardHeight = playerCardDrag == null
                ? 0
                : playerCardDrag.GetComponent<UIGame42Card>().GetHalfSize().y * 2 * transform.lossyScale.y;
            for (int i = 0; i < m_CardDisplayAry.Length; i++)
                m_CardDisplayAry[i].Init();
        }

        #endregion


        #region 切牌

        /// <summary>
        /// 更新手牌
        /// </summary>
        internal void RefreshHand()
        {
            // Rebuilds only the slot positions and the height. Orientation and handlers stay
            // untouched.
            if (m_CardDragAry.Length > 0)
            {
                _cardPstLst.Clear();
                _cardWorldPst.Clear();

                Vector2 orignPst = new Vector2(40, 0);
                Vector2 stepPst = new Vector2(_cardWidth, 0);
                Vector2 halfPst = stepPst / 2;

                for (int i = 0; i < m_CardDragAry.Length; i++)
                {
                    _cardPstLst.Add(orignPst + stepPst * i);
                    m_CardDragAry[i].SetAnchoredPosition(_cardPstLst[i]);
                    _cardWorldPst.Add(m_CardDragAry[i].GetPosition2D() + halfPst);
                }

                // Unlike Init, the height is taken from slot 0.
                _cardHeight = m_CardDragAry[0].GetHalfSize().y * 2 * transform.lossyScale.y;
            }
        }

        #endregion


        /// <summary>
        /// 设置提示状态
        /// </summary>
        internal void SetTipsState(bool isFirstTurn, int tableLeftPutPoint, int tableRightPutPoint)
        {
            // Outside Play the whole call is dropped, including the saved points, so a later
            // RefreshTipsState replays older values.
            if (_enType != ManageState.Play)
                return;
            _isFirstTurn = isFirstTurn;
            _tableLeftPutPoint = tableLeftPutPoint;
            _tableRightPutPoint = tableRightPutPoint;

            for (int i = 0; i < m_CardDragAry.Length; i++)
            {
                // A tile is lit when either face matches either open end. For example, ends 2 and
                // 5 light a 5|1 tile and mask a 3|4 tile. On the first turn every tile is lit.
                if (m_CardDragAry[i].UpPoint == tableLeftPutPoint ||
                    m_CardDragAry[i].UpPoint == tableRightPutPoint ||
                    m_CardDragAry[i].DownPoint == tableLeftPutPoint ||
                    m_CardDragAry[i].DownPoint == tableRightPutPoint ||
                    _isFirstTurn)
                    m_CardDragAry[i].ShowFrontWithLight();
                else
                    m_CardDragAry[i].ShowFrontWithMask();
            }
        }

        /// <summary>
        /// 按已保存的桌面点数刷新提示状态
        /// </summary>
        internal void RefreshTipsState()
        {
            // Replays only during the player's own turn.
            if (_isMyDragTurn)
                SetTipsState(_isFirstTurn, _tableLeftPutPoint, _tableRightPutPoint);
        }

        /// <summary>
        /// 全部手牌高亮
        /// </summary>
        internal void HighlightAllCard()
        {
            // The Play guard also applies when SetSelectCard calls this to light every tile.
            if (_enType != ManageState.Play)
                return;
            for (int i = 0; i < m_CardDragAry.Length; i++)
                m_CardDragAry[i].ShowFrontWithLight();
        }

        /// <summary>
        /// 全部手牌变暗
        /// </summary>
        internal void SetDarkCard()
        {
            for (int i = 0; i < m_CardDragAry.Length; i++)
                m_CardDragAry[i].ShowFrontWithMask();
        }

        /// <summary>
        /// 选牌: with enable the two tiles are lit and the others masked; without, all are lit.
        /// </summary>
        internal void SetSelectCard(bool enable, int cardA, int cardB)
        {
            // The disable path skips the Play check here but still meets it inside
            // HighlightAllCard. The enable path compares whole tile values, not faces.
            if (!enable)
            {
                HighlightAllCard();
                return;
            }
            if (_enType != ManageState.Play)
                return;
            for (int i = 0; i < m_CardDragAry.Length; i++)
            {
                if (m_CardDragAry[i].Value == cardA || m_CardDragAry[i].Value == cardB)
                    m_CardDragAry[i].ShowFrontWithLight();
                else
                    m_CardDragAry[i].ShowFrontWithMask();
            }
        }

        /// <summary>
        /// 暗牌/明牌: every tile of the hand masked, or plain.
        /// </summary>
        internal void SwitchHoleCardMask(bool dark)
        {
            // Runs regardless of state, unlike the lighting methods.
            for (int i = 0; i < m_CardDragAry.Length; i++)
            {
                if (dark)
                    m_CardDragAry[i].ShowFrontWithMask();
                else
                    m_CardDragAry[i].ShowFront();
            }
        }

        /// <summary>
        /// 打开摇晃牌状态
        /// </summary>
        internal void OpenShakeState(int maxCardCnt)
        {
            // Like ShowHandCard, maxCardCnt may be anything up to a full hand.
            if (maxCardCnt < 0 || m_CardDragAry.Length < maxCardCnt)
                return;
            // Changes only visibility. Each tile keeps the look it already had.
            for (int i = 0; i < maxCardCnt; i++)
                m_CardDragAry[i].Show();
            for (int i = maxCardCnt; i < m_CardDragAry.Length; i++)
                m_CardDragAry[i].Hide();
        }

        /// <summary>
        /// 显示指定数量的手牌(其余隐藏)
        /// </summary>
        internal void ShowHandCard(int cardCnt)
        {
            // A negative count or one larger than the slot count changes nothing.
            if (cardCnt < 0 || m_CardDragAry.Length < cardCnt)
                return;
            for (int i = 0; i < cardCnt; i++)
            {
                // Show is called before the look in every show path; keep that order.
                m_CardDragAry[i].Show();
                m_CardDragAry[i].ShowFront();
            }
            for (int i = cardCnt; i < m_CardDragAry.Length; i++)
                m_CardDragAry[i].Hide();
        }

        /// <summary>
        /// 显示并高亮指定数量的手牌
        /// </summary>
        internal void OpenHighlightState(int cardCnt)
        {
            // Unlike ShowHandCard, slots beyond cardCnt are left as they are.
            if (cardCnt < 0 || m_CardDragAry.Length < cardCnt)
                return;
            for (int i = 0; i < cardCnt; i++)
            {
                m_CardDragAry[i].Show();
                m_CardDragAry[i].ShowFrontWithLight();
            }
        }

        /// <summary>
        /// 设置手牌
        /// </summary>
        internal void SetHandCard(int[] cards)
        {
            _cards = cards;
            // Extra values are ignored. With 7 slots and 5 values, slots 0–4 are set and lit, and
            // slots 5 and 6 are hidden.
            int validCnt = Mathf.Min(m_CardDragAry.Length, cards.Length);
            for (int i = 0; i < validCnt; i++)
            {
                m_CardDragAry[i].Show();
                m_CardDragAry[i].ShowFrontWithLight();
                m_CardDragAry[i].SetValue(cards[i]);
            }
            for (int i = validCnt; i < m_CardDragAry.Length; i++)
                m_CardDragAry[i].Hide();
        }

        /// <summary>
        /// 设置牌桌客户端牌信息
        /// </summary>
        internal void SetTableClientCard(int[] cards)
        {
            // A null array just hides all display tiles.
            if (cards == null)
            {
                HideDisplayCard();
                return;
            }
            // A count of 0 hides the count panel even in Watch state.
            SetHandCardCnt(0);

            int validCnt = Mathf.Min(m_CardDisplayAry.Length, cards.Length);
            for (int i = 0; i < validCnt; i++)
            {
                m_CardDisplayAry[i].SetValue(cards[i]);
                m_CardDisplayAry[i].Show();
                m_CardDisplayAry[i].ShowFrontWithMask();
            }
            for (int i = validCnt; i < m_CardDisplayAry.Length; i++)
                m_CardDisplayAry[i].Hide();
        }

        /// <summary>
        /// 结算飞牌
        /// </summary>
        private IEnumerator CalculateFly(int index, Vector3 targetPst, Quaternion targetRot)
        {
            // Stops any reorder tween so it cannot move tiles while the drop is resolved.
            if (_cardMoveSeq != null)
                _cardMoveSeq.Kill(false);

            #region

            // The position of the dropped tile in the list that OnBeginDragHandler filled.
            int curIndex = _cardsDragDisLst.FindIndex((card) => card == m_CardDragAry[index]);
            bool isCardPut = false;
            int cardPoint = -1;

            //切换到table区
            if (targetPst.y - transform.position.y > _cardPutTableHeight)
                _curDragType = DragType.Table;

            // A drop more than 50 above this transform forces Table. Otherwise the type left by
            // the last drag move is used.
            if (_curDragType == DragType.Table)
            {
                if (_isMyDragTurn)
                {
                    // Cleared before the placement so that a second drop in the same turn only
                    // reorders.
                    _isMyDragTurn = false;
                    m_CardDragAry[index].Hide();
                    _cardsDragDisLst.Remove(m_CardDragAry[index]);

                    isCardPut = true;
                    // A cardPoint other than -1 later marks that a tile was placed.
                    cardPoint = m_CardDragAry[index].Value;
                    // Waits for whatever the table placement returns before the remaining tiles
                    // close the gap.
                    yield return UIGame42Root.Instance.TablePutCard(_curChoiceType, m_CardDragAry[index].Value, targetPst, _curForwardType);
                }
                else
                {
                    // Off turn, a table drop reinserts the tile at the slot nearest its x. For
                    // example, a drop past the second slot centre puts it second.
                    int pstIndex = GetInsertIndex(targetPst);
                    if (pstIndex != curIndex)
                    {
                        curIndex = pstIndex;
                        _cardsDragDisLst.Remove(m_CardDragAry[index]);
                        _cardsDragDisLst.Insert(pstIndex, m_CardDragAry[index]);
                    }
                    _cardsDragDisLst[curIndex].ShowFrontWithLight();
                    _cardsDragDisLst[curIndex].SetPosition(targetPst);
                }
            }
            else
            {
                // A hand drop first snaps the tile to the drop point, so the tween then glides it
                // into its slot.
                _cardsDragDisLst[curIndex].ShowFrontWithLight();
                _cardsDragDisLst[curIndex].SetPosition(targetPst);
            }

            #endregion

            // The list order becomes the slot order. After a placement, one slot fewer is filled.
            RefreshMyCardMove();
            // Waits for the tween if one exists; otherwise it waits one frame.
            if (_cardMoveSeq != null)
                yield return _cardMoveSeq.WaitForCompletion();
            else
                yield return null;

            #region
            if (cardPoint != -1)
            {
                UIGame42Root.Instance.TablePutCardDragOver(_curChoiceType, cardPoint, targetPst);
            }
            #endregion

            if (onDragEndCardSync != null)
            {
                // The values are read after the tween, in list order, which matches the slots left
                // to right.
                int[] cardValues = new int[_cardsDragDisLst.Count];
                for (int i = 0; i < _cardsDragDisLst.Count; i++)
                    cardValues[i] = _cardsDragDisLst[i].Value;
                onDragEndCardSync(cardValues);
            }

            // Cleared so that the next drag builds a fresh snapshot.
            _cardsDragDisLst.Clear();
            _curCardDragIndex = -1;

            // Runs after every drop that did not place a tile, including off-turn table drops.
            if (!isCardPut)
                UIGame42Root.Instance.TablePutCardDragInvalid();

            // Reset so StopCardRunningIn does not stop a coroutine that has already finished.
            _dragEndCor = null;
        }

        /// <summary>
        /// 摆牌待机状态
        /// </summary>
        internal void SetWaitState(bool isPlayer, bool isState)
        {
            // isState false means Wait. Otherwise a player plays and anyone else watches.
            if (isState)
                _enType = isPlayer ? ManageState.Play : ManageState.Watch;
            else
                _enType = ManageState.Wait;
            if (m_CardDragRootGo != null)
                m_CardDragRootGo.SetActive(_enType == ManageState.Play);
            if (m_CardCntRootGo != null)
                m_CardCntRootGo.SetActive(_enType == ManageState.Watch);
            // Every state change also hides the fly-card root.
            if (m_FlyCard != null)
                m_FlyCard.transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// 重排卡牌
        /// </summary>
        internal void RefreshMyCardPst()
        {
            // Uses array order, not drag order, so each slot returns to its own fixed position.
            // This needs _cardPstLst to have been built first.
            for (int i = 0; i < m_CardDragAry.Length; i++)
            {
                m_CardDragAry[i].SetAnchoredPosition(_cardPstLst[i]);
            }
        }

        /// <summary>
        /// 停止拖拽结算与牌移动
        /// </summary>
        internal void StopCardRunningIn()
        {
            if (_dragEndCor != null)
            {
                // Stopping the coroutine mid-drop also skips its DragOver, sync and Invalid calls.
                StopCoroutine(_dragEndCor);
                _dragEndCor = null;
            }
            if (_cardMoveSeq != null)
            {
                // Kill(false) does not fire OnComplete, so the handle is cleared here.
                _cardMoveSeq.Kill(false);
                _cardMoveSeq = null;
            }
            RefreshMyCardPst();
        }

        /// <summary>
        /// 锁定拖拽牌操作
        /// </summary>
        internal void LockDrag()
        {
            try
            {
                // Cleared first, so a drop forced below cannot place a tile.
                _isMyDragTurn = false;
                // Only an active drag, one that has set the index, is forced to end.
                if (_curCardDragIndex != -1)
                    m_CardDragAry[_curCardDragIndex].GetComponent<UIGame42PlayerCardDrag>().ProcessEndDrag();
            }
            catch (Exception)
            {
                // If forcing the end throws, every slot is re-initialised, and each slot with a
                // drag component gets the same forced end.
                for (int i = 0; i < m_CardDragAry.Length; i++)
                {
                    m_CardDragAry[i].Init();
                    var playerCardDrag = m_CardDragAry[i].GetComponent<UIGame42PlayerCardDrag>();
                    if (playerCardDrag != null)
                        playerCardDrag.ProcessEndDrag();
                }
            }
        }

        /// <summary>
        /// Entry point for every drop. The index is the array slot captured in Init.
        /// </summary>
        private void OnDragEndHandler(int index, Vector3 eventPst, Quaternion eventRot)
        {
            // Keep the handle so StopCardRunningIn or the next drag start can cancel this drop.
            _dragEndCor = StartCoroutine(CalculateFly(index, eventPst, eventRot));
        }

        #region 摆牌

        /// <summary>
        /// 开启手牌牌拖拽状态
        /// </summary>
        /// <param name="isOpen">是否允许拖拽</param>
        internal void OpenDragState(bool isOpen)
        {
            // Toggles the drag component of every slot, visible or not.
            for (int i = 0; i < m_CardDragAry.Length; i++)
                m_CardDragAry[i].GetComponent<UIGame42PlayerCardDrag>().enabled = isOpen;
        }

        /// <summary>
        /// 开启自己回合
        /// </summary>
        internal void OpenTurn()
        {
            // Sets only the turn flag. The first-turn flag and the end points come from
            // SetTipsState.
            _isMyDragTurn = true;
        }

        #endregion


        #region

        /// <summary>
        /// 允许拖拽
        /// </summary>
        internal void OpenMyTurn()
        {
            // Has the same effect as OpenTurn.
            _isMyDragTurn = true;
        }

        #endregion


        #region

        /// <summary>
        /// 摆牌时更换提示
        /// </summary>
        private void CalculateTableChoice(int index, Vector3 dragPst)
        {
            // Off turn, this method selects nothing; OnDragHandler selects None only below the 50
            // threshold.
            if (!_isMyDragTurn)
                return;
            // The first tile can only go to the middle.
            if (_isFirstTurn)
            {
                _curChoiceType = UIGame42CardTable.PutSide.Mid;
                UIGame42Root.Instance.CardTableSelect(UIGame42CardTable.PutSide.Mid);
            }
            else
            {
                // With the 7777 sentinel, the side that has no spot is far away. If only left is
                // valid, left wins.
                float leftDis = Vector3.Distance(dragPst, _leftPutPst);
                float rightDis = Vector3.Distance(dragPst, _rightPutPst);

                // Ties go Right, including when both sides hold the sentinel.
                if (leftDis < rightDis)
                {
                    _curChoiceType = UIGame42CardTable.PutSide.Left;
                    UIGame42Root.Instance.CardTableSelect(UIGame42CardTable.PutSide.Left);
                }
                else
                {
                    _curChoiceType = UIGame42CardTable.PutSide.Right;
                    UIGame42Root.Instance.CardTableSelect(UIGame42CardTable.PutSide.Right);
                }
            }
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        /// <param name="index">索引是牌拖拽组中排序后的索引值</param>
        private void OnBeginDragHandler(int index)
        {
            // A pending drop is cancelled and tiles snap to their slots, so the new snapshot
            // starts from the fixed layout.
            StopCardRunningIn();

            _curCardDragIndex = index;
            _curDragType = DragType.Hand;
            m_CardDragAry[index].ShowFront();

            // The snapshot holds visible tiles in array order, and this order is what later moves
            // rearrange.
            _cardsDragDisLst.Clear();
            for (int i = 0; i < m_CardDragAry.Length; i++)
                if (m_CardDragAry[i].IsVisible()) //牌可显示
                    _cardsDragDisLst.Add(m_CardDragAry[i]);

            if (_isMyDragTurn)
            {
                if (_isFirstTurn)
                {
                    // On the first turn the connection type comes from the faces alone, through
                    // GetConnectType.
                    cardPutInTable cardPutInTable = new cardPutInTable();
                    cardPutInTable.card = m_CardDragAry[index].Value;
                    cardPutInTable.connectType = GetConnectType(m_CardDragAry[index]);

                    Vector3[][] vResult = UIGame42Root.Instance.GetTablePutPst(cardPutInTable, null, null);
                    // Entry 0 holds the middle positions. Without one, the middle position becomes
                    // zero.
                    if (vResult[0] != null)
                    {
                        // Element 0 is used for Horizontal orientation and element 1 for any other
                        // orientation.
                        _midPutPst = _curForwardType == UIWhirlScp.Orientation.Horizontal ? vResult[0][0] : vResult[0][1];
                    }
                    else
                    {
                        _midPutPst = Vector3.zero;
                    }
                }
                else
                {
                    cardPutInTable cardPutInTable1 = null;
                    cardPutInTable cardPutInTable2 = null;
                    // Only a default. Each CheckCardTipsData call overwrites it through out.
                    connectType connectType = connectType.en66;
                    //加载提示(左)
                    if (CheckCardTipsData(m_CardDragAry[index], _tableLeftPutPoint, true, out connectType))
                    {
                        cardPutInTable1 = new cardPutInTable();
                        cardPutInTable1.card = m_CardDragAry[index].Value;
                        cardPutInTable1.connectType = connectType;
                    }
                    //加载提示(右)
                    if (CheckCardTipsData(m_CardDragAry[index], _tableRightPutPoint, false, out connectType))
                    {
                        cardPutInTable2 = new cardPutInTable();
                        cardPutInTable2.card = m_CardDragAry[index].Value;
                        cardPutInTable2.connectType = connectType;
                    }
                    // A null request means that side has no fit. Entries 1 and 2 answer left and
                    // right.
                    Vector3[][] vResult = UIGame42Root.Instance.GetTablePutPst(null, cardPutInTable1, cardPutInTable2);

                    // 7777 on every axis marks a side as absent for the distance test in
                    // CalculateTableChoice.
                    _leftPutPst = _rightPutPst = Vector3.one * 7777;
                    if (vResult[1] != null)
                    {
                        _leftPutPst = _curForwardType == UIWhirlScp.Orientation.Horizontal ? vResult[1][0] : vResult[1][1];
                    }

                    if (vResult[2] != null)
                    {
                        _rightPutPst = _curForwardType == UIWhirlScp.Orientation.Horizontal ? vResult[2][0] : vResult[2][1];
                    }
                }
            }
        }

        /// <summary>
        /// 检测提示(左右桌位)
        /// </summary>
        private bool CheckCardTipsData(UIGame42Card card, int point, bool isLeft, out connectType connectType)
        {
            // A tile with neither face equal to the end point cannot join that end.
            if (card.UpPoint != point && card.DownPoint != point)
            {
                connectType = connectType.en66;
                return false;
            }

            // A double joins either way. For a 3|5 tile on end 3, the left end gets en61 and the
            // right end gets en16. Matching on the lower face swaps these.
            if (card.UpPoint == card.DownPoint)
                //任意接
                connectType = connectType.en66;
            else if (card.UpPoint == point)
                connectType = isLeft ? connectType.en61 : connectType.en16;
            else
                connectType = isLeft ? connectType.en16 : connectType.en61;
            return true;
        }

        #endregion


        #region 手牌显示

        /// <summary>
        /// Does the same as SetTableClientCard: null hides the display tiles, the count panel is
        /// hidden, and tiles are shown masked.
        /// </summary>
        internal void RefreshDisplayCard(int[] cards)
        {
            if (cards == null)
            {
                HideDisplayCard();
                return;
            }
            SetHandCardCnt(0);

            int validCnt = Mathf.Min(m_CardDisplayAry.Length, cards.Length);
            for (int i = 0; i < validCnt; i++)
            {
                m_CardDisplayAry[i].SetValue(cards[i]);
                m_CardDisplayAry[i].Show();
                m_CardDisplayAry[i].ShowFrontWithMask();
            }
            for (int i = validCnt; i < m_CardDisplayAry.Length; i++)
                m_CardDisplayAry[i].Hide();
        }

        #endregion


        /// <summary>
        /// 隐藏展示牌
        /// </summary>
        internal void HideDisplayCard()
        {
            for (int i = 0; i < m_CardDisplayAry.Length; i++)
                m_CardDisplayAry[i].Hide();
        }

        /// <summary>
        /// 显示手牌数图片
        /// </summary>
        internal void SetHandCardCnt(int cardCnt)
        {
            if (m_HandCardCntTxt != null)
            {
                // The panel is visible only in Watch state with a non-zero count. The text is
                // updated either way.
                m_HandCardCntTxt.transform.parent.gameObject.SetActive(_enType == ManageState.Watch && cardCnt != 0);
                m_HandCardCntTxt.text = cardCnt.ToString();
            }
            if (m_HandCardLastOneGo != null)
            {
                m_HandCardLastOneGo.SetActive(false);
            }
        }

        /// <summary>
        /// 显示翻开的牌图片
        /// </summary>
        internal void OpenCardImage(int index, Sprite sprite)
        {
            // An out-of-range index is ignored. Otherwise the image replaces hand slot index,
            // which is hidden.
            if (0 <= index && index < m_CardOpenAry.Length)
            {
                m_CardOpenAry[index].gameObject.SetActive(true);
                m_CardOpenAry[index].sprite = sprite;
                m_CardOpenAry[index].SetNativeSize();
                m_CardDragAry[index].Hide();
            }
        }

        /// <summary>
        /// The turn's timer bar under the hand spans the tiles shown, one card width each.
        /// </summary>
        internal void RefreshCardTimerImageSize()
        {
            if (m_CardTimerImg == null)
                return;
            // Counts visible tiles, not the first cardCnt slots, so gaps count correctly.
            int cardCnt = 0;
            for (int i = 0; i < m_CardDragAry.Length; i++)
                if (m_CardDragAry[i].IsVisible())
                    cardCnt++;
            // One card width per tile, keeping the height. For example, 5 visible tiles give a
            // width of 350.
            m_CardTimerImg.rectTransform.sizeDelta = new Vector2(_cardWidth * cardCnt, m_CardTimerImg.rectTransform.sizeDelta.y);
            m_CardTimerImg.gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏出牌计时条
        /// </summary>
        internal void HideCardTimer()
        {
            if (m_CardTimerImg != null)
                m_CardTimerImg.gameObject.SetActive(false);
        }

        /// <summary>
        /// 隐藏翻开的牌图片
        /// </summary>
        internal void HideCardOpen(int cnt)
        {
            // Clamped to the image count. A negative count hides nothing.
            cnt = Mathf.Min(cnt, m_CardOpenAry.Length);
            for (int i = 0; i < cnt; i++)
                m_CardOpenAry[i].gameObject.SetActive(false);
        }

        #region 飞牌

        /// <summary>
        /// 从手牌数位置取飞牌
        /// </summary>
        internal UIGame42Card GetFlyCardFromCnt()
        {
            if (m_FlyCard == null)
                return null;
            if (m_HandCardCntTxt == null)
                return null;
            // Resets the card within its root so that only the root's pose decides where it
            // appears.
            m_FlyCard.Show();
            m_FlyCard.ShowFront();
            m_FlyCard.SetAnchoredPosition(Vector2.zero);
            m_FlyCard.SetRotation(Vector3.zero);
            Transform flyRoot = m_FlyCard.transform.parent;
            Transform cntRoot = m_HandCardCntTxt.transform.parent;
            // The root becomes a sibling of the count panel and takes its world position and
            // rotation. Local scale is copied as a sibling would need it.
            flyRoot.SetParent(cntRoot.parent);
            flyRoot.position = cntRoot.position;
            flyRoot.rotation = cntRoot.rotation;
            flyRoot.localScale = cntRoot.localScale;
            flyRoot.gameObject.SetActive(true);
            return m_FlyCard;
        }

        /// <summary>
        /// 从手牌位置取飞牌
        /// </summary>
        internal UIGame42Card GetFlyCardFromHand(int index)
        {
            if (m_FlyCard == null)
                return null;
            if (index < 0 || m_CardDragAry.Length <= index)
                return null;
            m_FlyCard.Show();
            m_FlyCard.ShowFront();
            m_FlyCard.SetAnchoredPosition(Vector2.zero);
            m_FlyCard.SetRotation(Vector3.zero);
            // Unlike GetFlyCardFromCnt, the card's own scale is also reset.
            m_FlyCard.SetScale(Vector3.one);
            Transform flyRoot = m_FlyCard.transform.parent;
            Transform handTrans = m_CardDragAry[index].transform;
            // The root becomes a sibling of the hand tile and starts exactly on top of it.
            flyRoot.SetParent(handTrans.parent);
            flyRoot.position = handTrans.position;
            flyRoot.rotation = handTrans.rotation;
            flyRoot.localScale = handTrans.localScale;
            flyRoot.gameObject.SetActive(true);
            return m_FlyCard;
        }

        /// <summary>
        /// 隐藏飞牌
        /// </summary>
        internal void HideFlyCard()
        {
            // Hides the root so that the card and anything else under it go away.
            if (m_FlyCard != null)
                m_FlyCard.transform.parent.gameObject.SetActive(false);
        }

        #endregion

        #region 手牌缩放

        /// <summary>
        /// 打开牌后填补牌
        /// </summary>
        internal void ShrinkHandCard(int index)
        {
            if (index < 0 || m_CardDragAry.Length <= index)
                return;

            // The remaining visible tiles are re-collected in array order and tweened left to fill
            // the gap.
            m_CardDragAry[index].Hide();
            _cardsDragDisLst.Clear();
            for (int i = 0; i < m_CardDragAry.Length; i++)
                if (m_CardDragAry[i].IsVisible())
                    _cardsDragDisLst.Add(m_CardDragAry[i]);
            // With 5 visible tiles and slot 2 hidden, slots 3 and 4 move to positions 2 and 3
            // after a 0.8 second delay.
            RefreshMyCardMove(0.8f);
        }

        #endregion


        /// <summary>
        /// 刷新当前拖拽牌方向提示
        /// </summary>
        private void OnDragHandler(int index, Vector3 pst)
        {
            // The latest position is remembered so LockDrag can force this drag to end.
            _curCardDragIndex = index;
            float playerOffsetPy = transform.position.y;
            //手牌或桌牌
            if (pst.y - playerOffsetPy > _cardHeight)
            {
                // The tile is moved out of the hand only on the first crossing above the card
                // height, not on every move.
                if (_curDragType == DragType.Hand)
                {
                    _curDragType = DragType.Table;
                    MoveDragCardToTable(index);
                }
            }
            else
            {
                // Dropping back below the card height returns to reordering.
                _curDragType = DragType.Hand;
                CalculateMyCardIndex(index, pst);
            }

            // Two thresholds apply: side hints start 50 above the hand, and leaving the hand needs
            // the full card height from Init.
            if (pst.y - playerOffsetPy > _cardPutTableHeight)
                CalculateTableChoice(index, pst);
            else
                UIGame42Root.Instance.CardTableSelect(UIGame42CardTable.PutSide.None);
        }

        /// <summary>
        /// 拖拽牌离开手牌区,移至牌组末尾
        /// </summary>
        private void MoveDragCardToTable(int index)
        {
            // Moved to the end of the list, so the other tiles close ranks and the last slot is
            // reserved for it.
            _cardsDragDisLst.Remove(m_CardDragAry[index]);
            _cardsDragDisLst.Add(m_CardDragAry[index]);
            RefreshMyCardMove(0f);
        }

        /// <summary>
        /// 在手牌区拖拽时重新排序
        /// </summary>
        private void CalculateMyCardIndex(int index, Vector3 pst)
        {
            // Reorders only when the target slot differs, which avoids restarting the tween on
            // every move.
            int insertIndex = GetInsertIndex(pst);
            int curIndex = _cardsDragDisLst.FindIndex((card) => card == m_CardDragAry[index]);
            if (insertIndex == curIndex)
                return;
            _cardsDragDisLst.Remove(m_CardDragAry[index]);
            _cardsDragDisLst.Insert(insertIndex, m_CardDragAry[index]);
            RefreshMyCardMove(0f);
        }
        
        /// <summary>
        /// Returns the slot the tile should take, clamped to 0 through Count−1. The list must not
        /// be empty.
        /// </summary>
        private int GetInsertIndex(Vector3 world)
        {
            int insertIndex = 0;
            // Left of the first centre returns 0, and right of the last occupied centre returns
            // Count−1.
            if (world.x < _cardWorldPst[0].x)
                insertIndex = 0;
            else if (world.x > _cardWorldPst[_cardsDragDisLst.Count - 1].x)
                insertIndex = _cardsDragDisLst.Count - 1;
            else
                for (int i = 0; i < _cardsDragDisLst.Count; i++)
                    if (world.x > _cardWorldPst[i].x)
                        ++insertIndex;
                    else
                        break;
            // Guards the loop result. For example, with centres c0 < c1 < c2, an x between c0 and
            // c1 counts one centre and gives index 1.
            if (insertIndex >= _cardsDragDisLst.Count)
                insertIndex = _cardsDragDisLst.Count - 1;
            return insertIndex;
        }

        /// <summary>
        /// 更新我的手牌Tween状态
        /// </summary>
        private void RefreshMyCardMove(float startCd = 0)
        {
            // Kills the previous sequence so that only one layout tween runs.
            if (_cardMoveSeq != null)
                _cardMoveSeq.Kill(false);
            _cardMoveSeq = DOTween.Sequence();
            for (int i = 0; i < _cardsDragDisLst.Count; i++)
            {
                // All tweens start at time 0, so every tile moves together over 0.2 seconds.
                _cardMoveSeq.Insert(0, _cardsDragDisLst[i].AnchorMoveTo(_cardPstLst[i], 0.2f));
            }
            // A delay of 0 during drags gives immediate feedback. ShrinkHandCard uses 0.8.
            _cardMoveSeq.SetDelay(startCd);
            // Clearing the handle on completion tells CalculateFly and StopCardRunningIn that no
            // tween is running.
            _cardMoveSeq.OnComplete(DragTweenOnComplete);
        }

        private void DragTweenOnComplete()
        {
            _cardMoveSeq = null;
        }

        /// <summary>
        /// 获取连接类型
        /// </summary>
        private connectType GetConnectType(UIGame42Card card)
        {
            // A double joins either way.
            if (card.UpPoint == card.DownPoint)
                //任意接
                return connectType.en66;
            // The lower face decides the type: 2|4 gives en16, and 4|2 gives en61.
            if (card.UpPoint < card.DownPoint)
                return connectType.en16;
            return connectType.en61;
        }
    }
}
