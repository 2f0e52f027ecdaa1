using UnityEngine;
using ClientProto;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Connecting screen that returns to login once it has been open for more than three seconds.
/// </summary>
public class UINetworkPage : MonoBehaviour
{
	private float mTimeoutControl;
	// Update is called once per frame
	void Update()
	{
		// The timer is set on each enable, so the three seconds count from each activation.
		if (Time.time-mTimeoutControl>3)
		{
			Debug.LogError ("abc");
			UIPageManager.PopPage(gameObject.name);
			UIPageManager.OpenPage(UIPageManager.LoginPagePath);

			return;
		}

	}


	void OnEnable()
	{
		mTimeoutControl = Time.time;
	}

	// Use this for initialization
	void Start()
	{
		mTimeoutControl = Time.time;

	}

	public void HideSelf()
	{
	}

	void OnDisable()
	{
	}

	void OnDestroy()
	{
	}
}
