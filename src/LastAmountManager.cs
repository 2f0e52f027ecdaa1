/*
 * Rolls a row of up to four digits from a start amount to a target amount. init zero-pads both
 * numbers to the digit count, places the digit objects with a preset x layout, and starts a roll
 * on every digit that differs. Each finished digit calls aniEnd through its AniEnd event, which
 * decrements rolling and tells UIGame40Root the animation ended once the counter reaches zero.
 * stopAll halts every digit and shows the target directly.
 */
using UnityEngine;

public class LastAmountManager : MonoBehaviour {

	[SerializeField]
	private LastAmountAni[] localBouns;
	private int target = 12345;
	private bool isH = true;
	//做一个偏移量
	private int[] pos2 = new int[]{-37, 34};
	/// <summary>
	/// Each array holds the x positions for a row of that length, indexed left to right to match
	/// the digit order of the padded strings.
	/// </summary>
	private int[] pos3 = new int[]{-77, -2, 72};
	private int[] pos4 = new int[]{-113, -40, 35, 110};
	int pos1 = 0;
	/// <summary>
	/// Number of digits still rolling; set before each digit starts.
	/// </summary>
	private int rolling;

	/// <summary>
	/// With equal amounts init calls this at once: rolling goes from 0 to -1, which still passes
	/// the check, so the end is reported with no roll.
	/// </summary>
	private void aniEnd()
	{
		if (--rolling <= 0)
		{
			UIGame40Root.GetIns().OnAniEnd();
		}
	}

	/// <summary>
	/// 设置初始化数值
	/// </summary>
	/// <param name="digits">长度</param>
	/// <param name="target">目标数值</param>
	/// <param name="pailiang">界面起始量</param>
	public void init(int digits=4, int pailiang=0, int target = 9999)
	{
		this.target = target;
		this.rolling = 0;
		if (pailiang == target)
		{
			aniEnd();
		}
		else
		{
			// Both numbers are zero-padded to digits characters so their digits line up by position:
			// 42 with digits 4 becomes "0042".
			char[] tarList = target.ToString().PadLeft(digits, '0').ToCharArray();
			char[] curList = pailiang.ToString().PadLeft(digits, '0').ToCharArray();
			// Hides every digit first, so the row shows only the digits the loop below turns back
			// on.
			for (int i = 0; i < localBouns.Length; i++)
			{
				this.localBouns[i].setActive(false);
			}
			// Any digit count other than 1 to 4 leaves the x positions unchanged.
			switch (digits)
			{
			case 1:
				localBouns[0].setPosX(pos1);
				break;
			case 2:
				this.localBouns[0].setPosX(this.pos2[0]);
				this.localBouns[1].setPosX(this.pos2[1]);
				break;
			case 3:
				this.localBouns[0].setPosX(this.pos3[0]);
				this.localBouns[1].setPosX(this.pos3[1]);
				this.localBouns[2].setPosX(this.pos3[2]);
				break;
			case 4:
				this.localBouns[0].setPosX(this.pos4[0]);
				this.localBouns[1].setPosX(this.pos4[1]);
				this.localBouns[2].setPosX(this.pos4[2]);
				this.localBouns[3].setPosX(this.pos4[3]);
				break;
			}
			// Example with digits 4: 1234 to 1284 differs only at index 2, so rolling becomes 1
			// and that digit rolls 3 to 8 while the others are shown in place.
			for (int i = 0; i < digits; i++)
			{
				if (tarList[i] != curList[i])
				{
					this.rolling++;
					this.localBouns[i].refresh(int.Parse(curList[i].ToString()), int.Parse(tarList[i].ToString()));
				}
				else
				{
					this.localBouns[i].setActive(true);
				}
			}
		}
	}

	public void show(int digits = 4, int pailiang = 0, int target = 9999)
	{
		this.init(digits, pailiang, target);
	}

	private void OnEnable()
	{
		// Every rolling digit reports its end; the counter has arrived with the last of them.
		for (int i = 0; i < localBouns.Length; i++)
		{
			localBouns[i].AniEnd += new LastAmountAni.AniEndHandler(aniEnd);
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < localBouns.Length; i++)
		{
			localBouns[i].AniEnd -= new LastAmountAni.AniEndHandler(aniEnd);
		}
	}

	/// <summary>
	/// Stops a fixed four digits, so localBouns must hold at least four entries; stopped digits
	/// never raise AniEnd, so OnAniEnd is not called from here.
	/// </summary>
	public void stopAll()
	{
		for (int i = 0; i < 4; i ++)
		{
			this.localBouns [i].stop ();
		}
		UIGame40Root.GetIns().ShowTarget(target);
		gameObject.SetActive(false);
	}

	public void close()
	{
		this.stopAll();
	}
}
