/*
 * Drives one seat's player panel at a table of five or seven seats. It places the panel on a seat
 * anchor and shows either the seated member's section or the invite and sit-down panels. Betting,
 * card, chip, fold and animation calls go to one of two UIGame5PlayerPoker sections, chosen by
 * mMode (Game or Watch). Seat data arrives through SetUp or IntoGame, which first reset the
 * sections through SetPlayerState, and is cleared again by GameOver and SetPlayerMode through
 * ClearData. Between those calls the panel keeps a running bet total, the last bet type, a fold
 * flag that suppresses card display and a playing flag that changes how chips move to the pot.
 * Many public methods have a twin with a 2 suffix; most pairs share the same body, while
 * SetPlayerMovePosition2 attaches its completion callback differently.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DominoProto;
using DG.Tweening;

namespace Game5
{
    /// <summary>
    /// 玩家信息界面
    /// </summary>
    public class UIGame5Player : MonoBehaviour
    {
        /// <summary>
        /// 对局中界面
        /// </summary>
        [SerializeField]
        UIGame5PlayerPoker mUIGame4PlayerPokerGame;
        /// <summary>
        /// 观战界面
        /// </summary>
        [SerializeField]
        UIGame5PlayerPoker mUIGame4PlayerPokerWatch;
        /// <summary>
        /// 扑克对象
        /// </summary>
        [SerializeField]
        GameObject mPokerRootObj;
        /// <summary>
        /// 邀请根节点
        /// </summary>
        [SerializeField]
        GameObject mInviteRootObj;
        /// <summary>
        /// 坐下节点
        /// </summary>
        [SerializeField]
        GameObject mSitdownRootObj;
        /// <summary>
        /// 邀请按钮
        /// </summary>
        [SerializeField]
        Button mInviteButton;
        /// <summary>
        /// 坐下按钮
        /// </summary>
        [SerializeField]
        Button mSitdownButton;
        /// <summary>
        /// 聊天系统
        /// </summary>
        [SerializeField]
        UIGame5Talk mTalk;
        /// <summary>
        /// 玩家开局的筹码
        /// </summary>
        [SerializeField] UIGame5PlayerChip mPlayerStartUpChip;

        /// <summary>
        /// 当前模式
        /// </summary>
        [SerializeField] EnPlayerMode mMode;

        /// <summary>
        /// 当前房间id
        /// </summary>
        string mRoomID;

        #region 押注相关

        /// <summary>
        /// 该玩家本轮下注的总和
        /// </summary>
        long mTurnAllChip = 0;

        /// <summary>
        /// 当前下注状态
        /// </summary>
        int mBetState;

        #endregion
        /// <summary>
        /// 游玩状态
        /// </summary>
        [SerializeField]
        bool mIsPlaying = false;
        /// <summary>
        /// 是否弃牌
        /// </summary>
        [SerializeField]
        private bool isPlayerFold = false;
        #region 摆放坐标
        /// <summary>
        /// enPlayerRoom_5时的坐标
        /// </summary>
        [SerializeField]
        Transform playerFivePosition;
        /// <summary>
        /// enPlayerRoom_7时的坐标
        /// </summary>
        [SerializeField]
        Transform playerSevenPosition;

        /// <summary>
        /// Seat index received from SetUp or IntoGame. It stays -1 until one of them runs, and
        /// ClearData does not reset it. The sit-down button passes it to the take-coin page, and it
        /// also appears in log text.
        /// </summary>
        int mChairID = -1;

        /// <summary>
        /// Member id and nickname are copied from ClientProto.RoomMember in SetUp or IntoGame.
        /// ClearData returns both to empty, so after GameOver or SetPlayerMode, GetName and
        /// GetPlayerId return an empty string.
        /// </summary>
        string mID = string.Empty;
        string mName = string.Empty;

        /// <summary>
        /// Seat layout size last used by SetPlayerPosition. SetPlayerMovePosition reads it to pick
        /// the five- or seven-seat lookup and to bound its seat walk.
        /// </summary>
        int mCurRoomCount = -1;
        /// <summary>
        /// Seat index the panel was last placed on. -1 means the panel sits on its own anchor
        /// (playerFivePosition or playerSevenPosition), and in that case SetPlayerMovePosition does
        /// nothing.
        /// </summary>
        int mCurPosition = -1;

        /// <summary>
        /// Total time in seconds for the seat walk in SetPlayerMovePosition. It is divided by the
        /// number of collected seats, including the start seat, not by the number of steps actually
        /// played.
        /// </summary>
        float PLAYER_MOVE_TIME=0.5f;
        #endregion

        #region cor
        /// <summary>
        /// Only checked and stopped in SetPlayerState and SetPlayerState2, and nulled in OnDestroy;
        /// StopCoroutine runs only when it holds a value.
        /// </summary>
        Coroutine mPlayerMoveCor;
        #endregion

        #region 外部方法
        /// <summary>
        /// 获取发牌动作
        /// </summary>
        /// <returns></returns>
        public UIGame5SendCardAnimation GetSendCardAnimation()
        {
            // Routes to the section that matches mMode. It returns null when the mode is neither
            // value or the matching section is not assigned, so StartSendCard and StopSendCard
            // test the result before using it.
            if(mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetSendCardAnimation();
                }
            }
            else if(mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
                }
            }
            return null;
        }
        /// <summary>
        /// 获取发牌动作
        /// </summary>
        /// <returns></returns>
        public UIGame5SendCardAnimation GetSendCardAnimation2()
        {
            // Same routing and the same null result as GetSendCardAnimation.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetSendCardAnimation();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetSendCardAnimation();
                }
            }
            return null;
        }
        /// <summary>
        /// 新的一轮
        /// </summary>
        public void TurnStart()
        {
            // Resets only the bet type. mTurnAllChip keeps its running total until ClearTurnChip,
            // SetTurnChip, ClearData or GameOver clears or overwrites it.
            mBetState = 0;
        }
        /// <summary>
        /// 取得下注状态
        /// </summary>
        /// <returns></returns>
        public int GetBetState()
        {
            // Holds the EnBetType of the last CardDown cast to int, or whatever SetBetState(int)
            // stored. It is 0 after TurnStart or SetTurnChipState.
            return mBetState;
        }
        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="postion"></param>
        public void SetPlayerPosition(int postion=-1,int _roomCount=-1)
        {            
            // A room count of -1 means the root's current count is used. Example:
            // SetPlayerPosition(2, 7) uses seven seats, while SetPlayerPosition() asks
            // UIGame5Root.GetPlayerRoomCount().
            mCurRoomCount = _roomCount == -1 ? UIGame5Root.GetInstance().GetPlayerRoomCount() : _roomCount;
            // The seat index is stored before positioning so that SetPlayerMovePosition later
            // knows which seat to walk from.
            mCurPosition = postion;

            // Only 5 and 7 are handled. Any other count logs an error and leaves transform and
            // visibility unchanged, but the section setup below still runs when postion is -1.
            switch (mCurRoomCount)
            {
                case 5:
                    // A panel with no anchor for this layout is hidden rather than placed.
                    // SetActive(false) also fires OnDisable, which detaches the button listeners.
                    if(playerFivePosition == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        // A postion of -1 places the panel on its own anchor; any other value
                        // places it on the root's seat object at that index. Example: postion 3 in
                        // a five-seat room copies the world position of
                        // UIGame5Root.GetPlayerFive(3).
                        transform.position = postion==-1 ? playerFivePosition.position : UIGame5Root.GetInstance().GetPlayerFive(postion).transform.position;
                    }
                    break;
                case 7:
                    if(playerSevenPosition == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        // Same choice for the seven-seat layout, this time through GetPlayerSeven.
                        transform.position = postion == -1 ? playerSevenPosition.position : UIGame5Root.GetInstance().GetPlayerSeven(postion).transform.position;
                    }
                    break;
                default:
                    Debug.LogError("error player postion count :" + mCurRoomCount);
                    break;
            }
            //初始化个性区域
            if(postion == -1)
            {
                // Section layout is rebuilt only when the panel lands on its own anchor. Placing
                // it on another seat keeps the previous layout until the completion callback of
                // SetPlayerMovePosition rebuilds it at the end of the walk.
                if (null != mPlayerStartUpChip)
                {
                    mPlayerStartUpChip.InitLocalPosition(mCurRoomCount);
                }
                if (null != mUIGame4PlayerPokerGame)
                {
                    // Here the sections receive the current playing flag, whereas the move
                    // callbacks in SetPlayerMovePosition pass false.
                    mUIGame4PlayerPokerGame.SetUp(mCurRoomCount,mIsPlaying);
                }
                if (null != mUIGame4PlayerPokerWatch)
                {
                    mUIGame4PlayerPokerWatch.SetUp(mCurRoomCount, mIsPlaying);
                }
            }
        }
        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="postion"></param>
        public void SetPlayerPosition2(int postion = -1, int _roomCount = -1)
        {
            // Same body as SetPlayerPosition, including the -1 defaults and the error log for
            // counts other than 5 and 7.
            mCurRoomCount = _roomCount == -1 ? UIGame5Root.GetInstance().GetPlayerRoomCount() : _roomCount;
            mCurPosition = postion;

            switch (mCurRoomCount)
            {
                case 5:
                    if (playerFivePosition == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.position = postion == -1 ? playerFivePosition.position : UIGame5Root.GetInstance().GetPlayerFive(postion).transform.position;
                    }
                    break;
                case 7:
                    if (playerSevenPosition == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.position = postion == -1 ? playerSevenPosition.position : UIGame5Root.GetInstance().GetPlayerSeven(postion).transform.position;
                    }
                    break;
                default:
                    Debug.LogError("error player postion count :" + mCurRoomCount);
                    break;
            }
            //初始化个性区域
            if (postion == -1)
            {
                if (null != mPlayerStartUpChip)
                {
                    mPlayerStartUpChip.InitLocalPosition(mCurRoomCount);
                }
                if (null != mUIGame4PlayerPokerGame)
                {
                    mUIGame4PlayerPokerGame.SetUp(mCurRoomCount, mIsPlaying);
                }
                if (null != mUIGame4PlayerPokerWatch)
                {
                    mUIGame4PlayerPokerWatch.SetUp(mCurRoomCount, mIsPlaying);
                }
            }
        }
        /// <summary>
        /// 说话
        /// </summary>
        /// <param name="_text"></param>
        public void ShowSay(bool _isSystem, string _text, Sprite[] _sprites)
        {
            // Forwards straight to mTalk with no null check, so the talk component has to be
            // assigned in the prefab.
            mTalk.ShowSay(_isSystem, _text, _sprites);
        }
        /// <summary>
        /// 说话
        /// </summary>
        /// <param name="_text"></param>
        public void ShowSay2(bool _isSystem, string _text, Sprite[] _sprites)
        {
            // Same forwarding as ShowSay.
            mTalk.ShowSay(_isSystem, _text, _sprites);
        }
        /// <summary>
        /// 获取聊天时间图标数量
        /// </summary>
        /// <returns></returns>
        public bool GetTalkSpriteCount()
        {
            return false;
        }
        /// <summary>
        /// 获取聊天时间图标数量
        /// </summary>
        /// <returns></returns>
        public bool GetTalkSpriteCount2()
        {
            return false;
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="_master"></param>
        /// <param name="_infoChairID"></param>
        /// <param name="_roomID"></param>
        public void SetUp(ClientProto.RoomMember _master,int _infoChairID,string _roomID)
        {
            // Chair and room id are stored even when _master is null, so an empty seat still
            // carries its chair number into the sit-down request.
            mChairID = _infoChairID;
            mRoomID = _roomID;
            //清理 可能上一局有押注的
            SetPlayerState();
            // A non-null member fills the seat. Id and name are copied, the poker root is shown,
            // and the invite and sit-down panels are hidden.
            if(_master != null)
            {
                mID = _master.id;
                mName = _master.name;
                if(mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(true);
                }
                if(mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }
                if(mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
                // Only the section that matches mMode is shown and given the member's head image.
                // The other section is hidden, so routing by mode and routing by visibility agree.
                if(mMode == EnPlayerMode.enPlayerMode_Game)
                {
                    if(mUIGame4PlayerPokerWatch != null)
                    {
                        mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
                    }
                    if(mUIGame4PlayerPokerGame != null)
                    {
                        mUIGame4PlayerPokerGame.gameObject.SetActive(true);
                        mUIGame4PlayerPokerGame.SetMasterImage(_master);
                        // When a member takes a seat, in either mode, the fold flag is cleared.
                        // Without this, a fold from the previous round would keep ShowFixedCards
                        // returning early.
                        SetPlayerIsFold(false);
                    }    
                }
                else if(mMode == EnPlayerMode.enPlayerMode_Watch)
                {
                    // Watch mode mirrors the Game branch with the two sections swapped.
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                    }
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
                        mUIGame4PlayerPokerWatch.SetMasterImage(_master);
                        SetPlayerIsFold(false);
                    }
                }                
            }
            else
            {
                // Empty seat: both sections and the poker root are hidden. The mode then decides
                // between the invite panel (Game) and the sit-down panel (Watch).
                if (mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(false);
                }
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                }
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
                }
                if (mMode == EnPlayerMode.enPlayerMode_Game)
                {
                    if (mInviteRootObj != null)
                    {
                        mInviteRootObj.gameObject.SetActive(true);
                    }
                    if(mSitdownRootObj != null)
                    {
                        mSitdownRootObj.gameObject.SetActive(false);
                    }
                }
                else if(mMode == EnPlayerMode.enPlayerMode_Watch)
                {
                    if (mInviteRootObj != null)
                    {
                        mInviteRootObj.gameObject.SetActive(false);
                    }
                    if (mSitdownRootObj != null)
                    {
                        // ShowSitDown also toggles the arrow child according to the account's coin
                        // balance. It is reached only when the sit-down root exists.
                        ShowSitDown();
                    }
                }
            }
        }

        /// <summary>
        /// 翻开牌组
        /// </summary>
        /// <param name="_cardEnum"></param>
        /// <param name="_chip"></param>
        /// <param name="_limit"></param>
        public void CardDown(EnBetType _cardEnum,long _chip,bool _limit=false)
        {
            //如果押注游戏界面,和观战界面,都没显示,则显示人物的出牌筹码动画
            bool isShowChip = true;
            // isShowChip stays true only when neither section is active, and in that case the bet
            // is shown on the start-up chip instead. Example: with both sections hidden, a _chip
            // of 50 adds 50 to the start-up chip, and a _chip of 0 adds nothing.
            if (null != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {                
                isShowChip = false;
            }
            if (null != mUIGame4PlayerPokerWatch && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                isShowChip = false;
            }
            if (isShowChip&&_chip > 0)
                mPlayerStartUpChip.AddChip(EnStartUpChipState.FOLD, _chip, false);
            #region 计算玩家本轮总注
            Debug.LogError("AddTurnChip：" + _chip);
            // The total accumulates, so the section receives the round total rather than this
            // single bet. Example: bets of 100 and then 200 pass 100 and then 300 to the section's
            // CardDown.
            mTurnAllChip += _chip;
            // The bet type is kept as an int so that GetBetState can report the last action of
            // this round.
            mBetState = (int)_cardEnum;
            #endregion
            // Routing uses mMode, not visibility, so the mode's section gets the update even when
            // the check above found it hidden.
            if(mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CardDown(_cardEnum, mTurnAllChip,_limit);
                }
            }
            else if(mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CardDown(_cardEnum, mTurnAllChip, _limit);
                }
            }
        }
        /// <summary>
        /// 翻开牌组
        /// </summary>
        /// <param name="_cardEnum"></param>
        /// <param name="_chip"></param>
        /// <param name="_limit"></param>
        public void CardDown2(EnBetType _cardEnum, long _chip, bool _limit = false)
        {
            //如果押注游戏界面,和观战界面,都没显示,则显示人物的出牌筹码动画
            bool isShowChip = true;
            // Same steps as CardDown: start-up chip when no section is visible, running total, bet
            // type, then the mode's section.
            if (null != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {
                isShowChip = false;
            }
            if (null != mUIGame4PlayerPokerWatch && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                isShowChip = false;
            }
            if (isShowChip && _chip > 0)
                mPlayerStartUpChip.AddChip(EnStartUpChipState.FOLD, _chip, false);
            #region 计算玩家本轮总注
            Debug.LogError("AddTurnChip：" + _chip);
            mTurnAllChip += _chip;
            mBetState = (int)_cardEnum;
            #endregion
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CardDown(_cardEnum, mTurnAllChip, _limit);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CardDown(_cardEnum, mTurnAllChip, _limit);
                }
            }
        }
        /// <summary>
        /// Listeners are added on every enable and removed on every disable. Repeated SetActive
        /// toggles, for example from SetPlayerMode, therefore do not stack duplicate handlers.
        /// </summary>
        private void OnEnable()
        {
            if (mInviteButton != null)
            {
                mInviteButton.onClick.AddListener(BtnInviteFriend);
            }
            if (mSitdownButton != null)
            {
                mSitdownButton.onClick.AddListener(BtnSitdown);
            }
        }
        private void OnDisable()
        {
            // Each removal pairs with an addition in OnEnable, so the handler count returns to
            // zero while the panel is inactive.
            if (mInviteButton != null)
            {
                mInviteButton.onClick.RemoveListener(BtnInviteFriend);
            }
            if (mSitdownButton != null)
            {
                mSitdownButton.onClick.RemoveListener(BtnSitdown);
            }
        }
        private void OnDestroy()
        {
            // Drops the serialized references on destruction. Later calls that check for null then
            // skip their section branches.
            mUIGame4PlayerPokerGame = null;
            mUIGame4PlayerPokerWatch = null;
            mPokerRootObj = null;
            mInviteRootObj = null;
            mSitdownRootObj = null;
            mInviteButton = null;
            mSitdownButton = null;
            mPlayerMoveCor = null;
        }
        /// <summary>
        /// 设置模式并显隐
        /// </summary>
        /// <param name="_mode"></param>
        /// <param name="_isShow"></param>
        public void SetPlayerMode(EnPlayerMode _mode, bool _isShow)
        {
            // ClearData runs first, so the new mode always starts with an empty id and name, a
            // zero round total and a false playing flag. The fold flag, chair id and bet state
            // carry over.
            ClearData();
            mMode = _mode;
            // SetActive(false) fires OnDisable and SetActive(true) fires OnEnable, which detaches
            // or attaches the button listeners.
            gameObject.SetActive(_isShow);
        }
        /// <summary>
        /// 设置模式并显隐
        /// </summary>
        /// <param name="_mode"></param>
        /// <param name="_isShow"></param>
        public void SetPlayerMode2(EnPlayerMode _mode, bool _isShow)
        {
            // Same steps as SetPlayerMode: clear, set mode, then show or hide.
            ClearData();
            mMode = _mode;
            gameObject.SetActive(_isShow);
        }
        /// <summary>
        /// 重置当前玩家状态
        /// </summary>
        /// <param name="_master"></param>
        /// <param name="_isSetMemeber"></param>
        /// <param name="IsHasSit"></param>
        public void SetUp(DominoProto.hisMemberInfo _master,bool _isSetMemeber,bool IsHasSit = true)
        {
            // Unlike the RoomMember overload, this one ignores mMode. It always hides the Watch
            // section and shows the Game section, which then receives either the head picture or
            // the wait state.
            if(mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
            }
            if(mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.gameObject.SetActive(true);
            }
            
            // _master must not be null, and mUIGame4PlayerPokerGame must be assigned, since both
            // branches call it without a check. bIsSet chooses between a seated head picture and
            // the empty-seat wait picture with the invite panel.
            if(_master.bIsSet)
            {
                if(mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(true);
                }
                if(mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }
                if(mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
                // _isSetMemeber and IsHasSit are passed on unchanged; IsHasSit defaults to true.
                mUIGame4PlayerPokerGame.SetHeadPicture(_master, _isSetMemeber, IsHasSit);
            }
            else
            {
                if(mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(false);
                }
                if(mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(true);
                }
                if(mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
                mUIGame4PlayerPokerGame.HeadPictureWait();
            }
            
        }
        /// <summary>
        /// 重置当前玩家状态
        /// </summary>
        /// <param name="_master"></param>
        /// <param name="_isSetMemeber"></param>
        /// <param name="IsHasSit"></param>
        public void SetUp2(DominoProto.hisMemberInfo _master, bool _isSetMemeber, bool IsHasSit = true)
        {
            // Same body as SetUp(hisMemberInfo, ...): Game section forced on, then head picture or
            // wait state by bIsSet.
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
            }
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.gameObject.SetActive(true);
            }

            if (_master.bIsSet)
            {
                if (mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(true);
                }
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }
                if (mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
                mUIGame4PlayerPokerGame.SetHeadPicture(_master, _isSetMemeber, IsHasSit);
            }
            else
            {
                if (mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(false);
                }
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(true);
                }
                if (mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
                mUIGame4PlayerPokerGame.HeadPictureWait();
            }
        }
        /// <summary>
        /// 显示底牌排序
        /// </summary>
        /// <param name="_cards"></param>
        public void ShowFixedCards(int[] _cards,bool _isSort=false,float _delay=0,bool _isProcess=false ,int _groupOffset=-1)
        {
            // This check only logs when both sections are the same object; execution continues
            // either way.
            if(!HasWatchPoker())
            {
                Debug.LogError("该Player不是0的玩家:"+mChairID+":"+mID+":");
            }
            //如果玩家选择弃牌,那么不要显示
            if(GetIsPlayerFold())
            {
                return;
            }
            // The sections are called without null checks here, and a mode other than Game or
            // Watch does nothing. _groupOffset is accepted but not passed on.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.ShowFixedCards(_cards, _isSort, _delay,_isProcess);
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                mUIGame4PlayerPokerWatch.ShowFixedCards(_cards, _isSort, _delay, _isProcess);
            }
        }        
        /// <summary>
        /// 显示底牌排序
        /// </summary>
        /// <param name="_cards"></param>
        public void ShowFixedCards2(int[] _cards, bool _isSort = false, float _delay = 0, bool _isProcess = false, int _groupOffset = -1)
        {
            // Same as ShowFixedCards: log when the sections coincide, early return when folded,
            // then route by mode.
            if (!HasWatchPoker())
            {
                Debug.LogError("该Player不是0的玩家:" + mChairID + ":" + mID + ":");
            }
            //如果玩家选择弃牌,那么不要显示
            if (GetIsPlayerFold())
            {
                return;
            }
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.ShowFixedCards(_cards, _isSort, _delay, _isProcess);
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                mUIGame4PlayerPokerWatch.ShowFixedCards(_cards, _isSort, _delay, _isProcess);
            }
        }
        /// <summary>
        /// 获取玩家昵称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return mName;
        }
        /// <summary>
        /// 获取玩家昵称
        /// </summary>
        /// <returns></returns>
        public string GetName2()
        {
            return mName;
        }
        /// <summary>
        /// 邀请按钮和坐下按钮
        /// </summary>
        /// <param name="Invite"></param>
        public void ShowInviteOrSitDown(bool Invite)
        {
            // true moves from invite to sit-down, and false moves from sit-down to invite. Each
            // direction acts only when its source panel is currently active, so a second identical
            // call changes nothing.
            if (Invite)
            {
                if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                    if (mSitdownRootObj != null)
                    {
                        // The sit-down panel is shown through ShowSitDown so that its arrow child
                        // follows the coin check.
                        ShowSitDown();
                    }
                }
                    
            }
            else
            {
                if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                    if (mInviteRootObj != null)
                    {
                        mInviteRootObj.gameObject.SetActive(true);
                    }
                }
                    
            }
            
        }
        /// <summary>
        /// 邀请按钮和坐下按钮
        /// </summary>
        /// <param name="Invite"></param>
        public void ShowInviteOrSitDown2(bool Invite)
        {
            // Same switching rules as ShowInviteOrSitDown.
            if (Invite)
            {
                if (mInviteRootObj != null && mInviteRootObj.gameObject.activeSelf)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                    if (mSitdownRootObj != null)
                    {
                        ShowSitDown();
                    }
                }
            }
            else
            {
                if (mSitdownRootObj != null && mSitdownRootObj.gameObject.activeSelf)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                    if (mInviteRootObj != null)
                    {
                        mInviteRootObj.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 显示bankerHead动画
        /// </summary>
        public void ShowBankerHead()
        {
            // Plays only when the Game section exists and is visible and GetIsPlayerZero holds,
            // which also requires Game mode.
            if(mUIGame4PlayerPokerGame !=null && mUIGame4PlayerPokerGame.gameObject.activeSelf&& GetIsPlayerZero())
            {
                mUIGame4PlayerPokerGame.ShowBankerHead();
            }
        }
        /// <summary>
        /// 显示bankerHead动画
        /// </summary>
        public void ShowBankerHead2()
        {
            // Same three conditions as ShowBankerHead.
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf && GetIsPlayerZero())
            {
                mUIGame4PlayerPokerGame.ShowBankerHead();
            }
        }
        /// <summary>
        /// Passes _chip as given, not the running total in mTurnAllChip, together with the current
        /// playing flag.
        /// </summary>
        public void ShowTurnChip(long _chip,bool _limit=false)
        {
            if(mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowTurnChip(_chip, mIsPlaying,_limit);
                }
            }
            else if(mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowTurnChip(_chip, mIsPlaying, _limit);
                }
            }
        }
        /// <summary>
        /// Same forwarding as ShowTurnChip.
        /// </summary>
        public void ShowTurnChip2(long _chip, bool _limit = false)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowTurnChip(_chip, mIsPlaying, _limit);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowTurnChip(_chip, mIsPlaying, _limit);
                }
            }
        }
        /// <summary>
        /// 获取是否为玩家
        /// </summary>
        public bool GetIsPlayerZero()
        {
            // Compares the whole GameObject name with one fixed string and also requires Game
            // mode. Any other name yields false, and so does Watch mode with that name.
            return mMode == EnPlayerMode.enPlayerMode_Game && gameObject.name == "PlayerInfo_0 (0)";
        }
        /// <summary>
        /// 获取是否为玩家
        /// </summary>
        public bool GetIsPlayerZero2()
        {
            // Same test as GetIsPlayerZero.
            return mMode == EnPlayerMode.enPlayerMode_Game && gameObject.name == "PlayerInfo_0 (0)";
        }
        /// <summary>
        /// 对局界面和观战界面是否不同
        /// </summary>
        /// <returns></returns>
        public bool HasWatchPoker()
        {
            // True when the two serialized sections are different objects, including when only one
            // of them is assigned. False when both reference the same component or both are null.
            if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 对局界面和观战界面是否不同
        /// </summary>
        /// <returns></returns>
        public bool HasWatchPoker2()
        {
            // Same comparison as HasWatchPoker.
            if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 停止移动动画
        /// </summary>
        public void ClearGoldItems()
        {
            // Kills the sequences that SetPlayerMovePosition creates with the id "Move" plus the
            // seat index; ids 0 to 6 cover every seat of the seven-seat layout. The ids are global
            // to DOTween, so this stops the moves of every panel that uses them. Passing false
            // stops the tweens without completing them, so their OnComplete layout rebuild does
            // not run.
            DOTween.Kill("Move1", false);
            DOTween.Kill("Move2", false);
            DOTween.Kill("Move3", false);
            DOTween.Kill("Move4", false);
            DOTween.Kill("Move5", false);
            DOTween.Kill("Move6", false);
            DOTween.Kill("Move0", false);

        }
        /// <summary>
        /// 清理移动的Dotween
        /// </summary>
        public void ClearGoldItemsDotween()
        {
            // Kills the same seven ids as ClearGoldItems, with the same false argument.
            DOTween.Kill("Move1", false);
            DOTween.Kill("Move2", false);
            DOTween.Kill("Move3", false);
            DOTween.Kill("Move4", false);
            DOTween.Kill("Move5", false);
            DOTween.Kill("Move6", false);
            DOTween.Kill("Move0", false);
        }
        /// <summary>
        /// 玩家换位置
        /// </summary>
        public void SetPlayerMovePosition()
        {
            // A panel placed on its own anchor (-1) has no seat to walk from.
            if(mCurPosition<0)
            {
                return;
            }
            // Collects seat transforms from the current seat forward, wrapping past the last seat
            // to 0, and stops after the first seat whose position equals this panel's own anchor.
            // Example: five seats, mCurPosition 3 and an anchor equal to seat 0 give the list
            // seats 3, 4, 0.
            List<Transform> _list = new List<Transform>();
            bool _isFind = false;
            // The first entry is the current seat itself and serves only as the start point; the
            // tween loop skips it. Vector3 == compares with Unity's small tolerance, so an anchor
            // only needs to coincide closely with a seat.
            for (int i = mCurPosition;i < mCurRoomCount && !_isFind; i++)
            {
                // Any room count other than 5 uses the seven-seat lookup here, and the matching
                // anchor is chosen the same way.
                _list.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPlayerFive(i).transform : UIGame5Root.GetInstance().GetPlayerSeven(i).transform);
                if(_list[_list.Count-1].position==(mCurRoomCount==5?playerFivePosition.position:playerSevenPosition.position))
                {
                    _isFind = true;
                }
            }
            // Wrap-around part of the search. When no seat matches the anchor, the list ends up
            // holding every seat once, starting from the current one.
            for (int i = 0; i < mCurPosition && !_isFind; i++)
            {
                _list.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPlayerFive(i).transform : UIGame5Root.GetInstance().GetPlayerSeven(i).transform);
                if (_list[_list.Count - 1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
                {
                    _isFind = true;
                }
            }
            // A single entry means the current seat already matches the anchor, so no sequence is
            // created.
            if(_list.Count>1)
            {
                // The time is divided by the number of entries, including the start seat. Example:
                // three entries give 0.5/3 ≈ 0.167 s per step over two steps, so the walk takes
                // about 0.333 s rather than 0.5 s.
                float _stepTime = PLAYER_MOVE_TIME / _list.Count;
                // The id ties the sequence to the starting seat index so that ClearGoldItems can
                // kill it by id.
                Sequence _sequence = DOTween.Sequence().SetId("Move"+mCurPosition);
                for (int i = 1; i < _list.Count; i++)
                {
                    // _isLast is captured for each pass, so a callback acts only if it was created
                    // on the final pass.
                    bool _isLast = i == _list.Count - 1;
                    // OnComplete is set on the sequence, so each pass of the loop replaces the
                    // previous callback and only the last one stays. The sections are rebuilt
                    // with the playing flag set to false.
                    _sequence.Append(transform.DOMove(_list[i].position, _stepTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        if (_isLast)
                        {
                            if (null != mPlayerStartUpChip)
                            {
                                mPlayerStartUpChip.InitLocalPosition(mCurRoomCount);
                            }
                            if (null != mUIGame4PlayerPokerGame)
                            {
                                mUIGame4PlayerPokerGame.SetUp(mCurRoomCount, false);
                            }
                            if (null != mUIGame4PlayerPokerWatch)
                            {
                                mUIGame4PlayerPokerWatch.SetUp(mCurRoomCount, false);
                            }
                        }
                    });
                }
            }
            // The list only feeds sequence construction; each appended tween already holds its own
            // target position.
            _list.Clear();
            _list = null;
        }
        /// <summary>
        /// 获取坐位号
        /// </summary>
        /// <returns></returns>
        public int GetInfoChair()
        {
            return mChairID;
        }
        /// <summary>
        /// 获取坐位号
        /// </summary>
        /// <returns></returns>
        public int GetInfoChair2()
        {
            return mChairID;
        }
        /// <summary>
        /// 设置玩家状态
        /// </summary>
        public void SetPlayerState()
        {
            // Start-up chips are re-initialised, then both sections are reset, and the chips on
            // the sections are hidden last. The Watch section is reset only when it is a different
            // object, so a shared section is not reset twice.
            ShowChips();
            if(mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.Reset();
            }
            if(mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.Reset();
            }
            if (mPlayerMoveCor != null)
            {
                StopCoroutine(mPlayerMoveCor);
            }
            HideChips();

        }
        /// <summary>
        /// 设置玩家游玩状态
        /// </summary>
        /// <param name="_isPlaying"></param>
        public void SetPlayerPlayingState(bool _isPlaying)
        {
            // Read by SetPlayerPosition, ShowTurnChip, ShowChipMoveMiddle and GetIsPlayerExists.
            // Cleared by ClearData and GameOver.
            mIsPlaying = _isPlaying;
        }
        /// <summary>
        /// 设置玩家游玩状态
        /// </summary>
        /// <param name="_isPlaying"></param>
        public void SetPlayerPlayingState2(bool _isPlaying)
        {
            // Same as SetPlayerPlayingState.
            mIsPlaying = _isPlaying;
        }
        /// <summary>
        /// 发牌
        /// </summary>
        public void StartSendCard()
        {
            // Uses the section that matches mMode and does nothing when none is available.
            UIGame5SendCardAnimation _sendCardAnimation = GetSendCardAnimation();
            if(_sendCardAnimation != null)
            {
                _sendCardAnimation.StartSendCards();
            }
        }

        /// <summary>
        /// 显示牌的类型
        /// </summary>
        /// <param name="_posX"></param>
        /// <param name="isShowType"></param>
        public void ShowCardType(float _posX =0,int isShowType=0)
        {
            // Game mode passes true as the last argument and Watch mode passes false. Neither
            // branch checks the section for null.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.RefreshCardType(_posX,isShowType,true, true);
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                mUIGame4PlayerPokerWatch.RefreshCardType(_posX, isShowType,true, false);
            }
        }
        /// <summary>
        /// 显示比牌
        /// </summary>
        /// <param name="_cards"></param>
        /// <param name="_isSort"></param>
        public void ShowCmppreCard(int[] _cards,bool _isSort)
        {
            // Logs when the sections differ, which is the opposite condition to ShowFixedCards,
            // and continues regardless.
            if (HasWatchPoker())
            {
                Debug.LogError("该Player是0的玩家:" + mChairID + ":" + mID + ":");
            }
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.RefreshCardsID(_cards, _isSort);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.RefreshCardsID(_cards, _isSort);
                }
            }
        }
        /// <summary>
        /// 显示比牌
        /// </summary>
        /// <param name="_cards"></param>
        /// <param name="_isSort"></param>
        public void ShowCmppreCard2(int[] _cards, bool _isSort)
        {
            // Same as ShowCmppreCard: log when the sections differ, then refresh the card ids on
            // the mode's section.
            if (HasWatchPoker())
            {
                Debug.LogError("该Player是0的玩家:" + mChairID + ":" + mID + ":");
            }
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.RefreshCardsID(_cards, _isSort);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.RefreshCardsID(_cards, _isSort);
                }
            }
        }
        /// <summary>
        /// 移动方法
        /// </summary>
        public void SetPlayerMovePosition2()
        {
            // Builds the same wrapping seat list as SetPlayerMovePosition, stopping at the seat
            // that matches the anchor.
            if (mCurPosition < 0)
            {
                return;
            }
            List<Transform> _list = new List<Transform>();
            bool _isFind = false;
            for (int i = mCurPosition; i < mCurRoomCount && !_isFind; i++)
            {
                _list.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPlayerFive(i).transform : UIGame5Root.GetInstance().GetPlayerSeven(i).transform);
                if (_list[_list.Count - 1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
                {
                    _isFind = true;
                }
            }
            for (int i = 0; i < mCurPosition && !_isFind; i++)
            {
                _list.Add(mCurRoomCount == 5 ? UIGame5Root.GetInstance().GetPlayerFive(i).transform : UIGame5Root.GetInstance().GetPlayerSeven(i).transform);
                if (_list[_list.Count - 1].position == (mCurRoomCount == 5 ? playerFivePosition.position : playerSevenPosition.position))
                {
                    _isFind = true;
                }
            }
            if (_list.Count > 1)
            {
                float _stepTime = PLAYER_MOVE_TIME / _list.Count;
                Sequence _sequence = DOTween.Sequence().SetId("Move" + mCurPosition);
                // The first step is appended on its own with no callback. With exactly two entries
                // this is the only step, so the sections are not rebuilt when the move ends.
                _sequence.Append(transform.DOMove(_list[1].position, _stepTime).SetEase(Ease.Linear));
                if (_list.Count > 2)
                {
                    // From the third entry on, each append sets OnComplete on the whole sequence,
                    // so the callback assigned on the final pass is the one that runs, rebuilding
                    // the sections with playing false.
                    for (int i = 2; i < _list.Count; i++)
                    {
                        bool _isLast = i == _list.Count - 1;
                        _sequence.Append(transform.DOMove(_list[i].position, _stepTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            if (_isLast)
                            {
                                if (null != mPlayerStartUpChip)
                                {
                                    mPlayerStartUpChip.InitLocalPosition(mCurRoomCount);
                                }
                                if (null != mUIGame4PlayerPokerGame)
                                {
                                    mUIGame4PlayerPokerGame.SetUp(mCurRoomCount, false);
                                }
                                if (null != mUIGame4PlayerPokerWatch)
                                {
                                    mUIGame4PlayerPokerWatch.SetUp(mCurRoomCount, false);
                                }
                            }
                        });
                    }
                }
            }
            _list.Clear();
            _list = null;
        }
        /// <summary>
        /// 比牌排序
        /// </summary>
        public void CmppreSortCardType()
        {
            // Sorts by card type on the mode's section only; the other section is untouched.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CmppreSortCardType();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CmppreSortCardType();
                }
            }
            
        }
        /// <summary>
        /// 比牌排序
        /// </summary>
        public void CmppreSortCardType2()
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CmppreSortCardType();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CmppreSortCardType();
                }
            }
        }
        /// <summary>
        /// 获取筹码
        /// </summary>
        /// <returns></returns>
        public Transform GetTargetChip()
        {
            // Returns the chip transform of the mode's section, or null when none applies.
            // GetSendCardTransPos returns this same transform.
            if(mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetTargetChip();
                }
            }
            else if(mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetTargetChip();
                }
            }
            return null;
        }
        /// <summary>
        /// 易位
        /// </summary>
        public Tween ChangeSeat(bool _isCopyPlayer, Transform _targetTransform, bool _limit = false)
        {
            // With _isCopyPlayer true, only the mode's section moves toward _targetTransform, and
            // its tween is returned. With false, both sections are called with no target, and the
            // method returns null.
            if (_isCopyPlayer)
            {
                if (mMode == EnPlayerMode.enPlayerMode_Game)
                {
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        return mUIGame4PlayerPokerGame.ChangeSeat(true, _targetTransform, _limit);
                    }
                }
                else if (mMode == EnPlayerMode.enPlayerMode_Watch)
                {
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        return mUIGame4PlayerPokerWatch.ChangeSeat(true, _targetTransform, _limit);
                    }
                }
            }
            else
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ChangeSeat(false, null, false);
                }
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ChangeSeat(false, null, false);
                }
            }
            return null;
        }
        /// <summary>
        /// 易位
        /// </summary>
        public Tween ChangeSeat2(bool _isCopyPlayer, Transform _targetTransform, bool _limit = false)
        {
            // Same branching as ChangeSeat, including the null return on the reset path.
            if (_isCopyPlayer)
            {
                if (mMode == EnPlayerMode.enPlayerMode_Game)
                {
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        return mUIGame4PlayerPokerGame.ChangeSeat(true, _targetTransform, _limit);
                    }
                }
                else if (mMode == EnPlayerMode.enPlayerMode_Watch)
                {
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        return mUIGame4PlayerPokerWatch.ChangeSeat(true, _targetTransform, _limit);
                    }
                }
            }
            else
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ChangeSeat(false, null, false);
                }
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ChangeSeat(false, null, false);
                }
            }
            return null;
        }

        public long GetTurnChip()
        {
            // Asks the section for its displayed bet number, which can differ from the running
            // total kept in mTurnAllChip (see GetTurnChipMax). Returns 0 when no section applies.
            if(mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetBetChipNum();
                }
            }
            else if(mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetBetChipNum();
                }
            }
            return 0;
        }
        public long GetTurnChip2()
        {
            // Same lookup as GetTurnChip.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetBetChipNum();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetBetChipNum();
                }
            }
            return 0;
        }
        /// <summary>
        /// 判断玩家是否存在
        /// </summary>
        /// <returns></returns>
        public bool GetIsPlayerExists()
        {
            // Uses activeSelf, the panel's own flag, so a panel under a hidden parent still counts
            // when it is itself active and playing.
            bool _isExists = false;
            if (gameObject.activeSelf && mIsPlaying)
            {
                _isExists = true;
            }
            return _isExists;
        }
        /// <summary>
        /// 赢动画
        /// </summary>
        public void ShowWin()
        {            
            // ShowWin and ShowWinAni have the same body.
            if(mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if(mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowWin();
                }
            }
            else if(mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if(mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowWin();
                }
            }
        }
        /// <summary>
        /// 隐藏筹码
        /// </summary>
        public void HideChips()
        {
            // Hides the chips on both sections regardless of mode.
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.HideChips();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.HideChips();
            }
        }
        /// <summary>
        /// 隐藏筹码
        /// </summary>
        public void HideChips2()
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.HideChips();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.HideChips();
            }
        }

        /// <summary>
        /// 重置清理数据
        /// </summary>
        void ClearData()
        {
            // Chair id, room id, bet state and fold flag are left untouched. Callers that need
            // those cleared use TurnStart, SetPlayerIsFold, SetUp or IntoGame.
            mID = string.Empty;
            mName = string.Empty;
            mTurnAllChip = 0;
            mIsPlaying = false;
        }
        /// <summary>
        /// Returns the local running total built by CardDown, or the value set by SetTurnChip, not
        /// the section's displayed number.
        /// </summary>
        public long GetTurnChipMax()
        {
            return mTurnAllChip;
        }
        public long GetTurnChipMax2()
        {
            return mTurnAllChip;
        }
        /// <summary>
        /// 设置本轮下注总和
        /// </summary>
        /// <param name="_chip"></param>
        public void SetTurnChip(long _chip)
        {
            // Overwrites the total rather than adding to it, replacing whatever CardDown had
            // accumulated.
            Debug.LogError("SetTurnChip：" + _chip);
            mTurnAllChip = _chip;
        }
        /// <summary>
        /// 设置本轮下注总和
        /// </summary>
        /// <param name="_chip"></param>
        public void SetTurnChip2(long _chip)
        {
            // Same overwrite as SetTurnChip.
            Debug.LogError("SetTurnChip：" + _chip);
            mTurnAllChip = _chip;
        }
        /// <summary>
        /// 停止发牌
        /// </summary>
        public void StopSendCard()
        {
            // Uses the same mode-based lookup as StartSendCard and does nothing when no animation
            // is found.
            UIGame5SendCardAnimation _sendCardAnimation = GetSendCardAnimation();
            if (_sendCardAnimation != null)
            {
                _sendCardAnimation.StopSendCards();
            }
        }
        /// <summary>
        /// 强制显示正在操作中三个效果
        /// </summary>
        internal void ShowSelfPending(int _leftTime)
        {
            // Chooses the section by visibility rather than by mMode, and the Game section wins
            // when both are active. The Watch section always receives false as the first argument;
            // only the Game section can receive true, through GetIsPlayerZero.
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerGame.ShowPending(GetIsPlayerZero(), _leftTime);
            }
            else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerWatch.ShowPending(false, _leftTime);
            }
        }
        /// <summary>
        /// 隐藏正在操作中效果
        /// </summary>
        public void HideSelfPending()
        {
            // Uses the same visibility order as ShowSelfPending, so the section that showed the
            // pending effect is the one that hides it.
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerGame.HidePending();
            }
            else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerWatch.HidePending();
            }
        }
        /// <summary>
        /// 隐藏正在操作中效果
        /// </summary>
        public void HideSelfPending2()
        {
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerGame.HidePending();
            }
            else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerWatch.HidePending();
            }
        }
        /// <summary>
        /// 设置下注状态
        /// </summary>
        public void SetBetState(int _betState, int _minChip)
        {
            // This overload only forwards to the section, while the one-argument SetBetState
            // stores the value locally; neither overload does both.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetBetState(_betState, _minChip);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetBetState(_betState, _minChip);
                }
            }
        }
        /// <summary>
        /// 设置下注状态
        /// </summary>
        public void SetBetState2(int _betState, int _minChip)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetBetState(_betState, _minChip);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetBetState(_betState, _minChip);
                }
            }
        }
        /// <summary>
        /// 设置下注状态
        /// </summary>
        public void SetBetState(int _betState)
        {
            // Stores only the local bet type read by GetBetState; nothing is sent to the sections.
            mBetState = _betState;
        }
        /// <summary>
        /// 设置下注状态
        /// </summary>
        public void SetBetState2(int _betState)
        {
            mBetState = _betState;
        }
        /// <summary>
        /// 显示坐下按钮
        /// </summary>
        public void ShowSitDown()
        {
            // The sit-down button stays enabled in both branches; only the named child under the
            // sit-down root changes. Example: with sit-down money of 1000, a balance of 1500 is
            // below 2000, so the child is hidden, while a balance of 2500 shows it. The child must
            // exist, because the Find result is used directly.
            if (mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(true);
                var tempBtn = mSitdownRootObj.transform.Find("jiantou");
                if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame5Root.GetInstance().GetSitdownMoney() * 2)
                {
                    mSitdownButton.enabled = true;
                    tempBtn.gameObject.SetActive(false);
                }
                else
                {
                    mSitdownButton.enabled = true;
                    tempBtn.gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 显示坐下按钮
        /// </summary>
        public void ShowSitDown2()
        {
            // Same coin test and child toggle as ShowSitDown.
            if (mSitdownRootObj != null)
            {
                mSitdownRootObj.gameObject.SetActive(true);
                var tempBtn = mSitdownRootObj.transform.Find("jiantou");
                if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < UIGame5Root.GetInstance().GetSitdownMoney() * 2)
                {
                    mSitdownButton.enabled = true;
                    tempBtn.gameObject.SetActive(false);
                }
                else
                {
                    mSitdownButton.enabled = true;
                    tempBtn.gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 获取弃牌的状态
        /// </summary>
        /// <returns></returns>
        public bool GetIsPlayerFold()
        {
            return isPlayerFold;
        }
        /// <summary>
        /// 显示bankerHead动画
        /// </summary>
        public void ShowBankerHeadMove()
        {
            // Plays the banker move on the mode's section and marks the panel folded. Later
            // ShowFixedCards calls then return early until SetUp or IntoGame clears the flag.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowBankerMove(true);
                    SetPlayerIsFold(true);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowBankerMove(true);
                    SetPlayerIsFold(true);
                }
            }
        }
        /// <summary>
        /// 显示bankerHead动画
        /// </summary>
        public void ShowBankerHeadMove2()
        {
            // Same as ShowBankerHeadMove, including setting the fold flag.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowBankerMove(true);
                    SetPlayerIsFold(true);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowBankerMove(true);
                    SetPlayerIsFold(true);
                }
            }
        }
        /// <summary>
        /// 显示弃牌
        /// </summary>
        public void ShowFold()
        {
            // The fold flag is set only when the section for the mode exists; with no section the
            // flag stays as it was.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowFold();
                    SetPlayerIsFold(true);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowFold();
                    SetPlayerIsFold(true);
                }
            }
        }
        /// <summary>
        /// 显示弃牌
        /// </summary>
        public void ShowFold2()
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowFold();
                    SetPlayerIsFold(true);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowFold();
                    SetPlayerIsFold(true);
                }
            }
        }
        /// <summary>
        /// 筹码移动到中间
        /// </summary>
        public void ShowChipMoveMiddle(UIGame5PlayerChip.StartUpState _state, bool _limit = false)
        {
            // A panel that is not playing skips the sections and moves only the start-up chip, and
            // only when its vertical scale is exactly 1. Otherwise it returns without doing
            // anything.
            if (mIsPlaying == false)
            {
                if (mPlayerStartUpChip.transform.localScale.y == 1)
                {
                    mPlayerStartUpChip.MoveChipsMiddle(false, 0, _state, _limit);
                }
                return;
            }
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowChipMoveMiddle(_state, _limit);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowChipMoveMiddle(_state, _limit);
                }
            }
        }
        /// <summary>
        /// 本轮有下注时筹码移动到中间
        /// </summary>
        public void MoveTurnChipMiddle(UIGame5PlayerChip.StartUpState _state)
        {
            // Any non-zero total, including a negative one set through SetTurnChip, triggers the
            // move with _limit true. Both variants call ShowChipMoveMiddle, not
            // ShowChipMoveMiddle2.
            if (mTurnAllChip != 0)
            {
                ShowChipMoveMiddle(_state, true);
            }
        }
        /// <summary>
        /// 本轮有下注时筹码移动到中间
        /// </summary>
        public void MoveTurnChipMiddle2(UIGame5PlayerChip.StartUpState _state)
        {
            if (mTurnAllChip != 0)
            {
                ShowChipMoveMiddle(_state, true);
            }
        }
        /// <summary>
        /// 让玩家筹码的长度等于pot的长度
        /// </summary>
        /// <param name="_Pos"></param>
        public void ShowPlayerChipLengthToPot(long _Pos, long _IgnorePos, long _SplitChip)
        {
            // Passes the three pot values unchanged to the mode's section.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowChipLengthToPot(_Pos, _IgnorePos, _SplitChip);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowChipLengthToPot(_Pos, _IgnorePos, _SplitChip);
                }
            }
        }
        /// <summary>
        /// 显示筹码
        /// </summary>
        public void ShowChips()
        {
            // Called first by SetPlayerState. mPlayerStartUpChip must be assigned, as there is no
            // null check.
            mPlayerStartUpChip.Init(true);
        }
        /// <summary>
        /// 显示筹码
        /// </summary>
        public void ShowChips2()
        {
            mPlayerStartUpChip.Init(true);
        }
        /// <summary>
        /// 赢动画
        /// </summary>
        public void ShowWinAni()
        {
            // Same as ShowWin.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowWin();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowWin();
                }
            }
        }
        /// <summary>
        /// 获取ID
        /// </summary>
        /// <returns></returns>
        public string GetPlayerId()
        {
            return mID;
        }
        /// <summary>
        /// 获取第几轮押注
        /// </summary>
        /// <returns></returns>
        public int GetBetState2()
        {
            return mBetState;
        }
        /// <summary>
        /// 筹码移动到中间
        /// </summary>
        public void ShowChipMoveMiddle2(UIGame5PlayerChip.StartUpState _state, bool _limit = false)
        {
            // Same as ShowChipMoveMiddle, including the scale test for a panel that is not
            // playing.
            if (mIsPlaying == false)
            {
                if (mPlayerStartUpChip.transform.localScale.y == 1)
                {
                    mPlayerStartUpChip.MoveChipsMiddle(false, 0, _state, _limit);
                }
                return;
            }
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowChipMoveMiddle(_state, _limit);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowChipMoveMiddle(_state, _limit);
                }
            }
        }
        /// <summary>
        /// Overload that takes a comparison player and a card list and passes both to the mode's
        /// section.
        /// </summary>
        public void ShowCmppreCard(DominoProto.CmpPlayer _player,int[] _cardList)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowCmppreCard(_player, _cardList);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowCmppreCard(_player, _cardList);
                }
            }
        }
        public void ShowCmppreCard2(DominoProto.CmpPlayer _player, int[] _cardList)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowCmppreCard(_player, _cardList);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowCmppreCard(_player, _cardList);
                }
            }
        }
        /// <summary>
        /// Passes the pot comparison result to the mode's section only.
        /// </summary>
        public void ShowChipMoveMiddle4Two(DominoProto.PotCmpRes _potCmp)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowChipMoveMiddle4Two(_potCmp);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowChipMoveMiddle4Two(_potCmp);
                }
            }
        }
        public void ShowChipMoveMiddle4Two2(DominoProto.PotCmpRes _potCmp)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowChipMoveMiddle4Two(_potCmp);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowChipMoveMiddle4Two(_potCmp);
                }
            }
        }
        /// <summary>
        /// Closes the dismiss button on the mode's section; the other section keeps its state.
        /// </summary>
        public void CloseDismissButton()
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CloseDismissButton();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CloseDismissButton();
                }
            }
        }
        public void CloseDismissButton2()
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CloseDismissButton();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CloseDismissButton();
                }
            }
        }
        /// <summary>
        /// 显示自己的筹码加到应得部分
        /// </summary>
        /// <param name="_chip"></param>
        public void CloseBetMoney(long _chip)
        {
            // Always passes true as the second argument along with the chip amount.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CloseBetMoney(_chip, true);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CloseBetMoney(_chip, true);
                }
            }
        }
        /// <summary>
        /// 显示自己的筹码加到应得部分
        /// </summary>
        /// <param name="_chip"></param>
        public void CloseBetMoney2(long _chip)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.CloseBetMoney(_chip, true);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.CloseBetMoney(_chip, true);
                }
            }
        }
        /// <summary>
        /// 重置节点和开局筹码
        /// </summary>
        public void ResetNodes()
        {
            // Resets both sections and the start-up chips regardless of mode.
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ReSetNodes();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ReSetNodes();
            }
            if (mPlayerStartUpChip != null)
            {
                mPlayerStartUpChip.ResetStartUpChips();
            }
        }
        /// <summary>
        /// 重置节点和开局筹码
        /// </summary>
        public void ResetNodes2()
        {
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.ReSetNodes();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.ReSetNodes();
            }
            if (mPlayerStartUpChip != null)
            {
                mPlayerStartUpChip.ResetStartUpChips();
            }
        }
        /// <summary>
        /// 聊天系统
        /// </summary>
        /// <param name="_text"></param>
        public void ShowMsg(string _text, float _time = -1f)
        {
            // Only the Game section shows messages, and only when it is a different object from
            // the Watch section. In Watch mode, or when both slots hold the same section, the call
            // is ignored.
            if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch && mMode == EnPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.ShowMsg(_text, _time);
            }
        }
        /// <summary>
        /// 设置玩家状态
        /// </summary>
        public void SetPlayerState2()
        {
            // Same steps as SetPlayerState: chips shown, sections reset, then chips hidden.
            ShowChips();
            if (mUIGame4PlayerPokerGame != null)
            {
                mUIGame4PlayerPokerGame.Reset();
            }
            if (mUIGame4PlayerPokerWatch != mUIGame4PlayerPokerGame && mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.Reset();
            }
            if (mPlayerMoveCor != null)
            {
                StopCoroutine(mPlayerMoveCor);
            }
            HideChips();
        }
        /// <summary>
        /// 开启另一个摄像机
        /// </summary>
        /// <param name="_toggle"></param>
        public void OpenTwiceCamera(bool _toggle)
        {
            // Routes the toggle to SetVerifyImage on the mode's section.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetVerifyImage(_toggle);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetVerifyImage(_toggle);
                }
            }
        }
        /// <summary>
        /// 开启另一个摄像机
        /// </summary>
        /// <param name="_toggle"></param>
        public void OpenTwiceCamera2(bool _toggle)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.SetVerifyImage(_toggle);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.SetVerifyImage(_toggle);
                }
            }
        }
        /// <summary>
        /// 停止发牌
        /// </summary>
        public void StopSendCard2()
        {
            UIGame5SendCardAnimation _sendCardAnimation = GetSendCardAnimation();
            if (_sendCardAnimation != null)
            {
                _sendCardAnimation.StopSendCards();
            }
        }
        /// <summary>
        /// 显示牌的类型
        /// </summary>
        /// <param name="_posX"></param>
        /// <param name="isShowType"></param>
        public void ShowCardType2(float _posX = 0, int isShowType = 0)
        {
            // Same as ShowCardType: Game passes true and Watch passes false as the last argument,
            // with no null check on either section.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.RefreshCardType(_posX, isShowType, true, true);
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                mUIGame4PlayerPokerWatch.RefreshCardType(_posX, isShowType, true, false);
            }
        }
        /// <summary>
        /// 游戏结束,清理数据
        /// </summary>
        /// <param name="_iTurnJetton"></param>
        public void GameOver(long _iTurnJetton)
        {
            // Order matters. The playing flag and seat panels are cleared first, then ClearData
            // zeroes mTurnAllChip, and only after that is the passed _iTurnJetton, not the cleared
            // total, added to the start-up chip when positive.
            mIsPlaying = false;
            if (mPokerRootObj != null)
            {
                mPokerRootObj.gameObject.SetActive(false);
            }
            // After the game the panels follow the same empty-seat rule as SetUp with a null
            // member: invite in Game mode, sit-down in Watch mode.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(true);
                }
                if (mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }
                if (mSitdownRootObj != null)
                {
                    ShowSitDown();
                }
            }
            HideChips();
            ClearData();
            Debug.LogError("iTurnJetton:" + _iTurnJetton);
            if (_iTurnJetton > 0)
                mPlayerStartUpChip.AddChip(EnStartUpChipState.FOLD, _iTurnJetton, true);
            // The Watch section is reset first, and the Game section only if it is a different
            // object, which includes a missing Watch section. The Watch section is then hidden,
            // while the Game section keeps its visibility.
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.Reset();
            }
            if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
            {
                mUIGame4PlayerPokerGame.Reset();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 游戏结束,清理数据
        /// </summary>
        /// <param name="_iTurnJetton"></param>
        public void GameOver2(long _iTurnJetton)
        {
            // Same sequence as GameOver.
            mIsPlaying = false;
            if (mPokerRootObj != null)
            {
                mPokerRootObj.gameObject.SetActive(false);
            }
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(true);
                }
                if (mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }
                if (mSitdownRootObj != null)
                {
                    ShowSitDown();
                }
            }
            HideChips();
            ClearData();
            Debug.LogError("iTurnJetton:" + _iTurnJetton);
            if (_iTurnJetton > 0)
                mPlayerStartUpChip.AddChip(EnStartUpChipState.FOLD, _iTurnJetton, true);
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.Reset();
            }
            if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch)
            {
                mUIGame4PlayerPokerGame.Reset();
            }
            if (mUIGame4PlayerPokerWatch != null)
            {
                mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 发牌
        /// </summary>
        public void StartSendCard2()
        {
            // Same mode-based lookup as StartSendCard.
            UIGame5SendCardAnimation _sendCardAnimation = GetSendCardAnimation();
            if (_sendCardAnimation != null)
            {
                _sendCardAnimation.StartSendCards();
            }
        }
        /// <summary>
        /// 获取发牌动画位置
        /// </summary>
        /// <returns></returns>
        public Transform GetSendCardTransPos()
        {
            // Returns the same transform as GetTargetChip for the mode's section.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    return mUIGame4PlayerPokerGame.GetTargetChip();
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    return mUIGame4PlayerPokerWatch.GetTargetChip();
                }
            }
            return null;
        }
        /// <summary>
        /// 进入游戏
        /// </summary>
        /// <param name="_master"></param>
        /// <param name="_infoChairID"></param>
        /// <param name="_roomID"></param>
        public void IntoGame(ClientProto.RoomMember _master, int _infoChairID, string _roomID)
        {
            // Same steps as SetUp(RoomMember, ...), apart from the fold handling in the Watch
            // branch.
            mChairID = _infoChairID;
            mRoomID = _roomID;
            //清理 可能上一局有押注的
            SetPlayerState();
            if (_master != null)
            {
                mID = _master.id;
                mName = _master.name;
                if (mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(true);
                }
                if (mInviteRootObj != null)
                {
                    mInviteRootObj.gameObject.SetActive(false);
                }
                if (mSitdownRootObj != null)
                {
                    mSitdownRootObj.gameObject.SetActive(false);
                }
                if (mMode == EnPlayerMode.enPlayerMode_Game)
                {
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
                    }
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        mUIGame4PlayerPokerGame.gameObject.SetActive(true);
                        mUIGame4PlayerPokerGame.SetMasterImage(_master);
                        SetPlayerIsFold(false);
                    }
                }
                else if (mMode == EnPlayerMode.enPlayerMode_Watch)
                {
                    if (mUIGame4PlayerPokerGame != null)
                    {
                        mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                    }
                    if (mUIGame4PlayerPokerWatch != null)
                    {
                        mUIGame4PlayerPokerWatch.gameObject.SetActive(true);
                        // Unlike SetUp, this Watch branch leaves the fold flag as it was.
                        mUIGame4PlayerPokerWatch.SetMasterImage(_master);
                    }
                }
            }
            else
            {
                if (mPokerRootObj != null)
                {
                    mPokerRootObj.gameObject.SetActive(false);
                }
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.gameObject.SetActive(false);
                }
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.gameObject.SetActive(false);
                }
                if (mMode == EnPlayerMode.enPlayerMode_Game)
                {
                    if (mInviteRootObj != null)
                    {
                        mInviteRootObj.gameObject.SetActive(true);
                    }
                    if (mSitdownRootObj != null)
                    {
                        mSitdownRootObj.gameObject.SetActive(false);
                    }
                }
                else if (mMode == EnPlayerMode.enPlayerMode_Watch)
                {
                    if (mInviteRootObj != null)
                    {
                        mInviteRootObj.gameObject.SetActive(false);
                    }
                    if (mSitdownRootObj != null)
                    {
                        ShowSitDown();
                    }
                }
            }
        }
        #endregion
        #region 按钮方法
        void BtnInviteFriend()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("DominoClick");
            Debug.Log("邀请好友");
        }
        void BtnSitdown()
        {
            // The room's private settings arrive as JSON inside the room-enter packet and are
            // parsed into FixRoomTexasInfo to get the minimum and maximum take-in.
            ClientProto.SC_CMD_ROOM_ENTER_body _body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
            DominoProto.FixRoomTexasInfo _infos = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(_body.roomInfo.fixRoomPrivate);
            // A balance below minGold shows the not-enough-money tip and returns before the click
            // sound and the page. This threshold is minGold, whereas ShowSitDown compares against
            // twice GetSitdownMoney.
            if (LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin < _infos.minGold)
            {
                GameManager.ShowMessage(LMMonoSingleton<LocManager>.GetInstance().GetText(game5locKey.KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH), GameManager.EnDialogType.enType_Tip);
                return;
            }
            Debug.Log("坐下:" + mChairID);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("DominoClick");
            long myMoney = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin;
            // The take-coin page receives the balance, the limits, the game id, the room id and
            // this panel's chair id. Nothing is passed if the page or its UITakeCoinPage component
            // is missing.
            GameObject TakeMoneyPage = UIPageManager.OpenPage(UIPageManager.TakeCoinPageForVerticalPath);
            if (TakeMoneyPage != null)
            {
                var takepageScript = TakeMoneyPage.GetComponent<UITakeCoinPage>();
                if (takepageScript != null)
                    takepageScript.showChips(myMoney, _infos.minGold, _infos.maxGold, _body.gameid, mRoomID, 1, mChairID, true, 0);
            }

            // The seat number comes from the object name: the second space-separated token with
            // its parentheses removed. Example: a name ending in " (3)" gives "3" and stores 3 in
            // the root's mCurSitNum, while a token that is not an integer makes TryParse store 0
            // there. The name must contain a space, so that index 1 exists.
            if (int.TryParse(gameObject.name.Split(' ')[1].Replace("(", string.Empty).Replace(")", string.Empty), out UIGame5Root.GetInstance().mCurSitNum))
            {
                MonoBehaviour.print("cur Click is " + UIGame5Root.GetInstance().mCurSitNum);
            }
            
        }
        #endregion

        /// <summary>
        /// 设置换位筹码状态
        /// </summary>
        public void SetTurnChipState()
        {
            // Same effect as TurnStart: only the bet type returns to 0.
            mBetState = 0;
        }
        /// <summary>
        /// 判断玩家是否存在
        /// </summary>
        /// <returns></returns>
        public bool GetIsPlayerExists2()
        {
            bool _isExists = false;
            // Same test as GetIsPlayerExists, reading the flag through GetIsPlayerPlaying.
            if (gameObject.activeSelf && GetIsPlayerPlaying())
            {
                _isExists = true;
            }
            return _isExists;
        }
        /// <summary>
        /// 是否在游玩
        /// </summary>
        public bool GetIsPlayerPlaying()
        {
            return mIsPlaying;
        }
        /// <summary>
        /// 是否在游玩
        /// </summary>
        public bool GetIsPlayerPlaying2()
        {
            return mIsPlaying;
        }

        /// <summary>
        /// 设置筹码等于中间的池
        /// </summary>
        /// <param name="_Pos"></param>
        /// <param name="_oldPos"></param>
        public void ShowPlayerChipLengthToPot2(long _Pos, long _oldPos, long _SplitChip)
        {
            // The second parameter is named _oldPos here and _IgnorePos in
            // ShowPlayerChipLengthToPot; both pass it in the same slot.
            if (mMode == EnPlayerMode.enPlayerMode_Game)
            {
                if (mUIGame4PlayerPokerGame != null)
                {
                    mUIGame4PlayerPokerGame.ShowChipLengthToPot(_Pos, _oldPos, _SplitChip);
                }
            }
            else if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                if (mUIGame4PlayerPokerWatch != null)
                {
                    mUIGame4PlayerPokerWatch.ShowChipLengthToPot(_Pos, _oldPos, _SplitChip);
                }
            }
        }

        /// <summary>
        /// 强制显示自己操作中
        /// </summary>
        internal void ShowSelfPending2(int _leftTime)
        {
            // Same visibility-based choice as ShowSelfPending.
            if (mUIGame4PlayerPokerGame != null && mUIGame4PlayerPokerGame.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerGame.ShowPending(GetIsPlayerZero(), _leftTime);
            }
            else if (mUIGame4PlayerPokerWatch != null && mUIGame4PlayerPokerWatch.gameObject.activeSelf)
            {
                mUIGame4PlayerPokerWatch.ShowPending(false, _leftTime);
            }
        }
        /// <summary>
        /// 获取弃牌的状态
        /// </summary>
        /// <returns></returns>
        public bool GetIsPlayerFold2()
        {
            return isPlayerFold;
        }

        /// <summary>
        /// 获取ID
        /// </summary>
        /// <returns></returns>
        public string GetPlayerId2()
        {
            return mID;
        }
        /// <summary>
        /// 设置弃牌的状态
        /// </summary>
        /// <param name="_state"></param>
        public void SetPlayerIsFold(bool _state)
        {
            // Set to true by ShowFold and ShowBankerHeadMove and cleared by SetUp, and by IntoGame
            // in Game mode. ShowFixedCards checks it.
            isPlayerFold = _state;
        }
        /// <summary>
        /// 设置弃牌的状态
        /// </summary>
        /// <param name="_state"></param>
        public void SetPlayerIsFold2(bool _state)
        {
            isPlayerFold = _state;
        }

        /// <summary>
        /// 发送消息--软显示
        /// </summary>
        /// <param name="_sendMsgId"></param>
        public void ShowShortWords(int _sendMsgId)
        {
            // Only Watch mode shows short words, and the Watch section is used without a null
            // check.
            if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                mUIGame4PlayerPokerWatch.ShowShortWords(_sendMsgId);
            }
        }
        /// <summary>
        /// 发送消息--软显示
        /// </summary>
        /// <param name="_sendMsgId"></param>
        public void ShowShortWords2(int _sendMsgId)
        {
            if (mMode == EnPlayerMode.enPlayerMode_Watch)
            {
                mUIGame4PlayerPokerWatch.ShowShortWords(_sendMsgId);
            }
        }
        /// <summary>
        /// 聊天系统
        /// </summary>
        /// <param name="_text"></param>
        /// <param name="_time"></param>
        public void ShowMsg2(string _text, float _time = -1f)
        {
            if (mUIGame4PlayerPokerGame != mUIGame4PlayerPokerWatch && mMode == EnPlayerMode.enPlayerMode_Game)
            {
                mUIGame4PlayerPokerGame.ShowMsg(_text, _time);
            }
        }

        public void ClearTurnChip()
        {
            // Zeroes only the round total; the bet type and the section displays stay unchanged.
            mTurnAllChip = 0;
        }

        public void ClearTurnChip2()
        {
            mTurnAllChip = 0;
        }

    }
}
