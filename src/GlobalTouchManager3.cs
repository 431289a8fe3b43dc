/*
 * Pinch-zooms selectedCam by changing its orthographicSize. With two or more touches, Update
 * applies the change in finger distance since the previous frame; otherwise it eases the size back
 * into the 4–10 range. During a pinch the size may go as far as 3.6–11.1, and releasing the
 * fingers pulls it back. OnDisable raises TouchUpEvent for subscribers, and IsDoubleClick times
 * pairs of calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GlobalTouchManager3 : MonoBehaviour
{
    private static GlobalTouchManager3 instance;
    public Camera selectedCam;
    private float horizontalSpeed = 0.2f;
    private float verticalSpeed = 0.2f;
    private float speedFactor = 1;
    private float minScale = 4f;
    private float maxScale = 10;
    private float rotateSpeed = 0.6f;
    private float scaleSpeed = 0.4f;

    public delegate void TouchDownDelegate();
    public delegate void TouchUpDelegate();
    public static event TouchDownDelegate TouchDownEvent;
    public static event TouchUpDelegate TouchUpEvent;

    private Vector3 horizontalDir;
    private Vector3 verticalDir;

    private Vector3 mouseDelta = Vector3.zero;
    private Vector3 mouseLastPos = Vector3.zero;

    private Touch oldTouch1;
    private Touch oldTouch2;

    private float _maxTimeToClick = 0.6f;
    private float _minTimeToClick = 0.05f;
    private float _minCurrentTime = 0f;
    private float _maxCurrentTime = 0f;

    public static GlobalTouchManager3 GetInstance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnDisable()
    {
        if (TouchUpEvent != null)
        {
            TouchUpEvent();
        }
    }


    void Update()
    {
        if (Input.touchCount >= 2)
        {
            DoModelScale();
        }
        else
        {
            RebounceScale();
        }
    }



    void DoModelRotate()
    {
        if (Input.touchCount == 1)
        {
            // Get movement of the finger since last frame
            Touch touch = Input.GetTouch(0);
            Vector2 touchDeltaPosition = touch.deltaPosition;
            float absX = Mathf.Abs(touchDeltaPosition.x);
            float absY = Mathf.Abs(touchDeltaPosition.y);

        }
    }

    void RebounceScale()
    {
        // Each frame closes 40% of the remaining gap, so 11 goes to 10.6 and then 10.36. The size
        // approaches the bound without crossing it.
        if (selectedCam.orthographicSize > maxScale)
        {
            selectedCam.orthographicSize = Mathf.Lerp(selectedCam.orthographicSize, maxScale, scaleSpeed);
        }
        else if (selectedCam.orthographicSize < minScale)
        {
            selectedCam.orthographicSize = Mathf.Lerp(selectedCam.orthographicSize, minScale, scaleSpeed);
        }
    }

    void DoModelScale()
    {
        Touch newTouch1 = Input.GetTouch(0); //current touch
        Touch newTouch2 = Input.GetTouch(1); // secondary touch


        // The frame the second finger lands only records the baseline positions, so the first
        // distance is not measured from stale touches.
        if (newTouch2.phase == TouchPhase.Began)
        {
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        // A cancelled second finger leaves both the size and the baseline unchanged.
        if (newTouch2.phase == TouchPhase.Canceled)
        {
            return;
        }

        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

        //offset
        float offset = -(newDistance - oldDistance) / 100;


        //camera orthographicSizeZoom 
        float oldCamZoom = selectedCam.orthographicSize;
        float newCamZoom = oldCamZoom + offset;

        minScale = 4;
        maxScale = 10;

        // The sign is flipped so that spreading the fingers shrinks the size and zooms in. For
        // example, with size 5 and fingers 100 px further apart, offset is -1, newCamZoom is 4,
        // and Lerp(5, 4, 0.4) gives 4.6. A result of 3.6 or less leaves the size alone for that
        // frame, and the upper clamp is 10 / 0.9 ≈ 11.1.
        if (newCamZoom > minScale*0.9f)
        {
            selectedCam.orthographicSize = Mathf.Lerp(oldCamZoom, Mathf.Clamp(newCamZoom, minScale * 0.9f, maxScale / 0.9f), scaleSpeed);
        }


        // Updating the baseline every frame makes offset a per-frame change; if it were kept from
        // Began only, the same spread would be added again each frame.
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;
    }

    private bool IsTouchValid()
    {
        if (Input.touchCount <= 0)
        {
            return false;
        }
        if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            return false;
        }

        return true;
    }

    private bool IsTouchBegan()
    {
        return Input.GetTouch(0).phase == TouchPhase.Began;
    }
    private bool IsTouchMove()
    {
        return Input.GetTouch(0).phase == TouchPhase.Moved;
    }
    private bool IsTouchEnd()
    {
        return Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled;
    }

    private Vector3 GetTouchPosition()
    {
        return Input.GetTouch(0).position;
    }

    private Vector3 GetTouchDeltaPosition()
    {
        return Input.GetTouch(0).deltaPosition;
    }

    private void SaveLastTouchPos()
    {
    }


    /// <summary>
    /// A first call opens a window 0.05 to 0.6 s ahead, and a call inside it returns true and
    /// resets both bounds to 0; calls at 2.0 and 2.5 form a pair.
    /// </summary>
    public bool IsDoubleClick()
    {
        if (Time.time >= _minCurrentTime && Time.time <= _maxCurrentTime)
        {
            _minCurrentTime = 0f;
            _maxCurrentTime = 0f;
            return true;
        }
        else
        {
            _minCurrentTime = Time.time + _minTimeToClick;
            _maxCurrentTime = Time.time + _maxTimeToClick;
            return false;
        }
    }
}
