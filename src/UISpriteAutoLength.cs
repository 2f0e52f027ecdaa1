using UnityEngine;

public class UISpriteAutoLength : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// Each frame, Y is set to X times the screen's height-to-width ratio, so a 1080x1920
		// screen with an X scale of 1 gives a Y scale of about 1.78.
		transform.localScale = new Vector3( transform.localScale.x, (float)Screen.height / Screen.width * transform.localScale.x, transform.localScale.z );
	}
}
