/*
 * Scrolls a map camera vertically by touch drag, or eases it toward a target y received from a
 * scroll event while no touch is active. Each frame, while scrolling is allowed, the camera y is
 * set from _currentYPosition clamped to the min and max. A back-to-market visibility event is
 * published when a threshold is crossed, and tutorial step 6 advances during a drag. A drag starts
 * only on a touch that hits no collider, and only after it moves a small distance.
 */
using UnityEngine;

public class Scroller : MonoBehaviour
{
    private const float MaxTouchTimeToScroll = 0.9f;
    /// <summary>
    /// Drag threshold in inches; example: 0.1 inch at 320 dpi is 32 pixels.
    /// </summary>
    private const float MinTouchInchesToScroll = 0.1f;

    [SerializeField]
    private float _scrollingTime = 0.02f;

    public Camera MapCamera;

    private float _velocity;

    private float _currentYPosition;

    private bool _isMooving;
    public bool isMooving
    {
        get { return _isMooving; }
    }

    private bool _isMovingStarted;

    /// <summary>
    /// Clamp range for the camera's y; SetMaxPosition can change the upper bound.
    /// </summary>
    private float _maxY = -8f;
    private float _minY = -9.08f;

    private Transform _mapCameraTransform;

    private float _startYPosition;
    /// <summary>
    /// The value -999 means there is no scroll target.
    /// </summary>
    private float _toYPosition = -999f;

    private bool _toMarketBtnVIsible;

    /// <summary>
    /// At or above this y the back-to-market button is shown.
    /// </summary>
    private float _backToMarketBtnVisibilityIndex = 15f;

    private float _lastCameraPosition;
    private bool _canScroll = true;

    public bool CanScroll
    {
        get { return _canScroll; }
        set { _canScroll = value; }
    }

    public void Activate()
    {
        // Removing before adding keeps repeated Activate calls from registering the handler twice.
        EventsBus.RemoveEventListener(OnScrollToPoint);
        EventsBus.AddEventListener(typeof(ScrollToPointEvent), OnScrollToPoint);
        _toMarketBtnVIsible = false;
        _mapCameraTransform = MapCamera.transform;
        // Restores the last position, raised to -9.08 if it is lower.
        _currentYPosition = _lastCameraPosition < -9.08 ? -9.08f : _lastCameraPosition;
        SetCameraYPos(_currentYPosition);
        transform.position = new Vector3(transform.position.x, -9.08f, transform.position.z);
    }

    private void OnDestroy()
    {
        EventsBus.RemoveEventListener(OnScrollToPoint);
    }

    private void OnScrollToPoint(IEvent e)
    {
        if (_isMooving)
        {
            return;
        }
        // Targets that arrive during a drag are ignored.
        var scrollEvent = (ScrollToPointEvent)e;
        _toYPosition = scrollEvent.ToPoint;
    }

    public void Update()
    {
        if (!_canScroll)
        {
            return;
        }
        // The camera is set before input is handled, so changes made later this frame show on the
        // next frame.
        SetCameraYPos(_currentYPosition);
        var touches = InputUtils.Touches();
        if (touches.Length == 0)
        {
            ScrollToPoint();
            return;
        }
        // Only the first touch is used.
        ProcessTouch(touches[0]);
    }

    private void ProcessTouch(InputUtils.TouchInfo touch)
    {         
        switch (touch.Phase)
        {
            case TouchPhase.Began:
                var ray = MapCamera.ScreenPointToRay(touch.Position);
                // A drag may start only if the touch ray hits no collider, so presses on objects
                // do not scroll the map.
                _isMovingStarted = !Physics.Raycast(ray);
                _startYPosition = _mapCameraTransform.localPosition.y;
                _isMooving = false;
                break;
            case TouchPhase.Moved:
                // Any finger movement cancels a pending scroll target.
                _toYPosition = -999;
                if (!_isMovingStarted)
                {
                    return;
                }

                if (!_isMooving)
                {
                    var deltaInInches = Mathf.Abs(touch.TotalDeltaPosition.y) / Screen.dpi;
                    if (deltaInInches <= MinTouchInchesToScroll)
                    {
                        return;
                    }
                    _isMooving = true;
                    // This frame's distance is measured from where the threshold was crossed, so
                    // the first scrolled frame moves by zero rather than by the threshold.
                    touch.StartPosition = new Vector2(touch.StartPosition.x , touch.Position.y);                    
                }
                var translatedStartPosition = MapCamera.ScreenToWorldPoint(touch.StartPosition);
                var translatedPosition = MapCamera.ScreenToWorldPoint(touch.Position);
                var worldMoveDistance = translatedPosition - translatedStartPosition;
                // Moving the finger up moves the camera down. Example: starting at -8.5, a 0.3
                // world-unit upward move gives -8.8, which is inside [-9.08, -8].
                _currentYPosition = LimitY(_startYPosition - worldMoveDistance.y);
                break;
            case TouchPhase.Canceled:
            case TouchPhase.Ended:
                if (!_isMovingStarted)
                {
                    return;
                }
                _isMooving = false;
                _isMovingStarted = false;
                break;
        }
    }

    private void ScrollToPoint()
    {
        if (_toYPosition != -999)
        {
            // SmoothDamp eases toward the target over roughly _scrollingTime seconds, and the
            // target stays set, so easing continues on every touch-free frame. The value itself is
            // not clamped here; only the camera position is.
            _currentYPosition = Mathf.SmoothDamp(_currentYPosition, _toYPosition, ref _velocity, _scrollingTime);
        }
    }

    private void SetCameraYPos(float y)
    {
        var newPos = _mapCameraTransform.localPosition;
        newPos.y = LimitY(y);
        _mapCameraTransform.localPosition = newPos;
        CheckBackToMarketBtnVisibility();
        // Tutorial step 6 moves to 7 on the first frame the camera is updated during a drag.
        if(TutorialController.GetTutorialStep() == 6 && _isMooving)
        {
            TutorialController.SetTutorialStep(7);
        }
    }

    private void CheckBackToMarketBtnVisibility()
    {
        // Compares the unclamped _currentYPosition and publishes only when visibility changes, not
        // every frame.
        if (_currentYPosition >= _backToMarketBtnVisibilityIndex && !_toMarketBtnVIsible)
        {
            EventsBus.Publish(new ToMarketBtnVisibilityEvent(true));
            _toMarketBtnVIsible = true;
        }
        else if (_currentYPosition < _backToMarketBtnVisibilityIndex && _toMarketBtnVIsible)
        {
            EventsBus.Publish(new ToMarketBtnVisibilityEvent(false));
            _toMarketBtnVIsible = false;
        }
    }

    private float LimitY(float value)
    {
        return Mathf.Clamp(value, _minY, _maxY);
    }

    public void SetMaxPosition(float maxPosition)
    {
        _maxY = maxPosition;
    }

    public void SetLastPosition(float lastY)
    {
        _lastCameraPosition = lastY;
        // Uses the same lower limit as Activate and applies the position immediately.
        _currentYPosition = _lastCameraPosition < -9.08 ? -9.08f : _lastCameraPosition;
        SetCameraYPos(_currentYPosition);
    }
}
