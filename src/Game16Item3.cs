/*
 * Lets the player pick one of two bet options for a board section, with bet codes 601 and 602.
 * Click listeners are added in OnEnable and removed in OnDisable. A click runs ToogleChange. It
 * highlights the clicked button's "Image" child and hides the other. It sets the code and the odds
 * from the button's label, then registers the bet through UIGame40Root. A second click on the same
 * button deselects it and resets the chips. OnMonNormal writes both odds into the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game16Item3 : MonoBehaviour, IListenOdds
{
    [SerializeField]
    private Button[] toogleType;
    [SerializeField]
    private Text[] oddsT;

    private int curItemId;
    private GameObject curBtn;

    private int betType;
    private float odds;
    /// <summary>
    /// Index of the selected button, 0 or 1, or -1 for none; it both detects a repeat click and is
    /// added to 601 to form the bet code.
    /// </summary>
    private int typeLast = -1;

    void Start()
    {

    }

    public float GetOdds()
    {
        return odds;
    }

    private void OnEnable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            var cur = i;
            // cur is copied each pass so each lambda captures its own button index.
            toogleType[cur].onClick.AddListener(() => ToogleChange(cur));
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    public void Init(int itemId)
    {
        curItemId = itemId;
    }

    private void ToogleChange(int id)
    {
        // The loop is fixed at two buttons; the clicked one toggles and the other is always
        // hidden.
        for (int i = 0; i < 2; i++)
        {
            if (id == i)
            {
                // The match is on typeLast, and a deselect sets it to -1, so the next click on
                // either button selects that button.
                if (typeLast == id)
                {
                    typeLast = -1;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(false);
                    UIGame40Root.GetIns().ResetChip();
                    betType = 0;
                    odds = 0;
                }
                else
                {
                    typeLast = id;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(true);
                    curBtn = toogleType[id].gameObject;
                    // Example: button 1 gives 601 + 1 = 602, the code whose odds OnMonNormal wrote
                    // into label 1.
                    betType = 601 + typeLast;
                    // The whole label text is parsed; a non-numeric label makes float.Parse throw.
                    odds = float.Parse(oddsT[id].text.Substring(0, oddsT[id].text.Length - 0));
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

    public void OnSuccessLock()
    {
        UIGame40Root.GetIns().ResetChip();
        betType = 0;
        OnReset();
    }

    public void SetItemId(int id)
    {
        curItemId = id;
    }

    public void OnReset()
    {
        betType = 0;
        // typeLast is cleared whether or not a button is currently selected.
        typeLast = -1;
        if (curBtn != null)
        {
            curBtn.transform.Find("Image").gameObject.SetActive(false);
            curBtn = null;
        }
    }

    public void UnRegToggleClickEven()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    public int GetBetType()
    {
        return betType;
    }

    public void ResetSelfOffLine()
    {
        betType = 0;
        typeLast = -1;
        // Unity's truth test also treats a destroyed GameObject as absent.
        if (curBtn)
        {
            curBtn.transform.Find("Image").gameObject.SetActive(false);
            curBtn = null;
        }
    }

    private void RegToggleClickEvent()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            var cur = i;
            toogleType[cur].onClick.AddListener(() => ToogleChange(cur));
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

    public void OnMonNormal(LotteryProto.oneRoom roomodds)
    {
        // roomodds is not read; group 8 odds for 601 and 602 come from UIGame40Root. The local
        // odds hides the field, which this method leaves unchanged.
        int odds= UIGame40Root.GetIns().GetOddsByType(601, 8).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0],odds);
        odds = UIGame40Root.GetIns().GetOddsByType(602, 8).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1],odds);
    }

    /// <summary>
    /// Same steps as ToogleChange.
    /// </summary>
    private void ToogleChangeOffLine(int id)
    {
        for (int i = 0; i < 2; i++)
        {
            if (id == i)
            {
                if (typeLast == id)
                {
                    typeLast = -1;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(false);
                    UIGame40Root.GetIns().ResetChip();
                    betType = 0;
                    odds = 0;
                }
                else
                {
                    typeLast = id;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(true);
                    curBtn = toogleType[id].gameObject;
                    betType = 601 + typeLast;
                    odds = float.Parse(oddsT[id].text.Substring(0, oddsT[id].text.Length - 0));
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

    public float GetRoomOdds()
    {
        return odds;
    }

    /// <summary>
    /// Writes the labels exactly as OnMonNormal does.
    /// </summary>
    public void OnMonNormalOffLine(LotteryProto.oneRoom roomodds)
    {
        int odds = UIGame40Root.GetIns().GetOddsByType(601, 8).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], odds);
        odds = UIGame40Root.GetIns().GetOddsByType(602, 8).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], odds);
    }
}
