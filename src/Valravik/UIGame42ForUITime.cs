/*
 * Shows the clock as HH:mm and rewrites it only when a new minute begins: at 10:15:42 the next
 * refresh is set 60 - 42 = 18 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valravik {
	[RequireComponent(typeof(Text))]
	public class UIGame42ForUITime : MonoBehaviour {

		Text _text;

		float _nextRefreshTime = -1;

		// Use this for initialization
		void Awake () {
			_text = GetComponent<Text> ();
		}

		void OnEnable()
		{
			_nextRefreshTime = Time.time;
		}
	
		// Update is called once per frame
		void Update () {
			if (_nextRefreshTime < Time.time) {
				_nextRefreshTime = 60 - System.DateTime.Now.Second + Time.time;

				_text.text = System.DateTime.Now.ToString ("HH:mm");
			}
		}
	}
}
