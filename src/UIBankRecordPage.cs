using ClientProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bank records: one row a record with its time and amount; a click on a row's time asks for
/// that day's records.
/// </summary>
public class UIBankRecordPage : MonoBehaviour
{
    [SerializeField]
    private GameObject[] mRows;
    [SerializeField]
    private Button mCloseButton;

    void Awake()
    {
        mCloseButton.onClick.AddListener(OnClickClose);
        GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_BANK_RECORD, OnBankRecord);
    }

    void OnDestroy()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEvent(LobbyManager.EVENT_BANK_RECORD, OnBankRecord);
        }
    }

    /// <summary>
    /// Shows the page for the lobby's bank or the number game's and asks for all its records.
    /// </summary>
    internal void SetWindowType(UIBankRecordPageWlClick.RecordSource source)
    {
        for (int i = 0; i < mRows.Length; i++)
        {
            mRows[i].GetComponentInChildren<UIBankRecordPageWlClick>(true).SetSource(source);
            mRows[i].SetActive(false);
        }
        int cmd = source == UIBankRecordPageWlClick.RecordSource.Lobby ? (int)in_cmd.CMD_BANK_RECORD : (int)in_cmd.CMD_NUMBERGAME_BANK_RECORD;
        LobbyManager.GetInstance().QueryDayRecord(cmd, string.Empty, 1);
    }

    void OnBankRecord(int eventId, object param)
    {
        SC_CMD_QUERY_BANK_RECORD res = ((struGameEvent)param).info as SC_CMD_QUERY_BANK_RECORD;
        BankRecord[] records = res != null && res.body != null && res.body.records != null ? res.body.records : new BankRecord[0];
        for (int i = 0; i < mRows.Length; i++)
        {
            if (i < records.Length)
            {
                mRows[i].transform.Find("time").GetComponent<Text>().text = records[i].time;
                mRows[i].transform.Find("amount").GetComponent<Text>().text = WriteAllCoinData.coinFomat(records[i].amount);
            }
            mRows[i].SetActive(i < records.Length);
        }
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(gameObject.name);
    }
}
