using UnityEngine;
using UnityEngine.UI;

namespace Valravik {
	[RequireComponent(typeof(Text))]
	public class UIGame42ForUITime : MonoBehaviour {

		Text _text;

		float _daytime = -1;

		// Use this for initialization
		void Awake () {
			_text = GetComponent<Text> ();
		}

		void OnEnable()
		{
			// Forces Update to redraw on the first frame after enabling.
			_daytime = Time.time;
		}
	
		// Update is called once per frame
		void Update () {
			if (_daytime < Time.time) {
				// Schedules the next refresh for the next minute boundary, so the text updates
				// once a minute and not every frame.
				_daytime = 60 - System.DateTime.Now.Second + Time.time;

				_text.text = System.DateTime.Now.ToString ("HH:mm");
			}
		}
	}
}
