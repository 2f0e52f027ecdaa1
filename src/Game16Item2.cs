/*
 * Lets the player pick one of four bet options for a board section and turns that choice into a
 * bet code from 701 to 704, plus the odds shown on the button. Click listeners are added in
 * OnEnable and removed in OnDisable. A click runs ToogleChange. It lights that button's "Image"
 * child and hides the others. It stores the code and the odds parsed from the button's label, then
 * asks UIGame40Root to register the bet. OnMonNormal fills the labels from UIGame40Root, and
 * OnReset, OnSuccessLock and OnClearJetton drop the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game16Item2 : MonoBehaviour, IListenOdds
{
    [SerializeField]
    private Button[] toogleType;
    [SerializeField]
    private Text[] oddsT;

    private int curItemId;
    /// <summary>
    /// GameObject of the selected button, or null; ToogleChange compares the clicked button against
    /// it to spot a second click on the same option.
    /// </summary>
    private GameObject curBtn;

    /// <summary>
    /// Bet code returned by both GetBetType and GetBetId: 0 means nothing is selected, otherwise it
    /// is 700 plus typeLast.
    /// </summary>
    private int betType;
    private float odds;
    /// <summary>
    /// Code offset 1 to 4 of the selected option, not the button index; -1 means no option is
    /// selected.
    /// </summary>
    private int typeLast = -1;

    void Start()
    {

    }

    public int GetBetType()
    {
        return betType;
    }

    public void OnSuccessLock()
    {
        // The root's chips are reset first, then OnReset clears the local selection and highlight.
        UIGame40Root.GetIns().ResetChip();
        betType = 0;
        OnReset();

    }

    private void RegToggleClickEvent()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            var cur = i;
            toogleType[cur].onClick.AddListener(() => ToogleChange(cur));
        }
    }

    public float GetOdds()
    {
        return odds;
    }

    public float GetRoomOdds()
    {
        return odds;
    }

    private void ToogleChange(int id)
    {
        // Walks a fixed four buttons: the clicked one is toggled and every other one has its
        // highlight hidden, so at most one stays lit.
        for (int i = 0; i < 4; i++)
        {
            if (id == i)
            {
                // Deselecting does not clear curBtn, so the typeLast != -1 test is what lets a
                // later click on that same button select it again instead of toggling it off.
                if (typeLast != -1 && curBtn == toogleType[id].gameObject)
                {
                    typeLast = -1;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(false);
                    UIGame40Root.GetIns().ResetChip();
                    betType = 0;
                    odds = 0;
                }
                else
                {
                    toogleType[id].transform.Find("Image").gameObject.SetActive(true);
                    curBtn = toogleType[id].gameObject;
                    // Parses the whole label text as the odds; text that is not a number makes
                    // float.Parse throw, and the decimal separator follows the current culture.
                    odds = float.Parse(oddsT[id].text.Substring(0, oddsT[id].text.Length - 0));

                    // Button index to code offset: buttons 0, 1, 2, 3 give 3, 4, 1, 2, which
                    // matches the label order OnMonNormal fills.
                    switch (id)
                    {
                        case 0:
                            {
                                typeLast = 3;
                                break;
                            }
                        case 1:
                            {
                                typeLast = 4;
                                break;
                            }
                        case 2:
                            {
                                typeLast = 1;
                                break;
                            }
                        case 3:
                            {
                                typeLast = 2;
                                break;
                            }
                        default:
                            break;
                    }

                    // Example: clicking button 0 gives 700 + 3 = 703. The code is set before the
                    // game screen is told, which reads it for the bet slip.
                    betType = 700 + typeLast;
                    UIGame40Root.GetIns().SetClicked();
                    UIGame40Root.GetIns().PlayAni(curItemId);
                    UIGame40Root.GetIns().AddBetRoot();
                }

            }
            else
            {
                toogleType[i].transform.Find("Image").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// roomodds is not read. Group 9 odds come from UIGame40Root, and labels 2, 3, 0, 1 receive
    /// codes 701, 702, 703, 704, so each label carries the odds of the code its button produces.
    /// </summary>
    public void OnMonNormal(LotteryProto.oneRoom roomodds)
    {
        WriteAllCoinData.InitAllCoinDataValue(oddsT[2], UIGame40Root.GetIns().GetOddsByType(701, 9).odds);
        WriteAllCoinData.InitAllCoinDataValue(oddsT[3], UIGame40Root.GetIns().GetOddsByType(702, 9).odds);
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], UIGame40Root.GetIns().GetOddsByType(703, 9).odds);
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], UIGame40Root.GetIns().GetOddsByType(704, 9).odds);
    }

    /// <summary>
    /// Each pass copies the index into cur, so every lambda keeps its own button number. OnDisable
    /// removes all listeners, so enabling again does not stack duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            var cur = i;
            toogleType[cur].onClick.AddListener(() => ToogleChange(cur));
        }
    }

    public void SetItemId(int itemId)
    {
        curItemId = itemId;
    }

    /// <summary>
    /// Clears the bet code and, if a button is selected, hides its highlight and forgets it; odds
    /// and curItemId keep their values.
    /// </summary>
    public void OnReset()
    {
        betType = 0;
        if (curBtn != null)
        {
            curBtn.transform.Find("Image").gameObject.SetActive(false);
            curBtn = null;
            typeLast = -1;
        }
    }

    public void Init(int itemId)
    {
        curItemId = itemId;
    }

    private void UnRegToggleClickEven()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    public void OnClearJetton()
    {
        UIGame40Root.GetIns().ResetChip();
        betType = 0;
        OnReset();
    }

    public int GetBetId()
    {
        return betType;
    }

    /// <summary>
    /// Same toggle as ToogleChange, except the three root calls run before typeLast and betType are
    /// set, so during them betType still holds its previous value.
    /// </summary>
    private void ToogleChangeOffLine(int id)
    {
        for (int i = 0; i < 4; i++)
        {
            if (id == i)
            {
                if (typeLast != -1 && curBtn == toogleType[id].gameObject)
                {
                    typeLast = -1;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(false);
                    UIGame40Root.GetIns().ResetChip();
                    betType = 0;
                    odds = 0;
                }
                else
                {
                    toogleType[id].transform.Find("Image").gameObject.SetActive(true);
                    curBtn = toogleType[id].gameObject;
                    odds = float.Parse(oddsT[id].text.Substring(0, oddsT[id].text.Length - 0));
                    UIGame40Root.GetIns().SetClicked();
                    UIGame40Root.GetIns().PlayAni(curItemId);
                    UIGame40Root.GetIns().AddBetRoot();

                    switch (id)
                    {
                        case 0:
                            {
                                typeLast = 3;
                                break;
                            }
                        case 1:
                            {
                                typeLast = 4;
                                break;
                            }
                        case 2:
                            {
                                typeLast = 1;
                                break;
                            }
                        case 3:
                            {
                                typeLast = 2;
                                break;
                            }
                        default:
                            break;
                    }

                    betType = 700 + typeLast;
                }

            }
            else
            {
                toogleType[i].transform.Find("Image").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// RemoveAllListeners drops every runtime listener on these buttons, not only the ones OnEnable
    /// added.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    public void ResetSelfOffLine()
    {
        betType = 0;
        // Unity's object truth test is also false for a destroyed GameObject, not just for null.
        if (curBtn)
        {
            curBtn.transform.Find("Image").gameObject.SetActive(false);
            curBtn = null;
            typeLast = -1;
        }
    }

    /// <summary>
    /// Writes the labels exactly as OnMonNormal does.
    /// </summary>
    public void OnMonNormalOffLine(LotteryProto.oneRoom roomodds)
    {
        WriteAllCoinData.InitAllCoinDataValue(oddsT[2], UIGame40Root.GetIns().GetOddsByType(701, 9).odds);
        WriteAllCoinData.InitAllCoinDataValue(oddsT[3], UIGame40Root.GetIns().GetOddsByType(702, 9).odds);
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], UIGame40Root.GetIns().GetOddsByType(703, 9).odds);
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], UIGame40Root.GetIns().GetOddsByType(704, 9).odds);
    }
}
