/*
 * Converts pointer events into PlayerControl turns: a press records the origin, horizontal drag
 * maps to a yaw angle, and a fast release becomes a spin. isTouchDown gates moves and releases so
 * only those that follow a press are used.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchControl : MonoBehaviour
{
    Vector3 moveDirection = Vector3.forward;
    private Vector2 pointDirection = Vector2.zero;
    private Vector2 originPoint = Vector2.zero;
    private float touchMoveAngle = 0;
    bool isTouchDown = false;

    public PlayerControl playerControl;

    public void ChangeRotate(Vector2 ePos)
    {
        pointDirection = ePos - originPoint;

        // Dragging the full screen width equals 360 degrees, e.g. 270 px on a 1080 px wide screen
        // gives 90.
        touchMoveAngle = pointDirection.x / Screen.width * 360;

        playerControl.TouchMoveAngle(touchMoveAngle);
    }

    public void TouchDown(BaseEventData _e)
    {
        isTouchDown = true;

        var _event = _e as PointerEventData;
        originPoint = _event.position;

        playerControl.TouchDownAngle();
    }

    public void TouchUp(BaseEventData _e)
    {
        if (!isTouchDown)
        {
            return;
        }

        isTouchDown = false;

        // Release speed is the last frame's horizontal movement as a fraction of the screen width.
        var udelta = (_e as PointerEventData).delta.x / Screen.width;

        float forcePower = 0;

        // For example, 108 px on a 1080 px screen gives 0.1 and spins the player, while anything
        // under 0.05 gives no spin.
        if (Mathf.Abs(udelta) < 0.05f)
        {
            forcePower = 0;
            udelta = 0;
            playerControl.TouchUpAngle(0);
        }
        else
        {
            forcePower = udelta;
            playerControl.TouchUpAngle(forcePower);
        }
    }

    public void TouchMove(BaseEventData _e)
    {
        if (!isTouchDown) { return; }

        // With two or more fingers down, the first touch's position is used instead of the event's
        // position.
        if (IsMultiTouch())
        {
            ChangeRotate(new Vector2(GetTouchPosition().x, GetTouchPosition().y));
        }
        else
        {
            var _event = _e as PointerEventData;

            ChangeRotate(_event.position);
        }
    }

    bool IsTouchValid()
    {
        if (Input.touchCount > 0 && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            return true;
        }
        return false;
    }

    bool IsMultiTouch()
    {
        return Input.touchCount >= 2;
    }

    Vector3 GetTouchPosition()
    {
        return Input.GetTouch(0).position;
    }
}
