using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Valravik
{
    /// <summary>
    /// Drags one tile of the hand: the tile follows the pointer and reports where it is; the hand
    /// (UIGame42PlayerCard) decides what the drag means. A disabled component takes no drag.
    /// </summary>
    internal class UIGame42PlayerCardDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        internal Action beginDragAction;
        internal Action<Vector3> dragAction;
        internal Action<Vector3, Quaternion> endDragAction;

        private bool _dragging;

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;
            if (beginDragAction != null)
            {
                beginDragAction();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!_dragging)
            {
                return;
            }
            transform.position = eventData.position;
            if (dragAction != null)
            {
                dragAction(transform.position);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            ProcessEndDrag();
        }

        /// <summary>
        /// Ends the drag in progress where the tile is now; without one it does nothing, so the
        /// pointer's own end of a drag ended early is not counted twice.
        /// </summary>
        internal void ProcessEndDrag()
        {
            if (!_dragging)
            {
                return;
            }
            _dragging = false;
            if (endDragAction != null)
            {
                endDragAction(transform.position, transform.rotation);
            }
        }
    }
}
