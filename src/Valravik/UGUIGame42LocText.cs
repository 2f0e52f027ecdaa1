/*
 * Fills a Text on the same object from Game42LocManager's table. It refreshes on enable, on Init
 * and on each LanguageChanged event. Awake loads the manager if none exists and subscribes.
 * OnDestroy unsubscribes while the notifier still exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
	public class UGUIGame42LocText : MonoBehaviour
	{
		public void Init(GapleTextType type)
		{
			this.locID = (int)type;
			this.SetText();
		}
		private void OnLanguageChanged(int text_type, object arg)
		{
			this.SetText();
		}
		private void OnDestroy()
		{
			if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
			{
				LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEvent((int)GlobalEventNotify.EVENT_TYPE.LanguageChanged, this.OnLanguageChanged);
			}
		}
		public void SetText()
		{
			string text;
            // A positive locID takes priority; at zero or below the inspector's locType is used.
            if (this.locID > 0)
            {
                text = Game42LocManager.GetInstance().GetGAPLELanguageString((GapleTextType)this.locID);
            }
            else
            {
                text = Game42LocManager.GetInstance().GetGAPLELanguageString(this.locType);
            }

            if (text != null && text.Length > 0)
            {
                // Table markup is expanded: "<br>" becomes a newline, "{CM}" a comma and "<t>"
                // four spaces.
                text = text.Replace("<br>", "\n");
                text = text.Replace("{CM}", ",");
                text = text.Replace("<t>", "    ");
                if (GetComponent<Text>() != null)
                    GetComponent<Text>().text = text;
                else
                    Debug.Log("-------------loc error---------" + this.gameObject.name);
            }
            else
            {
                // A missing or empty entry clears the label. This includes languages other than
                // EN, TH or IN, for which the manager returns null.
                GetComponent<Text>().text = string.Empty;
            }
        }

		private void Awake()
		{
			// Init runs only when GetInstanceWithoutCreate finds no manager, so later labels reuse
			// the tables already loaded.
			if (Game42LocManager.GetInstanceWithoutCreate() == null)
			{
				Game42LocManager.GetInstance().Init();
			}
			LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent((int)GlobalEventNotify.EVENT_TYPE.LanguageChanged, this.OnLanguageChanged);
		}

		private void OnEnable()
		{
			this.SetText();
		}

		public void Init(int type)
		{
			this.locID = type;
			this.SetText();
		}
		public int locID;
		public GapleTextType locType;
	}
}
