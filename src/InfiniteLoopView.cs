/*
 * Lays out child items along one axis as a looping carousel, placing, scaling and layering each
 * one by evaluating three curves at a shared scroll value plus that item's fixed offset. Start
 * first destroys cells not covered by the purchase list, then runs Init after a short delay to
 * collect the remaining children, give them offsets and show the start item at once. Clicks,
 * selection and snapping move the scroll value through an animated Tween that Update advances each
 * frame, and while it runs _bCanChangeItemStatus blocks further selection. Dragging changes the
 * value directly without animation. Selecting the current item again opens its game through the
 * lobby.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

internal class InfiniteLoopView : MonoBehaviour
{
	internal enum SliderFace
	{
		Horizontal,
		Vertical
	}

	//for finding the item must on the center
	[SerializeField]
	protected Button m_LeftButton;
	[SerializeField]
	protected Button m_RightButton;
	
	//the index of the start game
	[SerializeField]
	protected int m_iStartIndex = 0;

	/// <summary>
	/// Curve input is the scroll value plus an item's offset; the result is multiplied by
	/// _fTotalHorizontalWIdth, so with 5 items at 200 the default curve spans -500 to 500.
	/// </summary>
	[SerializeField]
	AnimationCurve m_PositionCurve = new AnimationCurve( new Keyframe( 0.0f, -0.5f ), new Keyframe( 1.0f, 0.5f ) );
	[SerializeField]
	protected AnimationCurve m_ScaleCurve = new AnimationCurve( new Keyframe( 0.0f, 0.5f ), new Keyframe(  0.5f, 1.0f ) );
	[SerializeField]
	AnimationCurve m_DepthCurve = new AnimationCurve( new Keyframe( 0.0f, 0f ), new Keyframe( 0.5f, 1f ), new Keyframe( 1.0f, 0f ) );

	//every item interval width
	[SerializeField]
	protected float m_fXIntervalWidth = 200.0f;
	[SerializeField]
	protected float m_fYIntervalWidth = 250.0f;

	//go over the width
	protected float _fTotalHorizontalWIdth = 600.0f;

	//go over the time
	[SerializeField]
	float m_fLerpTime = 0.2f;

	/// <summary>
	/// Seconds elapsed in the running animated tween; UpdateTween clamps it to m_fLerpTime.
	/// </summary>
	float _fCurDuringTime;

	[SerializeField]
	protected bool m_bIsTweenNow = true;

	/// <summary>
	/// Cleared when an animated move starts and set again only when UpdateTween finishes, so clicks
	/// and selections are ignored mid-animation.
	/// </summary>
	protected bool _bCanChangeItemStatus= true;

	//the value diff
	protected float _fFactor = 0.2f;

	//from 1-0,means the item,the curvalue,interval is 0.2
	[SerializeField]
	protected float m_fCurHorizontalValue = 0.5f;

	/// <summary>
	/// Start value of the animated tween; UpdateTween lerps from here to m_fCurHorizontalValue.
	/// </summary>
	[SerializeField]
	float m_fOriginHorizontalValue = 0.1f;
	
	//the origin pos
	[SerializeField]
	protected float m_fYFixedValue;
	[SerializeField]
	protected float m_fXFixedValue;

	//need to moveFactor with drag pos
	[SerializeField]
	float m_fMoveFactor = 0.005f;

	/// <summary>
	/// Middle slot of m_ItemLst: 5 items give 2, and 4 items give 1 instead of 2.
	/// </summary>
	protected int _iCurIndex = 0;

	protected InfiniteLoopViewItem _curItem;
	InfiniteLoopViewItem _preItem;

	[Header("The slider face")]
	[Space(10)]
	[SerializeField]
	protected SliderFace m_enSliderFace;

	/// <summary>
	/// Kept in GetComponentsInChildren order; each item's SetIndex value equals its position here,
	/// which the left and right clicks rely on.
	/// </summary>
	protected List<InfiniteLoopViewItem> m_ItemLst = new List<InfiniteLoopViewItem>();//所有的选项都缓冲到这个数据里

	/// <summary>
	/// Same items reordered by on-screen coordinate in SortItems; the rank becomes each item's sort
	/// index.
	/// </summary>
	protected List<InfiniteLoopViewItem> m_ItemSortedLst = new List<InfiniteLoopViewItem>();//所有几个循环的item按着位置顺序名次

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before Awake and after destruction.
	/// </summary>
	internal static InfiniteLoopView Instance { get; private set; }

	protected virtual void OnRightClick()
	{
		if ( !_bCanChangeItemStatus )
		{
			return;
		}

		// Moves to the next item in list order, wrapping from the last item back to 0.
		int iNextIndex = _curItem.GetIndex() + 1;

		if ( iNextIndex > m_ItemLst.Count - 1 )
		{
			iNextIndex = 0;
		}

		SelectItem(m_ItemLst[iNextIndex]);
	}
	
	internal virtual void Init()
	{
		// Rebuilds the list from the current children, so cells destroyed by
		// RemoveUnpurchasedItems must already be gone when this runs.
		m_ItemLst.Clear();

		m_ItemLst.AddRange( GetComponentsInChildren<InfiniteLoopViewItem>() );

		if (m_ItemLst.Count>0)
		{
		    // Besides setting interactability, this sets m_iStartIndex to the item named after the
		    // last game, or -1 when none matches; the clamp below turns -1 into 0.
		    RefreshInteractable();
		}

		int iItemCount = m_ItemLst.Count;

		if ( iItemCount <= 0 )
		{
			return;
		}

		// One slot's share of the curve range, rounded to four decimals: 3 items give 3333 *
		// 0.0001 = 0.3333.
		_fFactor = Mathf.RoundToInt( ((1.0f / iItemCount) * 10000) ) * 0.0001f;

		_iCurIndex = iItemCount / 2;
		if ( iItemCount % 2 == 0 )
		{
			_iCurIndex = iItemCount / 2 - 1;
		}
		
		//to initiative every ele
		int iFilter = 0;

		// Walking backwards gives the last entry offset _fFactor * _iCurIndex and lower indices
		// smaller offsets; with 5 entries, index 4 gets 0.4 and index 0 gets -0.4.
		for ( int i = iItemCount - 1; i >= 0; --i )
		{
			m_ItemLst[ i ].SetIndex( i );

			m_ItemLst[i].SetOriginValue(_fFactor * (_iCurIndex - iFilter));

			m_ItemLst[ i ].SetSelected( false );
			m_ItemLst[ i ].SetLoopView( this );

			iFilter ++;
		}
		
		// Clamped only after the offsets are assigned; an empty list has already returned above,
		// so the range is never inverted.
		m_iStartIndex = Mathf.Clamp( m_iStartIndex, 0, m_ItemLst.Count - 1 );
		
		m_ItemSortedLst = new List<InfiniteLoopViewItem>(m_ItemLst.ToArray());

		if ( m_enSliderFace == SliderFace.Horizontal )
		{
			// Total span scales with the item count, so spacing between neighbours stays near the
			// interval width.
			_fTotalHorizontalWIdth = m_fXIntervalWidth * iItemCount;
		}
		else
		{
			_fTotalHorizontalWIdth = m_fYIntervalWidth * iItemCount;
		}

		_curItem = m_ItemLst[ m_iStartIndex ];
		// Puts the start item at curve input 0.5, the middle of the curves, where the default
		// scale and depth curves peak and the position curve gives 0.
		m_fCurHorizontalValue = 0.5f - _curItem.GetOriginValue();
		
		// Non-animated, so the layout is applied immediately and no tween runs.
		Tween( 0, m_fCurHorizontalValue );
		
		// Listeners are added here and removed in OnDestroy.
		if ( m_LeftButton )
		{
			m_LeftButton.onClick.AddListener( OnLeftClick );
		}

		if ( m_RightButton )
		{
			m_RightButton.onClick.AddListener( OnRightClick );
		}
	}

	void OnDestroy()
	{
		if ( m_LeftButton )
		{
			m_LeftButton.onClick.RemoveListener( OnLeftClick );
		}

		if ( m_RightButton )
		{
			m_RightButton.onClick.RemoveListener( OnRightClick );
		}

		Instance = null;
	}
	
	void Awake()
	{
		Instance = this;
	}

	internal void StopTween()
	{
		m_bIsTweenNow = false;
	}

	/// <summary>
	/// The offset shifts each item along the same curve, so one scroll value positions every item.
	/// </summary>
	protected float GetPosition( float fValue, float fOffset )
	{
		float fPosition = m_PositionCurve.Evaluate( fValue + fOffset ) *  _fTotalHorizontalWIdth;
		
		return fPosition;
	}

	/// <summary>
	/// Ranks items by their current coordinate on the slide axis, lowest first, and stores the rank
	/// as each item's sort index.
	/// </summary>
	protected virtual void SortItems()
	{
		if ( m_enSliderFace == SliderFace.Horizontal )
		{
			m_ItemSortedLst.Sort(delegate(InfiniteLoopViewItem left, InfiniteLoopViewItem right) 
			{
				return left.transform.localPosition.x.CompareTo( right.transform.localPosition.x );
			});
		}
		else
		{
			m_ItemSortedLst.Sort(delegate(InfiniteLoopViewItem left, InfiniteLoopViewItem right) 
			{
				return left.transform.localPosition.y.CompareTo( right.transform.localPosition.y );
			});
		}


		for ( int i = 0 ; i < m_ItemSortedLst.Count; ++i )
		{
			m_ItemSortedLst[ i ].SetSortIndex( i );
		}
	}

    private void RemoveUnpurchasedItems()
    {
        // Nothing is destroyed when the purchase list is missing or empty.
        if (LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList() == null || LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList().Length == 0) return;

        InfiniteLoopViewItem[] cells = this.GetComponentsInChildren<InfiniteLoopViewItem>();

        if (cells != null)
        {
            bool isPur = false;
            for (int i = 0; i < cells.Length; i++)
            {
                // This name is kept if the list holds any one of a fixed group of numbers; other
                // names must appear in the list as text, and the four fixed names and any name
                // ending in "_dontdestroy" are always kept.
                if(cells[i].gameObject.name == "17")
                {
                    isPur = false;
                    for (int j = 0; j < LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList().Length; j++)
                    {
                        if (LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList()[j] == 17 ||
                            LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList()[j] == 18 ||
                            LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList()[j] == 19 ||
                            LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList()[j] == 20 ||
                            LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList()[j] == 21)
                        {
                            isPur = true;
                            break;
                        }
                    }
                }
                else if (cells[i].gameObject.name != "4" && cells[i].gameObject.name != "5" &&
                  cells[i].gameObject.name != "6" && cells[i].gameObject.name != "7" &&
                  !cells[i].gameObject.name.EndsWith("_dontdestroy"))
                {
                    isPur = false;
                    for (int j = 0; j < LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList().Length; j++)
                    {
                        if (LMMonoSingleton<LoginManager>.GetInstance().GetPurchasedList()[j].ToString().Equals(cells[i].gameObject.name))
                        {
                            isPur = true;
                            break;
                        }
                    }
                }
                else isPur = true;

                if (!isPur)
                {
                    // Destroy only removes the object later in the frame, so the cells array stays
                    // valid for the rest of the loop.
                    Destroy(cells[i].gameObject);
                }
            }

        }
    }
	
	protected float GetDepth( float fValue, float fOffset )
	{
		float fDepth = m_DepthCurve.Evaluate( fValue + fOffset );
		return fDepth;
	}
	
	/// <summary>
	/// Without animation, items are sorted, placed and reselected now; with animation, only the
	/// start, target and timer are set and Update does the rest.
	/// </summary>
	protected void Tween( float fFrom, float fTo, bool bAnimate = false )
	{
		if ( !bAnimate )
		{
			SortItems();
			m_fOriginHorizontalValue = fTo;

			UpdateItems( fTo );
			RefreshSelection();
		}
		else
		{
			m_fOriginHorizontalValue = fFrom;
			m_fCurHorizontalValue = fTo;
			_fCurDuringTime = 0.0f;
		}

		// Also clears a running tween when a non-animated Tween is called, as DragBy does.
		m_bIsTweenNow = bAnimate;
	}
	
	internal virtual void UpdateItems( float fValue )
	{
		for ( int i = 0; i < m_ItemLst.Count; ++i )
		{
			// Each item samples all three curves at the same input, the scroll value plus its own
			// offset.
			float horizonPos = GetPosition( fValue, m_ItemLst[i].GetOriginValue() );
			float scale = GetScale(fValue, m_ItemLst[i].GetOriginValue());
			float depth = GetDepth(fValue, m_ItemLst[i].GetOriginValue());


			if ( m_enSliderFace == SliderFace.Horizontal )
			{
				// The curve result goes on the slide axis; the other axis keeps its fixed value.
				m_ItemLst[ i ].UpdateTransform( horizonPos, m_fYFixedValue, scale, depth, m_ItemLst.Count );
			}
			else
			{
				m_ItemLst[ i ].UpdateTransform( m_fXFixedValue, horizonPos, scale, depth , m_ItemLst.Count);
			}
		}
	}

	protected virtual void OnLeftClick()
	{
		if ( !_bCanChangeItemStatus )
		{
			return;
		}

		// Moves to the previous item in list order, wrapping from 0 to the last item.
		int iPreIndex = _curItem.GetIndex() - 1;

		if ( iPreIndex < 0 )
		{
			iPreIndex = m_ItemLst.Count - 1;
		}

		SelectItem(m_ItemLst[iPreIndex]);
	}

	internal virtual void SelectItem( InfiniteLoopViewItem item )
	{
		if ( !_bCanChangeItemStatus )
		{
			return ;
		}
		
		// Picking the current item opens its game instead of moving, but only when no tween is
		// running.
		if ( _curItem == item)
		{
			if ( !m_bIsTweenNow )
			{
				JumpToGame( item.gameObject.name );
			}
			return;
		}

		_bCanChangeItemStatus = false;
		_preItem = _curItem;
		_curItem = item;
		
		// Screen coordinate of the carousel centre, from the position curve at its midpoint.
		float fCenterValue = m_PositionCurve.Evaluate( 0.5f ) *  _fTotalHorizontalWIdth;

		bool isRight = false;

		//right
		if ( m_enSliderFace == SliderFace.Horizontal )
		{
			if ( item.transform.localPosition.x > fCenterValue )
			{
				isRight = true;
			}
		}
		else
		{
			if ( item.transform.localPosition.y > fCenterValue )
			{
				isRight = true;
			}
		}
		
		// Number of slots between the old and new item by on-screen rank, for example 2 for an
		// item two places away.
		int iDiffValue = GetIndexDistance(_preItem, _curItem);

		float fDiffCurrent = 0.0f;
		
		// An item right of centre needs a negative shift to slide left: with a factor of 0.2 and a
		// distance of 2 the value drops by 0.4.
		if ( isRight )
		{
			fDiffCurrent = -_fFactor * iDiffValue;
		}
		else
		{
			fDiffCurrent = _fFactor * iDiffValue;
		}
		
		Tween( m_fCurHorizontalValue, m_fCurHorizontalValue + fDiffCurrent, true );
	}

	internal void JumpToGame(string strGameName)
    {
        // Sound plays before canJump, so it also plays when the jump is refused.
        if (m_bIsTweenNow) return;

        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClick");

        if (!canJump(strGameName)) return;

        if(UILobby.GetInstance() != null)
        {
            UILobby.GetInstance().JumpByText(strGameName);
        }
    }

	protected void RefreshInteractable()
	{
		// Every item starts non-interactable; only items whose object name matches an ID in
		// GameIds are switched back on.
		m_ItemLst.ForEach(delegate(InfiniteLoopViewItem item)
		{
			item.SetUIInteractable(false);
		});
		if (LMMonoSingleton<LoginManager>.GetInstance().GameIds != null)
		{
			for (int i = 0; i < LMMonoSingleton<LoginManager>.GetInstance().GameIds.Length; i++)
			{
				string strItemName = LMMonoSingleton<LoginManager>.GetInstance().GameIds[i].ToString();
	
				InfiniteLoopViewItem lopITem = m_ItemLst.Find(delegate(InfiniteLoopViewItem item)
				{
					return item.gameObject.name.CompareTo(strItemName) == 0;
				});
				if (lopITem != null)
				{
					lopITem.SetUIInteractable(true);
				}
			}
		}

		string strLastGame = LMMonoSingleton<LoginManager>.GetInstance().GetLastGame().ToString();
		m_iStartIndex = m_ItemLst.FindIndex(delegate(InfiniteLoopViewItem item)
		{
			return item.name.CompareTo(strLastGame) == 0;
		});
	}

	void UpdateTween()
	{
		// A zero or negative time would divide by zero below, so the tween is stopped instead.
		if ( m_fLerpTime <= 0 )
		{
			Debug.LogError( "lerp time must more than 0" );
			m_bIsTweenNow = false;
			return;
		}

		_fCurDuringTime += Time.deltaTime;

		if ( _fCurDuringTime > m_fLerpTime )
		{
			_fCurDuringTime = m_fLerpTime;
		}
		
		// With 0.2 s and 0.05 s frames the fraction runs 0.25, 0.5, 0.75, then 1, and the clamp
		// above keeps it from passing 1.
		float fInterpolation = _fCurDuringTime / m_fLerpTime;
		
		float dAnimValue = Mathf.Lerp( m_fOriginHorizontalValue, m_fCurHorizontalValue,  fInterpolation );
		
		UpdateItems( dAnimValue );

		// Only the final frame releases the selection lock and marks the new current item.
		if ( _fCurDuringTime >= m_fLerpTime )
		{
			_bCanChangeItemStatus = true;
			m_bIsTweenNow = false;
			
			RefreshSelection();
			
		}
	}

	internal virtual void DragBy( Vector2 vDelta )
	{
		float fDiff = 0.0f;

		if ( m_enSliderFace == SliderFace.Horizontal )
		{
			fDiff = vDelta.x;
		}
		else
		{
			fDiff = vDelta.y;
		}
		
		if ( Mathf.Abs( fDiff ) > 0.0f )
		{
			// Drag pixels become curve units: 100 px with a factor of 0.2 and a move factor of
			// 0.005 adds 0.1, half a slot with 5 items.
			m_fCurHorizontalValue += fDiff * _fFactor * m_fMoveFactor;
			Tween( 0, m_fCurHorizontalValue );
		}
	}

	void Start()
	{
		RemoveUnpurchasedItems();
		// Init runs later, after the cells destroyed above have been removed.
		Invoke("Init", 0.01f);
	}

	bool canJump( string strGameName)
	{
		bool bcheck =  true;

		// A jump is refused only when a game is already running and the requested name differs
		// from it; an empty in-game name allows any jump.
		if ( string.IsNullOrEmpty( LMMonoSingleton<LobbyManager>.GetInstance().GetInGameName() ) == false )
		{
			if (strGameName.CompareTo(LMMonoSingleton<LobbyManager>.GetInstance().GetInGameName()) != 0)
			{
				string strMsg = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_STILL_AT_GAME);
				strMsg = strMsg.Replace("{GAMENAME}", GameNameHelper.GetGameName(LMMonoSingleton<LobbyManager>.GetInstance().GetInGameName()));
				GameManager.ShowMessage(strMsg, GameManager.EnDialogType.enType_Box, string.Empty);
				bcheck = false;
			}
		}

		return bcheck;
	}
	
	protected virtual int GetIndexDistance( InfiniteLoopViewItem preItem, InfiniteLoopViewItem curItem )
	{
		SortItems();

		// SortItems runs first so the ranks reflect current positions rather than stale ones.
		int diff = (Mathf.Abs( curItem.GetSortIndex() ) - Mathf.Abs( preItem.GetSortIndex() ));

		return Mathf.Abs( diff );
	}
	
	internal virtual void SnapToNearest()
	{
		int iTarget = 0;
		// Fractional part, truncated toward zero, so whole loops of the value are ignored when
		// choosing the target.
		float dOriginValue = m_fCurHorizontalValue -  (int)(m_fCurHorizontalValue);
		float dDist = Single.MaxValue;
		// Centre target of plus or minus 0.5, matching the sign of the scroll value.
		float iDirFact = 0.5f * ((m_fCurHorizontalValue < 0.0f)? -1: 1);
		
		
		for ( int i = 0; i < m_ItemLst.Count; ++i )
		{
			float dItemValue = m_ItemLst[ i ].GetOriginValue();
			// Example with 5 items at 0.2 apart and value 0.62: distances for offsets 0.4, 0.2, 0,
			// -0.2, -0.4 are 0.52, 0.32, 0.12, 0.08 and 0.28, so offset -0.2 wins.
			float dDistVal = Mathf.Abs(  Mathf.Abs( dOriginValue ) - Mathf.Abs( iDirFact - dItemValue  ) );
			
			if ( dDistVal < dDist )
			{
				iTarget = i;
				dDist = dDistVal;
			}
		}
		
		m_fOriginHorizontalValue = m_fCurHorizontalValue;
		
		// Keeps the whole part and centres the target: 0 + (0.5 - (-0.2)) = 0.7, and 0.7 plus -0.2
		// gives curve input 0.5.
		float fNewValue = (int)m_fCurHorizontalValue + (iDirFact - m_ItemLst[ iTarget ].GetOriginValue());

		_preItem = _curItem;
		_curItem = m_ItemLst[ iTarget ];
		
		Tween( m_fOriginHorizontalValue, fNewValue, true );
		
		// Set after Tween, and cleared again when UpdateTween completes.
		_bCanChangeItemStatus = false;
	}

	void Update()
	{
		if ( m_bIsTweenNow == true )
		{
			UpdateTween();
		}
	}

	protected float GetScale( float fValue, float fOffset )
	{
		float fScale = m_ScaleCurve.Evaluate( fValue + fOffset );
		return fScale;
	}
	
	/// <summary>
	/// Clears every item first so exactly one item, the current one, ends up selected.
	/// </summary>
	void RefreshSelection()
	{
		if ( m_ItemLst == null )
		{
			return;
		}

		for ( int i = 0; i < m_ItemLst.Count; ++i )
		{
			m_ItemLst[ i ].SetSelected( false );
		}

		if ( _curItem != null )
		{
			_curItem.SetSelected( true );
		}
	}
}
