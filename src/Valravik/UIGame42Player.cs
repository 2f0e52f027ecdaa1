/*
 * Drives one seat of the table view by keeping a ChairStatus model for that seat and mirroring
 * most changes to two parallel sets of child scripts, one for a horizontal and one for a vertical
 * layout. Calls such as InitChairStatus, SitDown, StandDown and ResetRoundData write the model,
 * and most then go through UpdatePlayerInfo. UpdatePlayerInfo first resets the seat with
 * InitPlayerState and then redraws the name, chips, head, hand and lack dice from the model. For
 * the local player's seat, the hand order is held in _cardDisplayLst, which card plays, drags and
 * fly-card lookups index into. Countdown, card-flight and chip-flight animations are DOTween
 * tweens kept in fields, so they can be killed on restart or by PlayClearAni, while Start wires
 * the child scripts' click and drag events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GAPLEProto;

namespace Valravik
{
    /// <summary>
    /// Each child script field comes as an H and a V copy, and either copy may be left unassigned
    /// in the inspector. Nearly every method checks each copy for null before forwarding, so a seat
    /// still works with only one layout wired.
    /// </summary>
    internal class UIGame42Player : MonoBehaviour
    {
        /// <summary>
        /// Seat UI for the horizontal layout: head, nickname, chips, dealer mark, countdown, flags
        /// and the chips used in the pot flight. It is also the index 0 entry in the transform
        /// arrays this class hands out or takes in.
        /// </summary>
        [Space(10), Header("Child Script Horizontal")]
        [SerializeField]
        private UIGame42PlayerUI m_UIScpH;
        /// <summary>
        /// Hand display for the horizontal layout, covering the own hand slots, the card count
        /// pile, fly cards, the turn tips and the card timer.
        /// </summary>
        [SerializeField]
        private UIGame42PlayerCard m_CardScpH;
        /// <summary>
        /// Lack dice display for the horizontal layout; it is fed from ChairStatus.notHaveDice.
        /// </summary>
        [SerializeField]
        private UIGame42PlayerLack m_LackScpH;
        /// <summary>
        /// Chat bubble for the horizontal layout, driven only by UpdateChat.
        /// </summary>
        [SerializeField]
        private UIGame42PlayerTalk m_TalkScpH;

        /// <summary>
        /// Same roles as the horizontal set; these scripts take index 1 in every two-entry
        /// Transform or card array used by this class.
        /// </summary>
        [Header("Child Script Vertical")]
        [SerializeField]
        private UIGame42PlayerUI m_UIScpV;
        [SerializeField]
        private UIGame42PlayerCard m_CardScpV;
        [SerializeField]
        private UIGame42PlayerLack m_LackScpV;
        [SerializeField]
        private UIGame42PlayerTalk m_TalkScpV;
        [Space(10)]

        private Tweener _countdownTw;

        /// <summary>
        /// Collects the move, rotate and scale tweens that each card flight adds, so that
        /// OpenCardNumAnimation and PlayClearAni can kill them together.
        /// </summary>
        private List<Tweener> _flycardTwLst = new List<Tweener>();
        /// <summary>
        /// Holds the running chip flight, or null. Its own OnComplete sets it back to null, which
        /// is how WaitChipFlightOut tells whether a flight is still in progress.
        /// </summary>
        private Sequence _flychipsSeq;

        /// <summary>
        /// Display order of the local player's hand. Only RefreshDisplayCard fills it, and that
        /// method returns early for other seats. Slot indices passed to ShrinkHandCard and
        /// GetFlyCardFromHand are positions in this list.
        /// </summary>
        private List<int> _cardDisplayLst = new List<int>();
        /// <summary>
        /// Model for the seat. It stays null until InitChairStatus succeeds. The properties below
        /// fall back to defaults on null, but many methods write to it directly and so expect it to
        /// be set first.
        /// </summary>
        private ChairStatus _data;
        /// <summary>
        /// Head icon id parsed from RoomMember.icon. int.TryParse stores 0 when the text does not
        /// parse. StandDown sets it to -1, and UnloadPlayerInfo sets it to 0.
        /// </summary>
        private int _headIcon;
        private bool _isMySeat;
        private bool _isRobot;
        /// <summary>
        /// Dealer mark state. It is kept here so that InitPlayerState can re-apply it after every
        /// reset.
        /// </summary>
        private bool _isD;

        internal string PlayerId
        {
            get
            {
                if (_data == null)
                {
                    return string.Empty;
                }
                return _data.playerid;
            }
        }

        internal string PlayerNickName
        {
            get
            {
                if (_data == null)
                {
                    return string.Empty;
                }
                return _data.playerNickName;
            }
        }

        /// <summary>
        /// Returns -1 when no model is set. The empty-seat button passes this value on in
        /// OnNoSeatBtnClick.
        /// </summary>
        internal int ChairId
        {
            get
            {
                if (_data == null)
                {
                    return -1;
                }
                return _data.charId;
            }
        }

        internal bool IsD
        {
            get { return _isD; }
        }

        internal bool IsMySeat
        {
            get { return _isMySeat; }
        }

        internal int HeadIcon
        {
            get { return _headIcon; }
        }

        internal bool IsSet
        {
            get
            {
                if (_data == null)
                {
                    return false;
                }
                return _data.bIsSet;
            }
        }

        internal bool IsPlaying
        {
            get
            {
                if (_data == null)
                {
                    return false;
                }
                return _data.isPlaying;
            }
        }

        /// <summary>
        /// Null data is ignored and the previous state is kept. When memData is null, _headIcon
        /// also keeps its old value. This is the only path shown that can set _isMySeat to true.
        /// </summary>
        public void InitChairStatus(ChairStatus data, ClientProto.RoomMember memData, bool isMySeat)
        {
            if (data == null)
            {
                return;
            }

            _data = data;
            _isMySeat = isMySeat;
            _isRobot = false;
            if (memData != null)
            {
                int.TryParse(memData.icon, out _headIcon);
            }

            UpdatePlayerInfo();
        }

        /// <summary>
        /// Replaces the model but keeps _isMySeat, _headIcon and the robot flag, then redraws the
        /// seat.
        /// </summary>
        public void UpdateChairStatus(ChairStatus data)
        {
            if (data == null)
            {
                return;
            }

            _data = data;
            UpdatePlayerInfo();
        }

        /// <summary>
        /// Toggles only the two UI scripts. The card, lack and talk scripts keep their state.
        /// </summary>
        public void Hide()
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.gameObject.SetActive(false);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.gameObject.SetActive(true);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The model is written as well as the views, so the flag survives later InitPlayerState
        /// resets, which re-read willLobby.
        /// </summary>
        public void SetAutoBetLobbyFlag(bool enAutoLobby)
        {
            _data.willLobby = enAutoLobby;
            if (m_UIScpH != null)
            {
                m_UIScpH.ShowWillLobby(enAutoLobby);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowWillLobby(enAutoLobby);
            }
        }

        public void SetAutoStandFlag(bool enAutoStand)
        {
            _data.willStandUp = enAutoStand;
            if (m_UIScpH != null)
            {
                m_UIScpH.ShowWillStandup(enAutoStand);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowWillStandup(enAutoStand);
            }
        }

        /// <summary>
        /// Sets the display only and leaves _data.totalJetton untouched. A later UpdatePlayerInfo
        /// therefore shows the model's value again.
        /// </summary>
        public void UpdatePlayerChips(long chips)
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.SetChips(chips);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetChips(chips);
            }
        }

        /// <summary>
        /// Animated variant that uses JumpChips with bStream passed through. It also stores the
        /// amount, so later refreshes keep it.
        /// </summary>
        public void UpdatePlayerChips(long chips, bool bStream)
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.JumpChips(chips, bStream);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.JumpChips(chips, bStream);
            }
            _data.totalJetton = chips;
        }
        /// <summary>
        /// Writes the model only. Nothing is redrawn until a refresh or a chips update.
        /// </summary>
        public void SetPlayerJetton(long gainJetton)
        {
            _data.totalJetton = gainJetton;
        }
        /// <summary>
        /// Stores the flag so that InitPlayerState keeps showing the dealer mark after resets.
        /// </summary>
        public void ChangePlayerDState(bool en)
        {
            _isD = en;
            if (m_UIScpH != null)
            {
                m_UIScpH.ShowDealer(en);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowDealer(en);
            }
        }

        /// <summary>
        /// Sets the shown hand count on both card views and keeps cardCount in step. The card
        /// flight calls this with index + 1 as each card lands.
        /// </summary>
        public void ChangeSelfShowOtherHole(int count)
        {
            if (m_CardScpH != null)
            {
                m_CardScpH.SetHandCardCnt(count);
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.SetHandCardCnt(count);
            }
            _data.cardCount = count;
        }

        /// <summary>
        /// Does nothing for other seats. Passing false with -1, -1 is how the other methods in this
        /// class clear a selection.
        /// </summary>
        public void SelectCard(bool enable, int cardA, int cardB)
        {
            if (!_isMySeat)
            {
                return;
            }

            if (m_CardScpH != null)
            {
                m_CardScpH.SetSelectCard(enable, cardA, cardB);
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.SetSelectCard(enable, cardA, cardB);
            }
        }

        /// <summary>
        /// For the own seat this only clears the selection, because the own hand is already shown.
        /// Other seats show the cards passed in.
        /// </summary>
        public void ShowHandCards(int[] cards)
        {
            if (IsMySeat)
            {
                if (m_CardScpH != null)
                {
                    m_CardScpH.SetSelectCard(false, -1, -1);
                }
                if (m_CardScpV != null)
                {
                    m_CardScpV.SetSelectCard(false, -1, -1);
                }
            }
            else
            {
                if (m_CardScpH != null)
                {
                    m_CardScpH.RefreshDisplayCard(cards);
                }
                if (m_CardScpV != null)
                {
                    m_CardScpV.RefreshDisplayCard(cards);
                }
            }
        }

        /// <summary>
        /// For other seats RefreshDisplayCard returns at once, so only the model changes.
        /// </summary>
        public void UpdateHoleCards(int[] holeCards)
        {
            SetHoleCards(holeCards);
            RefreshDisplayCard();
        }

        /// <summary>
        /// Reads the model directly, so it relies on _data being set. Start wires it to the head
        /// button of both layouts.
        /// </summary>
        private void OnHeadBtnClick()
        {
            UIGame42ProfilePage.ShowGame42Profile(_headIcon, _data.playerNickName, _data.totalJetton, _data.allPacketJetton, _isMySeat);
        }

        private void OnNoSeatBtnClick()
        {
            UIGame42Root.Instance.DoPlayerChangeSeat(1, ChairId);
        }

        /// <summary>
        /// The list is cleared first so that _SortCards always rebuilds it from the dragged order.
        /// Example: with the list at [3,5,9] and a drag result of [5,3,9], the lengths match and
        /// every card is present, so without the clear the old order [3,5,9] would be kept.
        /// </summary>
        private void OnDragEndCardSync(int[] holeCards)
        {
            _cardDisplayLst.Clear();
            SetHoleCards(holeCards);
            RefreshDisplayCard();
            if (m_CardScpH != null)
            {
                m_CardScpH.RefreshMyCardPst();
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.RefreshMyCardPst();
            }
        }

        /// <summary>
        /// A null array is stored as is, and cardCount then keeps its earlier value.
        /// </summary>
        private void SetHoleCards(int[] holeCards)
        {
            if (holeCards != null)
            {
                _data.cardCount = holeCards.Length;
            }
            _data.holeCards = holeCards;
        }

        /// <summary>
        /// Returns the fly cards for {horizontal, vertical}, with null where a view is missing. For
        /// the own seat, the card's slot comes from _cardDisplayLst, and a card not in the list
        /// gives null. Other seats take the card from the count pile, and index is not used for
        /// them.
        /// </summary>
        internal UIGame42Card[] GetPlayerHandCard(int cardID)
        {
            UIGame42Card[] ret = new UIGame42Card[2];
            int index = _isMySeat ? _cardDisplayLst.FindIndex(e => e == cardID) : 0;
            if (m_CardScpH != null)
            {
                ret[0] = !_isMySeat ? m_CardScpH.GetFlyCardFromCnt() :
                        (index == -1 ? null :
                                        m_CardScpH.GetFlyCardFromHand(index));
            }
            else
            {
                ret[0] = null;
            }

            if (m_CardScpV != null)
            {
                ret[1] = !_isMySeat ? m_CardScpV.GetFlyCardFromCnt() :
                        (index == -1 ? null :
                                        m_CardScpV.GetFlyCardFromHand(index));
            }
            else
            {
                ret[1] = null;
            }
            return ret;
        }

        /// <summary>
        /// cardTPOS[0] is the start point for the horizontal view and cardTPOS[1] for the vertical
        /// view, so both entries must exist when both views are assigned.
        /// </summary>
        public void OpenCardNumAnimation(int num, Transform[] cardTPOS)
        {
            _flycardTwLst.ForEach(t => t.Kill());

            if (m_CardScpH != null)
            {
                PlayCardFlightOut(m_CardScpH, num, cardTPOS[0]);
            }
            if (m_CardScpV != null)
            {
                PlayCardFlightOut(m_CardScpV, num, cardTPOS[1]);
            }
        }

        /// <summary>
        /// Flies one card into its hand place. The own seat flies the card from hand slot index,
        /// and other seats use the count pile card.
        /// </summary>
        private void PlayCardFlightOut(UIGame42PlayerCard cardScp, int index, Transform startPos)
        {
            UIGame42Card card = _isMySeat ? cardScp.GetFlyCardFromHand(index) : cardScp.GetFlyCardFromCnt();
            if (card == null)
            {
                return;
            }

            // Parenting to startPos and zeroing the local pose, then reparenting with world
            // position kept, leaves the card sitting on startPos. Its local position is then the
            // offset that the tween below brings back to zero.
            Transform parent = card.transform.parent;
            card.transform.SetParent(startPos);
            card.transform.localPosition = Vector3.zero;
            card.transform.localRotation = Quaternion.identity;
            card.transform.localScale = Vector3.one;
            card.transform.SetParent(parent);
            card.gameObject.SetActive(true);
            // The start scale is divided by the parent's x scale so that 0.6 holds relative to the
            // parent's parent. Example: a parent scale of 1.2 gives a local scale of 0.5.
            card.transform.localScale = Vector3.one * 0.6f / card.transform.parent.localScale.x;
            _flycardTwLst.Add(card.transform.DOLocalMove(Vector3.zero, 0.12f));
            _flycardTwLst.Add(card.transform.DORotate(Vector3.zero, 0.12f));
            // The callback hangs on the scale tween, and all three tweens share the 0.12 s
            // duration. With index 0 the shown count becomes 1. The callback runs once per view,
            // both times with the same count.
            _flycardTwLst.Add(card.transform.DOScale(Vector3.one, 0.12f).OnComplete(() =>
            {
                ChangeSelfShowOtherHole(index + 1);
                cardScp.RefreshHand();
                cardScp.HideFlyCard();
            }));
        }

        public void PlayNickNameChangeAni()
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.ChangeNicknameEffect();
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ChangeNicknameEffect();
            }
        }

        /// <summary>
        /// Plays only on the view whose orientation matches; the other view is left as it is.
        /// </summary>
        public void PlayWhirlEffect(UIWhirlScp.Orientation whirlType)
        {
            if (m_UIScpH != null && whirlType == UIWhirlScp.Orientation.Horizontal)
            {
                m_UIScpH.PlayWhirlEffect();
            }
            if (m_UIScpV != null && whirlType == UIWhirlScp.Orientation.Vertical)
            {
                m_UIScpV.PlayWhirlEffect();
            }
        }

        /// <summary>
        /// Any running flight is killed first. The chips of each view are reset to their anchor and
        /// moved to the pot, each starting 0.08 s after the previous one.
        /// </summary>
        public float PlayChipFlightOut(Transform[] potToPos)
        {
            if (_flychipsSeq != null)
            {
                _flychipsSeq.Kill();
            }

            _flychipsSeq = DOTween.Sequence();
            float singleTweenTime = 2.0f;
            float delay = 0.08f;
            Ease curEase = Ease.InOutQuint;
            if (m_UIScpH != null)
            {
                m_UIScpH.PlayFlyChips();
                var flyChipsImgLst = m_UIScpH.GetFlyChips();
                for (int i = 0; i < flyChipsImgLst.Length; i++)
                {
                    flyChipsImgLst[i].rectTransform.anchoredPosition = Vector3.zero;
                    // DOMove aims at the world position of the pot transform, while the reset
                    // above is done in anchored space.
                    _flychipsSeq.Insert(i * delay, flyChipsImgLst[i].rectTransform.DOMove(
                                                                        potToPos[0].position,
                                                                        singleTweenTime)
                                                                        .SetEase(curEase));
                }
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.PlayFlyChips();
                var flyChipsImgLst = m_UIScpV.GetFlyChips();
                for (int i = 0; i < flyChipsImgLst.Length; i++)
                {
                    flyChipsImgLst[i].rectTransform.anchoredPosition = Vector3.zero;
                    _flychipsSeq.Insert(i * delay, flyChipsImgLst[i].rectTransform.DOMove(
                                                                        potToPos[1].position,
                                                                        singleTweenTime)
                                                                        .SetEase(curEase));
                }
            }

            _flychipsSeq.OnComplete(() =>
            {
                if (m_UIScpH != null)
                {
                    m_UIScpH.HideFlyChips();
                }
                if (m_UIScpV != null)
                {
                    m_UIScpV.HideFlyChips();
                }
                _flychipsSeq = null;
            });
            // Returns 1.6 s, which is earlier than the sequence's end. Example: with 5 chips the
            // last one starts at 0.32 s, so the sequence ends at 2.32 s, while callers are told
            // 1.6.
            return singleTweenTime - 0.4f;
        }

        /// <summary>
        /// Waits for the running chip flight to finish. Because OnComplete nulls the field, a
        /// finished or never-started flight costs just one frame.
        /// </summary>
        public IEnumerator WaitChipFlightOut()
        {
            if (_flychipsSeq != null)
            {
                yield return _flychipsSeq.WaitForCompletion();
                yield break;
            }
            yield return null;
        }

        /// <summary>
        /// Updates both lack views and stores the array in the model, so UpdatePlayerInfo redraws
        /// the same dice.
        /// </summary>
        public void UpdatePlayerLackInfo(int[] lackIndex)
        {
            if (m_LackScpH != null)
            {
                m_LackScpH.SetLackDice(lackIndex);
            }
            if (m_LackScpV != null)
            {
                m_LackScpV.SetLackDice(lackIndex);
            }
            _data.notHaveDice = lackIndex;
        }

        /// <summary>
        /// Swaps in a fresh ChairStatus, so _data is never null afterwards, and marks the seat as
        /// empty on both UI views. The robot flag and the card views are left alone.
        /// </summary>
        public void UnloadPlayerInfo()
        {
            _data = new ChairStatus();
            _headIcon = 0;
            _isMySeat = false;
            _isD = false;
            if (m_UIScpH != null)
            {
                m_UIScpH.SetSitdown(false);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetSitdown(false);
            }
        }

        /// <summary>
        /// Clears the model field by field in the same object, so charId is kept while the seat
        /// shows as empty. ShowRobot runs after _isMySeat is cleared, so it is passed false.
        /// </summary>
        public void StandDown()
        {
            _data.bIsSet = false;
            _data.playerid = string.Empty;
            _data.playerNickName = string.Empty;
            _data.totalJetton = 0;
            _data.allPacketJetton = 0;
            _data.cardCount = 0;
            _data.isPlaying = false;
            _data.holeCards = new int[] { };
            _data.notHaveDice = new int[] { };
            _data.playerAction = enTPBetState.enTPBetState_WAIT;
            _data.willLobby = false;
            _data.willStandUp = false;
            _headIcon = -1;
            _isMySeat = false;
            ShowRobot(false);
            if (m_UIScpH != null)
            {
                m_UIScpH.SetSitdown(false);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetSitdown(false);
            }
        }

        /// <summary>
        /// Round data is cleared only for an occupied seat. Once holeCards is empty, the refresh's
        /// _SortCards sees a length change and empties _cardDisplayLst for the own seat. Note that
        /// notHaveDice is set to null here, whereas StandDown uses an empty array.
        /// </summary>
        public void ResetRoundData()
        {
            if (_data != null && !string.IsNullOrEmpty(_data.playerid))
            {
                _data.isPlaying = false;
                _data.cardCount = 0;
                _data.holeCards = new int[] { };
                _data.notHaveDice = null;
                _data.playerAction = enTPBetState.enTPBetState_WAIT;
            }
            _isD = false;
            _isRobot = false;
            UpdatePlayerInfo();
        }

        /// <summary>
        /// Fills the existing model from the room member, so _data must already be set.
        /// allPacketJetton starts equal to jetton. This path always sets _isMySeat to false.
        /// </summary>
        public void SitDown(ClientProto.RoomMember memData, bool isPlaying)
        {
            if (memData == null)
            {
                return;
            }

            _data.charId = memData.chair;
            _data.bIsSet = memData.bReady;
            _data.playerid = memData.id;
            _data.playerNickName = memData.name;
            _data.totalJetton = memData.jetton;
            _data.allPacketJetton = memData.jetton;
            _data.cardCount = 0;
            _data.isPlaying = isPlaying;
            _isMySeat = false;
            _isD = false;
            _isRobot = false;
            int.TryParse(memData.icon, out _headIcon);
            UpdatePlayerInfo();
        }

        /// <summary>
        /// The refresh and the selection clear run before the jetton fields are written. The chips
        /// shown therefore stay at the earlier totalJetton until the next chips update or refresh,
        /// while the profile page reads the new values.
        /// </summary>
        public void UpdateCmpPlayer(CmpPlayer player)
        {
            if (player == null)
            {
                return;
            }

            _data.charId = player.CharId;
            _data.playerid = player.playerid;
            _data.playerNickName = player.nickName;
            UpdatePlayerInfo();
            SelectCard(false, -1, -1);
            _data.totalJetton = player.finalJetton;
            _data.allPacketJetton = player.allPacketJetton;
        }

        /// <summary>
        /// Both layouts share the same click and drag handlers. Each card script is initialised
        /// with its own orientation.
        /// </summary>
        private void Start()
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.onHeadBtnClick += OnHeadBtnClick;
                m_UIScpH.onNoSeatBtnClick += OnNoSeatBtnClick;
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.onHeadBtnClick += OnHeadBtnClick;
                m_UIScpV.onNoSeatBtnClick += OnNoSeatBtnClick;
            }

            if (m_CardScpH != null)
            {
                m_CardScpH.Init(UIWhirlScp.Orientation.Horizontal);
                m_CardScpH.onDragEndCardSync += OnDragEndCardSync;
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.Init(UIWhirlScp.Orientation.Vertical);
                m_CardScpV.onDragEndCardSync += OnDragEndCardSync;
            }
        }

        /// <summary>
        /// Full redraw from the model. InitPlayerState runs first and wipes per-turn visuals, then
        /// name, chips and head are set only when bIsSet is true.
        /// </summary>
        public void UpdatePlayerInfo()
        {
            InitPlayerState();
            if (m_UIScpH != null)
            {
                m_UIScpH.SetSitdown(_data.bIsSet);
                // The own seat hides its nickname.
                m_UIScpH.SetNicknameHidden(_isMySeat);
                if (_data.bIsSet)
                {
                    m_UIScpH.SetNickname(_data.playerNickName);
                    m_UIScpH.SetChips(_data.totalJetton);
                    // The wait marker appears only for the own seat while it is not in the round.
                    m_UIScpH.ShowWait(!_data.isPlaying && _isMySeat);
                    // Players not in the round get a gray head, which overrides the white set by
                    // InitPlayerState.
                    Color headColor = _data.isPlaying ? Color.white : Color.gray;
                    Sprite headSprite = UIPageManager.loadHeadSprite(_headIcon);
                    m_UIScpH.SetHead(headSprite, headColor);
                }
                m_UIScpH.SetCountdown(0f, 0f);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetSitdown(_data.bIsSet);
                m_UIScpV.SetNicknameHidden(_isMySeat);
                if (_data.bIsSet)
                {
                    m_UIScpV.SetNickname(_data.playerNickName);
                    m_UIScpV.SetChips(_data.totalJetton);
                    m_UIScpV.ShowWait(!_data.isPlaying && _isMySeat);
                    Color headColor = _data.isPlaying ? Color.white : Color.gray;
                    Sprite headSprite = UIPageManager.loadHeadSprite(_headIcon);
                    m_UIScpV.SetHead(headSprite, headColor);
                }
                m_UIScpV.SetCountdown(0f, 0f);
            }
            // Hand slots are rebuilt for the own seat only, while the count and wait state below
            // go to every seat.
            RefreshDisplayCard();
            if (m_CardScpH != null)
            {
                m_CardScpH.SetWaitState(_isMySeat, _data.isPlaying);
                m_CardScpH.SetHandCardCnt(_data.cardCount);
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.SetWaitState(_isMySeat, _data.isPlaying);
                m_CardScpV.SetHandCardCnt(_data.cardCount);
            }
            if (m_LackScpH != null)
            {
                m_LackScpH.SetLackDice(_data.notHaveDice);
            }
            if (m_LackScpV != null)
            {
                m_LackScpV.SetLackDice(_data.notHaveDice);
            }
        }

        /// <summary>
        /// Own seat only. The list keeps the player's current order when the incoming cards are the
        /// same set, then slots, count and tips are redrawn from it.
        /// </summary>
        public void RefreshDisplayCard()
        {
            if (!_isMySeat)
            {
                return;
            }

            _SortCards(_data.holeCards);
            if (m_CardScpH != null)
            {
                m_CardScpH.SetWaitState(_isMySeat, _data.isPlaying);
                m_CardScpH.SetHandCard(_cardDisplayLst.ToArray());
                m_CardScpH.SetHandCardCnt(_data.cardCount);
                m_CardScpH.RefreshTipsState();
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.SetWaitState(_isMySeat, _data.isPlaying);
                m_CardScpV.SetHandCard(_cardDisplayLst.ToArray());
                m_CardScpV.SetHandCardCnt(_data.cardCount);
                m_CardScpV.RefreshTipsState();
            }
        }

        /// <summary>
        /// Empties only the slot visuals. _cardDisplayLst and the model are left as they are, so
        /// RefreshDisplayCard can redraw the same hand.
        /// </summary>
        public void ClearDisplayCards()
        {
            int[] emptyCards = new int[] { };
            if (m_CardScpH != null)
            {
                m_CardScpH.SetHandCard(emptyCards);
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.SetHandCard(emptyCards);
            }
        }

        /// <summary>
        /// Removes a played card from the own hand and rebuilds holeCards from what remains.
        /// Example: with [4,7,12], playing 7 finds index 1, leaves [4,12] and shrinks slot 1.
        /// cardCount is not changed here.
        /// </summary>
        public void UpdateCard(int cardID)
        {
            var index = _cardDisplayLst.FindIndex(e => e == cardID);
            if (index != -1)
            {
                _cardDisplayLst.Remove(cardID);
                _data.holeCards = _cardDisplayLst.ToArray();
                if (m_CardScpH != null)
                {
                    m_CardScpH.ShrinkHandCard(index);
                }
                if (m_CardScpV != null)
                {
                    m_CardScpV.ShrinkHandCard(index);
                }
            }
        }

        /// <summary>
        /// The pass mask stays on until InitPlayerState hides it again.
        /// </summary>
        public void PlayNotActionMask()
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.ShowPass(true);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowPass(true);
            }
        }

        public void UpdateDark(bool dark)
        {
            // 暗牌/明牌
            if (m_CardScpH != null)
            {
                m_CardScpH.SwitchHoleCardMask(dark);
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.SwitchHoleCardMask(dark);
            }
        }

        /// <summary>
        /// Resets per-turn visuals on both views. It reads _data for the will flags, so a model
        /// must be set.
        /// </summary>
        public void InitPlayerState()
        {
            // Zeros kill any running countdown with completion, so its OnComplete hides the
            // timers, and then a zero-length countdown is started.
            SetPlayerCountDown(0, 0);

            if (m_UIScpH != null)
            {
                m_UIScpH.ShowDealer(_isD);
                m_UIScpH.SetHeadColor(Color.white);
                m_UIScpH.SetRobot(_isRobot, _isMySeat);
                m_UIScpH.SetLayer1Info(false);
                m_UIScpH.ShowPass(false);
                m_UIScpH.ShowWillLobby(_data.willLobby);
                m_UIScpH.ShowWillStandup(_data.willStandUp);
                m_UIScpH.HideFlyChips();
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowDealer(_isD);
                m_UIScpV.SetHeadColor(Color.white);
                m_UIScpV.SetRobot(_isRobot, _isMySeat);
                m_UIScpV.SetLayer1Info(false);
                m_UIScpV.ShowPass(false);
                m_UIScpV.ShowWillLobby(_data.willLobby);
                m_UIScpV.ShowWillStandup(_data.willStandUp);
                m_UIScpV.HideFlyChips();
            }
            // Slots are emptied and the hand is put back face down. UpdatePlayerInfo redraws the
            // own hand afterwards.
            ClearDisplayCards();
            UpdateDark(true);
            if (m_CardScpH != null)
            {
                m_CardScpH.HideDisplayCard();
                m_CardScpH.SetDarkCard();
                m_CardScpH.HideCardTimer();
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.HideDisplayCard();
                m_CardScpV.SetDarkCard();
                m_CardScpV.HideCardTimer();
            }
        }

        /// <summary>
        /// Hides the fly card on the view matching the orientation. Any value other than Horizontal
        /// goes to the vertical view.
        /// </summary>
        public void TakeShow(UIWhirlScp.Orientation whirlType)
        {
            if (whirlType == UIWhirlScp.Orientation.Horizontal)
            {
                m_CardScpH.HideFlyCard();
            }
            else
            {
                m_CardScpV.HideFlyCard();
            }
        }

        /// <summary>
        /// Returns {horizontal, vertical} seat transforms, with null for a missing view. This is
        /// the same index order that OpenCardNumAnimation and PlayChipFlightOut expect.
        /// </summary>
        public Transform[] GetPlayerShowPosTransform()
        {
            Transform[] trans = new Transform[2];
            if (m_UIScpH != null)
            {
                trans[0] = m_UIScpH.GetTransform();
            }
            else
            {
                trans[0] = null;
            }
            if (m_UIScpV != null)
            {
                trans[1] = m_UIScpV.GetTransform();
            }
            else
            {
                trans[1] = null;
            }
            return trans;
        }

        /// <summary>
        /// Returns a copy, so changes made by the caller do not reach the display order.
        /// </summary>
        public int[] TakePlayerHandCards()
        {
            return _cardDisplayLst.ToArray();
        }

        /// <summary>
        /// Kills all three kinds of tweens without completing them, so their OnComplete callbacks
        /// do not run. The card views are then put back to a resting hand.
        /// </summary>
        public void PlayClearAni()
        {
            _countdownTw?.Kill();
            _countdownTw = null;
            _flycardTwLst.ForEach(t => t.Kill());
            _flycardTwLst.Clear();
            _flychipsSeq?.Kill();
            _flychipsSeq = null;

            if (m_CardScpH != null)
            {
                m_CardScpH.HideFlyCard();
                m_CardScpH.RefreshHand();
                m_CardScpH.StopCardRunningIn();
                m_CardScpH.HideCardOpen(7);
                // The count is set from the display list, not from _data.cardCount.
                m_CardScpH.SetHandCardCnt(_cardDisplayLst.Count);
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.HideFlyCard();
                m_CardScpV.RefreshHand();
                m_CardScpV.StopCardRunningIn();
                m_CardScpV.HideCardOpen(7);
                m_CardScpV.SetHandCardCnt(_cardDisplayLst.Count);
            }
            if (m_UIScpH != null)
            {
                m_UIScpH.ResetEffects();
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ResetEffects();
            }
        }

        /// <summary>
        /// Plays the head explosion on both views.
        /// </summary>
        public void ShowSitDownAni(int actID)
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.PlayHeadExplosion();
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.PlayHeadExplosion();
            }
        }

        public void ShowWinTip(bool show)
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.ShowWinTip(show);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowWinTip(show);
            }
        }

        public void ShowChipsWin(long amount)
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.ShowChipsWin(amount);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.ShowChipsWin(amount);
            }
        }

        /// <summary>
        /// Each bubble gets the full emoji sprite lists from UIGame42ResHelper together with the
        /// text.
        /// </summary>
        public void UpdateChat(bool open, string content)
        {
            if (m_TalkScpH != null)
            {
                m_TalkScpH.ShowTalk(open, content, UIGame42ResHelper.Instance.GetEmojAllSpriteLists());
            }
            if (m_TalkScpV != null)
            {
                m_TalkScpV.ShowTalk(open, content, UIGame42ResHelper.Instance.GetEmojAllSpriteLists());
            }
        }

        /// <summary>
        /// Stores the flag so InitPlayerState re-applies it. SitDown, InitChairStatus and
        /// ResetRoundData set it back to false.
        /// </summary>
        public void ShowRobot(bool isRobot)
        {
            _isRobot = isRobot;
            if (m_UIScpH != null)
            {
                m_UIScpH.SetRobot(isRobot, _isMySeat);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetRobot(isRobot, _isMySeat);
            }
        }

        /// <summary>
        /// On your own turn the hand takes the drag of a tile and tints the tiles that fit the open
        /// ends (every tile on the first turn); otherwise it ends any drag and takes none.
        /// </summary>
        internal void SetMyTurn(bool isMyTurn, bool isFirstTurn, int leftPoint, int rightPoint)
        {
            if (m_CardScpH != null)
            {
                if (isMyTurn)
                {
                    m_CardScpH.OpenMyTurn();
                    m_CardScpH.SetTipsState(isFirstTurn, leftPoint, rightPoint);
                }
                else
                {
                    m_CardScpH.LockDrag();
                }
            }
            if (m_CardScpV != null)
            {
                if (isMyTurn)
                {
                    m_CardScpV.OpenMyTurn();
                    m_CardScpV.SetTipsState(isFirstTurn, leftPoint, rightPoint);
                }
                else
                {
                    m_CardScpV.LockDrag();
                }
            }
        }

        /// <summary>
        /// Starts after one frame. A band of flip frames, as wide as the sprite list, then sweeps
        /// from left to right across the hand, with one step every 0.02 s.
        /// </summary>
        internal IEnumerator ShowRebootAnimationCoro(int[] holeCards)
        {
            yield return null;
            var cardSpriteLst = UIGame42ResHelper.Instance.GetCardOpenSpt();
            int waveHead = 0;
            // The tail starts Length - 1 places left of the head, so the first steps light only
            // card 0 while the tail is still negative.
            int waveTail = -cardSpriteLst.Length + 1;
            // Runs holeCards.Length + Length steps. Example: with 2 cards and 3 sprites, (head,
            // tail) goes from (0,-2) to (4,2), which is 5 steps, or about 0.1 s.
            while (waveTail <= holeCards.Length)
            {
                // Every card between the tail and the head of the wave gets the sprite for how far
                // it sits behind the head. Index 0 is the head frame, so each card steps through
                // all back sprites as the wave moves right. The indices stay within 0..Length-1,
                // because head minus tail is always Length-1.
                for (int i = waveTail; i <= waveHead; i++)
                {
                    if (i >= 0)
                    {
                        if (m_CardScpH != null)
                        {
                            m_CardScpH.OpenCardImage(i, cardSpriteLst[waveHead - i]);
                        }
                        if (m_CardScpV != null)
                        {
                            m_CardScpV.OpenCardImage(i, cardSpriteLst[waveHead - i]);
                        }
                    }
                }
                // The card the tail passes leaves the band. Its flip image is hidden and its real
                // hand card is shown. Negative tail values are passed on unchanged.
                if (m_CardScpH != null)
                {
                    m_CardScpH.HideCardOpen(waveTail);
                    m_CardScpH.ShowHandCard(waveTail);
                }
                if (m_CardScpV != null)
                {
                    m_CardScpV.HideCardOpen(waveTail);
                    m_CardScpV.ShowHandCard(waveTail);
                }
                waveHead++;
                waveTail++;
                yield return new WaitForSeconds(0.02f);
            }
        }

        /// <summary>
        /// Keeps the current order when the incoming array has the same length and every incoming
        /// card is already in the list. Otherwise it takes the incoming order. Example: [9,3,5]
        /// against [3,5,9] keeps [3,5,9], while [9,3,6] replaces the list. Contains ignores counts,
        /// so [3,3,5] against [3,5,5] also keeps the old list.
        /// </summary>
        private void _SortCards(int[] cardIDArr)
        {
            if (cardIDArr.Length != _cardDisplayLst.Count)
            {
                _cardDisplayLst.Clear();
                _cardDisplayLst.AddRange(cardIDArr);
            }
            else
            {
                for (int i = 0; i < cardIDArr.Length; i++)
                {
                    if (!_cardDisplayLst.Contains(cardIDArr[i]))
                    {
                        _cardDisplayLst.Clear();
                        _cardDisplayLst.AddRange(cardIDArr);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the turn countdown. Kill(true) completes the previous tween, so its OnComplete
        /// hides the timers and stops the voice loop before the new tween starts.
        /// </summary>
        public void SetPlayerCountDown(int leftClock, int actTotalClock)
        {
            if (_countdownTw != null)
            {
                _countdownTw.Kill(true);
                _countdownTw = null;
            }

            if (m_CardScpH != null)
            {
                m_CardScpH.RefreshCardTimerImageSize();
            }
            if (m_CardScpV != null)
            {
                m_CardScpV.RefreshCardTimerImageSize();
            }

            // Both clocks are converted with GapleAPIUtil.ToSeconds, and the tween below runs in
            // those seconds.
            float totalTime = GapleAPIUtil.ToSeconds(actTotalClock);
            float leftTime = GapleAPIUtil.ToSeconds(leftClock);
            // This flag is captured per call, so each countdown plays the warning at most once.
            bool last5sPlayed = false;

            // Tweens leftTime down to 0 over leftTime seconds, in linear time, so the value always
            // equals the real seconds left. Example: from 10 the bar runs for 10 s and the warning
            // fires near 7 s elapsed.
            _countdownTw = DOTween.To(() => leftTime, x =>
                                {
                                    leftTime = x;
                                    if (m_UIScpH != null)
                                    {
                                        m_UIScpH.SetCountdown(leftTime, totalTime);
                                    }
                                    if (m_UIScpV != null)
                                    {
                                        m_UIScpV.SetCountdown(leftTime, totalTime);
                                    }
                                    // A countdown that starts at 3 s or less fires the warning on
                                    // its first update.
                                    if (leftTime <= 3f && !last5sPlayed)
                                    {
                                        last5sPlayed = true;
                                        LMMonoSingleton<SoundManager>.GetInstance().PlayVoiceLoop(LMMonoSingleton<LocManager>.GetInstance().GetText(GapleSoundClip.PLAYER_LAST5S));
                                    }
                                }, 0f, leftTime).
                                OnComplete(() =>
                                {
                                    if (m_UIScpH != null)
                                    {
                                        m_UIScpH.SetCountdown(0f, 0f);
                                    }
                                    if (m_UIScpV != null)
                                    {
                                        m_UIScpV.SetCountdown(0f, 0f);
                                    }

                                    if (m_CardScpH != null)
                                    {
                                        m_CardScpH.HideCardTimer();
                                        m_CardScpH.StopCardRunningIn();
                                    }
                                    if (m_CardScpV != null)
                                    {
                                        m_CardScpV.HideCardTimer();
                                        m_CardScpV.StopCardRunningIn();
                                    }

                                    // Stops the loop the 3-second warning started with
                                    // PlayVoiceLoop; the sound manager counts the loops, so each
                                    // start needs this stop, or the loop keeps playing after the
                                    // turn ends.
                                    LMMonoSingleton<SoundManager>.GetInstance().StopVoiceLoop();
                                }).
                                SetEase(Ease.Linear);
        }

        /// <summary>
        /// Toggles only the paused info layer on both views. The countdown tween keeps running.
        /// </summary>
        public void UpdatePlayerCountDown(bool isPause)
        {
            if (m_UIScpH != null)
            {
                m_UIScpH.SetLayer1Info(isPause);
            }
            if (m_UIScpV != null)
            {
                m_UIScpV.SetLayer1Info(isPause);
            }
        }
    }
}
