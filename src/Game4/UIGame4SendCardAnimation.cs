/*
 * Moves this object in world space from where it stood at Awake to a target after a delay, then
 * hides it and runs the caller's callback; UIGame4PlayerPoker uses that callback to show the
 * hand's cards.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A card back flying from where it lies to a seat's hand.
/// </summary>
public class UIGame4SendCardAnimation : MonoBehaviour
{
    public const float SEND_TIME = 0.3f;

    private Vector3 mStartPosition;

    private Tween mTween;

    private void Awake()
    {
        mStartPosition = transform.position;
    }

    public void Play(Transform target, float delay, TweenCallback onArrive)
    {
        // A new deal kills any running flight, so the old callback never fires and only the latest
        // hand is shown.
        ResetAnimation();
        gameObject.SetActive(true);
        mTween = transform.DOMove(target.position, SEND_TIME).SetDelay(delay).OnComplete(() =>
        {
            mTween = null;
            gameObject.SetActive(false);
            onArrive();
        });
    }

    public void ResetAnimation()
    {
        if (mTween != null)
        {
            mTween.Kill();
            mTween = null;
        }
        transform.position = mStartPosition;
        gameObject.SetActive(false);
    }
}
