/*
 * One cell of the Gaple room list. Refresh binds a oneRoom to it: the room id, blind as money,
 * fast flag, open or full badge, and seat heads and names. It also records the room id and index.
 * The game object's name caches the bound index. A click plays a sound and reports the stored room
 * id through onRoomEnterClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
	internal class UIRoomGaplePageItem : MonoBehaviour
	{
		internal virtual bool Refresh(int ind, GAPLEProto.oneRoom oneRm)
		{
			base.gameObject.SetActive(true);
			bool result;
			// A name equal to ind means that index is already bound. The call then returns false
			// without updating, even if the room data changed.
			if (base.gameObject.name == ind.ToString())
			{
				result = false;
			}
			else
			{
				base.name = ind.ToString();
				this.m_RoomIDTxt.SetFitText(oneRm.roomId, false, 22);
				this.m_MinBetTxt.SetFitText(oneRm.blind, true, 20);
				this.m_FastGo.SetActive(oneRm.fast);
				// Four players fill a room: 3 shows the play badge, 4 or more shows full.
				this.m_PlayGo.SetActive(oneRm.playerCount < 4);
				this.m_FullGo.SetActive(oneRm.playerCount >= 4);
				// Only min(icons, head slots) seats are filled. With 2 icons and 4 slots, slots 2
				// and 3 are hidden below. A seat whose sprite fails to load hides its parent.
				int shownCount = Mathf.Min(oneRm.playerIcon.Length, this.m_SeatHeadAry.Length);
				for (int i = 0; i < shownCount; i++)
				{
					this.m_SeatHeadAry[i].transform.parent.gameObject.SetActive(true);
					this.m_SeatHeadAry[i].sprite = UIPageManager.loadHeadSprite(oneRm.playerIcon[i]);
					if (this.m_SeatHeadAry[i].sprite == null)
					{
						this.m_SeatHeadAry[i].transform.parent.gameObject.SetActive(false);
					}
				}
				for (int j = shownCount; j < this.m_SeatHeadAry.Length; j++)
				{
					this.m_SeatHeadAry[j].transform.parent.gameObject.SetActive(false);
				}
				// Name slots past this count keep their previous text.
				shownCount = Mathf.Min(oneRm.playerName.Length, this.m_SeatNameAry.Length);
				for (int k = 0; k < shownCount; k++)
				{
					this.m_SeatNameAry[k].SetFitText(oneRm.playerName[k], 16);
				}
				this._roomId = oneRm.roomId;
				this._index = ind;
				result = true;
			}
			return result;
		}

		protected int _index = -1;
		[SerializeField]
		protected Button m_PlayButton;
		[SerializeField]
		protected Text m_RoomIDTxt;
		[SerializeField]
		protected Text m_MinBetTxt;
		[SerializeField]
		protected Text[] m_SeatNameAry;
		[SerializeField]
		protected Image[] m_SeatHeadAry;
		[SerializeField]
		protected GameObject m_PlayGo;
		[SerializeField]
		protected GameObject m_FullGo;
		[SerializeField]
		protected GameObject m_FastGo;
		internal Action<int> onRoomEnterClick;
		protected int _roomId;

		private void Start()
		{
			if (this.m_PlayButton != null)
			{
				// Added in Start and removed in OnDestroy, so one listener exists for the button's
				// lifetime.
				this.m_PlayButton.onClick.AddListener(this.OnPlayButtonClick);
			}
		}

		protected virtual void OnPlayButtonClick()
		{
			// The click sound plays even when no callback is set.
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
			if (this.onRoomEnterClick != null)
			{
				this.onRoomEnterClick(this._roomId);
			}
		}

		private void OnDestroy()
		{
			if (this.m_PlayButton != null)
			{
				this.m_PlayButton.onClick.RemoveListener(this.OnPlayButtonClick);
				this.m_PlayButton = null;
			}
		}

		public void SetPosition(Vector2 pos)
		{
			(base.transform as RectTransform).anchoredPosition = pos;
		}

		public float itemWidth
		{
			get
			{
				// sizeDelta matches the cell's size only when its anchors meet at a single point.
				return (base.transform as RectTransform).sizeDelta.x;
			}
		}

		public float itemHeight
		{
			get
			{
				return (base.transform as RectTransform).sizeDelta.y;
			}
		}

		public int itemIndex
		{
			get
			{
				return this._index;
			}
			set
			{
				this._index = value;
			}
		}
	}
}
