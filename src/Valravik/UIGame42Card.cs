/*
 * A Unity UI component for a two-point card. It stores an integer whose ones digit becomes the
 * down point and whose tens digit becomes the up point, and it shows a matching sprite for each
 * point on two images. It also switches the back, front, mask and light children on or off from a
 * flag state, and wraps transform setters, getters and DOTween tweens. The code expects the
 * children in this order: 0 back, 1 front, 2 mask and an optional 3 light. The front child holds
 * the up image first and the down image second. Each child and image is looked up on first use and
 * then cached.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
	internal class UIGame42Card : MonoBehaviour
	{
		/// <summary>
		/// Takes child index 0, so the card needs at least three children for the back, front and
		/// mask getters to work.
		/// </summary>
		private Transform transformBack
		{
			get
			{
				if (this.backCache == null)
				{
					this.backCache = base.transform.GetChild(0);
				}
				return this.backCache;
			}
		}

		private Transform transformFront
		{
			get
			{
				if (this.frontCache == null)
				{
					this.frontCache = base.transform.GetChild(1);
				}
				return this.frontCache;
			}
		}

		private Transform transformMask
		{
			get
			{
				if (this.maskCache == null)
				{
					this.maskCache = base.transform.GetChild(2);
				}
				return this.maskCache;
			}
		}

		/// <summary>
		/// The light child is optional. With three or fewer children this returns null, and because
		/// the cache stays null the child count is checked again on each access.
		/// </summary>
		private Transform transformLight
		{
			get
			{
				if (this.lightCache == null && base.transform.childCount > 3)
				{
					this.lightCache = base.transform.GetChild(3);
				}
				return this.lightCache;
			}
		}

		/// <summary>
		/// Reads the first child of the front child. SetValue, SetNumber, SwapPoints and FlipPoints
		/// all depend on this layout.
		/// </summary>
		private Image FixUpImage
		{
			get
			{
				if (this.upImageCache == null)
				{
					this.upImageCache = this.transformFront.GetChild(0).GetComponent<Image>();
				}
				return this.upImageCache;
			}
		}

		private Image FixDownImage
		{
			get
			{
				if (this.downImageCache == null)
				{
					this.downImageCache = this.transformFront.GetChild(1).GetComponent<Image>();
				}
				return this.downImageCache;
			}
		}

		internal int UpPoint
		{
			get
			{
				return this.upPoint;
			}
		}

		internal int TopPoint
		{
			get
			{
				return this.upPoint;
			}
		}

		internal int DownPoint
		{
			get
			{
				return this.downPoint;
			}
		}

		internal int BottomPoint
		{
			get
			{
				return this.downPoint;
			}
		}

		internal int Value
		{
			get
			{
				return this.value;
			}
		}

		internal int Number
		{
			get
			{
				return this.value;
			}
		}

		/// <summary>
		/// True only when the state is exactly Front. Front|Mask and Front|LightMask give false
		/// even though the front child is shown.
		/// </summary>
		internal bool IsFront
		{
			get
			{
				return this.cardState == UIGame42Card.CardState.Front;
			}
		}

		internal bool IsFaceUp
		{
			get
			{
				return this.cardState == UIGame42Card.CardState.Front;
			}
		}

		internal void Init()
		{
		}

		/// <summary>
		/// Compares the ones and tens digits and ignores higher digits. For example, 35 gives 5 and
		/// 3, so false; 44 gives true; 144 also gives true because the hundreds digit is dropped.
		/// </summary>
		internal static bool IsDouble(int value)
		{
			int down = value % 10;
			int up = value / 10 % 10;
			return down == up;
		}

		internal static bool IsPair(int value)
		{
			int down = value % 10;
			int up = value / 10 % 10;
			return down == up;
		}

		/// <summary>
		/// Index 0 holds the down point (ones digit) and index 1 the up point (tens digit). For
		/// example, 52 gives [2, 5], which is the reverse of the up/down reading order.
		/// </summary>
		internal static int[] GetPoints(int value)
		{
			int[] points = new int[2];
			points[0] = value % 10;
			points[1] = value / 10 % 10;
			return points;
		}

		internal static int[] SplitPoints(int value)
		{
			int[] points = new int[2];
			points[0] = value % 10;
			points[1] = value / 10 % 10;
			return points;
		}

		internal void SetRotation(Vector3 rotation)
		{
			base.transform.localEulerAngles = rotation;
		}

		internal void ShowMask()
		{
			this.SetState(UIGame42Card.CardState.Mask);
		}

		internal void ShowFront()
		{
			this.SetState(UIGame42Card.CardState.Front);
		}

		/// <summary>
		/// Toggles the whole game object and leaves cardState and the child visibility unchanged.
		/// </summary>
		internal void Show()
		{
			base.gameObject.SetActive(true);
		}

		internal void SetLocalRotation(Vector3 newRotation)
		{
			base.transform.localEulerAngles = newRotation;
		}

		internal void ShowFrontWithMask()
		{
			this.SetState(UIGame42Card.CardState.Front | UIGame42Card.CardState.Mask);
		}

		internal void ShowBack()
		{
			this.SetState(UIGame42Card.CardState.Back);
		}

		internal Vector3 GetLocalRotation()
		{
			return base.transform.localEulerAngles;
		}

		internal void SetBack()
		{
			this.SetState(UIGame42Card.CardState.Back);
		}

		internal void ShowFrontWithLight()
		{
			this.SetState(UIGame42Card.CardState.Front | UIGame42Card.CardState.LightMask);
		}

		internal void SetPosition(Vector3 pos)
		{
			base.transform.position = pos;
		}

		internal void ShowLight()
		{
			this.SetState(UIGame42Card.CardState.LightMask);
		}

		/// <summary>
		/// Swaps the points and their sprites but leaves value unchanged. After SetValue(35) and a
		/// swap, UpPoint is 5 and DownPoint is 3, while Value is still 35. Each image's enabled
		/// flag is taken again from its new sprite, and the native size is not reapplied.
		/// </summary>
		internal void SwapPoints()
		{
			int pointIndex = this.upPoint;
			this.upPoint = this.downPoint;
			this.downPoint = pointIndex;
			if (this.FixUpImage != null && this.FixDownImage != null)
			{
				Sprite sprite = this.FixUpImage.sprite;
				this.FixUpImage.sprite = this.FixDownImage.sprite;
				this.FixUpImage.enabled = (this.FixUpImage.sprite != null);
				this.FixDownImage.sprite = sprite;
				this.FixDownImage.enabled = (this.FixDownImage.sprite != null);
			}
		}

		/// <summary>
		/// Halves sizeDelta, which equals the rect's real size only when its anchors coincide. A
		/// transform that is not a RectTransform makes the cast yield null, so the call fails.
		/// </summary>
		internal Vector2 GetHalfSize()
		{
			return (base.transform as RectTransform).sizeDelta / 2f;
		}

		internal void SetFront()
		{
			this.SetState(UIGame42Card.CardState.Front);
		}

		internal void SetAnchoredPosition(Vector2 pos)
		{
			(base.transform as RectTransform).anchoredPosition = pos;
		}

		/// <summary>
		/// The implicit Vector3-to-Vector2 conversion drops the world z coordinate.
		/// </summary>
		internal Vector2 GetPosition2D()
		{
			return base.transform.position;
		}

		/// <summary>
		/// Tweens the world position with an OutQuart ease. The returned tweener lets callers
		/// chain, await or kill the move. AnchorMoveTo works in anchored space and is linear
		/// instead.
		/// </summary>
		internal Tweener MoveTo(Vector3 pos, float animTime = 0.2f)
		{
			return base.transform.DOMove(pos, animTime, false).SetEase(Ease.OutQuart);
		}

		internal Tweener AnchorMoveTo(Vector2 pos, float animTime = 0.2f)
		{
			return (base.transform as RectTransform).DOAnchorPos(pos, animTime, false).SetEase(Ease.Linear);
		}

		/// <summary>
		/// Splits the number the same way as GetPoints. For example, 35 gives up 3 and down 5, and
		/// 123 gives up 2 and down 3 while value stays 123. A point with no sprite disables its
		/// image so nothing empty is drawn.
		/// </summary>
		internal void SetValue(int value)
		{
			this.downPoint = value % 10;
			this.upPoint = value / 10 % 10;
			this.value = value;
			if (this.FixUpImage != null)
			{
				// SetNativeSize runs after the sprite is assigned so the image takes that sprite's
				// pixel size.
				this.FixUpImage.sprite = UIGame42ResHelper.Instance.GetPointCardSpt(this.upPoint);
				this.FixUpImage.enabled = (this.FixUpImage.sprite != null);
				this.FixUpImage.SetNativeSize();
			}
			if (this.FixDownImage != null)
			{
				this.FixDownImage.sprite = UIGame42ResHelper.Instance.GetPointCardSpt(this.downPoint);
				this.FixDownImage.enabled = (this.FixDownImage.sprite != null);
				this.FixDownImage.SetNativeSize();
			}
			// The object name becomes the full value, such as "123", not only the two shown
			// points.
			base.gameObject.name = value.ToString();
		}

		internal Vector2 GetAnchoredPosition()
		{
			return (base.transform as RectTransform).anchoredPosition;
		}

		internal Tweener ScaleTo(Vector3 scale, float animTime = 0.2f)
		{
			return base.transform.DOScale(scale, animTime).SetEase(Ease.OutQuart);
		}

		internal void SetMask()
		{
			this.SetState(UIGame42Card.CardState.Mask);
		}

		internal void SetScale(Vector3 scale)
		{
			base.transform.localScale = scale;
		}

		internal Vector2 GetAnchorPos()
		{
			return (base.transform as RectTransform).anchoredPosition;
		}

		internal void Hide()
		{
			base.gameObject.SetActive(false);
		}

		internal void HideCard()
		{
			this.SetState(UIGame42Card.CardState.Hide);
		}

		internal void SetHidden()
		{
			this.SetState(UIGame42Card.CardState.Hide);
		}

		internal void SetWorldPosition(Vector3 pos)
		{
			base.transform.position = pos;
		}

		internal void SetNumber(int number)
		{
			this.downPoint = number % 10;
			this.upPoint = number / 10 % 10;
			this.value = number;
			if (this.FixUpImage != null)
			{
				this.FixUpImage.sprite = UIGame42ResHelper.Instance.GetPointCardSpt(this.upPoint);
				this.FixUpImage.enabled = (this.FixUpImage.sprite != null);
				this.FixUpImage.SetNativeSize();
			}
			if (this.FixDownImage != null)
			{
				this.FixDownImage.sprite = UIGame42ResHelper.Instance.GetPointCardSpt(this.downPoint);
				this.FixDownImage.enabled = (this.FixDownImage.sprite != null);
				this.FixDownImage.SetNativeSize();
			}
			base.gameObject.name = number.ToString();
		}

		internal void SetFrontWithMask()
		{
			this.SetState(UIGame42Card.CardState.Front | UIGame42Card.CardState.Mask);
		}

		internal void SetLight()
		{
			this.SetState(UIGame42Card.CardState.LightMask);
		}

		/// <summary>
		/// Reports only this object's own active flag, so it can be true while an inactive parent
		/// hides the card.
		/// </summary>
		internal bool IsVisible()
		{
			return base.gameObject.activeSelf;
		}

		internal void Clear()
		{
		}

		internal Vector2 GetHalfSizeDelta()
		{
			return (base.transform as RectTransform).sizeDelta / 2f;
		}

		internal void Deactivate()
		{
			base.gameObject.SetActive(false);
		}

		internal void SetLocalScale(Vector3 scale)
		{
			base.transform.localScale = scale;
		}

		internal bool IsActive()
		{
			return base.gameObject.activeSelf;
		}

		internal void Activate()
		{
			base.gameObject.SetActive(true);
		}

		internal Tweener TweenAnchoredPosition(Vector2 pos, float animTime = 0.2f)
		{
			return (base.transform as RectTransform).DOAnchorPos(pos, animTime, false).SetEase(Ease.Linear);
		}

		internal Vector3 GetScale()
		{
			return base.transform.localScale;
		}

		internal void FlipPoints()
		{
			int pointIndex = this.upPoint;
			this.upPoint = this.downPoint;
			this.downPoint = pointIndex;
			if (this.FixUpImage != null && this.FixDownImage != null)
			{
				Sprite sprite = this.FixUpImage.sprite;
				this.FixUpImage.sprite = this.FixDownImage.sprite;
				this.FixUpImage.enabled = (this.FixUpImage.sprite != null);
				this.FixDownImage.sprite = sprite;
				this.FixDownImage.enabled = (this.FixDownImage.sprite != null);
			}
		}

		internal Tweener TweenScale(Vector3 scale, float animTime = 0.2f)
		{
			return base.transform.DOScale(scale, animTime).SetEase(Ease.OutQuart);
		}

		/// <summary>
		/// RotateMode.Fast takes the shortest route to the target local Euler angles, with an
		/// OutQuart ease.
		/// </summary>
		internal Tweener RotateTo(Vector3 rotation, float animTime = 0.2f)
		{
			return base.transform.DOLocalRotate(rotation, animTime, RotateMode.Fast).SetEase(Ease.OutQuart);
		}

		internal Tweener TweenRotation(Vector3 rotation, float animTime = 0.2f)
		{
			return base.transform.DOLocalRotate(rotation, animTime, RotateMode.Fast).SetEase(Ease.OutQuart);
		}

		internal void SetFrontWithLight()
		{
			this.SetState(UIGame42Card.CardState.Front | UIGame42Card.CardState.LightMask);
		}

		/// <summary>
		/// Stores the state and sets each child from it. The back child shows only when the state
		/// is exactly Back, so any added flag hides it. The front, mask and light children show
		/// when their bit is set. For example, Front|Mask (12) shows the front and mask and hides
		/// the back and light. Hide (1) matches no child, so all children go off while the card
		/// object stays active.
		/// </summary>
		private void SetState(UIGame42Card.CardState state)
		{
			this.cardState = state;
			if (this.transformBack != null)
			{
				this.transformBack.gameObject.SetActive(state == UIGame42Card.CardState.Back);
			}
			if (this.transformFront != null)
			{
				this.transformFront.gameObject.SetActive((state & UIGame42Card.CardState.Front) == UIGame42Card.CardState.Front);
			}
			if (this.transformMask != null)
			{
				this.transformMask.gameObject.SetActive((state & UIGame42Card.CardState.Mask) == UIGame42Card.CardState.Mask);
			}
			if (this.transformLight != null)
			{
				this.transformLight.gameObject.SetActive((state & UIGame42Card.CardState.LightMask) == UIGame42Card.CardState.LightMask);
			}
		}

		internal Vector2 GetWorldPosition2D()
		{
			return base.transform.position;
		}

		internal Vector3 GetRotation()
		{
			return base.transform.localEulerAngles;
		}

		internal Vector3 GetLocalScale()
		{
			return base.transform.localScale;
		}

		internal void SetAnchorPos(Vector2 pos)
		{
			(base.transform as RectTransform).anchoredPosition = pos;
		}

		internal Tweener TweenPosition(Vector3 pos, float animTime = 0.2f)
		{
			return base.transform.DOMove(pos, animTime, false).SetEase(Ease.OutQuart);
		}

		/// <summary>
		/// Starts as Front, but the children keep their scene state until the first SetState call,
		/// so IsFront can be true before the visuals match.
		/// </summary>
		private UIGame42Card.CardState cardState = UIGame42Card.CardState.Front;

		private Transform backCache;

		private Transform frontCache;

		private Transform maskCache;

		private Transform lightCache;

		/// <summary>
		/// The up image reference is null until FixUpImage first reads it, then reused.
		/// </summary>
		private Image upImageCache;

		private Image downImageCache;

		/// <summary>
		/// The full number given to SetValue or SetNumber, kept unchanged when the points are
		/// swapped.
		/// </summary>
		private int value;

		private int upPoint;

		private int downPoint;

		/// <summary>
		/// Each value is a distinct power of two so states combine with | and are tested with &amp;
		/// in SetState.
		/// </summary>
		[Flags]
		private enum CardState
		{
			Hide = 1,
			Back = 2,
			Front = 4,
			Mask = 8,
			LightMask = 16
		}
	}
}
