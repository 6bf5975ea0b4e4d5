/*
 * Turns mouse or first-touch drags into swipe and tap flags that last only until this component's
 * next Update. Each Update clears the flags, starts a drag on press, ends it on release and
 * measures the offset from the start point. Once the offset passes 125 pixels, the flag for the
 * larger axis is set and the drag is reset, so one drag gives at most one swipe.
 */
using UnityEngine;

public class SwipeControll : MonoBehaviour
{
    bool _tap;
    bool _swipeLeft;
    bool _swipeRight;
    bool _swipeUp;
    bool _swipeDown;
    bool _isDraging = false;
    Vector2 _startTouch;
    Vector2 _swipeDelta;
     
    /// <summary>
    /// Last measured drag offset; zero when not dragging or just after a swipe.
    /// </summary>
    public Vector2 SwipwDelta { get { return _swipeDelta; } }

    void Update()
    {
        // Cleared every frame, so each flag is true only in the frame it is detected.
        _tap = _swipeLeft = _swipeRight = _swipeUp = _swipeDown = false;

        #region PC Inputs

        //Down
        if (Input.GetMouseButtonDown(0))
        {
            _isDraging = true;
            _tap = true;
            _startTouch = Input.mousePosition;
        }
        //Up
        else if (Input.GetMouseButtonUp(0))
        {
            _isDraging = false;
            // Release drops the drag, so one that never passed the dead zone leaves only the tap
            // set on press.
            Reset();
        }
        #endregion

        #region Mobile Inputs
        // Touch is handled after the mouse, so when both report a press in one frame the touch
        // position becomes the start point.
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                _isDraging = true;
                _tap = true;
                _startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {

                _isDraging = false;
                Reset();

            }
        }
        #endregion

        //Calculate Distance
        _swipeDelta = Vector2.zero;
        // Touch is read before the mouse; with neither held the delta stays zero.
        if (_isDraging)
        {
            if (Input.touches.Length > 0)
            {
                _swipeDelta = Input.touches[0].position - _startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                _swipeDelta = (Vector2)Input.mousePosition - _startTouch;
            }
        }

        //Did We cross Deadzone
        if (_swipeDelta.magnitude > 125)
        {
            // Example: delta (-150, 60) has magnitude about 161.6, above 125, and |x| > |y| with x
            // < 0, so SwipeLeft is set; equal |x| and |y| go to the vertical branch.
            float x = _swipeDelta.x;
            float y = _swipeDelta.y;
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                if (x < 0)
                {
                    _swipeLeft = true;
                }
                else
                {
                    _swipeRight = true;
                }
            }
            else
            {
                if (y < 0)
                {
                    _swipeDown = true;
                }
                else
                {
                    _swipeUp = true;
                }

            }

            // Ending the drag here means holding on after a swipe gives no more swipes until a new
            // press.
            Reset();
        }
    }

    /// <summary>
    /// Clears start point and delta and stops dragging; the swipe flags set this frame are kept.
    /// </summary>
    void Reset()
    {
        _startTouch = _swipeDelta = Vector2.zero;
        _isDraging = false;
    }

    public bool SwipeLeft { get { return _swipeLeft; } }
    public bool SwipeRight { get { return _swipeRight; } }
    public bool SwipeUp { get { return _swipeUp; } }
    public bool SwipeDown { get { return _swipeDown; } }

    public bool Tap { get { return _tap; } }

    
}
