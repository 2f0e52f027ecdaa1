/*
 * Drives one seat's widget at a card table: avatar, name, coin balance, turn countdown ring,
 * played cards, remaining-card badge, pass marker, settlement badge and seat numbers. Outside code
 * pushes state in through public calls such as PlayerEnter, SetTurn, ShowPlayCards, ShowSettlement
 * and RestoreTable, and Update only drains the countdown that SetTurn starts. Seat rotation takes
 * two steps. SetStartPosition or SetStartPositionS places the widget on a seat place and records
 * selfSit, then MoveToSeat or MoveToSeatS tweens it through the seat places until it reaches
 * mPlayerPosition, and StopMove or StopMoveS can cut that tween short. When the seat equals the
 * root's mCurSitNum, the widget ends at a fixed head position and UIGame14Root is asked to show
 * the own hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Big2Proto;

namespace Game14
{
    /// <summary>
    /// ResetAll, SetRese, and SetBack without a card array all touch children 0 to 4 of fiveCard,
    /// so it needs at least five children, and head needs a child named ImgMask for SetWait.
    /// </summary>
    public class UIGame14Player : MonoBehaviour
    {
        /// <summary>
        /// 玩家头像
        /// </summary>
        [SerializeField]
        private Image head;
        /// <summary>
        /// sit按钮
        /// </summary>
        [SerializeField]
        private Button sit;
        /// <summary>
        /// 玩家倒计时
        /// </summary>
        [SerializeField]
        private Image time;
        /// <summary>
        /// 玩家金币
        /// </summary>
        [SerializeField]
        private Text coin;
        /// <summary>
        /// 玩家昵称
        /// </summary>
        [SerializeField]
        private Text playerName;
        /// <summary>
        /// pass动画
        /// </summary>
        [SerializeField]
        private GameObject pass;
        /// <summary>
        /// 单张
        /// </summary>
        [SerializeField]
        private GameObject singleCard;
        /// <summary>
        /// 对子
        /// </summary>
        [SerializeField]
        private GameObject doubleCard;
        /// <summary>
        /// 五张
        /// </summary>
        [SerializeField]
        private GameObject fiveCard;
        /// <summary>
        /// sit父节点
        /// </summary>
        [SerializeField]
        private GameObject seatParent;
        /// <summary>
        /// 等待图片
        /// </summary>
        [SerializeField]
        private GameObject waitImg;
        /// <summary>
        /// 座位号数字显示
        /// </summary>
        [SerializeField]
        private Image sitTableNum;

        /// <summary>
        /// The seat number beside the name: SetSit, SetPosition and the start-position methods give
        /// it the same SitNum sprite as sitTableNum, and SetBuyInMoney hides sitTableNum and shows
        /// this one.
        /// </summary>
        [SerializeField]
        private Image sitNameNum;

        /// <summary>
        /// 数字图集
        /// </summary>
        [SerializeField]
        private Sprite[] numImg;
        /// <summary>
        /// 开局发牌
        /// </summary>
        [SerializeField]
        private Transform cardNormal;
        /// <summary>
        /// 动画终点
        /// </summary>
        [SerializeField]
        private Vector3 Endpoint;
        /// <summary>
        /// 小翻牌动画终点
        /// </summary>
        [SerializeField]
        private Vector3 EndpointS;
        /// <summary>
        /// 发牌自己
        /// </summary>
        [SerializeField]
        private GameObject CardNum;
        /// <summary>
        /// 升起来的位置
        /// </summary>
        [SerializeField]
        private Transform mPlayerPosition;
        /// <summary>
        /// 玩家的金额
        /// </summary>
        [SerializeField]
        private Text myBet;
        /// <summary>
        /// 指针图片
        /// </summary>
        [SerializeField]
        private Image Arrow;
        /// <summary>
        /// 结算的特效
        /// </summary>
        [SerializeField]
        private GameObject ImgCoin;
        /// <summary>
        /// 结算胜利闪光特效
        /// </summary>
        [SerializeField]
        private GameObject winEffect;

        /// <summary>
        /// 玩家昵称  头像
        /// </summary>
        [SerializeField]
        private GameObject myDataOBj;

        /// <summary>
        /// 玩家弹个人信息
        /// </summary>
        [SerializeField]
        private Button mHeadButton;
        /// <summary>
        /// 聊天窗口
        /// </summary>
        [SerializeField]
        private UIGame14Talk mTalk;
        /// <summary>
        /// 当前玩家
        /// </summary>
        [SerializeField]
        private GameObject arrow;
        /// <summary>
        /// 玩家剩余牌数
        /// </summary>
        [HideInInspector]
        public int myCardNum = 13;
        /// <summary>
        /// 当前玩家头像
        /// </summary>
        private string mHead = "0";

        /// <summary>
        /// 当前房间ID
        /// </summary>
        private int mRoomId;
        /// <summary>
        /// 当前玩家钱数
        /// </summary>
        private long mCurMoney;
        /// <summary>
        /// 当前发牌数量
        /// </summary>
        private int dealCardNum;

        /// <summary>
        /// 房间玩家状态
        /// </summary>
        private ClientProto.RoomMember mRoomMember = new ClientProto.RoomMember();
        /// <summary>
        /// 玩家ID
        /// </summary>
        private string mID = string.Empty;
        /// <summary>
        /// 玩家座位号
        /// </summary>
        [HideInInspector]
        public int mCurPosition = -1;
        /// <summary>
        /// 玩家名称
        /// </summary>
        private string mName = string.Empty;
        /// <summary>
        /// 玩家进入游戏模式
        /// </summary>
        private PlayerMode mMode;
        /// <summary>
        /// 玩家弹出信息标识
        /// </summary>
        [HideInInspector]
        public bool isHavePop;
        /// <summary>
        /// 玩家自己的座位号
        /// </summary>
        [HideInInspector]
        public int selfSit = -1;

        /// <summary>
        /// Written only by SetSit. The move and stop methods copy it back into selfSit because
        /// SetStartPosition overwrites selfSit with a temporary start index.
        /// </summary>
        int mySelfSit = -1;

        /// <summary>
        /// Seconds left on the turn timer. Update lowers it each frame until it reaches zero.
        /// </summary>
        float countD = 0;
        /// <summary>
        /// Full turn length in seconds, used as the divisor for the ring's fill.
        /// </summary>
        float originalTime = 0;
        /// <summary>
        /// While true, Update drains countD and refreshes the ring. SetTurn sets it, and Update
        /// clears it at zero.
        /// </summary>
        bool gameStar;

        /// <summary>
        /// Whether this seat is in the current hand. After a move or stop, it decides if the card
        /// badge or seatParent is shown.
        /// </summary>
        bool isGaming;

        /// <summary>
        /// Total seconds for a whole seat walk, split evenly by path.Count. A three-point path
        /// gives 1/3 s per leg, so its two legs take 2/3 s.
        /// </summary>
        private float PLAYER_MOVE_TIME = 1f;

        /// <summary>
        /// Local position the own seat tweens to in the normal layout before ShowSelf snaps it to
        /// headRecive.
        /// </summary>
        Vector3 headTarget = new Vector3(47, -90, 0);

        /// <summary>
        /// Anchored position ShowSelf applies once the own seat's tween to headTarget ends.
        /// </summary>
        Vector2 headRecive = new Vector2(480, 8);

        /// <summary>
        /// Local position the own seat tweens to in the small layout.
        /// </summary>
        Vector3 headTargetS = new Vector3(197f, -790, 0);

        /// <summary>
        /// Local position ResetPlayerHeadPos applies after the small-layout tween to headTargetS
        /// ends.
        /// </summary>
        Vector3 headReciveS = new Vector3(495, -581, 0);
        private void OnEnable()
        {
            // Listeners are added on enable and removed on disable, so toggling the object never
            // stacks duplicate handlers. The head button is optional and checked for null.
            sit.onClick.AddListener(OnSitButtonClick);

            if (mHeadButton != null)
                mHeadButton.onClick.AddListener(OnHeadClick);
        }

        private void OnDisable()
        {
            sit.onClick.RemoveListener(OnSitButtonClick);

            if (mHeadButton != null)
                mHeadButton.onClick.RemoveListener(OnHeadClick);
        }

        private void Start()
        {

        }

        /// <summary>
        /// 点击坐下，打开补充钱数界面
        /// </summary>
        private void OnSitButtonClick()
        {
            // The room-entry packet supplies the game id, room id and room info. Its
            // fixRoomPrivate field is a JSON string that holds the buy-in limits.
            ClientProto.SC_CMD_ROOM_ENTER_body bdy = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
            ClientProto.FixRoomInfo fixroom = bdy.roomInfo;
            // minGold and maxGold from this parsed object bound the amount the take-coin page lets
            // the user pick.
            Big2Proto.FixRoomBig2Info fb2 = JsonUtility.FromJson<Big2Proto.FixRoomBig2Info>(fixroom.fixRoomPrivate);
            // The offered balance is the account's total coin, not the table chips held in jetton.
            mCurMoney = LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.coin;
            Debug.Log("当前我的钱为++++++++++++++" + mCurMoney);
            // The page's setup and the request below run only when the page actually opened.
            GameObject buyInObj = UIPageManager.OpenPage(UIPageManager.TakeCoinPageForVerticalPath);
            if (buyInObj != null)
            {
                UITakeCoinPage buyIn = buyInObj.GetComponent<UITakeCoinPage>();
                if (buyIn != null)
                {
                    // The page is opened in sit-down mode for this widget's seat, mCurPosition.
                    buyIn.showChips(mCurMoney, fb2.minGold, fb2.maxGold, bdy.gameid, bdy.roomid, UITakeCoinPage.OPENTYPE_SITDOWN, mCurPosition, false);
                }
                // Tells the server that the money-input page is open for this seat. The seat is
                // mCurPosition, so it must already be set by SetPosition or one of the
                // start-position methods.
                ClientProto.CS_OPEN_INPUT_MONEY request = new ClientProto.CS_OPEN_INPUT_MONEY() { cmd = 87, gameid = "14", sitNum = mCurPosition };
                string json = JsonUtility.ToJson(request);
                g_netMessage.SendMessage(json);
            }
        }

        /// <summary>
        /// 弹出玩家详细信息
        /// </summary>
        private void OnHeadClick()
        {
            // Plays the button sound and opens the profile page with mRoomMember. That object
            // holds name, icon and jetton from PlayerEnter, and ShowSettlement later updates its
            // jetton.
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            GameObject profileObj = UIPageManager.LoadPage(UIPageManager.Game14ProfilePagePath, "Game14");
            if (profileObj != null)
            {
                UIGame14ProfilePage page = profileObj.GetComponent<UIGame14ProfilePage>();
                if (page != null)
                {                    
                    page.ShowMember(mRoomMember);
                }
            }
        }
        private void Update()
        {
            // Fill is remaining over full time. After SetTurn(true, 15000, 9000), countD is 9 and
            // originalTime is 15, so the ring starts at 0.6 and empties over 9 s.
            if (gameStar)
            {
                countD = countD - Time.deltaTime;
                time.fillAmount = countD / originalTime;
                // At zero the timer stops and clamps, so the ring rests empty until SetTurn hides
                // it.
                if(countD <= 0)
                {
                    gameStar = false;
                    countD = 0;
                }   
            }
        }

        /// <summary>
        /// 重置玩家全部状态
        /// </summary>
        public void ResetAll()
        {
            // Full clear for an emptied seat. Unlike SetRese, it also wipes identity (mID, mName),
            // hides the avatar and name block, and resets the remaining count to 13.
            head.gameObject.SetActive(false);
            ImgCoin.SetActive(false);
            pass.SetActive(false);
            SetWait(false);
            time.gameObject.SetActive(false);
            ImgCoin.transform.localPosition = new Vector3(0, 0, 0);
            // Hides the five played-card slots. More slots beyond the fifth are left as they are.
            for (int i = 0; i < 5; i++)
            {
                fiveCard.transform.GetChild(i).gameObject.SetActive(false);
            }
            isHavePop = false;
            CardNum.SetActive(false);
            myDataOBj.SetActive(false);
            winEffect.SetActive(false);
            dealCardNum = 0;
            // Every dealt card back is hidden and returned to the local origin, so the next deal
            // tweens out from the same start.
            for (int i = 0; i < cardNormal.childCount; i++)
            {
                cardNormal.GetChild(i).gameObject.SetActive(false);
                cardNormal.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }
            mID = string.Empty;
            mName = string.Empty;
            // 13 is the starting count; DealCard shows its badge after the thirteenth card.
            myCardNum = 13;
        }

        /// <summary>
        /// 播方聊天内容
        /// </summary>
        /// <param name="mHead">判断输入框与常用语两种方式</param>
        /// <param name="mContent">聊天内容</param>
        /// <param name="talksprite">聊天图集</param>
        public void ShowTalk(bool mHead, string mContent, Sprite[] talksprite)
        {
            mTalk.ShowTalk(mHead, mContent, talksprite);
        }
        /// <summary>
        /// 设置玩家进入游戏方式
        /// </summary>
        /// <param name="mode">游戏模式</param>
        public void SetPlayerMode(PlayerMode mode)
        {
            mMode = mode;
            // The sit button appears only to a watcher and only on an empty seat. isHavePop marks
            // the seat as taken.
            if (mMode == PlayerMode.enPlayerMode_Watch && !isHavePop)
            {
                sit.gameObject.SetActive(true);
            }
            else
                sit.gameObject.SetActive(false);
        }
        /// <summary>
        /// 显示玩家昵称头像
        /// </summary>
        /// <param name="arrowShow"></param>
        public void ShowPlayerData(bool arrowShow)
        {
            // All five played-card slots are hidden whether the name block is being shown or
            // hidden.
            SetBack(false, null);
            myDataOBj.SetActive(arrowShow);
        }
        /// <summary>
        /// 玩家进入游戏
        /// </summary>
        public void PlayerEnter(ClientProto.RoomMember playerInfo, bool isInGame, ClientProto.SC_CMD_ROOM_SITDOWN_body memData = null)
        {
            // playerInfo.icon must be a decimal integer string, or int.Parse throws before the
            // rest of the seat is filled.
            playerName.text = playerInfo.name;
            Debug.LogError("Player:" + this.gameObject.name);
            head.gameObject.SetActive(true);
            mHead = playerInfo.icon;
            head.sprite = UIPageManager.getHeadSprite(int.Parse(playerInfo.icon));
            sit.gameObject.SetActive(false);
            seatParent.SetActive(true);
            // Marks the seat as taken. SetPlayerMode and the move methods read this flag to hide
            // the sit button and the seat number.
            isHavePop = true;
            mID = playerInfo.id;
            mName = playerInfo.name;
            mRoomMember.name = playerInfo.name;
            mRoomMember.icon = playerInfo.icon;
            mRoomMember.jetton = playerInfo.jetton;
            // The first settlement's count-up animation starts from this chip amount.
            mCurMoney = playerInfo.jetton;
            coin.text = WriteAllCoinData.coinFomat(playerInfo.jetton);
            ShowPlayerData(true);
            // An occupied seat hides its table seat number. PlayerLeave shows it again.
            sitTableNum.transform.parent.gameObject.SetActive(false);
            // Also sets the waiting mask and isGaming, which later decides whether the card badge
            // appears after a move.
            SetInGame(isInGame);
        }

        public void SetInGame(bool isInGame)
        {
            // A player out of the hand waits for the next one; isGaming decides whether the
            // card-count badge shows after a move.
            SetWait(!isInGame);
            isGaming = isInGame;
        }



        /// <summary>
        /// 玩家离开房间
        /// </summary>
        public void PlayerLeave()
        {
            // Frees the seat for the sit button and the move methods. mID and mName stay until
            // ResetAll clears them.
            isHavePop = false;
            head.gameObject.SetActive(false);
            seatParent.SetActive(false);
            if (mMode == PlayerMode.enPlayerMode_Watch)
            {
                // Only a watcher gets the sit button back on the vacated seat.
                sit.gameObject.SetActive(true);
            }
            winEffect.SetActive(false);
            sitTableNum.transform.parent.gameObject.SetActive(true);
            // Returns the head id to the same "0" the field starts with.
            mHead = "0";
        }

        /// <summary>
        /// 获取玩家id
        /// </summary>
        /// <returns></returns>
        public string GetId()
        {
            return mID;
        }

        /// <summary>
        /// 获取玩家head
        /// </summary>
        /// <returns></returns>
        public string GetHead()
        {
            return mHead;
        }

        /// <summary>
        /// 获取玩家name
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return mName;
        }
        /// <summary>
        /// 展示玩家结算胜利闪光特效
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowWinEffect(bool isShow)
        {
            winEffect.SetActive(isShow);
        }
        /// <summary>
        /// 展示玩家时间以及出牌状态
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="maxCountDown"></param>
        /// <param name="countDown"></param>
        public void SetTurn(bool isShow, int maxCountDown = 0, int countDown = 0)
        {
            // Times arrive in milliseconds and are stored in seconds for Update. With isShow
            // false, gameStar turns off, so the countdown stops and the ring is hidden.
            arrow.SetActive(isShow);

            countD =(float) countDown / 1000;
            originalTime = (float)maxCountDown / 1000;
            Debug.Log("当前的时间显示   位置为"+ mCurPosition);
            time.gameObject.SetActive(isShow);
            gameStar = isShow;
            // A new turn clears last round's pass marker and played cards for this seat.
            SetPass(false);
            SetBack(false,null);
        }
        public void ShowArrow(bool arrowShow)
        {
            arrow.SetActive(arrowShow);
        }

        /// <summary>
        /// 显示座位号
        /// </summary>
        /// <param name="show"></param>
        public void ShowSitNum(bool show)
        {
            sitTableNum.transform.parent.gameObject.SetActive(show);
        }
        
        /// <summary>
        /// 显示玩家卡牌内容
        /// </summary>
        /// <param name="cardNum">卡牌数组</param>
        /// <param name="cardCountNum">剩余牌数</param>
        public void ShowPlayCards(int[] cardNum, int cardCountNum)
        {
            // The count is stored before the null check, so a null card array still updates
            // myCardNum but leaves the badge alone.
            myCardNum = cardCountNum;
            if (cardNum == null)
                return;
            // Seat index 1 fills slots from the right. With two cards, slots 4 and 3 turn on, and
            // card 0 goes to slot 4 and card 1 to slot 3.
            if (selfSit == 1)
            {
                for (int i = 4; i >= 5 - cardNum.Length; i--)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = 0; i < cardNum.Length; i++)
                {
                    Debug.Log("玩家出的牌："+cardNum[i]);
                    fiveCard.transform.GetChild(4 - i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardSprite(cardNum[i]);
                }
            }
            else
            {
                // Every other seat fills from the left: card i goes to slot i.
                for (int i = 0; i < cardNum.Length; i++)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = 0; i < cardNum.Length; i++)
                {
                    Debug.Log("玩家出的牌：" + cardNum[i]);
                    fiveCard.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardSprite(cardNum[i]);
                }
            }
            // The row is pushed to z -300 and tweened back to 0 over 0.1 s. The card sound plays
            // when it lands.
            fiveCard.transform.localPosition = new Vector3(fiveCard.transform.localPosition.x, fiveCard.transform.localPosition.y, -300);
            fiveCard.transform.DOLocalMoveZ(0, .1f).OnComplete(()=> { UIGame14Root.GetInstance().PlayCardSound(); });
            ShowCarNumSprite(myCardNum);
        }


        /// <summary>
        /// 更换单双张图片
        /// </summary>
        /// <param name="cardCountNum">卡牌数量</param>

        public void ShowCarNumSprite(int cardCountNum)
        {
            // numImg is indexed by digit and needs at least 11 entries, because index 10 is used
            // for the single digit 1.
            myCardNum = cardCountNum;
            CardNum.SetActive(true);
            // Two-digit counts use doubleCard: its own sprite is the units digit, and its child
            // "Card" is set to numImg[1]. For 12, that gives numImg[2] beside numImg[1].
            if (cardCountNum >= 10)
            {
                singleCard.SetActive(false);
                doubleCard.SetActive(true);
                doubleCard.GetComponent<Image>().sprite = numImg[cardCountNum % 10];
                doubleCard.transform.Find("Card").GetComponent<Image>().sprite = numImg[1];
            }
            else
            {
                singleCard.SetActive(true);
                doubleCard.SetActive(false);
                // A count of 1 takes numImg[10] instead of numImg[1]. Any other count from 0 to 9
                // takes numImg[count].
                if (cardCountNum % 10 == 1)
                {
                    singleCard.GetComponent<Image>().sprite = numImg[10];
                }
                else
                {
                    singleCard.GetComponent<Image>().sprite = numImg[cardCountNum % 10];
                }
            }
        }

        /// <summary>
        /// 玩家补充钱数
        /// </summary>
        public void SetBuyInMoney(long buyMaxMoney, long curMoney, string curName, int curIndex = 0)
        {
            // Shows a seat as bought in: the amount goes in the bet text, the balance in the coin
            // text, and the badge is raised to y 35.
            playerName.text = curName;
            head.sprite = UIPageManager.getHeadSprite(curIndex);
            myBet.text = WriteAllCoinData.coinFomat(buyMaxMoney);
            ImgCoin.transform.localPosition = new Vector3(0, 35, 0);
            ImgCoin.SetActive(true);
            coin.text = WriteAllCoinData.coinFomat(curMoney);
            // Zero or more takes Arrows[0], and a negative amount takes Arrows[1]. ShowSettlement
            // uses the same rule.
            if (buyMaxMoney >= 0)
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
            }
            else
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
            }
            seatParent.SetActive(true);
            head.gameObject.SetActive(true);
            myDataOBj.SetActive(true);
            // The table seat number is hidden in favour of the one beside the name.
            sitTableNum.gameObject.SetActive(false);
            sitNameNum.gameObject.SetActive(true);
        }

        /// <summary>
        /// 玩家结算
        /// </summary>
        public void ShowSettlement(int winMoney, int totalMoney)
        {
            // The raw win amount shows first. SetBill replaces it with the formatted text about
            // 0.1 s later.
            myBet.text = winMoney.ToString();
            mRoomMember.jetton = totalMoney;
            // Exactly zero counts as a win: it gets Arrows[0] and the win flash.
            if (winMoney < 0)
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
            }
            else
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
                ShowWinEffect(true);
            }
            // The settlement starts counting from mCurMoney, the last amount known, and counts up to
            // totalMoney, which the next settlement then starts from.
            StartCoroutine(SetBill(true, winMoney, totalMoney, mCurMoney));
            mCurMoney = totalMoney;
        }

        /// <summary>
        /// 展示玩家结算的动画
        /// </summary>
        private IEnumerator SetBill(bool isShow, long maxMoney, long moneyCount, long startMoney = 0)   // 结算效果   
        {
            // The short wait comes before the badge appears. StopMove's StopAllCoroutines and
            // SetRese can cancel it in this window, before the count-up starts.
            yield return new WaitForSeconds(0.1f);
            ImgCoin.SetActive(isShow);
            // The text is reset to local origin before the 20-unit right shift below, so repeated
            // settlements do not drift.
            myBet.transform.localPosition = new Vector3(0, 0, 0);

            myBet.text = WriteAllCoinData.coinFomat(maxMoney);
            // The badge is sized from the formatted text's preferred width. With a width of 100,
            // the badge becomes 160 by 25, the coin icon sits at x -46, and the arrow sits at x
            // -70.
            float preWidth = myBet.preferredWidth;
            myBet.transform.localPosition = new Vector3(myBet.transform.localPosition.x + 20, myBet.transform.localPosition.y, 0);
            ImgCoin.GetComponent<RectTransform>().sizeDelta = new Vector2(preWidth + 60, 25);
            ImgCoin.transform.Find("Image").localPosition = new Vector3(-(preWidth / 2 - 4), 0, 0);
            ImgCoin.transform.Find("ImgArrow").localPosition = new Vector3(-(preWidth / 2 + 20), 0, 0);
            // The coin badge rises to y 40 over one second, and then the coin text counts from
            // startMoney to moneyCount.
            ImgCoin.transform.DOLocalMoveY(40, 1).OnComplete(() =>
            {
                coin.TweenNumber(startMoney, moneyCount, true);
            });
        }

        /// <summary>
        /// 播放玩家行为动画
        /// </summary>
        public void SetPass(bool show)
        {
            // Only toggles the pass marker. SetTurn and SetRese turn it off again.
            pass.SetActive(show);
        }
        /// <summary>
        /// 玩家等待开始
        /// </summary>
        /// <param name="waitPass"></param>
        public void SetWait(bool waitPass)
        {
            // The waiting image and the head's ImgMask child always switch together.
            waitImg.SetActive(waitPass);
            head.transform.Find("ImgMask").gameObject.SetActive(waitPass);
        }
        /// <summary>
        /// 玩家进入房间初始化
        /// </summary>
        /// <param name="curIndex">座位号</param>

        public void SetSit(int curIndex)
        {
            // The only place mySelfSit is written, so this seat index is where StopMove snaps back
            // and what the move methods restore into selfSit.
            mCurPosition = curIndex;
            selfSit = curIndex;
            mySelfSit = curIndex;
            // SitNum is indexed at seat plus one, so seat -1 maps to SitNum[0] and seat 0 to
            // SitNum[1].
            sitTableNum.sprite = UIGame14Root.GetInstance().SitNum[curIndex + 1];
            sitNameNum.sprite = UIGame14Root.GetInstance().SitNum[curIndex + 1];
        }

        /// <summary>
        /// 设置座位号
        /// </summary>
        /// <param name="position">座位号</param>
        public void SetPosition(int position = -1)
        {
            // The default -1 picks SitNum[0]. selfSit and mySelfSit are left unchanged.
            mCurPosition = position;
            sitTableNum.sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
        }

        /// <summary>
        /// 设置座位号图片
        /// </summary>
        /// <param name="curIndex">座位号</param>
        public void SetSitImage(int curIndex)
        {
            // Sets the sprites of the children named "Image" under both seat-number images, not
            // the images themselves, then shows the table one.
            sitTableNum.transform.Find("Image").GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[curIndex + 1];
            sitNameNum.transform.Find("Image").GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[curIndex + 1];
            sitTableNum.gameObject.SetActive(true);
        }

        /// <summary>
        /// 设置玩家初始位置
        /// </summary>
        /// <param name="position">座位号</param>
        /// <param name="sitIndex">位置序号</param>
        public void SetStartPosition(int position = -1, int sitIndex = -1)
        {
            // seatParent stays hidden until a move method finishes. A position of -1 puts the
            // widget straight on mPlayerPosition; otherwise it goes to seat place sitIndex.
            seatParent.SetActive(false);
            mCurPosition = position;
            sitTableNum.sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            // selfSit becomes the walk's starting index for MoveToSeat. mySelfSit keeps the real
            // seat so it can be restored.
            selfSit = sitIndex;
            transform.position = position == -1 ? mPlayerPosition.position : UIGame14Root.GetInstance().GetSeatPlace(sitIndex).position;
            Debug.Log(position + "    " + sitIndex);
        }

        /// <summary>
        /// 设置玩家初始位置（小位置）
        /// </summary>
        /// <param name="position">座位号</param>
        /// <param name="sitIndex">位置序号</param>
        public void SetStartPositionS(int position = -1, int sitIndex = -1)
        {
            // Same as SetStartPosition, but it takes seat places from the small layout for
            // MoveToSeatS.
            seatParent.SetActive(false);
            mCurPosition = position;
            sitTableNum.sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            selfSit = sitIndex;
            transform.position = position == -1 ? mPlayerPosition.position : UIGame14Root.GetInstance().GetSeatPlaceS(sitIndex).position;
            Debug.Log(position + "    " + sitIndex);
        }

        /// <summary>
        /// 玩家移动到自己的座位
        /// </summary>
        public void MoveToSeat()
        {
            // With a negative start index nothing moves, and selfSit is not restored.
            if (selfSit < 0)
                return;
            List<Transform> path = new List<Transform>();
            bool arrived = false;
            sitTableNum.transform.parent.gameObject.SetActive(false);
            // Walks seat places upward from selfSit to 3, then wraps from 0. It stops right after
            // adding the place whose position equals mPlayerPosition, using Unity's approximate
            // Vector3 equality. With selfSit 2 and the target at place 0, the path is places 2, 3
            // and 0.
            for (int i = selfSit; i < 4 && !arrived; i++)
            {
                path.Add(UIGame14Root.GetInstance().GetSeatPlace(i));
                if (path[path.Count - 1].position == mPlayerPosition.position)
                    arrived = true;
            }
            for (int i = 0; i < selfSit && !arrived; i++)
            {
                path.Add(UIGame14Root.GetInstance().GetSeatPlace(i));
                if (path[path.Count - 1].position == mPlayerPosition.position)
                    arrived = true;
            }
            // A single point means the start already is the target, so no tween runs and the
            // finish is applied at once.
            if (path.Count > 1)
            {
                float stepTime = PLAYER_MOVE_TIME / path.Count;
                Sequence sequence = DOTween.Sequence();
                // The id lets StopMove kill this walk by "Move" plus mCurPosition, so mCurPosition
                // must not change while it runs.
                sequence.SetId("Move" + mCurPosition);
                // The card badge and win flash stay hidden during the walk. The finish step
                // decides whether the badge comes back.
                CardNum.SetActive(false);
                winEffect.SetActive(false);
                if (path.Count > 2)
                {
                    for (int i = 1; i < path.Count; i++)
                    {
                        int index = i;
                        bool isLast = index == path.Count - 1;
                        // Append returns the sequence, so OnComplete sets the sequence's single
                        // completion callback. Each pass replaces it, and the one kept is from the
                        // last pass, where isLast is true.
                        sequence.Append(transform.DOMove(path[index].position, stepTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            if (isLast)
                            {
                                seatParent.SetActive(true);
                                // Only the own seat tweens on to the head position and shows its
                                // hand. Other seats show the card badge only if they are in the
                                // hand.
                                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                                    MoveToHeadTarget(stepTime);
                                else
                                    CardNum.SetActive(isGaming);
                            }
                            // The table seat number reappears only on an empty seat.
                            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        });
                    }
                }
                else
                {
                    sequence.Append(transform.DOMove(path[1].position, stepTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        seatParent.SetActive(true);
                        if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                            MoveToHeadTarget(stepTime);
                        else
                            CardNum.SetActive(isGaming);
                        sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                    });
                }
            }
            else
            {
                seatParent.SetActive(true);
                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                    MoveToHeadTarget(1f);
                else
                    CardNum.SetActive(isGaming);
                sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            }
            path.Clear();
            // Puts back the real seat index that SetStartPosition replaced with the start index.
            selfSit = mySelfSit;
        }

        /// <summary>
        /// 玩家移动到自己的座位（小位置）
        /// </summary>
        public void MoveToSeatS()
        {
            if (selfSit < 0)
                return;
            // Unlike MoveToSeat, this shows the name and avatar block right away if the seat is
            // taken.
            myDataOBj.SetActive(isHavePop);
            sitTableNum.transform.parent.gameObject.SetActive(false);
            List<Transform> path = new List<Transform>();
            bool arrived = false;
            // The same wrap-around path search as MoveToSeat, using the small-layout seat places.
            for (int i = selfSit; i < 4 && !arrived; i++)
            {
                path.Add(UIGame14Root.GetInstance().GetSeatPlaceS(i));
                if (path[path.Count - 1].position == mPlayerPosition.position)
                    arrived = true;
            }
            for (int i = 0; i < selfSit && !arrived; i++)
            {
                path.Add(UIGame14Root.GetInstance().GetSeatPlaceS(i));
                if (path[path.Count - 1].position == mPlayerPosition.position)
                    arrived = true;
            }
            if (path.Count > 1)
            {
                float stepTime = PLAYER_MOVE_TIME / path.Count;
                Sequence sequence = DOTween.Sequence();
                // A separate "MoveS" id keeps StopMoveS from killing a normal-layout walk.
                sequence.SetId("MoveS" + mCurPosition);
                CardNum.SetActive(false);
                winEffect.SetActive(false);
                if (path.Count > 2)
                {
                    for (int i = 1; i < path.Count; i++)
                    {
                        int index = i;
                        bool isLast = index == path.Count - 1;
                        // As in MoveToSeat, only the last pass's callback is kept, so this runs
                        // once when the whole sequence ends.
                        sequence.Append(transform.DOMove(path[index].position, stepTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                            if (isLast)
                            {
                                seatParent.SetActive(true);
                                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                                    MoveToHeadTargetS(stepTime);
                                else
                                    CardNum.SetActive(isGaming);
                            }
                        });
                    }
                }
                else
                {
                    sequence.Append(transform.DOMove(path[1].position, stepTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        seatParent.SetActive(true);
                        sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                            MoveToHeadTargetS(stepTime - 0.1f);
                        else
                            CardNum.SetActive(isGaming);
                    });
                }
            }
            else
            {
                seatParent.SetActive(true);
                sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                    MoveToHeadTargetS(0.9f);
                else
                    CardNum.SetActive(isGaming);
            }
            path.Clear();
            selfSit = mySelfSit;
        }

        /// <summary>
        /// 停止移动，直接到自己的座位
        /// </summary>
        public void StopMove()
        {
            // Also stops a pending SetBill settlement coroutine. Then the walk tween is killed and
            // the widget snaps to the seat place of mySelfSit.
            StopAllCoroutines();
            DOTween.Kill("Move" + mCurPosition);
            // A zero-second tween still completes through the head-target callback, so the own
            // hand is still shown.
            if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                MoveToHeadTarget(0f);
            else
                seatParent.SetActive(isGaming);
            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            transform.position = UIGame14Root.GetInstance().GetSeatPlace(mySelfSit).position;
            selfSit = mySelfSit;
        }

        /// <summary>
        /// 停止移动，直接到自己的座位（小位置）
        /// </summary>
        public void StopMoveS()
        {
            // Unlike StopMove, coroutines keep running, so a pending settlement animation still
            // plays.
            DOTween.Kill("MoveS" + mCurPosition);
            if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                MoveToHeadTargetS(0f);
            else
                seatParent.SetActive(isGaming);
            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            transform.position = UIGame14Root.GetInstance().GetSeatPlaceS(mySelfSit).position;
            selfSit = mySelfSit;
        }

        /// <summary>
        ///  玩家当前卡牌内容
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="cardNum"></param>
        public void SetBack(bool isShow, int[] cardNum)
        {

            // With cards, only the first cardNum.Length slots get sprites and visibility, and
            // slots past that are left as they are. Without cards, all five slots are toggled.
            if (cardNum != null)
            {
                for (int i = 0; i < cardNum.Length; i++)
                {
                    fiveCard.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardSprite(cardNum[i]);
                    fiveCard.transform.GetChild(i).gameObject.SetActive(isShow);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(isShow);
                }
            }
        }
        /// <summary>
        /// 初始化重置玩家状态
        /// </summary>
        public void SetRese()
        {
            // A between-hands clear that keeps the seat's identity, avatar and seat number.
            // Stopping coroutines cancels a pending SetBill.
            StopAllCoroutines();
            isGaming = false;
            pass.SetActive(false);
            SetWait(false);
            ImgCoin.SetActive(false);
            CardNum.SetActive(false);
            ImgCoin.transform.localPosition = new Vector3(0, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                fiveCard.transform.GetChild(i).gameObject.SetActive(false);
            }
            ShowWinEffect(false);
            dealCardNum = 0;
        }

        /// <summary>
        /// 发牌
        /// </summary>
        public void DealCard(bool cardFace)
        {
            // Each call reveals the next card back in order and tweens it over 0.5 s, to Endpoint
            // when cardFace is true and to EndpointS otherwise.
            cardNormal.GetChild(dealCardNum).gameObject.SetActive(true);
            cardNormal.GetChild(dealCardNum).DOLocalMove(cardFace ? Endpoint : EndpointS, 0.5f);
            dealCardNum++;
            // Only the thirteenth card shows the remaining-count badge, with the value 13.
            if (dealCardNum == 13)
            {
                ShowCarNumSprite(dealCardNum);
            }
        }

        /// <summary>
        /// 清空发牌
        /// </summary>
        public void ClearDealCards()
        {
            // Resets the deal counter and returns every card back to the origin, so the next
            // round's DealCard starts at child 0.
            doubleCard.SetActive(true);
            dealCardNum = 0;
            for (int i = 0; i < cardNormal.childCount; i++)
            {
                cardNormal.GetChild(i).gameObject.SetActive(false);
                cardNormal.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }
        }

        /// <summary>
        /// 玩家恢复桌面
        /// </summary>
        /// <param name="chairStatus"></param>
        public void RestoreTable(ChairStatus chairStatus)
        {
            // Rebuilds a seat from server state, for example after reconnecting. playCardList must
            // not be null, since its Length is read first.
            int cardNum = chairStatus.playCardList.Length;
            if (chairStatus.isPlaying)
            {
                // A seat that has acted shows its cards. A seat that acted with an empty list
                // shows the pass marker. PA_DEFAULT means not yet acted, so nothing is drawn.
                if (chairStatus.playerAction != PLAYER_ACTION.PA_DEFAULT)
                {
                    if (cardNum > 0)
                    {
                        SetBack(true, chairStatus.playCardList);
                    }
                    else
                    {
                        SetBack(false, null);
                        SetPass(true);
                    }
                }
                else
                {
                    Debug.Log("等待出牌");
                }
                ShowCarNumSprite(chairStatus.cardCount);
            }
            // Set even when not playing, so later moves show the card badge correctly.
            isGaming = chairStatus.isPlaying;
        }

        public void SetSitShow(bool show)
        {
            sit.gameObject.SetActive(show);
            // ResetAll never touches the sit button, so the visibility set just above stays.
            ResetAll();
        }

        /// <summary>
        /// 移动到指定位置
        /// </summary>
        private void MoveToHeadTarget(float moveTime)
        {
            ((RectTransform)transform).DOLocalMove(headTarget, moveTime).OnComplete(() =>
            {
                // The own seat reaches the head target before its hand is shown.
                ShowSelf();
            });
        }
        /// <summary>
        /// Snaps the widget to headRecive, then passes the account info and the game status parsed
        /// from the room's fixRoomPrivate JSON to UIGame14Root.ShowOwnHand.
        /// </summary>
        private void ShowSelf()
        {
            ClientProto.AccountBaseInfo data = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
            ClientProto.SC_CMD_ROOM_ENTER_body bdy = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
            ClientProto.FixRoomInfo fixroom = bdy.roomInfo;

            Big2Proto.FixRoomBig2Info fb2 = JsonUtility.FromJson<Big2Proto.FixRoomBig2Info>(fixroom.fixRoomPrivate);
            Big2Proto.SC_SUBS_GAME_STATUS gameStatus = fb2.gameStatus;
            (transform.GetComponent<RectTransform>()).anchoredPosition = headRecive;
            // The root is handed the account data plus the game status read from the room-entry
            // packet, not this widget's state.
            UIGame14Root.GetInstance().ShowOwnHand(data, gameStatus);
        }

        /// <summary>
        /// 移动到最后位置
        /// </summary>
        private void MoveToHeadTargetS(float moveTime)
        {
            ((RectTransform)transform).DOLocalMove(headTargetS, moveTime).OnComplete(() =>
            {
                // The small layout only repositions the widget at the end and does not call
                // ShowOwnHand.
                ResetPlayerHeadPos();
            });
        }

        /// <summary>
        /// Sets a local position directly, unlike ShowSelf, which sets the anchored position.
        /// </summary>
        private void ResetPlayerHeadPos()
        {
            transform.localPosition = headReciveS;
        }
    }
}
