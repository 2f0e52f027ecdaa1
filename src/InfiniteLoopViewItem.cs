using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One entry of the lobby carousel; its GameObject's name is the game id. InfiniteLoopView places
/// it along its curves, and a click on it asks the loop view to select it; dragging it turns the
/// carousel, which settles on the nearest entry when the drag ends.
/// </summary>
internal class InfiniteLoopViewItem : MonoBehaviour, IDragHandler, IEndDragHandler
{
	Button _button;
	Image _image;

	InfiniteLoopView _loopView;

	int _iIndex;
	int _iSortIndex;

	//the item's offset on the loop value
	float _fOriginValue;

	void Awake()
	{
		_button = GetComponent<Button>();
		_image = GetComponent<Image>();

		_button.onClick.AddListener( OnClick );
	}

	void OnDestroy()
	{
		_button.onClick.RemoveListener( OnClick );
	}

	void OnClick()
	{
		if ( _loopView != null )
		{
			_loopView.SelectItem( this );
		}
	}

	public void OnDrag( PointerEventData eventData )
	{
		if ( _loopView != null )
		{
			_loopView.DragBy( eventData.delta );
		}
	}

	public void OnEndDrag( PointerEventData eventData )
	{
		if ( _loopView != null )
		{
			_loopView.SnapToNearest();
		}
	}

	internal void SetLoopView( InfiniteLoopView loopView )
	{
		_loopView = loopView;
	}

	internal int GetIndex()
	{
		return _iIndex;
	}

	internal void SetIndex( int iIndex )
	{
		_iIndex = iIndex;
	}

	internal int GetSortIndex()
	{
		return _iSortIndex;
	}

	internal void SetSortIndex( int iSortIndex )
	{
		_iSortIndex = iSortIndex;
	}

	internal float GetOriginValue()
	{
		return _fOriginValue;
	}

	internal void SetOriginValue( float fValue )
	{
		_fOriginValue = fValue;
	}

	internal void UpdateTransform( float fX, float fY, float fScale, float fDepth, int iItemCount )
	{
		transform.localPosition = new Vector3( fX, fY, 0.0f );
		transform.localScale = new Vector3( fScale, fScale, 1.0f );

		// A deeper entry is drawn later, so the centred one lies on top of its neighbours.
		transform.SetSiblingIndex( (int)( fDepth * iItemCount ) );
	}

	internal void SetSelected( bool bSelected )
	{
		_image.color = bSelected ? Color.white : Color.gray;
	}

	internal void SetUIInteractable( bool bInteractable )
	{
		_button.interactable = bInteractable;
	}
}
