using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A touch area that reports the direction of the current drag, from where the pointer went down
/// to where it is now. It reads zero while nothing is touching it.
/// </summary>
public class SimpleTouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private Vector2 origin;
    private Vector2 direction;
    private bool touched;

    public void OnPointerDown(PointerEventData data)
    {
        touched = true;
        origin = data.position;
        direction = Vector2.zero;
    }

    public void OnDrag(PointerEventData data)
    {
        if (touched)
        {
            direction = (data.position - origin).normalized;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        touched = false;
        direction = Vector2.zero;
    }

    public Vector2 GetDirection()
    {
        return direction;
    }
}
