/*
 * Handles a two-option bet for one of several indexed board sections, and the bet codes depend on
 * the section: itemId * 2 + 901 and + 902. OnMonNormal2 stores itemId and writes both options'
 * group 11 odds from UIGame40Root into the labels. Until it runs, itemId is 0 and clicks give 901
 * or 902. Clicks are wired in OnEnable and go to ToogleChange, which highlights one button, sets
 * the code and odds and registers the bet. curItemId, set by Init or SetItemId, is a separate
 * value that only goes to PlayAni.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game16Item4 : MonoBehaviour, IListenOdds
{
    [SerializeField]
    private Button[] toogleType;
    [SerializeField]
    private Text[] oddsT;

    /// <summary>
    /// Index passed to UIGame40Root.PlayAni; it does not enter the bet code.
    /// </summary>
    private int curItemId;
    private GameObject curBtn;

    private int betType;
    /// <summary>
    /// Section index used in the bet codes; only OnMonNormal2 and OnMonNormalOffLine2 set it.
    /// </summary>
    private int itemId;
    private float odds;

    private int typeLast = -1;

    public void SetItemId(int itemId)
    {
        curItemId = itemId;
    }

    public void Init(int itemId)
    {
        curItemId = itemId;
    }

    public int GetBetType()
    {
        return betType;
    }

    void Start()
    {

    }

    private void UnRegToggleClickEven()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    private void ToogleChange(int id)
    {
        // Fixed at two buttons; the one not clicked always has its highlight hidden.
        for (int i = 0; i < 2; i++)
        {
            if (id == i)
            {
                // A repeat click on the selected button deselects it; local state is cleared
                // before the root's chips are reset.
                if (typeLast == id)
                {
                    typeLast = -1;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(false);
                    betType = 0;
                    odds = 0;
                    UIGame40Root.GetIns().ResetChip();
                }
                else
                {
                    typeLast = id;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(true);
                    curBtn = toogleType[id].gameObject;
                    // Example: itemId 2 and button 1 give 2 * 2 + 901 + 1 = 906, the code
                    // OnMonNormal2 wrote into label 1.
                    betType = itemId * 2 + 901 + typeLast;
                    // Parses the whole label text; a non-numeric label makes float.Parse throw.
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
                    betType = 0;
                    odds = 0;
                    UIGame40Root.GetIns().ResetChip();
                }
                else
                {
                    typeLast = id;
                    toogleType[id].transform.Find("Image").gameObject.SetActive(true);
                    curBtn = toogleType[id].gameObject;
                    betType = itemId * 2 + 901 + typeLast;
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

    public float GetOdds()
    {
        return odds;
    }

    public float GetRoomOdds()
    {
        return odds;
    }

  

    private void OnEnable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            var cur = i;
            toogleType[cur].onClick.AddListener(() => ToogleChange(cur));
        }
    }

    public void OnReset()
    {
        betType = 0;
        // typeLast is reset only when a button is currently selected.
        if (curBtn != null)
        {
            curBtn.transform.Find("Image").gameObject.SetActive(false);
            curBtn = null;
            typeLast = -1;
        }
    }



    public void OnMonNormalOffLine(LotteryProto.oneRoom roomodds)
    {
    }

    private void OnDisable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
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

    /// <summary>
    /// Empty: this class gets its odds and section index through OnMonNormal2.
    /// </summary>
    public void OnMonNormal(LotteryProto.oneRoom roomodds)
    {
        
    }

    public void OnMonNormal2(List<LotteryProto.roomOdds> roomodds, int itemId)
    {
        this.itemId = itemId;
        // The local odds hides the field. The label texts written here are what ToogleChange later
        // parses as the odds.
        int odds = UIGame40Root.GetIns().GetOddsByType(itemId * 2 + 901, 11).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], odds);
        odds = UIGame40Root.GetIns().GetOddsByType(itemId * 2 + 902, 11).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], odds);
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

    public void ResetSelfOffLine()
    {
        betType = 0;
        // Unity's truth test also treats a destroyed GameObject as absent.
        if (curBtn)
        {
            curBtn.transform.Find("Image").gameObject.SetActive(false);
            curBtn = null;
            typeLast = -1;
        }
    }

    /// <summary>
    /// Same as OnMonNormal2: stores itemId and writes both labels.
    /// </summary>
    public void OnMonNormalOffLine2(List<LotteryProto.roomOdds> roomodds,int itemId)
    {
        this.itemId = itemId;
        int odds = UIGame40Root.GetIns().GetOddsByType(itemId * 2 + 901, 11).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], odds);
        odds = UIGame40Root.GetIns().GetOddsByType(itemId * 2 + 902, 11).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], odds);
    }
}
