/*
 * Provides a joystick whose base appears where the pointer goes down. The press point becomes the
 * center, and drags are measured from it and scaled by the base's half width. Release hides the
 * base and zeroes the input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    private Vector2 joystickCenter = Vector2.zero;

    void Start()
    {
        // Hidden until the first press. After that, it only appears while pressed.
        background.gameObject.SetActive(false);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickCenter;
        // Beyond the half width the direction is normalized to length 1; inside it, the length
        // grows linearly with the drag distance.
        inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);
        ClampJoystick();
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.gameObject.SetActive(true);
        background.position = eventData.position;
        handle.anchoredPosition = Vector2.zero;
        joystickCenter = eventData.position;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // The handle is not reset here; OnPointerDown recenters it on the next press.
        background.gameObject.SetActive(false);
        inputVector = Vector2.zero;

    }
}
