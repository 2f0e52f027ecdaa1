/*
 * Lays out and animates the cards on a game table as a chain that grows from one middle card
 * toward a left end and a right end, and draws every placed card into up to two content panels,
 * one horizontal and one vertical. SetData compares incoming table state with the stored state;
 * when it differs, it frees all views and rebuilds the chain in order: middle first, then each
 * left card, then each right card, since each placement is computed from the card placed before
 * it. Card views come from a reusable cache split by orientation, so clearing hides views instead
 * of destroying them. TryPut adds preview cards that TryInvalid takes back out, and the two
 * put-animation coroutines fly a card onto its target slot. The deck trackers get value counts
 * only while the local player is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GAPLEProto;

namespace Valravik
{
    /// <summary>
    /// @brief control table cards in game.
    /// </summary>
    internal class UIGame42CardTable : MonoBehaviour
    {
        #region const value
        private static readonly float _content_top_offset_max_x_ = -75f;
        private static readonly float _content_top_offset_x_ = -39f;
        /// <summary>
        /// Content offsets picked by GetContentX: index 2 is the resting value, higher indices
        /// follow a left chain that has climbed past the top thresholds, and lower ones follow a
        /// right chain past the bottom thresholds.
        /// </summary>
        private static readonly float[] _content_mid_x_ = { 141f, 105f, 33f, -39f, -75f };
        private static readonly float _content_bot_offset_x_ = 105f;
        private static readonly float _content_bot_offset_max_x_ = 141f;
        #endregion

        /// <summary>
        /// Which end of the chain MyGetItem builds on: Mid sets _midItem, while Left and Right
        /// append to their side lists.
        /// </summary>
        private enum Side
        {
            Mid = 0
            , Left
            , Right
        }

        /// <summary>
        /// How a placed card continues the chain: Left and Right are row pieces running that way on
        /// screen, Top and Bot are the single vertical pieces that turn the left chain upward and
        /// the right chain downward, and Mid marks the middle card.
        /// </summary>
        private enum Direction
        {
            Mid = 0
            , Left
            , Top
            , Right
            , Bot
        }

        /// <summary>
        /// Selects both the template and the cache pool of an item: Vertical uses m_CardVertical
        /// and Horizontal uses m_CardHorizontal.
        /// </summary>
        private enum Orientation
        {
            Horizontal = 0
            , Vertical = 1
        }

        #region vars
        /// <summary>
        /// Length budget of the first row on each side. A non-double costs 2 and a double costs 1,
        /// so a first row of non-doubles holds five cards before a turn piece. Rows after a turn
        /// get twice this budget.
        /// </summary>
        private readonly int _line_max_score_ = 10;
        private readonly int _row_max_score_ = 2;
        /// <summary>
        /// Y thresholds that GetContentX compares with the horizontal view of the last left card
        /// (top pair) and the last right card (bottom pair) to shift the content one or two steps.
        /// </summary>
        private readonly float _content_card_top_nomove_max_ = 405f;
        private readonly float _content_card_top_nomove__ = 314f;
        private readonly float _content_card_bot_nomove__ = -314f;
        private readonly float _content_card_bot_nomove_max_ = -405f;
        #endregion

        /// <summary>
        /// Parent panel for the horizontal-layout views; GetCacheItem clones into it and Show moves
        /// it along y.
        /// </summary>
        [SerializeField] private RectTransform m_ContentH;
        /// <summary>
        /// Parent panel for the vertical-layout views; Show moves it along x by the same offset
        /// used for m_ContentH.
        /// </summary>
        [SerializeField] private RectTransform m_ContentV;
        /// <summary>
        /// Templates for vertical and horizontal items; both are hidden in Start and are only
        /// cloned by GetCacheItem.
        /// </summary>
        [SerializeField] private UIGame42Card m_CardVertical;
        [SerializeField] private UIGame42Card m_CardHorizontal;
        /// <summary>
        /// Cards that fly from the hand or a source card toward the table, one per layout;
        /// PlayPutAnim picks one by UIWhirlScp orientation.
        /// </summary>
        [SerializeField] private UIGame42Card m_CardFlyH;
        [SerializeField] private UIGame42Card m_CardFlyV;
        /// <summary>
        /// Final-hop cards shown in place of the fly card for the last stretch, chosen by layout
        /// and by the target item's orientation.
        /// </summary>
        [SerializeField] private UIGame42Card m_TableFlyHorizntalH;
        [SerializeField] private UIGame42Card m_TableFlyVerticalH;
        [SerializeField] private UIGame42Card m_TableFlyHorizntalV;
        [SerializeField] private UIGame42Card m_TableFlyVerticalV;
        [SerializeField] private UIGame42DeckTracker m_DeckTrackerH;
        [SerializeField] private UIGame42DeckTracker m_DeckTrackerV;

        #region logic vars
        /// <summary>
        /// Last applied table state. SetData compares against it to skip rebuilding, and
        /// PlayOtherPutAnim replaces it without rebuilding, so a later SetData with the same state
        /// keeps the animated layout.
        /// </summary>
        private TableData _data;
        /// <summary>
        /// Every Item ever created, in use or free; it only grows, and its count also sets the
        /// sibling index that lifts flying cards.
        /// </summary>
        private List<Item> _itemCacheLst = new List<Item>();
        /// <summary>
        /// Middle card, or null before the first card; CreateLeftFirst and CreateRightFirst read it
        /// without a null check.
        /// </summary>
        private Item _midItem;
        /// <summary>
        /// Placed cards per side in placement order, index 0 nearest the middle; each new item is
        /// positioned from the last one.
        /// </summary>
        private List<Item> _leftItems = new List<Item>();
        private List<Item> _rightItems = new List<Item>();

        /// <summary>
        /// Preview items added by TryPut; each is also in _midItem or a side list until TryInvalid
        /// releases and removes it.
        /// </summary>
        private Item _tryPutMidItem;
        private Item _tryPutLeftItem;
        private Item _tryPutRightItem;

        /// <summary>
        /// Content move tweens from Show, killed before a new move starts.
        /// </summary>
        private Tweener _contentMoveH;
        private Tweener _contentMoveV;

        /// <summary>
        /// Flight tweens kept so StopAnimations can kill them; PlayPutAnim stores its tweens in the
        /// H fields whichever layout it animates.
        /// </summary>
        private Tweener _flycardPstH;
        private Tweener _flycardRotH;
        private Tweener _flycardScaleH;
        private Tweener _flycardPstV;
        private Tweener _flycardRotV;
        private Tweener _flycardScaleV;

        /// <summary>
        /// UpdateDeckTracker does nothing while this is false.
        /// </summary>
        private bool _isMePlaying;

        /// <summary>
        /// Starts at the resting offset, _content_mid_x_[2] (33).
        /// </summary>
        private float _curContentX = _content_mid_x_[2];
        #endregion

        /// <summary>
        /// Hides the item templates, initialises the fly cards and deck trackers, then runs
        /// StopAnimations so every fly card starts hidden.
        /// </summary>
        private void Start()
        {
            if (m_CardVertical != null) m_CardVertical.gameObject.SetActive(false);
            if (m_CardHorizontal != null) m_CardHorizontal.gameObject.SetActive(false);
            if (m_CardFlyH != null) m_CardFlyH.Init();
            if (m_CardFlyV != null) m_CardFlyV.Init();
            if (m_TableFlyHorizntalH != null) m_TableFlyHorizntalH.Init();
            if (m_TableFlyVerticalH != null) m_TableFlyVerticalH.Init();
            if (m_TableFlyHorizntalV != null) m_TableFlyHorizntalV.Init();
            if (m_TableFlyVerticalV != null) m_TableFlyVerticalV.Init();
            if (m_DeckTrackerH != null) m_DeckTrackerH.Init();
            if (m_DeckTrackerV != null) m_DeckTrackerV.Init();
            StopAnimations();
        }

        /// <summary>
        /// @brief switch whether the local player is playing, updating the deck trackers.
        /// </summary>
        internal void SetMePlaying(bool playing)
        {
            // Returns early when nothing changes, so the trackers are not shown or hidden again.
            if (_isMePlaying == playing) {
                return;
            }

            _isMePlaying = playing;
            if (m_DeckTrackerH != null) {
                if (playing) m_DeckTrackerH.Show();
                else m_DeckTrackerH.Hide();
            }

            if (m_DeckTrackerV != null) {
                if (playing) m_DeckTrackerV.Show();
                else m_DeckTrackerV.Hide();
            }

            // Counts are refreshed on becoming active because UpdateDeckTracker skipped every
            // update while inactive.
            if (playing) UpdateDeckTracker();
        }

        /// <summary>
        /// Ends any flight and snaps both content panels to the offset for the current chain ends
        /// without tweening.
        /// </summary>
        internal void StopAll()
        {
            StopAnimations();
            Show(false);
        }

        /// <summary>
        /// Kills the flight tweens, hides every fly card, drops previews, and re-shows the placed
        /// items, which brings back a card hidden by SetPending mid-animation. The content move
        /// tweens keep running.
        /// </summary>
        private void StopAnimations()
        {
            if (_flycardPstH != null) {
                _flycardPstH.Kill(); _flycardPstH = null;
            }
            if (_flycardRotH != null) {
                _flycardRotH.Kill(); _flycardRotH = null;
            }
            if (_flycardScaleH != null) {
                _flycardScaleH.Kill(); _flycardScaleH = null;
            }
            if (_flycardPstV != null) {
                _flycardPstV.Kill(); _flycardPstV = null;
            }
            if (_flycardRotV != null) {
                _flycardRotV.Kill(); _flycardRotV = null;
            }
            if (_flycardScaleV != null) {
                _flycardScaleV.Kill(); _flycardScaleV = null;
            }
            if (m_CardFlyH != null) m_CardFlyH.Hide();
            if (m_CardFlyV != null) m_CardFlyV.Hide();
            if (m_TableFlyHorizntalH != null) m_TableFlyHorizntalH.Hide();
            if (m_TableFlyVerticalH != null) m_TableFlyVerticalH.Hide();
            if (m_TableFlyHorizntalV != null) m_TableFlyHorizntalV.Hide();
            if (m_TableFlyVerticalV != null) m_TableFlyVerticalV.Hide();
            // Previews go first, so the re-show loops below no longer see them in the side lists.
            TryInvalid();
            if (_midItem != null) _midItem.Show();
            _leftItems.ForEach((item) => { item.Show(); });
            _rightItems.ForEach((item) => { item.Show(); });
        }

        /// <summary>
        /// Wraps the arguments in a TableData and applies it through the other overload.
        /// </summary>
        internal void SetData(bool isFirstCard, cardPutInTable midCard, cardPutInTable[] leftCards, cardPutInTable[] rightCards)
        {
            UIGame42CardTable.TableData cardTableData = new UIGame42CardTable.TableData
            {
                isFirstCard = isFirstCard
                , midCard = midCard
                , leftCards = leftCards
                , rightCards = rightCards
            };
            SetData(cardTableData);
        }

        /// <summary>
        /// Rebuilds only when the new state differs; otherwise it re-shows the existing items,
        /// bringing back any that an animation hid.
        /// </summary>
        internal void SetData(UIGame42CardTable.TableData data)
        {
            // Equal treats a null middle card or two empty side arrays as different, so states
            // with an empty side are rebuilt on every call.
            if (!Equal(data)) {
                _data = data;
                // Clear must run before ContentSchedule because every Create method places its
                // item from the last item in the lists.
                Clear();
                ContentSchedule();
            }
            else {
                if (_midItem != null) _midItem.Show();
                _leftItems.ForEach((item) => { item.Show(); });
                _rightItems.ForEach((item) => { item.Show(); });
            }
        }

        /// <summary>
        /// Builds a preview item for each non-null candidate and returns world positions: slot 0
        /// middle, 1 left, 2 right, each as [horizontal view, vertical view]. A slot stays null
        /// when its candidate is null, and a missing view reads 7777 on every axis.
        /// </summary>
        internal Vector3[][] TryPut(cardPutInTable mid, cardPutInTable left, cardPutInTable right)
        {
            Vector3[][] positions = new Vector3[ 3 ][];
            // Old previews are removed first, so each new candidate is placed from the real chain
            // end and not from an older preview.
            TryInvalid();

            if (mid != null) {
                _tryPutMidItem = MyGetItem(mid, Side.Mid);
                _tryPutMidItem.SetPreview();
                positions[ 0 ] = _tryPutMidItem.GetPositions();
            }

            if (left != null) {
                _tryPutLeftItem = MyGetItem(left, Side.Left);
                _tryPutLeftItem.SetPreview();
                positions[ 1 ] = _tryPutLeftItem.GetPositions();
            }

            if (right != null) {
                _tryPutRightItem = MyGetItem(right, Side.Right);
                _tryPutRightItem.SetPreview();
                positions[ 2 ] = _tryPutRightItem.GetPositions();
            }

            return positions;
        }

        /// <summary>
        /// None returns every preview to the plain preview look. Mid marks only the middle preview.
        /// Left or Right marks that side and sets the opposite side back to preview.
        /// </summary>
        internal void SelectPutSide(UIGame42CardTable.PutSide side)
        {
            if (side == UIGame42CardTable.PutSide.None) {
                if (_tryPutMidItem != null) _tryPutMidItem.SetPreview();
                if (_tryPutLeftItem != null) _tryPutLeftItem.SetPreview();
                if (_tryPutRightItem != null) _tryPutRightItem.SetPreview();
            }
            else if (side == UIGame42CardTable.PutSide.Mid) {
                if (_tryPutMidItem != null) _tryPutMidItem.SetSelected();
            }
            else {
                Item selected = side == UIGame42CardTable.PutSide.Left ? _tryPutLeftItem : _tryPutRightItem;
                Item other = side == UIGame42CardTable.PutSide.Left ? _tryPutRightItem : _tryPutLeftItem;
                if (selected != null) selected.SetSelected();
                if (other != null) other.SetPreview();
            }
        }

        /// <summary>
        /// @brief play anim of a card flying from the hand onto the table.
        /// </summary>
        internal IEnumerator PlayPutAnim(UIGame42CardTable.PutSide type, int card, Vector3 position, UIWhirlScp.Orientation whirl)
        {
            yield return null;

            // The fly card is chosen by whirl orientation; when it is missing, the coroutine ends
            // without touching the previews.
            UIGame42Card flyCard = (whirl == UIWhirlScp.Orientation.Horizontal) ? m_CardFlyH : m_CardFlyV;
            if (flyCard == null) yield break;
            flyCard.SetScale(Vector3.one * 1.5f);
            flyCard.SetValue(card);
            flyCard.SetRotation(flyCard.transform.parent.localEulerAngles * -1f);
            flyCard.SetPosition(position);
            // An index past the cached item count keeps the flying card after the table items in
            // draw order when they share a parent.
            flyCard.transform.SetSiblingIndex(_itemCacheLst.Count + 5);

            Item target;
            Item other;
            if (type == UIGame42CardTable.PutSide.Right) {
                target = _tryPutRightItem;
                other = _tryPutLeftItem;
            }
            else if (type == UIGame42CardTable.PutSide.Left) {
                target = _tryPutLeftItem;
                other = _tryPutRightItem;
            }
            else {
                target = _tryPutMidItem;
                other = null;
            }
            // The preview on the side not chosen is hidden and marked free here, but it stays in
            // its side list.
            if ( other != null ) { other.Release(); }
            // With no preview on the chosen side, the coroutine stops with the fly card still
            // hidden.
            if ( target == null ) yield break;
            flyCard.Show();
            Vector3 rotate;
            // Horizontal slots turn the card ±90 degrees; vertical slots leave it upright or turn
            // it -180 when the target is reversed.
            if (target.orientation == UIGame42CardTable.Orientation.Horizontal) {
                rotate = ( target.reversed ) ? new Vector3( 0, 0, -90 ) : new Vector3( 0, 0, 90 );
            }
            else {
                rotate = ( target.reversed ) ? new Vector3( 0, 0, -180 ) : Vector3.zero;
            }
            Vector2 targetPos = target.GetPos();
            // CalcOffset stops the flight 90% of the way, e.g. from (0,0) to (100,0) it gives
            // (90,0). The last 10% is covered by the final-hop card below.
            Vector2 nearPos = CalcOffset(flyCard.GetAnchoredPosition(), targetPos);
            // With 0.2 s the flight takes 0.16 s and the final hop 0.04 s.
            float duration = 0.2f;
            _flycardPstH = flyCard.AnchorMoveTo(nearPos, duration * 0.8f);
            _flycardRotH = flyCard.RotateTo(rotate, duration * 0.8f);
            _flycardScaleH = flyCard.ScaleTo( Vector3.one * 1.3f, duration * 0.8f );
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GapleSoundClip.GAME_TURN));
            // The three tweens start together with one duration, so waiting on each in turn ends
            // once all of them have finished.
            yield return _flycardPstH.WaitForCompletion();
            yield return _flycardRotH.WaitForCompletion();
            yield return _flycardScaleH.WaitForCompletion();

            flyCard.Hide();
            UIGame42Card tableFly;
            // The final-hop card is picked by layout and by the target's orientation.
            if (whirl == UIWhirlScp.Orientation.Vertical) {
                tableFly = target.orientation == UIGame42CardTable.Orientation.Horizontal ? m_TableFlyVerticalV : m_TableFlyHorizntalV;
            }
            else {
                tableFly = target.orientation == UIGame42CardTable.Orientation.Horizontal ? m_TableFlyHorizntalH : m_TableFlyVerticalH;
            }
            tableFly.SetValue(card);
            // Reversed targets show swapped halves, matching the swap SetCard applied to the
            // target.
            if (target.reversed) tableFly.SwapPoints();
            tableFly.Show();
            tableFly.ShowFront();
            tableFly.SetAnchoredPosition(nearPos);
            tableFly.transform.SetSiblingIndex(_itemCacheLst.Count + 5);
            // Stored in _flycardPstH even for the vertical layout, so StopAnimations can still
            // kill it.
            _flycardPstH = tableFly.AnchorMoveTo(targetPos, duration * 0.2f);
            yield return _flycardPstH.WaitForCompletion();

            // The target switches from its preview look to its normal face.
            tableFly.Hide();
            target.SetNormal();
        }

        /// <summary>
        /// @brief animation put card in game table from the given source cards.
        /// </summary>
        internal IEnumerator PlayOtherPutAnim(UIGame42CardTable.TableData data, bool isLeft, int card, UIGame42Card[] fromCards)
        {
            // StopAll and TryInvalid clear any running flight and previews before the chain is
            // extended.
            StopAll();
            TryInvalid();
            // The state is replaced without a rebuild, so a later SetData with this same state
            // counts as equal and keeps this layout.
            _data = data;
            // get hook game item view
            Item hook;
            // On the first card the middle item is built. Otherwise the side's last item is reused
            // when it already shows this card; if not, a new item is built from the last entry of
            // that side's array, which must then be non-empty.
            if (_data.isFirstCard) hook = MyGetItem(data.midCard, Side.Mid);
            else if (isLeft) {
                if (_leftItems.Count == 0 || _leftItems[ _leftItems.Count - 1 ].card != card)
                    hook = MyGetItem(data.leftCards[ data.leftCards.Length - 1 ], Side.Left);
                else hook = _leftItems[ _leftItems.Count - 1 ];
            }
            else {
                if (_rightItems.Count == 0 || _rightItems[ _rightItems.Count - 1 ].card != card)
                    hook = MyGetItem(data.rightCards[ data.rightCards.Length - 1 ], Side.Right);
                else hook = _rightItems[ _rightItems.Count - 1 ];
            }

            // Hides the hook's views while the flying copy travels to it.
            hook.SetPending();

            Vector3 rotate;
            if (hook.orientation == UIGame42CardTable.Orientation.Horizontal) {
                rotate = hook.reversed ? new Vector3(0, 0, -90) : new Vector3(0, 0, 90);
            }
            else {
                rotate = hook.reversed ? new Vector3(0, 0, -180) : Vector3.zero;
            }
            // Targets are read per layout because the hook has one view in each panel; both views
            // must exist here.
            Vector2 targetH = hook.cardH.GetAnchoredPosition();
            Vector2 targetV = hook.cardV.GetAnchoredPosition();
            Vector2 nearH = Vector2.zero;
            Vector2 nearV = Vector2.zero;
            float duration = 0.0f;
            // Each source card flies only when it, its content panel and its fly card exist;
            // duration stays 0 when neither flies.
            if (fromCards[ 0 ] != null && m_ContentH != null && m_CardFlyH != null) {
                // fly row card
                Transform parent = fromCards[ 0 ].transform.parent;
                // Reparenting for a moment lets GetAnchoredPosition read the source position in the
                // fly card's space. The source is then moved back and hidden.
                fromCards[ 0 ].transform.SetParent(m_CardFlyH.transform.parent);
                m_CardFlyH.SetValue(card);
                m_CardFlyH.SetAnchoredPosition(fromCards[ 0 ].GetAnchoredPosition());
                m_CardFlyH.SetRotation(Vector3.zero);
                m_CardFlyH.SetScale(fromCards[ 0 ].GetScale());
                m_CardFlyH.transform.SetSiblingIndex(_itemCacheLst.Count + 5);
                m_CardFlyH.Show();
                fromCards[ 0 ].transform.SetParent(parent);
                fromCards[ 0 ].Hide();

                // 0.7 s gives a 0.56 s flight and a 0.14 s final hop.
                duration = 0.7f;
                nearH = CalcOffset(m_CardFlyH.GetAnchoredPosition(), targetH);
                _flycardPstH = m_CardFlyH.AnchorMoveTo(nearH, duration * 0.8f);
                _flycardRotH = m_CardFlyH.RotateTo(rotate, duration * 0.8f);
                _flycardScaleH = m_CardFlyH.ScaleTo(Vector3.one * 1.3f, duration * 0.8f);
            }
            if (fromCards[ 1 ] != null && m_ContentV != null && m_CardFlyH != null) {
                // fly vertical card
                Transform parent = fromCards[ 1 ].transform.parent;
                fromCards[ 1 ].transform.SetParent(m_CardFlyV.transform.parent);
                m_CardFlyV.SetValue(card);
                m_CardFlyV.SetAnchoredPosition(fromCards[ 1 ].GetAnchoredPosition());
                m_CardFlyV.SetRotation(Vector3.zero);
                m_CardFlyV.SetScale(fromCards[ 1 ].GetScale());
                m_CardFlyV.transform.SetSiblingIndex(_itemCacheLst.Count + 5);
                m_CardFlyV.Show();
                fromCards[ 1 ].transform.SetParent(parent);
                fromCards[ 1 ].Hide();

                duration = 0.7f;
                nearV = CalcOffset(m_CardFlyV.GetAnchoredPosition(), targetV);
                _flycardPstV = m_CardFlyV.AnchorMoveTo(nearV, duration * 0.8f);
                _flycardRotV = m_CardFlyV.RotateTo(rotate, duration * 0.8f);
                _flycardScaleV = m_CardFlyV.ScaleTo(Vector3.one * 1.3f, duration * 0.8f);
            }
            // Without a flight, the animation block is skipped and the hook is simply revealed and
            // the content moved.
            if (duration > 0.0f) {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GapleSoundClip.POKER_PLAY));
                // Waits for the flight time rather than for the tweens, so both layouts switch to
                // the final hop together.
                yield return new WaitForSeconds(duration * 0.8f);
                if (m_CardFlyH != null) m_CardFlyH.Hide();
                if (m_CardFlyV != null) m_CardFlyV.Hide();

                UIGame42Card tableFlyH = hook.orientation == UIGame42CardTable.Orientation.Horizontal ? m_TableFlyHorizntalH : m_TableFlyVerticalH;
                UIGame42Card tableFlyV = hook.orientation == UIGame42CardTable.Orientation.Horizontal ? m_TableFlyVerticalV : m_TableFlyHorizntalV;
                tableFlyH.SetValue(card);
                tableFlyH.Show();
                tableFlyH.ShowFront();
                tableFlyH.SetAnchoredPosition(nearH);
                if (hook.reversed) { tableFlyH.SwapPoints(); }
                tableFlyH.transform.SetSiblingIndex(_itemCacheLst.Count + 5);
                _flycardPstH = tableFlyH.AnchorMoveTo(targetH, duration * 0.2f);

                tableFlyV.SetValue(card);
                tableFlyV.Show();
                tableFlyV.ShowFront();
                if (hook.reversed) { tableFlyV.SwapPoints();}
                tableFlyV.SetAnchoredPosition(nearV);
                tableFlyV.transform.SetSiblingIndex(_itemCacheLst.Count + 5);
                _flycardPstV = tableFlyV.AnchorMoveTo(targetV, duration * 0.2f);
                yield return _flycardPstH.WaitForCompletion();
                yield return _flycardPstV.WaitForCompletion();

                tableFlyH.Hide();
                tableFlyV.Hide();
            }

            // Reveals the hook, refreshes the counts and tweens the content to the offset for the
            // new chain ends.
            hook.SetNormal();
            UpdateDeckTracker();
            Show(true);

            // The one-second wait matches the one-second content tween started by Show.
            yield return new WaitForSeconds(1);
        }

        internal bool TryPutCard(out Vector3 position, out int card)
        {
            position = Vector3.zero;
            card = 0;
            return false;
        }

        /// <summary>
        /// Returns the middle card, then the left cards from the middle outward, then the right
        /// cards; the result is empty when nothing is placed. Current previews are included because
        /// they sit in the same lists.
        /// </summary>
        internal int[] GetTableCards()
        {
            List<int> cards = new List<int>();
            if (_midItem != null) cards.Add(_midItem.card);
            _leftItems.ForEach((item) => { cards.Add(item.card); });
            _rightItems.ForEach((item) => { cards.Add(item.card); });
            return cards.ToArray();
        }

        internal void UpdateHighlight(int card)
        {
            // Dims every placed tile except the two open ends. When card matches an end tile, the
            // tile before it also stays normal, falling back to the mid tile when that end has
            // only one tile. Passing -1 matches no card. _midItem must be set, or this throws. The
            // mid tile is itself an open end while a side has no tile.
            if ( _leftItems.Count == 0 || _rightItems.Count == 0 || ( card != -1 && _midItem.card == card ) ) { _midItem.SetNormal(); } else { _midItem.SetDim(); }
            // Example: with three left items and card equal to the last one, items 2 and 1 stay
            // normal and the loop dims only item 0; with no match, items 0 and 1 are dimmed.
            if ( _leftItems.Count > 0 ) {
                int last = _leftItems.Count - 1;
                _leftItems[ last ].SetNormal();
                if ( card != -1 && _leftItems[ last ].card == card ) { 
                    if ( last == 0 ) { _midItem.SetNormal(); } else _leftItems[ --last ].SetNormal();
                }
                for ( int i = 0; i < last; i++ ) { _leftItems[ i ].SetDim(); }
            }
            if ( _rightItems.Count > 0 ) {
                int last = _rightItems.Count - 1;
                _rightItems[ last ].SetNormal();
                if ( card != -1 && _rightItems[ last ].card == card ) {
                    if ( last == 0 ) { _midItem.SetNormal(); } else _rightItems[ --last ].SetNormal();
                }
                for ( int i = 0; i < last; i++ ) { _rightItems[ i ].SetDim(); }
            }
        }

        /// <summary>
        /// Empties the stored state and frees all items. Because a null middle card never compares
        /// equal, the next SetData always rebuilds. The deck trackers are put into their DisShow
        /// state.
        /// </summary>
        internal void ResetTable()
        {
            _data.isFirstCard = false;
            _data.midCard = null;
            _data.leftCards = null;
            _data.rightCards = null;
            Clear();

            if ( m_DeckTrackerH != null ) m_DeckTrackerH.DisShow();
            if ( m_DeckTrackerV != null ) m_DeckTrackerV.DisShow();
        }

        /// <summary>
        /// Releases every preview and takes it out of the chain; a middle preview also clears
        /// _midItem, since it was the only card on the table.
        /// </summary>
        internal void TryInvalid()
        {
            if (_tryPutMidItem != null) { _tryPutMidItem.Release(); _tryPutMidItem = null; _midItem = null; }
            if (_tryPutLeftItem != null) { _tryPutLeftItem.Release(); _leftItems.Remove(_tryPutLeftItem); _tryPutLeftItem = null; }
            if (_tryPutRightItem != null) { _tryPutRightItem.Release(); _rightItems.Remove( _tryPutRightItem ); _tryPutRightItem = null; }
        }

        /// <summary>
        /// Builds the item from the current end of that side, records it as the middle or appends
        /// it to the side list, and shows it. Each Create method reads the lists before the new
        /// item is added.
        /// </summary>
        private UIGame42CardTable.Item MyGetItem(cardPutInTable put, UIGame42CardTable.Side side)
        {
            Item item;
            if (side == UIGame42CardTable.Side.Left) {
                item = CreateLeftItem(put);
                _leftItems.Add(item);
            }
            else if (side == UIGame42CardTable.Side.Right) {
                item = CreateRightItem(put);
                _rightItems.Add(item);
            }
            else {
                item = CreateMidItem(put);
                _midItem = item;
            }
            item.Show();
            return item;
        }

        #region create item
        /// <summary>
        /// Reuses the first free item with the same orientation; otherwise it clones the matching
        /// template into each existing content panel and caches the new item. A reused item keeps
        /// its old card, position and counters until the caller sets them.
        /// </summary>
        private Item GetCacheItem(UIGame42CardTable.Orientation orientation)
        {
            int index = _itemCacheLst.FindIndex((cached) => { return !cached.inUse && cached.orientation == orientation; });
            if (index == -1) {
                UIGame42Card prefab = orientation == UIGame42CardTable.Orientation.Vertical ? m_CardVertical : m_CardHorizontal;
                Item newItem = new Item { inUse = false, orientation = orientation };
                if (m_ContentH != null) {
                    var cardH = UnityEngine.Object.Instantiate(prefab.gameObject, m_ContentH)
                        .GetComponent<UIGame42Card>();
                    cardH.Init();
                    newItem.cardH = cardH;
                }
                if (m_ContentV != null) {
                    var cardV = UnityEngine.Object.Instantiate(prefab.gameObject, m_ContentV)
                        .GetComponent<UIGame42Card>();
                    cardV.Init();
                    newItem.cardV = cardV;
                }
                _itemCacheLst.Add(newItem);
                index = _itemCacheLst.Count - 1;
            }
            // Marking the item in use stops the next lookup from returning it again.
            _itemCacheLst[index].inUse = true;
            return _itemCacheLst[index];
        }

        /// <summary>
        /// The middle card sits at the origin. A double (en66) stands vertical with length 1; any
        /// other card lies horizontal with length 2 and is reversed for en61. remain is 0 because
        /// the rows start with the side items.
        /// </summary>
        private Item CreateMidItem(cardPutInTable put)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.direction = UIGame42CardTable.Direction.Mid;
                item.SetPos(Vector2.zero);
                item.SetCard(put.card, false);
                item.length = 1;
                item.remain = 0;
            } else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                item.direction = UIGame42CardTable.Direction.Mid;
                item.SetPos(Vector2.zero);
                item.SetCard(put.card, put.connectType == connectType.en61);
                item.length = 2;
                item.remain = 0;
            }
            return item;
        }

        /// <summary>
        /// Picks the next left piece from the last one. After a Top piece the new row runs opposite
        /// to the row before the turn. When the last row piece has a budget of 1 or less, a
        /// vertical Top piece comes next. Otherwise the row continues. E.g. five non-doubles leave
        /// remain 8, 6, 4, 2, 0, so the sixth card becomes a Top piece.
        /// </summary>
        private Item CreateLeftItem(cardPutInTable put)
        {
            if (_leftItems.Count == 0) {
                return CreateLeftFirst(put);
            }
            Item last = _leftItems[_leftItems.Count - 1];
            if (last.direction == UIGame42CardTable.Direction.Top) {
                // Count is at least 2 here: the first left item always runs Left, so a Top piece
                // is never first.
                if (_leftItems[_leftItems.Count - 2].direction == UIGame42CardTable.Direction.Left) {
                    return CreateLeftTurnRight(put, last);
                }
                return CreateLeftTurnLeft(put, last);
            }
            if (last.remain <= 1) {
                if (last.direction == UIGame42CardTable.Direction.Left) {
                    return CreateLeftUpFromLeft(put, last);
                }
                return CreateLeftUpFromRight(put, last);
            }
            if (last.direction == UIGame42CardTable.Direction.Left) {
                return CreateLeftGoLeft(put, last);
            }
            return CreateLeftGoRight(put, last);
        }

        /// <summary>
        /// Abuts the middle card on its left: the x step is the middle's half width plus the new
        /// item's half width, both from GetSize. A double costs 1 and leaves remain 9; any other
        /// card leaves 8.
        /// </summary>
        private Item CreateLeftFirst(cardPutInTable put)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.SetCard(put.card, true);
                item.length = 1;
            }
            else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                // In every Create method, reversal by connectType uses en61 when the piece's row
                // runs away from the middle and en16 when it runs back; turn pieces follow the row
                // they leave.
                item.SetCard(put.card, put.connectType == connectType.en61);
                item.length = 2;
            }
            item.direction = UIGame42CardTable.Direction.Left;
            Vector2 pos = _midItem.GetPos();
            pos.x -= _midItem.GetSize().x + item.GetSize().x;
            item.SetPos(pos);
            item.remain = this._line_max_score_ - item.length;
            return item;
        }

        /// <summary>
        /// First piece of a leftward row above a Top piece. It is always horizontal; a non-double
        /// shifts left by the turn piece's half width, and its budget is doubled, e.g. 20 - 2 = 18.
        /// </summary>
        private Item CreateLeftTurnLeft(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
            item.direction = UIGame42CardTable.Direction.Left;
            item.SetCard(put.card, put.connectType == connectType.en61);
            Vector2 pos = prev.GetPos();
            pos.y += prev.GetSize().y + item.GetSize().y;
            if (!item.IsDouble()) {
                pos.x -= prev.GetSize().x;
            }
            item.SetPos(pos);
            item.length = (item.IsDouble()) ? 1 : 2;
            item.remain = this._line_max_score_ * 2 - item.length;
            return item;
        }

        /// <summary>
        /// First piece of a rightward row above a Top piece; a non-double shifts right by the turn
        /// piece's half width, with the same doubled budget.
        /// </summary>
        private Item CreateLeftTurnRight(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
            item.direction = UIGame42CardTable.Direction.Right;
            item.SetCard(put.card, put.connectType == connectType.en16);
            Vector2 pos = prev.GetPos();
            pos.y += prev.GetSize().y + item.GetSize().y;
            if (!item.IsDouble()) {
                pos.x += prev.GetSize().x;
            }
            item.SetPos(pos);
            item.length = (item.IsDouble()) ? 1 : 2;
            item.remain = this._line_max_score_ * 2 - item.length;
            return item;
        }

        /// <summary>
        /// Vertical turn piece stacked above the end of a leftward row. After a non-double it
        /// shifts left by its own half width; after a double it stays centred on it. remain 0 makes
        /// the next card start a new row.
        /// </summary>
        private Item CreateLeftUpFromLeft(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
            item.direction = UIGame42CardTable.Direction.Top;
            item.SetCard(put.card, put.connectType == connectType.en61);
            Vector2 pos = prev.GetPos();
            pos.y += prev.GetSize().y + item.GetSize().y;
            if (!prev.IsDouble()) {
                pos.x -= item.GetSize().x;
            }
            item.SetPos(pos);
            item.length = 1;
            item.remain = 0;
            return item;
        }

        /// <summary>
        /// Vertical turn piece stacked above the end of a rightward row; after a non-double it
        /// shifts right by its own half width.
        /// </summary>
        private Item CreateLeftUpFromRight(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
            item.direction = UIGame42CardTable.Direction.Top;
            item.SetCard(put.card, put.connectType == connectType.en16);
            Vector2 pos = prev.GetPos();
            pos.y += prev.GetSize().y + item.GetSize().y;
            if (!prev.IsDouble()) {
                pos.x += item.GetSize().x;
            }
            item.SetPos(pos);
            item.length = 1;
            item.remain = 0;
            return item;
        }

        /// <summary>
        /// Continues a leftward row edge to edge. A double stands vertical and costs 1; others lie
        /// horizontal and cost 2, e.g. remain 6 becomes 4.
        /// </summary>
        private Item CreateLeftGoLeft(cardPutInTable put, Item prev)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.SetCard(put.card, false);
                item.length = 1;
            }
            else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                item.SetCard(put.card, put.connectType == connectType.en61);
                item.length = 2;
            }
            item.direction = UIGame42CardTable.Direction.Left;
            Vector2 pos = prev.GetPos();
            pos.x -= prev.GetSize().x + item.GetSize().x;
            item.SetPos(pos);
            item.remain = prev.remain - item.length;
            return item;
        }

        /// <summary>
        /// Continues a rightward row edge to edge with the same costs; the double here is flagged
        /// reversed.
        /// </summary>
        private Item CreateLeftGoRight(cardPutInTable put, Item prev)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.SetCard(put.card, true);
                item.length = 1;
            }
            else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                item.SetCard(put.card, put.connectType == connectType.en16);
                item.length = 2;
            }
            item.direction = UIGame42CardTable.Direction.Right;
            Vector2 pos = prev.GetPos();
            pos.x += prev.GetSize().x + item.GetSize().x;
            item.SetPos(pos);
            item.remain = prev.remain - item.length;
            return item;
        }

        /// <summary>
        /// Mirror of CreateLeftItem below the middle: Bot pieces play the role of Top, and rows
        /// stack downward.
        /// </summary>
        private Item CreateRightItem(cardPutInTable put)
        {
            if (_rightItems.Count == 0) {
                return CreateRightFirst(put);
            }
            Item last = _rightItems[_rightItems.Count - 1];
            if (last.direction == UIGame42CardTable.Direction.Bot) { 
                // Count is at least 2 here, because the first right item always runs Right.
                if (_rightItems[_rightItems.Count - 2].direction == UIGame42CardTable.Direction.Left) {
                    return CreateRightTurnRight(put, last);
                }
                return CreateRightTurnLeft(put, last);
            }
            if (last.remain <= 1) {
                if (last.direction == UIGame42CardTable.Direction.Left) {
                    return CreateRightDownFromLeft(put, last);
                }
                return CreateRightDownFromRight(put, last);
            }
            if (last.direction == UIGame42CardTable.Direction.Left) {
                return CreateRightGoLeft(put, last);
            }
            return CreateRightGoRight(put, last);
        }

        /// <summary>
        /// Abuts the middle card on its right, with the same budgets as the first left piece.
        /// </summary>
        private Item CreateRightFirst(cardPutInTable put)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.SetCard(put.card, true);
                item.length = 1;
            }
            else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                item.SetCard(put.card, put.connectType == connectType.en61);
                item.length = 2;
            }
            item.direction = UIGame42CardTable.Direction.Right;
            Vector2 pos = _midItem.GetPos();
            pos.x += _midItem.GetSize().x + item.GetSize().x;
            item.SetPos(pos);
            item.remain = this._line_max_score_ - item.length;
            return item;
        }

        /// <summary>
        /// First piece of a rightward row below a Bot piece, shifted right for a non-double, with a
        /// doubled budget.
        /// </summary>
        private Item CreateRightTurnRight(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
            item.direction = UIGame42CardTable.Direction.Right;
            item.SetCard(put.card, put.connectType == connectType.en61);
            Vector2 pos = prev.GetPos();
            pos.y -= prev.GetSize().y + item.GetSize().y;
            if (!item.IsDouble()) {
                pos.x += prev.GetSize().x;
            }
            item.SetPos(pos);
            item.length = (item.IsDouble()) ? 1 : 2;
            item.remain = this._line_max_score_ * 2 - item.length;
            return item;
        }

        /// <summary>
        /// First piece of a leftward row below a Bot piece, shifted left for a non-double, with a
        /// doubled budget.
        /// </summary>
        private Item CreateRightTurnLeft(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
            item.direction = UIGame42CardTable.Direction.Left;
            item.SetCard(put.card, put.connectType == connectType.en16);
            Vector2 pos = prev.GetPos();
            pos.y -= prev.GetSize().y + item.GetSize().y;
            if (!item.IsDouble()) {
                pos.x -= prev.GetSize().x;
            }
            item.SetPos(pos);
            item.length = (item.IsDouble()) ? 1 : 2;
            item.remain = this._line_max_score_ * 2 - item.length;
            return item;
        }

        /// <summary>
        /// Vertical turn piece below the end of a leftward row, shifted left by its own half width
        /// after a non-double.
        /// </summary>
        private Item CreateRightDownFromLeft(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
            item.direction = UIGame42CardTable.Direction.Bot;
            item.SetCard(put.card, put.connectType == connectType.en16);
            Vector2 pos = prev.GetPos();
            pos.y -= prev.GetSize().y + item.GetSize().y;
            if (!prev.IsDouble()) {
                pos.x -= item.GetSize().x;
            }
            item.SetPos(pos);
            item.length = 1;
            item.remain = 0;
            return item;
        }

        /// <summary>
        /// Vertical turn piece below the end of a rightward row, shifted right by its own half
        /// width after a non-double.
        /// </summary>
        private Item CreateRightDownFromRight(cardPutInTable put, Item prev)
        {
            Item item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
            item.direction = UIGame42CardTable.Direction.Bot;
            item.SetCard(put.card, put.connectType == connectType.en61);
            Vector2 pos = prev.GetPos();
            pos.y -= prev.GetSize().y + item.GetSize().y;
            if (!prev.IsDouble()) {
                pos.x += item.GetSize().x;
            }
            item.SetPos(pos);
            item.length = 1;
            item.remain = 0;
            return item;
        }

        /// <summary>
        /// Continues a leftward row on the right side; it is an inward row, so en16 marks reversal.
        /// </summary>
        private Item CreateRightGoLeft(cardPutInTable put, Item prev)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.SetCard(put.card, true);
                item.length = 1;
            }
            else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                item.SetCard(put.card, put.connectType == connectType.en16);
                item.length = 2;
            }
            item.direction = UIGame42CardTable.Direction.Left;
            Vector2 pos = prev.GetPos();
            pos.x -= prev.GetSize().x + item.GetSize().x;
            item.SetPos(pos);
            item.remain = prev.remain - item.length;
            return item;
        }

        /// <summary>
        /// Continues a rightward row on the right side; it is an outward row, so en61 marks
        /// reversal.
        /// </summary>
        private Item CreateRightGoRight(cardPutInTable put, Item prev)
        {
            Item item;
            if (put.connectType == connectType.en66) {
                item = GetCacheItem(UIGame42CardTable.Orientation.Vertical);
                item.SetCard(put.card, false);
                item.length = 1;
            }
            else {
                item = GetCacheItem(UIGame42CardTable.Orientation.Horizontal);
                item.SetCard(put.card, put.connectType == connectType.en61);
                item.length = 2;
            }
            item.direction = UIGame42CardTable.Direction.Right;
            Vector2 pos = prev.GetPos();
            pos.x += prev.GetSize().x + item.GetSize().x;
            item.SetPos(pos);
            item.remain = prev.remain - item.length;
            return item;
        }
        #endregion

        /// <summary>
        /// Releases the previews and every cached item, which hides their views and frees them for
        /// reuse without destroying anything, then forgets the chain.
        /// </summary>
        private void Clear()
        {
            TryInvalid();
            _itemCacheLst.ForEach((item) => { item.Release(); });
            _midItem = null;
            _leftItems.Clear();
            _rightItems.Clear();
        }

        /// <summary>
        /// While isFirstCard is set, the table stays empty. Otherwise the middle, left and right
        /// cards are placed in array order, the counts refresh and the content snaps without
        /// animation. The side arrays must be non-null here.
        /// </summary>
        private void ContentSchedule()
        {
            if (_data.isFirstCard) {
                return;
            }
            MyGetItem(_data.midCard, UIGame42CardTable.Side.Mid);
            for (int i = 0; i < _data.leftCards.Length; i++) {
                MyGetItem(_data.leftCards[i], UIGame42CardTable.Side.Left);
            }
            for (int i = 0; i < _data.rightCards.Length; i++) {
                MyGetItem(_data.rightCards[i], UIGame42CardTable.Side.Right);
            }
            UpdateDeckTracker();
            Show(false);
        }

        /// <summary>
        /// @brief count the values of all known cards and pass them to the deck trackers.
        /// </summary>
        private void UpdateDeckTracker()
        {
            if (!_isMePlaying) {
                return;
            }
            // One slot per half value, so every value from GetPoints must lie in 0 to 6.
            int[] counts = new int[7];
            // Known cards are the hand plus every placed card, each counted once even when it
            // appears in both.
            int[] knownCards = UIGame42Root.Instance.GetMyHandCards();
            List<int> cards = new List<int>();
            cards.AddRange(knownCards);
            if (_midItem != null && !cards.Contains(_midItem.card)) {
                cards.Add(_midItem.card);
            }
            _leftItems.ForEach((item) => { if (!cards.Contains(item.card)) cards.Add(item.card); });
            _rightItems.ForEach((item) => { if (!cards.Contains(item.card)) cards.Add(item.card); });
            // Each card adds one to the slot of each half, e.g. halves 3 and 5 raise counts[3] and
            // counts[5], and two halves of 6 add two to counts[6].
            cards.ForEach((value) => {
                int[] halves = UIGame42Card.GetPoints(value);
                counts[halves[0]]++;
                counts[halves[1]]++;
            });
            if (m_DeckTrackerH != null) m_DeckTrackerH.UpdateCurCardPowInfo(counts);
            if (m_DeckTrackerV != null) m_DeckTrackerV.UpdateCurCardPowInfo(counts);
        }

        /// <summary>
        /// @brief get content position from how far the last cards reach.
        /// </summary>
        private float GetContentX()
        {
            // Starts at resting index 2 (offset 33). A last left card above y 405 adds 2, above
            // 314 adds 1; a last right card below -405 subtracts 2, below -314 subtracts 1, so the
            // index stays in 0..4. E.g. left at y 350 and right at y -420 gives 2 + 1 - 2 = 1,
            // offset 105.
            int index = 2;
            if (_leftItems.Count > 0) {
                Item left = _leftItems[this._leftItems.Count - 1];
                if (left.cardH != null) {
                    if (left.cardH.GetAnchoredPosition().y > _content_card_top_nomove_max_) index += 2;
                    else if (left.cardH.GetAnchoredPosition().y > _content_card_top_nomove__) index += 1;
                }
            }
            if (_rightItems.Count > 0) {
                Item right = _rightItems[this._rightItems.Count - 1];
                if (right.cardH != null) {
                    if (right.cardH.GetAnchoredPosition().y < _content_card_bot_nomove_max_) index -= 2;
                    else if (right.cardH.GetAnchoredPosition().y < _content_card_bot_nomove__) index -= 1;
                }
            }
            return _content_mid_x_[index];
        }

        /// <summary>
        /// @brief set logic token content position anchor.
        /// </summary>
        private void Show(bool animate = false)
        {
            // current calc the last card pos offset
            this._curContentX = GetContentX();
            // The horizontal panel moves along y and the vertical panel along x by the same value;
            // any running move is killed first, so only the newest tween drives each panel.
            if (animate) {
                // if need move animation
                if (_contentMoveH != null) _contentMoveH.Kill();
                if (m_ContentH != null)
                    _contentMoveH = m_ContentH.DOAnchorPosY(_curContentX, 1.0f).SetEase(Ease.InOutCubic);
                if (_contentMoveV != null) _contentMoveV.Kill();
                if (m_ContentV != null)
                    _contentMoveV = m_ContentV.DOAnchorPosX(_curContentX, 1.0f).SetEase(Ease.InOutCubic);
            }
            else {
                // change fast
                if (m_ContentH != null) m_ContentH.anchoredPosition = new Vector2(0, _curContentX);
                if (m_ContentV != null) m_ContentV.anchoredPosition = new Vector2(_curContentX, 0);
            }
        }

        /// <summary>
        /// calc fly card anim target pos, a little short of the end pos.
        /// </summary>
        /// <param name="from">start pos</param>
        /// <param name="to">end pos</param>
        private Vector2 CalcOffset(Vector2 from, Vector2 to)
        {
            Vector2 delta = to - from;
            // Gives the point 90% of the way, e.g. from (0,0) to (0,50) it returns (0,45); when
            // from equals to, normalized is zero and to is returned.
            return to - delta.normalized * (delta.magnitude * 0.1f);
        }

        /// <summary>
        /// compare two card logic data.
        /// </summary>
        private bool Equal(cardPutInTable a, cardPutInTable b)
        {
            // Null on either side counts as different, so a state without a middle card never
            // matches.
            if (a == null || b == null) {
                return false;
            }
            if (a.card != b.card) {
                return false;
            }
            if (a.connectType != b.connectType) {
                return false;
            }
            if (a.chairId != b.chairId) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// compare two card module logic data.
        /// </summary>
        private bool Equal(UIGame42CardTable.TableData data)
        {
            // isFirstCard is not compared; only the middle and side cards are.
            if ( !Equal( _data.midCard, data.midCard ) ) {
                return false;
            }
            if ( !Equal( _data.leftCards, data.leftCards ) ) {
                return false;
            }
            if ( !Equal( _data.rightCards, data.rightCards ) ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// compare two card module logic data.
        /// </summary>
        private bool Equal(cardPutInTable[] a, cardPutInTable[] b)
        {
            if (a == null || b == null) return false; 
            // Two empty arrays count as different, so any state with an empty side is rebuilt on
            // every SetData.
            if (a.Length == 0 && b.Length == 0) { return false; }
            if (a.Length != b.Length) { return false; }
            for ( int i = 0; i < a.Length; i++ ) {
                if ( !Equal( a[ i ], b[ i ] ) ) { return false; }
            }
            return true;
        }

        /// <summary>
        /// the side a card is put on.
        /// </summary>
        internal enum PutSide
        {
            None = 0
            , Left
            , Mid
            , Right
        }

        #region class
        /// <summary>
        /// One placed card as drawn in both content panels, plus the layout bookkeeping that the
        /// Create methods read from the previous item.
        /// </summary>
        private class Item
        {
            #region logic var
            /// <summary>
            /// Set by GetCacheItem and cleared by Release; a free item can be reused for any card
            /// of its orientation.
            /// </summary>
            internal bool inUse;
            /// <summary>
            /// Records whether SetCard swapped the halves; the put animations read it to match
            /// rotation and the final-hop card.
            /// </summary>
            internal bool reversed;
            /// <summary>
            /// Row budget this card uses: 1 for a double or a vertical turn piece, 2 otherwise.
            /// </summary>
            internal int length;
            internal int card;
            /// <summary>
            /// @brief direction the line runs in
            /// </summary>
            internal UIGame42CardTable.Direction direction = UIGame42CardTable.Direction.Left;
            /// <summary>
            /// Row budget left after this card; at 1 or less, the next card on that side becomes a
            /// turn piece. Turn pieces and the middle card hold 0.
            /// </summary>
            internal int remain;
            #endregion

            internal UIGame42CardTable.Orientation orientation;
            internal UIGame42Card cardH;
            internal UIGame42Card cardV;
            internal Vector3 offset = Vector3.zero;

            // release view item back to the cache
            internal void Release()
            {
                inUse = false;

                if (cardH != null)
                    cardH.Hide();
                if (cardV != null)
                    cardV.Hide();
            }

            /// <summary>
            /// Both head and tail read from the horizontal view, else from the vertical view, else
            /// return 0.
            /// </summary>
            internal int GetHeadValue()
            {
                if (cardH != null) return cardH.UpPoint;
                else if (cardV != null) return cardV.UpPoint;
                return 0;
            }

            internal int GetTailValue()
            {
                if (cardH != null) {
                    return cardH.DownPoint;
                }
                else if (cardV != null) {
                    return cardV.DownPoint;
                }
                return 0;
            }

            /// <summary>
            /// Applies the value to each view and swaps its halves when reversed; card and reversed
            /// are stored even when no view exists.
            /// </summary>
            internal void SetCard(int value, bool isReversed)
            {
                if (cardH != null) {
                    cardH.SetValue(value);
                    if (isReversed) cardH.SwapPoints();
                }
                if (cardV != null) {
                    cardV.SetValue(value);
                    if (isReversed) cardV.SwapPoints();
                }

                reversed = isReversed;
                card = value;
            }

            // set view item pos
            internal void SetPos(Vector2 pos)
            {
                if (cardH != null) cardH.SetAnchoredPosition(pos);
                if (cardV != null) cardV.SetAnchoredPosition(pos);
            }

            // get view item pos
            internal Vector2 GetPos()
            {
                // SetPos writes one position into both views, so reading the horizontal view, with
                // the vertical one as fallback, serves both.
                if (cardH != null) {
                    return cardH.GetAnchoredPosition();
                }
                else if (cardV != null) {
                    return cardV.GetAnchoredPosition();
                }
                return Vector2.zero;
            }

            // get view item size offset
            internal Vector2 GetSize()
            {
                // Half size, so adding two halves gives the centre-to-centre step of two abutting
                // cards.
                if (cardH != null) {
                    return cardH.GetHalfSize();
                }
                else if (cardV != null) {
                    return cardV.GetHalfSize();
                }
                return Vector2.zero;
            }

            // are both halves of the card equal
            internal bool IsDouble()
            {
                if (cardH != null) {
                    return cardH.UpPoint == cardH.DownPoint;
                }
                else if (cardV != null) {
                    return cardV.UpPoint == cardV.DownPoint;
                }
                return false;
            }

            // get all view item cardpos
            internal Vector3[] GetPositions()
            {
                // 7777 on every axis marks a view that does not exist.
                Vector3[] positions = {Vector3.one * 7777.0f, Vector3.one * 7777.0f};
                if (cardH != null)
                    positions[0] = cardH.GetPosition2D();
                if (cardV != null)
                    positions[1] = cardV.GetPosition2D();
                return positions;
            }

            // set view item actived
            internal void Show()
            {
                // Activates each view and shows its face; SetNormal only shows the face.
                if (cardH != null) { cardH.Show(); cardH.ShowFront(); }
                if (cardV != null) { cardV.Show(); cardV.ShowFront(); }
            }

            internal void SetNormal()
            {
                if (cardH != null) { cardH.ShowFront(); }
                if (cardV != null) { cardV.ShowFront(); }
            }

            internal void SetPreview()
            {
                if (cardH != null) { cardH.ShowLight(); }
                if (cardV != null) { cardV.ShowLight(); }
            }

            internal void SetSelected()
            {
                if (cardH != null) { cardH.ShowFrontWithLight(); }
                if (cardV != null) { cardV.ShowFrontWithLight(); }
            }

            internal void SetDim()
            {
                if (cardH != null) { cardH.ShowFrontWithMask(); }
                if (cardV != null) { cardV.ShowFrontWithMask(); }
            }

            internal void SetPending()
            {
                // Used on the hook in PlayOtherPutAnim while a copy flies to it; SetNormal is
                // called on it afterward.
                if (cardH != null) { cardH.HideCard(); }
                if (cardV != null) { cardV.HideCard(); }
            }
        }
        #endregion class

        /// <summary>
        /// @brief cards on the table
        /// </summary>
        internal struct TableData
        {
            /// <summary>
            /// When true, no card has been placed yet and ContentSchedule places nothing.
            /// </summary>
            internal bool isFirstCard;
            internal cardPutInTable midCard;
            /// <summary>
            /// Ordered from the middle outward; each entry is placed from the one before it.
            /// </summary>
            internal cardPutInTable[] leftCards;
            internal cardPutInTable[] rightCards;
        }
    }
}
