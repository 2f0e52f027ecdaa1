/*
 * Shows localized text on the attached UI Text component, fetched from the LocManager singleton by
 * a numeric id or, failing that, by the locType key; every setter stores the id and redraws at
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UGUILocText : MonoBehaviour
{
	public int locID;
	public LocKey locType;

	public void SetLocID(int id)
	{
		locID = id;
		UpdateText();
	}

	private void OnEnable()
	{
		UpdateText();
	}

	public void RefreshText()
	{
		string text = string.Empty;
		if (locID > 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)locID);
		}
		else
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
		}
		if (text != null && text.Length > 0)
		{
			GetComponent<Text>().text = text.Replace("<br>", "\n");
		}
		else
		{
			GetComponent<Text>().text = string.Empty;
		}
	}

	private void Start()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		string text = string.Empty;
		// A positive locID wins over locType; zero or a negative value falls back to the
		// serialized key.
		if (locID > 0)
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)locID);
		}
		else
		{
			text = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
		}
		// A null or empty lookup blanks the label; otherwise each <br> marker becomes a newline.
		if (text != null && text.Length > 0)
		{
			GetComponent<Text>().text = text.Replace("<br>", "\n");
		}
		else
		{
			GetComponent<Text>().text = string.Empty;
		}
	}

	public void SetTextID(int id)
	{
		locID = id;
		UpdateText();
	}

	public void SetLocID(LocKey id)
	{
		locID = (int)id;
		UpdateText();
	}

	public void SetTextID(LocKey id)
	{
		locID = (int)id;
		UpdateText();
	}
}
