/*
 * Animates one flip-calendar digit stepping from a current number to a target number, one flip per
 * animation cycle. init loads the current digit's sprite into three stacked images and plays the
 * sprite animation. onAniIndex reacts to each frame: it shrinks the middle image, switches to the
 * next digit at frame 3 (wrapping 9 to 0), and at frame 5 calls init again. When the digits match,
 * init instead reports the end to UIGame40Root and hides its mask. stopAni and close end the
 * animation early and hand myTarget to ShowTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalendarAni : MonoBehaviour {
	public CalendarAni.AniState state = CalendarAni.AniState.stop;
	public enum AniState
	{
		start,
		stop,
		none
	}
	[SerializeField]
	private UISpriteAnimation calendarAni;
	[SerializeField]
	private Image iamgeUp;
	[SerializeField]
	private Image imageMid;
	[SerializeField]
	private Image imageDown;
	[SerializeField]
	private GameObject originalText;
	/// <summary>
	/// Advanced by one at frame 3 of every flip, while targetLucklyN stays fixed; the two are
	/// compared on each re-entry into init.
	/// </summary>
	private int curLucklyN;
	private int targetLucklyN;

	/// <summary>
	/// Kept separately so stopAni and close can show the final digit even when stopped mid-roll.
	/// </summary>
	private int myTarget;

	/// <summary>
	/// Re-entered from frame 5 of every cycle, so one call walks the whole roll: 8 to 1 runs the
	/// flips 8→9, 9→0 and 0→1, then the equal branch ends it.
	/// </summary>
	public void init(int curNumber,int targetNumber)
	{
		this.state = CalendarAni.AniState.start;
		this.myTarget = targetNumber;
		if (curNumber == targetNumber)
		{
			UIGame40Root.GetIns().OnAniEnd();
			this.iamgeUp.gameObject.SetActive(true);
			this.imageMid.gameObject.SetActive(false);
			this.imageMid.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			UIGame40Root.GetIns().imageMask.SetActive(false);
		}
		else
		{
			this.curLucklyN = curNumber;
			this.targetLucklyN = targetNumber;
			Debug.Log("当前的值为：" + this.curLucklyN + "  目标值为：" + targetNumber);
			this.imageDown.sprite = UIGame40Root.GetIns().betNums[curNumber];
			this.imageMid.sprite = UIGame40Root.GetIns().betNums[curNumber];
			this.iamgeUp.sprite = UIGame40Root.GetIns().betNums[curNumber];
			base.gameObject.SetActive(true);
			this.imageMid.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			// Frame 3 switches fillOrigin to 0, so every new flip must set it back before the
			// animation plays.
			this.imageMid.fillOrigin = 1;
			this.imageMid.gameObject.SetActive(true);
			this.calendarAni.PlayAnimateWithSpriteColor(false);
		}
	}

	public void initNumber(int curNumber, int targetNumber)
	{
		this.init(curNumber, targetNumber);
	}

	void OnEnable()
	{
		// Subscribed only while enabled; the removal in OnDisable matches this one because
		// delegates built from the same instance method compare equal.
		calendarAni.curDelegete += new UISpriteAnimation.GetCurFrame(onAniIndex);
	}

	void OnDisable()
	{
		calendarAni.curDelegete -= new UISpriteAnimation.GetCurFrame(onAniIndex);
	}

	/// <summary>
	/// Frames 1 and 2 squash the middle image to 0.7 and then 0.4 of its height. Frame 3 swaps all
	/// three sprites to the next digit. Frame 4 hides the middle image and restores its 0.7 scale.
	/// Frame 5 starts the next cycle.
	/// </summary>
	void onAniIndex(int frame)
	{
		switch (frame)
		{
		case 0:
			this.iamgeUp.gameObject.SetActive(false);
			this.imageDown.gameObject.SetActive(true);
			break;
		case 1:
			this.iamgeUp.gameObject.SetActive(false);
			this.imageDown.gameObject.SetActive(true);
			this.imageMid.GetComponent<RectTransform>().localScale = new Vector3(1f, 0.7f, 1f);
			break;
		case 2:
			this.imageMid.GetComponent<RectTransform>().localScale = new Vector3(1f, 0.4f, 1f);
			break;
		case 3:
			// Wraps 9 to 0 so the index into betNums cycles through the ten digits instead of
			// growing past 9.
			if (this.curLucklyN == 9)
			{
				this.curLucklyN = 0;
			}
			else
			{
				this.curLucklyN++;
			}
			this.iamgeUp.sprite = UIGame40Root.GetIns().betNums[this.curLucklyN];
			this.imageMid.sprite = UIGame40Root.GetIns().betNums[this.curLucklyN];
			this.imageDown.sprite = UIGame40Root.GetIns().betNums[this.curLucklyN];
			this.iamgeUp.gameObject.SetActive(true);
			this.imageDown.gameObject.SetActive(false);
			this.imageMid.fillOrigin = 0;
			this.imageMid.GetComponent<RectTransform>().localScale = new Vector3(1f, 0.4f, 1f);
			break;
		case 4:
			this.imageMid.gameObject.SetActive(false);
			this.imageDown.gameObject.SetActive(true);
			this.imageMid.GetComponent<RectTransform>().localScale = new Vector3(1f, 0.7f, 1f);
			break;
		case 5:
			this.init(this.curLucklyN, this.targetLucklyN);
			break;
		}
	}

	/// <summary>
	/// Same steps as close; the digit handed to ShowTarget is the target, not the digit currently
	/// on screen.
	/// </summary>
	public void stopAni()
	{
		this.calendarAni.Stop();
		this.state = CalendarAni.AniState.stop;
		base.gameObject.SetActive(false);
		UIGame40Root.GetIns().ShowTarget(myTarget);
	}

	public void close()
	{
		this.calendarAni.Stop();
		this.state = CalendarAni.AniState.stop;
		base.gameObject.SetActive(false);
		UIGame40Root.GetIns().ShowTarget(myTarget);
	}
}
