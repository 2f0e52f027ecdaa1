/*
 * Fills the Text component on the same GameObject with a localized string from LocManager, taking
 * the key from locID when it is positive and from locType otherwise. The text is refreshed on
 * Start and on every OnEnable. Each setter stores the key in locID and refreshes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIGame10LocText : MonoBehaviour {
	public int locID;
	public LocGame10Key locType;

    public void RefreshText()
    {
        string name = string.Empty;
        // A positive locID wins over locType, so locID 0 falls back to the enum field.
        if (locID > 0)
        {
            name = LMMonoSingleton<LocManager>.GetInstance().GetText((LocGame10Key)locID);
        }
        else
        {
            name = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
        }
        // A null or empty lookup clears the label instead of leaving stale text.
        if (name != null && name.Length > 0)
        {
            // Literal "<br>" tags become real newlines for the Text component.
            base.GetComponent<Text>().text = name.Replace("<br>", "\n");
        }
        else
        {
            base.GetComponent<Text>().text = string.Empty;
        }
    }

	void Start () {

		updateLocText ();
	}


    private void Refresh()
    {
        this.updateLocText();
    }
    public void updateLocText()
    {
        string name = string.Empty;
        if (locID > 0)
        {
            name = LMMonoSingleton<LocManager>.GetInstance().GetText((LocGame10Key)locID);
        }
        else
        {
            name = LMMonoSingleton<LocManager>.GetInstance().GetText(this.locType);
        }
        if (name != null && name.Length > 0)
        {
            base.GetComponent<Text>().text = name.Replace("<br>", "\n");
        }
        else
        {
            base.GetComponent<Text>().text = string.Empty;
        }
    }
    public void SetLocType(LocGame10Key type)
    {
        // The enum is kept as locID, so later refreshes ignore locType unless this value is 0 or
        // negative.
        this.locID = (int)type;
        this.updateLocText();
    }


    public void SetLocId(int id)
    {
        this.locID = id;
        this.updateLocText();
    }


    private void Reload()
    {
        updateLocText();
    }

    public void SetLocIdValue(int id)
    {
        this.locID = id;
        this.updateLocText();
    }



    /// <summary>
    /// Refreshing on each enable lets a re-shown label pick up the current lookup result.
    /// </summary>
    private void OnEnable()
    {
        updateLocText();
    }
    public void ApplyLocType(LocGame10Key type)
    {
        this.locID = (int)type;
        this.updateLocText();
    }

}
