/*
 * Rolls one digit from curNum to targetNum, a step at a time, using two Text objects: one slides
 * out while the other slides in. refresh or jumpTo starts the _startJump coroutine, which
 * completes any unfinished tweens, moves the digit one step via _refreshShow, and waits delaying
 * seconds before the next step. When the digits meet, or curNum leaves 0–9, subscribers to AniEnd
 * are invoked. Stopping the coroutine means AniEnd never fires for that roll.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class LastAmountAni : MonoBehaviour {

	public delegate void AniEndHandler();
	[SerializeField]
	private Text mCurText;
	[SerializeField]
	private Text mTargetText;
	/// <summary>
	/// Each step's tweens are collected here and completed at the start of the next step, so a text
	/// left mid-slide snaps to its end position before being reused.
	/// </summary>
	private List<Tweener> mJumpTweenerLst = new List<Tweener>();
	private int textHeight = 140; //文字从中间到下方需要多少, 需要根据文字大小调整
	private Coroutine jumpCoroutine;
	private int curNum;
	private int targetNum;
	/// <summary>
	/// Backing field for both AniEnd and JumpEnd: handlers added through either event land in this
	/// one delegate and all run together.
	/// </summary>
	private LastAmountAni.AniEndHandler aniEnd;
	private float delaying = 0.5f;

	public event  LastAmountAni.AniEndHandler AniEnd
	{
		add
		{
			// Lock-free combine: the CompareExchange swap is retried until no other thread has
			// replaced the delegate between the read and the swap.
			LastAmountAni.AniEndHandler aniEnd= this.aniEnd;
			LastAmountAni.AniEndHandler prioAniEnd;
			do
			{
				prioAniEnd = aniEnd;
				aniEnd = System.Threading.Interlocked.CompareExchange(ref this.aniEnd, (LastAmountAni.AniEndHandler)Delegate.Combine(prioAniEnd, value), prioAniEnd);
			}while (aniEnd != prioAniEnd);
		}
		remove
		{
			LastAmountAni.AniEndHandler aniEnd = this.aniEnd;
			LastAmountAni.AniEndHandler prioAniEnd;
			do
			{
				prioAniEnd = aniEnd;
				aniEnd = System.Threading.Interlocked.CompareExchange(ref this.aniEnd, (LastAmountAni.AniEndHandler)Delegate.Remove(prioAniEnd, value), prioAniEnd);
			}while (aniEnd != prioAniEnd);
		}
	}

	public event  LastAmountAni.AniEndHandler JumpEnd
	{
		add
		{
			LastAmountAni.AniEndHandler aniEnd= this.aniEnd;
			LastAmountAni.AniEndHandler prioAniEnd;
			do
			{
				prioAniEnd = aniEnd;
				aniEnd = System.Threading.Interlocked.CompareExchange(ref this.aniEnd, (LastAmountAni.AniEndHandler)Delegate.Combine(prioAniEnd, value), prioAniEnd);
			}while (aniEnd != prioAniEnd);
		}
		remove
		{
			LastAmountAni.AniEndHandler aniEnd = this.aniEnd;
			LastAmountAni.AniEndHandler prioAniEnd;
			do
			{
				prioAniEnd = aniEnd;
				aniEnd = System.Threading.Interlocked.CompareExchange(ref this.aniEnd, (LastAmountAni.AniEndHandler)Delegate.Remove(prioAniEnd, value), prioAniEnd);
			}while (aniEnd != prioAniEnd);
		}
	}

	public void stop()
	{
		if (jumpCoroutine != null)
			StopCoroutine(jumpCoroutine);
	}

	private void _refreshShow(int num, bool isPositive)
	{

		mCurText.text = num.ToString ();
		// The incoming text holds the neighbouring digit on the side the roll comes from. When
		// counting up, this is called with isPositive false, so it shows num + 1, below the
		// current digit at -textHeight.
		mTargetText.text = (isPositive ? num - 1 : num + 1).ToString();
		// The resting y is 20; the outgoing text leaves to +textHeight when counting up and to
		// -textHeight when counting down, so counting up rolls digits upward.
		mCurText.rectTransform.anchoredPosition = new Vector2(mCurText.rectTransform.anchoredPosition.x, 20);
		mTargetText.rectTransform.anchoredPosition = new Vector2(mTargetText.rectTransform.anchoredPosition.x, (isPositive ? 1 : -1) * textHeight);
		MovePosition(mCurText, (isPositive ? -1 : 1) * textHeight, delaying);
		MovePosition(mTargetText, 20, delaying);
	}

	private System.Collections.IEnumerator _startJump()
	{
		// The range check also stops the roll if the value leaves 0–9 before reaching the target.
		while (this.curNum != this.targetNum && ((this.curNum >= 0 && this.curNum <= 9)))
		{
			while (this.mJumpTweenerLst.Count > 0)
			{
				this.mJumpTweenerLst[0].Complete();
				this.mJumpTweenerLst.RemoveAt(0);
			}
			if (this.curNum < this.targetNum)
			{
				this._refreshShow(this.curNum, false);
				this.curNum ++;
			}
			else
			{
				this._refreshShow(this.curNum, true);
				this.curNum --;
			}
			// Waiting exactly one tween duration lets each slide finish just as the next step
			// begins.
			yield return new WaitForSeconds(delaying);
		}
		// Reached only when the loop ends by itself; stop and stopJump kill the coroutine before
		// this point.
		if (aniEnd!=null)
		{
			UnityEngine.Debug.Log("进入结束");
			aniEnd();
		}
	}

	/// <summary>
	/// Spreads the roll over about 0.7 s: 2 to 7 is five steps of 0.14 s. With equal digits the
	/// loop never runs and AniEnd fires on the first coroutine step.
	/// </summary>
	public void refresh(int curNumm, int targetNumm)
	{
		this.curNum = curNumm;
		this.targetNum = targetNumm;
		this.delaying = 0.7f / Mathf.Abs (this.curNum - this.targetNum);
		this.setActive (true);
		// Stopping any earlier roll first keeps two coroutines from stepping the same texts at
		// once.
		this.stopJump();
		this.jumpCoroutine = base.StartCoroutine(this._startJump());
	}

	/// <summary>
	/// Identical to refresh.
	/// </summary>
	public void jumpTo(int curNumm, int targetNumm)
	{
		this.curNum = curNumm;
		this.targetNum = targetNumm;
		this.delaying = 0.7f / Mathf.Abs (this.curNum - this.targetNum);
		this.setActive (true);
		this.stopJump();
		this.jumpCoroutine = base.StartCoroutine(this._startJump());
	}

	/// <summary>
	/// Tweens only y along a linear ease; the x stored at creation is kept, so a setPosX during a
	/// slide is overwritten.
	/// </summary>
	private Tweener MovePosition(Text target, float targetPosY, float time)
	{
		Tweener tweener = DOTween.To(() => target.rectTransform.anchoredPosition, pos => target.rectTransform.anchoredPosition = pos, new Vector2(target.rectTransform.anchoredPosition.x, targetPosY), time).SetEase(Ease.Linear);
		this.mJumpTweenerLst.Add(tweener);
		return tweener;
	}

	public void setActive(bool flag)
	{
		this.mCurText.gameObject.SetActive(flag);
		this.mTargetText.gameObject.SetActive(flag);
	}

	public void setTextActive(bool flag)
	{
		this.setActive(flag);
	}

	/// <summary>
	/// Changes x only, keeping each text's current y, so the digit can be placed in a row without
	/// disturbing an ongoing roll.
	/// </summary>
	public void setPosX(int positionn)
	{
		this.mCurText.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionn, this.mCurText.GetComponent<RectTransform>().anchoredPosition.y);
		this.mTargetText.GetComponent<RectTransform>().anchoredPosition = new Vector2(positionn, this.mTargetText.GetComponent<RectTransform>().anchoredPosition.y);
	}

	public void setPositionX(int positionn)
	{
		this.setPosX(positionn);
	}

	/// <summary>
	/// Same as stop; the tweens already in flight keep running to their ends.
	/// </summary>
	public void stopJump()
	{
		if (this.jumpCoroutine != null)
		{
			base.StopCoroutine(this.jumpCoroutine);
		}
	}
}
