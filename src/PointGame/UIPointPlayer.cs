/*
 * Runs one seat at the point game table. It keeps the seated member's id, name, chair and running
 * bet total, and forwards game events to one of two child views: one used while playing and one
 * while watching, chosen by mMode. Most public methods check the mode and call only the matching
 * view, so the mode must be set (serialized or through UpdateMode) before a seat is filled.
 * CreatePlayer places the seat for the room size, and CreatePlayerFormData fills or empties it
 * from a room member. The betting methods build up the round total, which the reset methods and
 * AfterGambleActon clear. Empty seats show an invite root in game mode and a sit-down root in
 * watch mode; the sit-down button opens the take-coin page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ClientProto;
using DominoProto;

namespace PointGame
{
    /// <summary>
    /// One seat's controller; the seat number is also encoded in its GameObject name, which
    /// IsThisPlayerMine and OnSitdownButtonClick read.
    /// </summary>
    public class UIPointPlayer : MonoBehaviour
    {
        //游戏中的View
        [SerializeField]
        UIPointPlayerPoker mUIGame4PlayerPokerGame = null;
        //观战中的View
        [SerializeField]
        UIPointPlayerPoker mUIGame4PlayerPokerWatch = null;
        [SerializeField]
        private GameObject mPokerRootObj = null;
        [SerializeField]
        private GameObject mInviteRootObj = null;
        [SerializeField]
        private GameObject mSitdownRootObj = null;
        [SerializeField]
        private Button mInviteButton = null;
        [SerializeField]
        private Button mSitdownButton = null;
        [SerializeField]
        private UIPointTalk mTalk = null;
        [SerializeField]
        private UIPointPlayerChip mPlayerStartUpChip = null;
        /// <summary>
        /// Selects which of the two views receives forwarded calls; a value other than Game or
        /// Watch makes the mode-checked methods do nothing.
        /// </summary>
        [SerializeField]
        private PlayerMode mMode;

        string mRoomID;
        /// <summary>
        /// -1 means no chair has been assigned; CreatePlayerFormData sets it and _clearPlayerInfo
        /// puts it back to -1.
        /// </summary>
        int mChairID = -1;
        string mID = string.Empty;
        string mName = string.Empty;
        /// <summary>
        /// Running total of chips this player has bet in the current round. BettingFromServer adds
        /// to it, SetPoolCount overwrites it, and the reset methods set it to 0.
        /// </summary>
        long mTurnAllChip = 0;
        
        /// <summary>
        /// Holds the last EnBetType from BettingFromServer cast to int; 0 after ResetBetState.
        /// </summary>
        int mBetState;

        /// <summary>
        /// Stays -1 until CreatePlayer runs; afterwards it is the room size used to pick the seat
        /// anchor (5 or 7).
        /// </summary>
        private int mCurRoomCount = -1; //当前房间玩家数量
        private int mCurPosition = -1;  //当前玩家位置

        [SerializeField]
        private bool mIsPlaying = false;


        [SerializeField]
        private bool isPlayerFold = false;

        [SerializeField]
        private Transform playerFivePosition;
        [SerializeField]
        private Transform playerSevenPosition;

        private float PLAYER_MOVE_TIME = 0.5f;

        private Coroutine mPlayerMoveCor;

        /// <summary>
        /// Forwards to both views whatever the mode, so the view that is not current also switches.
        /// </summary>
        public void ForceSwitchView()
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ForceSwitchView();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ForceSwitchView();
            }
        }

        /// <summary> 玩家是否弃牌 </summary>
        public bool IsPlayerFold
        {
            get { return isPlayerFold; }
            set { isPlayerFold = value; }
        }

        /// <summary> 玩家是否正在比牌 </summary>
        public bool GetIsCompareing()
        {
            return false;
        }


        /// <summary>
        /// 游戏开始会丢牌再发牌.其余皆采用切换状态的方式切换显示的UI
        /// </summary>
        
        public void FoldCard(bool fold)
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetPlayerFold(fold);
                }
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetPlayerFold(fold);
                }
            }
        }

        private void Start()
        {
            
        }
        //玩家下注筹码的额度
        public void SetPlayerStartUpChip(UIPointPlayerChip.TargetEnum targetEnum, bool isServer = false)
        {
        }
        //玩家座位下方的转运筹码视图
        public void TurnoverChip()
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.TurnoverChip();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.TurnoverChip();
            }
        }
        /// <summary>
        /// Pairs with OnEnable: listeners are removed on every disable so that each enable cycle
        /// adds them again without stacking duplicate click handlers.
        /// </summary>
        void OnDisable()
        {
            if (mInviteButton != null)
                mInviteButton.onClick.RemoveListener(_OnInviteButtonClick);
            if (mSitdownButton != null)
                mSitdownButton.onClick.RemoveListener(OnSitdownButtonClick);
        }
        //玩家头像位置
        public Transform GetHeadStartup()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetHeadStartup();
                }
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetHeadStartup();
                }
            }
            return null;
        }

        //内部初始化玩家
        public void CreatePlayer(int chairId = -1, int count = -1)
        {
            mCurRoomCount = (count == -1 ? RootForPointGame.GetInstance().getPlayerRoomCount() : count);
            mCurPosition = chairId;
            switch (mCurRoomCount)
            {
                case 5:
                    // A seat with no anchor for this room size is hidden rather than placed.
                    if (playerFivePosition == null)
                    {
                        this.gameObject.SetActive(false);
                        break;
                    }
                    this.transform.position = (chairId == -1 ? playerFivePosition.position : RootForPointGame.GetInstance().GetPlayerFivePosition(chairId).transform.position);
                    break;
                case 7:
                    if (playerSevenPosition == null)
                    {
                        this.gameObject.SetActive(false);
                        break;
                    }
                    this.transform.position = (chairId == -1 ? playerSevenPosition.position : RootForPointGame.GetInstance().GetPlayerSevenPosition(chairId).transform.position);
                    break;
                default:
                    Debug.LogError("error player postion count :" + mCurRoomCount);
                    break;
            }
            
            // Only the self-anchored case (chairId -1) initialises the views' player state, using
            // the room size and the current playing flag.
            if (chairId == -1)
            {
                if (mUIGame4PlayerPokerGame != null) mUIGame4PlayerPokerGame.InitPlayerState(mCurRoomCount, mIsPlaying);
                if (mUIGame4PlayerPokerWatch != null) mUIGame4PlayerPokerWatch.InitPlayerState(mCurRoomCount, mIsPlaying);
            }
        }

        public void SortPlayerSeat()
        {
        }

        /// <summary>
        /// Clears id, name, bet total and playing flag before switching mode. Activation comes
        /// last, so the OnEnable listener setup runs with the new mode already set.
        /// </summary>
        public void UpdateMode(PlayerMode mode, bool active)
        {
            _ResetMemberData();
            mMode = mode;
            this.gameObject.SetActive(active);
        }

        public UIPointSendCardAnimation GetSendCardAnimation()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetSendCardAnimation();
                }
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
                }
            }
            return null;
        }

        //前端主观推断下注筹码大小
        public void SetTurnBetting(long iTurnJetton)
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetBettingChip(iTurnJetton, true);
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetBettingChip(iTurnJetton, true);
                }
            }
        }

        public int GetBetState()
        {
            return mBetState;
        }

        public void ResetBetState()
        {
            mBetState = 0;
        }

        //下注
        public void BettingFromServer(EnBetType betAction, long iAddJetton, bool noAnimation = false)
        {
            mTurnAllChip += iAddJetton;
            mBetState = (int)betAction;
            
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetPlayerAction(betAction, mTurnAllChip, noAnimation);
                }
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetPlayerAction(betAction, mTurnAllChip, noAnimation);
                }
            }
        }

        //下注筹码
        public void SetTurnBetting(UIPointPlayerChip.TargetEnum mTarget)
        {
            if (mTurnAllChip != 0)
                SetPlayerStartUpChip(mTarget, true);
        }

        /// <summary>
        /// Drops the serialized and coroutine references when the seat is destroyed.
        /// </summary>
        void OnDestroy()
        {
            mUIGame4PlayerPokerGame = null;
            mUIGame4PlayerPokerWatch = null;
            mPokerRootObj = null;
            mInviteRootObj = null;
            mSitdownRootObj = null;
            mInviteButton = null;
            mSitdownButton = null;
            mPlayerMoveCor = null;
        }

        //正在比牌
        public void SetComparing()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetCompareRoot();
                }
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetCompareRoot();
                }
            }
        }

        /// <summary>
        /// Shows the progress text only when the game and watch views are distinct components and
        /// the seat is in game mode; the default time of -1 is passed through unchanged.
        /// </summary>
        public void ShowTalkUI(string text, float time = -1)
        {
            if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch && mMode == PlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.ShowProgress(text, time);
            }
        }

        //回合结束
        public void ShowTurnWin()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.DisplayWinner();
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.DisplayWinner();
                }
            }
        }

        /// <summary>
        /// True when the two serialized views are different objects, including the case where only
        /// one of them is assigned.
        /// </summary>
        public bool IsWatchViewSeparate()
        {
            if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
            {
                return true;
            }
            return false;
        }

        public void ShowThinking()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    IsPlayerFold = true;
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    IsPlayerFold = true;
                }
            }
        }

        /// <summary>
        /// Marks the view as given up and sets the fold flag, but only when the current mode's view
        /// exists.
        /// </summary>
        public void SetPlayerGiveUp()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetGiveUp(true);
                    IsPlayerFold = true;
                }
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetGiveUp(true);
                    IsPlayerFold = true;
                }
            }
        }

        public int PlayerChairID
        {
            get { return mChairID; }
        }

        /// <summary>
        /// Replaces the round total instead of adding to it, as BettingFromServer does.
        /// </summary>
        public void SetPoolCount(long count)
        {
            Debug.LogError("SetTurnChip：" + count);
            mTurnAllChip = count;
        }

        /// <summary>
        /// Uses the send-card animation of the current mode's view; does nothing if there is none.
        /// </summary>
        public void ResetSendCard()
        {
            UIPointSendCardAnimation anim = GetSendCardAnimation();
            if (anim != null)
            {
                anim.LoseCard();
            }
        }

        //是从数据里创建 .包括更新
        public void CreatePlayerFormData(ClientProto.RoomMember member, int chairID, string roomID)
        {
            mChairID = chairID;
            mRoomID = roomID;
            // Clears the previous round's view and chips, and the round total and playing flag,
            // before the new member's info is applied, so a reused seat shows nothing stale.
            ResetMemberData();
            _ResetMemberData();
            // A non-null member fills the seat and shows only the current mode's view with the
            // member's info. In game mode the fold flag is also cleared, so a new player starts
            // unfolded.
            if (member != null)
            {
                mID = member.id;
                mName = member.name;
                if (mPokerRootObj != null) mPokerRootObj.gameObject.SetActive(true);
                if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(false);
                if (mSitdownRootObj != null) mSitdownRootObj.gameObject.SetActive(false);
                if (mMode == PlayerMode.enPlayerMode_Game)
                {
                    if (mUIGame4PlayerPokerWatch != null) mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        mUIGame4PlayerPokerGame.gameObject.SetActive(true);
                        mUIGame4PlayerPokerGame.UpdateMebmerInfo(member);
                        IsPlayerFold = false;
                    }
                }
                else if (mMode == PlayerMode.enPlayerMode_Watch)
                {
                    if (mUIGame4PlayerPokerGame != null) mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
                        mUIGame4PlayerPokerWatch.UpdateMebmerInfo(member);
                    }
                }
            }
            else
            {
                // A null member empties the seat: every view is hidden, game mode offers an
                // invite, and watch mode offers the sit-down option through ShowSitdownRootObj.
                if (mPokerRootObj != null) mPokerRootObj.gameObject.SetActive(false);
                if (mUIGame4PlayerPokerGame != null) mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                if (mUIGame4PlayerPokerWatch != null) mUIGame4PlayerPokerWatch.gameObject.SetActive(false);



                if (mMode == PlayerMode.enPlayerMode_Game)
                {
                    if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(true);
                    if (mSitdownRootObj != null) mSitdownRootObj.gameObject.SetActive(false);
                }
                else if (mMode == PlayerMode.enPlayerMode_Watch)
                {
                    if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(false);
                    if (mSitdownRootObj != null) ShowSitdownRootObj(); 
                }


            }
        }
        /// <summary>
        /// Shows the sit-down root when it exists; the coin check compares the account's coin with
        /// twice the room's join requirement to set the button's enabled flag.
        /// </summary>
        public void ShowSitdownRootObj()
        {
            if(mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(true);
                if(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < RootForPointGame.GetInstance().GetInitCoinNeedForJoin() * 2)
                {
                    mSitdownButton.enabled = true;
                }
                else
                {
                    mSitdownButton.enabled = true;
                }
            }
        }
        public void ClearPlayerRoundChip()
        {
        }

        public bool IsPlaying()
        {
            return mIsPlaying;
        }

        //玩家牌值
        public void SetPlayerPokerValue(DominoProto.hisMemberInfo pPlayer, bool isHidePoker, bool emoji = true)
        {
            if (mUIGame4PlayerPokerWatch != null)
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
            if (mUIGame4PlayerPokerGame != null)
                mUIGame4PlayerPokerGame.gameObject.SetActive(true);

            if (pPlayer.bIsSet)
            {
                if (mPokerRootObj != null) mPokerRootObj.gameObject.SetActive(true);
                if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(false);
                if (mSitdownRootObj != null) mSitdownRootObj.gameObject.SetActive(false);

                mUIGame4PlayerPokerGame.SetPlayerPoker(pPlayer, isHidePoker, emoji);
            }
            else
            {
                if (mPokerRootObj != null) mPokerRootObj.gameObject.SetActive(false);
                if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(true);
                if (mSitdownRootObj != null) mSitdownRootObj.gameObject.SetActive(false);

                mUIGame4PlayerPokerGame.HidePokerImage();
            }
        }
        //筹码
        public long GetBettingChip()
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetBettingChip();
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetBettingChip();
                }
            }
            return 0;
        }
        /// <summary>
        /// Passes the comparison data and card values through unchanged to the current mode's view.
        /// </summary>
        public void ForceCmpPlayer(DominoProto.CmpPlayer pCmpPlayer, int[] nPokerVals)
        {

            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ForceCmpPlayer(pCmpPlayer, nPokerVals);
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ForceCmpPlayer(pCmpPlayer, nPokerVals);
                }
            }
        }
        #region UI交互
        private void _OnInviteButtonClick()
        {
            //本地交互效果
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(EffectName.DOMINO_CLICK));
            
            Debug.Log("邀请好友");
        }

        private void OnSitdownButtonClick()
        {
            // The room's fixed settings come from the room-enter pack as a JSON string in
            // fixRoomPrivate and are parsed into FixRoomTexasInfo to get the min and max gold.
            ClientProto.SC_CMD_ROOM_ENTER_body roomInfo = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
            DominoProto.FixRoomTexasInfo info = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(roomInfo.roomInfo.fixRoomPrivate);
            // With fewer coins than minGold, only the tip is shown and the method returns before
            // any sound or page opens.
            if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < info.minGold)
            {
                GameManager.ShowMessage(LMMonoSingleton<LocManager>.GetInstance().GetText(game5locKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH), GameManager.EnDialogType.enType_Tip);
                return;
            }
            Debug.Log("坐下:" + mChairID);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(EffectName.DOMINO_CLICK));
            long iUserCoin = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
            // The take-coin page receives the account coin, the room's gold limits, the game id,
            // and this seat's room and chair ids.
            GameObject page = UIPageManager.OpenPage(UIPageManager.TakeCoinPageForVerticalPath);
            if (page != null)
            {
                UITakeCoinPage takeCoin = page.GetComponent<UITakeCoinPage>();
                if (takeCoin != null)
                {
                    takeCoin.showChips(iUserCoin, info.minGold, info.maxGold, roomInfo.gameid, mRoomID, 1, mChairID, true, 0);
                }
            }

            // Reads the seat number from the second space-separated part of the object name. For
            // "PlayerInfo_3 (3)" this gives "(3)", then "3", then 3 stored in the root's
            // mCurSitNum. The name must contain a space. If the text is not a number, TryParse
            // writes 0 into the field.
            if (int.TryParse(gameObject.name.Split(' ')[1].Replace("(", string.Empty).Replace(")", string.Empty), out RootForPointGame.GetInstance().mCurSitNum))
            {
                print("cur Click is " + RootForPointGame.GetInstance().mCurSitNum);

            }
        }
        #endregion
        //当游戏没开始之前修改自己的状态         
        public void InitPlayerSeat(bool sitDown)
        {
            if (sitDown)
            {
                if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                    if (mSitdownRootObj != null)
                        ShowSitdownRootObj();
                }
            }
            else
            {
                if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                    if (mInviteRootObj != null)
                        mInviteRootObj.gameObject.SetActive(true);
                }
            }
        }

        public void SetPlayerIsPlaying(bool isPlaying)
        {
            mIsPlaying = isPlaying;
        }
        #region 发牌动画-----------------------------
        private IEnumerator DELAY()
        {
            yield return new WaitForSeconds(1.0f);
        }

        //牌局通知,通知胜利者，比大小玩家
        public void PotCmpRes(DominoProto.PotCmpRes notice)
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CmpRes(notice);
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CmpRes(notice);
                }
            }
        }

        //玩家房间里操作对应的时间或者计时结果
        public void InitPlayerBetTimer(int time, int leftTime)
        {
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.StarUpTime(time, leftTime);
                }

            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.StarUpTime(time, leftTime);
                }
            }
        }

        //清理这个回合的牌局信息，移动牌局信息
        public void ResetPokerView()
        {
            DOTween.Kill("Move1", false);
            DOTween.Kill("Move2", false);
            DOTween.Kill("Move3", false);
            DOTween.Kill("Move4", false);
            DOTween.Kill("Move5", false);
            DOTween.Kill("Move6", false);
            DOTween.Kill("Move0", false);
        }

        public void SetBetState(int state)
        {
            mBetState = state;
        }

        /// <summary>
        /// Clears the views' cards, stops any running seat-move coroutine and turns over both
        /// views' chips. A view shared by both fields is reset only once. mPlayerMoveCor itself is
        /// not cleared here.
        /// </summary>
        public void ResetMemberData()
        {
            ClearPlayerRoundChip();

            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ResetPokerView();
            }
            if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ResetPokerView();
            }
            if(mPlayerMoveCor != null)
            {
                StopCoroutine(mPlayerMoveCor);
            }
            TurnoverChip();
        }

        public void SetGameInfo(long turnAllChip, long dice1, long dice2)
        {

        }

        //下注金额总和
        public long GetBettedChip()
        {
            return mTurnAllChip;
        }

        #endregion
        //判断用户是否已经坐下
        public bool isSitdown()
        {
            bool played = false;

            if (gameObject.activeSelf && mIsPlaying)
            {
                played = true;
            }
            return played;
        }

        /// <summary>
        /// With move true, returns the tween from the current mode's view, or null if there is
        /// none. With move false, stops the move on both views and always returns null.
        /// </summary>
        public DG.Tweening.Tween StartPlayerMove(bool move, Transform target, bool noAnimation = false)
        {
            if (move)
            {
                if (mMode == PlayerMode.enPlayerMode_Game)
                {
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        return mUIGame4PlayerPokerGame.StartPlayerMove(true, target, noAnimation);
                    }

                }
                else if (mMode == PlayerMode.enPlayerMode_Watch)
                {
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        return mUIGame4PlayerPokerWatch.StartPlayerMove(true, target, noAnimation);
                    }
                }
            }
            else
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.StartPlayerMove(false, null, false);
                }
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.StartPlayerMove(false, null, false);
                }
            }
            return null;
        }

        public void PlayerGameStart()
        {
        }

        /// <summary>
        /// Changes the card backs on the current mode's send-card animation, if there is one.
        /// </summary>
        public void PlayCardCompareAnimation()
        {
            UIPointSendCardAnimation anim = GetSendCardAnimation();
            if (anim != null)
            {
                anim.ChangeCardBacksCover();
            }
        }

        /// <summary>
        /// Forwards straight to mTalk, which must be assigned.
        /// </summary>
        public void SetTalk(bool isShow, string text, Sprite[] pSprites)
        {
            mTalk.SetTalk(isShow, text, pSprites);
        }

        public string GetPlayerUid()
        {
            return mID;
        }
        public string GetPlayerName()
        {
            return mName;
        }
        /// <summary>
        /// Clears only the member and round fields; chair and room ids are kept so that a cleared
        /// seat can still be sat in.
        /// </summary>
        void _ResetMemberData()
        {
            mID = string.Empty;
            mName = string.Empty;
            mTurnAllChip = 0;
            mIsPlaying = false;
        }

        public void ClearTurnBettingChip()
        {
            mTurnAllChip = 0;
        }
		/// <summary>
		/// Adds the click handlers each time the seat is enabled; OnDisable removes the same
		/// handlers.
		/// </summary>
		private void OnEnable() {
            if (mInviteButton != null)
                mInviteButton.onClick.AddListener(_OnInviteButtonClick);
            if (mSitdownButton != null)
                mSitdownButton.onClick.AddListener(OnSitdownButtonClick);
		}

		/// <summary>
		/// The playing flag goes to the view together with the amount, so the view can treat
		/// players who are not in the hand differently.
		/// </summary>
		public void BettingFromLocal(long iAddJetton, bool noAnimation = false)
        {
            if(mMode == PlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetGambleEnable(iAddJetton, mIsPlaying, noAnimation);
                }
            }else if(mMode == PlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetGambleEnable(iAddJetton, mIsPlaying, noAnimation);
                }
            }
        }

        void _clearPlayerInfo()
        {
            mChairID = -1;
        }
        /// <summary>
        /// Uses whichever view is active, checking the game view first. Only the game view can be
        /// flagged as the local player's; the watch view always gets false.
        /// </summary>
        internal void SetPlayTime(int seconds)
        {
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerGame.SetPlayerTimer(IsThisPlayerMine, seconds);
            }
            else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerWatch.SetPlayerTimer(false, seconds);

            }
        }

        /// <summary>
        /// Acts only on the local player's seat and only while its game view is active.
        /// </summary>
        public void _proForceShowCard()
        {
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf && IsThisPlayerMine)
            {
                mUIGame4PlayerPokerGame.GiveAll();
            }
        }

        /// <summary> 冒险成功后的玩家自动状态 </summary>
        public void AfterGambleActon(long iTurnJetton)
        {
            // After the existing flag reset, the seat takes the same empty layout as
            // CreatePlayerFormData with a null member. Then chips are turned over, member data is
            // cleared, the views are reset (the game view only when it is a separate object) and
            // the watch view is hidden.
            mIsPlaying = false;//避免最后一个玩家显示转圈
            if (mPokerRootObj != null) mPokerRootObj.gameObject.SetActive(false);
            if (mMode == PlayerMode.enPlayerMode_Game)
            {
                if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(true);
                if (mSitdownRootObj != null) mSitdownRootObj.gameObject.SetActive(false);
            }
            else if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                if (mInviteRootObj != null) mInviteRootObj.gameObject.SetActive(false);
                if (mSitdownRootObj != null) ShowSitdownRootObj();
            }
            TurnoverChip();
            _ResetMemberData();

            Debug.LogError("iTurnJetton:" + iTurnJetton);

            if (mUIGame4PlayerPokerWatch != null)
                mUIGame4PlayerPokerWatch.ResetPokerView();
            if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
                mUIGame4PlayerPokerGame.ResetPokerView();
            if (mUIGame4PlayerPokerWatch != null)
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
        }

        //当前玩家 
        public bool IsThisPlayerMine
        {
            get { return (this.mMode == PlayerMode.enPlayerMode_Game) && (this.gameObject.name == "PlayerInfo_0 (0)"); }
        }
    }
}
