/*
 * Handles a three-option bet for one of several indexed board sections, with codes itemId * 3 +
 * 1001, + 1002 and + 1003. OnMonNormal2 stores itemId and writes the three group 12 odds from
 * UIGame40Root into the labels. Until it runs, itemId is 0 and codes start at 1001. Clicks are
 * wired in OnEnable and go to ToogleChange, which highlights one button, sets the code and odds
 * and registers the bet. OnReset, OnClearJetton and OnSuccessLock drop the choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game16Item5 : MonoBehaviour, IListenOdds
{
    [SerializeField]
    private Button[] toogleType;
    [SerializeField]
    private Text[] oddsT;

    /// <summary>
    /// Index passed to PlayAni; separate from itemId.
    /// </summary>
    private int curItemId;
    private GameObject curBtn;

    private int betType;
    /// <summary>
    /// Section index that spaces the codes three apart per section; set only by the two
    /// OnMonNormal2 variants.
    /// </summary>
    private int itemId;
    private float odds;
    /// <summary>
    /// Index 0 to 2 of the selected button, or -1 for none.
    /// </summary>
    private int typeLast = -1;

    /// <summary>
    /// Clears the bet code and, only if a button is selected, hides its highlight and resets curBtn
    /// and typeLast.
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

    /// <summary>
    /// roomodds is not read. Example: itemId 1 writes the odds of codes 1004, 1005 and 1006 into
    /// labels 0, 1 and 2.
    /// </summary>
    public void OnMonNormal2(List<LotteryProto.roomOdds> roomodds, int itemId)
    {
        this.itemId = itemId;
        int _odds = UIGame40Root.GetIns().GetOddsByType(itemId * 3 + 1001, 12).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], _odds);
        _odds = UIGame40Root.GetIns().GetOddsByType(itemId * 3 + 1002, 12).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], _odds);
        _odds = UIGame40Root.GetIns().GetOddsByType(itemId * 3 + 1003, 12).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[2], _odds);
    }

    /// <summary>
    /// Same as OnMonNormal2.
    /// </summary>
    public void OnMonNormalOffLine2(List<LotteryProto.roomOdds> roomodds, int itemId)
    {
        this.itemId = itemId;
        int _odds = UIGame40Root.GetIns().GetOddsByType(itemId * 3 + 1001, 12).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[0], _odds);
        _odds = UIGame40Root.GetIns().GetOddsByType(itemId * 3 + 1002, 12).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[1], _odds);
        _odds = UIGame40Root.GetIns().GetOddsByType(itemId * 3 + 1003, 12).odds;
        WriteAllCoinData.InitAllCoinDataValue(oddsT[2], _odds);
    }

    public float GetOdds()
    {
        return odds;
    }

    void Start()
    {

    }

    public float GetRoomOdds()
    {
        return odds;
    }

    public int GetBetType()
    {
        return betType;
    }

    private void UnRegToggleClickEven()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    public void SetItemId(int itemId)
    {
        curItemId = itemId;
    }

    public void Init(int itemId)
    {
        curItemId = itemId;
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

    private void ToogleChange(int id)
    {
        // Fixed at three buttons; every one not clicked has its highlight hidden.
        for (int i = 0; i < 3; i++)
        {
            if (id == i)
            {
                // A repeat click on the selected button deselects it and resets the root's chips.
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
                    // Example: itemId 1 and button 2 give 1 * 3 + 1001 + 2 = 1006, matching label
                    // 2 from OnMonNormal2.
                    betType = itemId * 3 + 1001 + typeLast;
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
        for (int i = 0; i < 3; i++)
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
                    betType = itemId * 3 + 1001 + typeLast;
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
    /// Chips are reset on the root before OnReset clears the local selection.
    /// </summary>
    public void OnClearJetton()
    {
        UIGame40Root.GetIns().ResetChip();
        betType = 0;
        OnReset();
    }

    public void OnSuccessLock()
    {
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

    /// <summary>
    /// Empty: odds arrive through OnMonNormal2 instead.
    /// </summary>
    public void OnMonNormal(LotteryProto.oneRoom roomodds)
    {
        
    }

    public void OnMonNormalOffLine(LotteryProto.oneRoom roomodds)
    {
       
    }

    /// <summary>
    /// Removes every runtime listener on these buttons, so the next OnEnable starts without
    /// duplicates.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            toogleType[i].onClick.RemoveAllListeners();
        }
    }

    private void OnEnable()
    {
        for (int i = 0; i < toogleType.Length; i++)
        {
            // cur is copied each pass so each lambda captures its own button index.
            var cur = i;
            toogleType[cur].onClick.AddListener(() => ToogleChange(cur));
        }
    }

    public int GetBetId()
    {
        return betType;
    }
}
