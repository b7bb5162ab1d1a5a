using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the on-screen joysticks. The pointer handlers fill inputVector, and Horizontal and
/// Vertical read it, so an idle joystick gives 0 on both axes.
/// </summary>
public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float handleLimit = 1f;
    public JoystickMode joystickMode = JoystickMode.AllAxis;

    protected Vector2 inputVector = Vector2.zero;

    public RectTransform background;
    public RectTransform handle;

    public float Horizontal { get { return inputVector.x; } }
    public float Vertical { get { return inputVector.y; } }

    public abstract void OnPointerDown(PointerEventData eventData);
    public abstract void OnDrag(PointerEventData eventData);
    public abstract void OnPointerUp(PointerEventData eventData);

    /// <summary>
    /// Zeroes the axis that the mode leaves out.
    /// </summary>
    protected void ClampJoystick()
    {
        if (joystickMode == JoystickMode.Horizontal)
        {
            inputVector = new Vector2(inputVector.x, 0f);
        }
        else if (joystickMode == JoystickMode.Vertical)
        {
            inputVector = new Vector2(0f, inputVector.y);
        }
    }
}
