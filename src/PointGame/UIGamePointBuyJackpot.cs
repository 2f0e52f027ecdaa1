/*
 * Lets the player pick one of three jackpot stake amounts and keeps the check marks in step with
 * the server. FlushBuyJackpot supplies the amounts and button labels. A button click checks the
 * account's coins and sends a buy request. OnSCBuyJackpot reads the reply, shows a tip, and marks
 * the chosen option here and on an optional paired instance. Button listeners exist only while the
 * object is enabled. The three amount fields stay 0 until FlushBuyJackpot runs.
 */
using DominoProto;
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
    public class UIGamePointBuyJackpot : MonoBehaviour
    {
        /// <summary>
        /// Optional second copy of this panel; a successful reply handled here also moves its check
        /// marks, so both panels show the same choice.
        /// </summary>
        [SerializeField] private UIGamePointBuyJackpot mSyncAnotherBuyScript = null;

        [SerializeField] private Button m500Button = null;
        [SerializeField] private Button m1000Button = null;
        [SerializeField] private Button m2000Button = null;

        [SerializeField] private Image m500CheckImg = null;
        [SerializeField] private Image m1000CheckImg = null;
        [SerializeField] private Image m2000CheckImg = null;
        [SerializeField] private Text m500Text = null;
        [SerializeField] private Text m1000Text = null;
        [SerializeField] private Text m2000Text = null;

        /// <summary>
        /// Amounts offered by the three buttons, in button order; set only by FlushBuyJackpot and
        /// compared by value in SetBuyJackpotChecked, so if two are equal the earlier one gets the
        /// check mark.
        /// </summary>
        private int mBuyJackpotMoney1 = 0;
        private int mBuyJackpotMoney2 = 0;
        private int mBuyJackpotMoney3 = 0;
        /// <summary>
        /// Label colour that Init applies to every option.
        /// </summary>
        Color mUnChooseColor = new Color(1, 1, 1, 1);
        Color mChooseColor = new Color(1, 0.8392157f, 0.09803922f, 1);

        /// <summary>
        /// Clears all check marks and resets label colours; it doesn't touch the amounts or button
        /// visibility.
        /// </summary>
        public void Init()
        {
            m500CheckImg.gameObject.SetActive(false);
            m1000CheckImg.gameObject.SetActive(false);
            m2000CheckImg.gameObject.SetActive(false);
            m500Text.color = mUnChooseColor;
            m1000Text.color = mUnChooseColor;
            m2000Text.color = mUnChooseColor;
        }

        void Start()
        {

        }

        /// <summary>
        /// Listeners are added here and removed in OnDisable, so each enable/disable cycle leaves
        /// exactly one handler per button.
        /// </summary>
        void OnEnable()
        {
            m500Button.onClick.AddListener(OnSelectBuyJackpot1);
            m1000Button.onClick.AddListener(OnSelectBuyJackpot2);
            m2000Button.onClick.AddListener(OnSelectBuyJackpot3);
        }

        /// <summary>
        /// Handles the first button; the second and third handlers repeat this with their own
        /// amount and check image.
        /// </summary>
        void OnSelectBuyJackpot1()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect( LMMonoSingleton<LocManager>.GetInstance().GetText(EffectName.DOMINO_CLICK) );

            AccountBaseInfo accountInfo = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
            // With no account info the click only plays the sound and sends nothing.
            if (accountInfo != null)
            {
                long my_money = accountInfo.coin;
                // The coin check is skipped when this option is already checked, so a player short
                // of coins can still send the request for the chosen amount. Example: coin 300,
                // amount 500 and unchecked shows the tip; the same values while checked sends 500.
                if (my_money < mBuyJackpotMoney1 && m500CheckImg.gameObject.activeSelf == false)
                {
                    ShowTip(LMMonoSingleton<LocManager>.GetInstance().GetText(KeyDefine.KEY_GAME5_BUY_JACKPOT_TIPS_0));
                    return;
                }
                else
                {
                    SendBuyJackpotToServer(mBuyJackpotMoney1);
                }
            }
        }

        void OnSelectBuyJackpot2()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(EffectName.DOMINO_CLICK));

            AccountBaseInfo accountInfo = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
            if (accountInfo != null)
            {
                long my_money = accountInfo.coin;
                if (my_money < mBuyJackpotMoney2 && m1000CheckImg.gameObject.activeSelf == false)
                {
                    ShowTip(LMMonoSingleton<LocManager>.GetInstance().GetText(KeyDefine.KEY_GAME5_BUY_JACKPOT_TIPS_0));
                    return;
                }
                else
                {
                    SendBuyJackpotToServer(mBuyJackpotMoney2);
                }
            }
        }

        void OnSelectBuyJackpot3()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(EffectName.DOMINO_CLICK));

            AccountBaseInfo accountInfo = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo();
            if (accountInfo != null)
            {
                long my_money = accountInfo.coin;
                if (my_money < mBuyJackpotMoney3 && m2000CheckImg.gameObject.activeSelf == false)
                {
                    ShowTip(LMMonoSingleton<LocManager>.GetInstance().GetText(KeyDefine.KEY_GAME5_BUY_JACKPOT_TIPS_0));
                    return;
                }
                else
                {
                    SendBuyJackpotToServer(mBuyJackpotMoney3);
                }
            }
        }

        /// <summary>
        /// Parses the JSON in the message body into the buy result. On success, a jackpotVal of 0
        /// picks the TIPS_4 text and clears every check mark. Any other value is formatted into
        /// TIPS_1 and checks the matching option here and on the paired panel. On failure only the
        /// TIPS_2 tip is shown, and the check marks stay as they were.
        /// </summary>
        public void OnSCBuyJackpot(ClientProto.SC_CMD_GAME_MESSAGE scMsg)
        {
            if (scMsg != null)
            {
                string strTips = string.Empty;

                DominoProto.SC_SUBS_BUY_JACKPOT jackpot = JsonUtility.FromJson<DominoProto.SC_SUBS_BUY_JACKPOT>(scMsg.body.privatedata);

                if (jackpot.result)
                {
                    if (jackpot.jackpotVal == 0)
                    {
                        strTips = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyDefine.KEY_GAME5_BUY_JACKPOT_TIPS_4);
                    }
                    else
                    {
                        strTips = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(KeyDefine.KEY_GAME5_BUY_JACKPOT_TIPS_1), jackpot.jackpotVal);
                    }

                    SetBuyJackpotChecked(jackpot.jackpotVal);

                    if (mSyncAnotherBuyScript != null)
                    {
                        mSyncAnotherBuyScript.SetBuyJackpotChecked(jackpot.jackpotVal);
                    }
                }
                else
                {
                    strTips = string.Format(LMMonoSingleton<LocManager>.GetInstance().GetText(KeyDefine.KEY_GAME5_BUY_JACKPOT_TIPS_2), jackpot.jackpotVal);
                }

                ShowTip(strTips);
            }
        }

        /// <summary>
        /// Values of 0 or below clear all three marks; a positive value that matches none of the
        /// amounts leaves the marks unchanged. Example with amounts 500/1000/2000: 1000 shows only
        /// the middle mark, 1500 changes nothing.
        /// </summary>
        public void SetBuyJackpotChecked(int val)
        {
            if (val <= 0)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(false);
            }
            //其他选择值
            else if (val == mBuyJackpotMoney1)
            {
                m500CheckImg.gameObject.SetActive(true);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if (val == mBuyJackpotMoney2)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(true);
                m2000CheckImg.gameObject.SetActive(false);
            }
            else if (val == mBuyJackpotMoney3)
            {
                m500CheckImg.gameObject.SetActive(false);
                m1000CheckImg.gameObject.SetActive(false);
                m2000CheckImg.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Stores the offered amounts and writes their formatted text. A button whose amount is 0
        /// or below is hidden, but nothing here shows it again, so a later call with a positive
        /// amount leaves that button hidden.
        /// </summary>
        public void FlushBuyJackpot(int val1, int val2, int val3)
        {
            mBuyJackpotMoney1 = val1;
            mBuyJackpotMoney2 = val2;
            mBuyJackpotMoney3 = val3;

            m500Text.text = WriteAllCoinData.coinFomat(val1); 
            m1000Text.text = WriteAllCoinData.coinFomat(val2);
            m2000Text.text = WriteAllCoinData.coinFomat(val3);


            if (val1 <=0)
            {
                m500Button.gameObject.SetActive(false);
            }
            if (val2 <= 0)
            {
                m1000Button.gameObject.SetActive(false);
            }
            if (val3 <= 0)
            {
                m2000Button.gameObject.SetActive(false);
            }
        }

        void ShowTip(string str)
        {
            GameManager.ShowMessage(str, GameManager.EnDialogType.enType_Tip);
        }

        /// <summary>
        /// Wraps the amount in JSON and sends it as a game message tagged with the current game id
        /// and the buy-jackpot sub-command.
        /// </summary>
        void SendBuyJackpotToServer(int val)
        {
            CS_SUBS_BUY_JACKPOT jackpot = new CS_SUBS_BUY_JACKPOT();
            jackpot.jackpotVal = val;
            string privateData = JsonUtility.ToJson(jackpot);
            // The answer comes back under the same sub-command, and the root hands it to
            // OnSCBuyJackpot.
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, RootForPointGame.SUB_BUY_JACKPOT, privateData);
        }

        void OnDisable()
        {
            m500Button.onClick.RemoveListener(OnSelectBuyJackpot1);
            m1000Button.onClick.RemoveListener(OnSelectBuyJackpot2);
            m2000Button.onClick.RemoveListener(OnSelectBuyJackpot3);
        }

        void OnDestroy()
        {
            m500Button = null;
            m1000Button = null;
            m2000Button = null;

            m500Text = null;
            m1000Text = null;
            m2000Text = null;
        }
    }
}
