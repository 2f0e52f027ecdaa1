using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands a press on this object (such as a slider's track) to onPointDown.
/// </summary>
public class ButtonPointerDown : MonoBehaviour, IPointerDownHandler
{
    public delegate void OnPointDownHandler(PointerEventData eventData);

    public OnPointDownHandler onPointDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointDown != null)
        {
            onPointDown(eventData);
        }
    }
}
