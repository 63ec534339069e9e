/*
 * Turns drags into left or right swipe events, using the mouse in the Windows editor and the first
 * controller's touchpad on Android; other platforms do nothing. Each source records a start
 * position and time on press and tracks the end position while held. On release it checks speed
 * and distance, then picks a side by the angle from the positive X axis. On Android, the
 * controller's own left and right swipe flags raise the separate move events through
 * CallbackSwipeMoved.
 */
using System;
using UnityEngine;
using HVRCORE;

public class HVRSwipeDetector : MonoBehaviour
{
    public delegate void DoPanelSwipeHandler();
    public static event DoPanelSwipeHandler onPanelSwipedRight;
    public static event DoPanelSwipeHandler onPanelSwipedLeft;

    public static event DoPanelSwipeHandler onPanelSwipedMoveLeft;
    public static event DoPanelSwipeHandler onPanelSwipedMoveRight;

    private const float MAX_VALID_TOUCH_PAD_SWIPE_ANGLE_RANGE = 80.0f; // degrees
    private const float MIN_MOUSE_SWIPE_DISTANCE = 50f;
    private const float MIN_MOUSE_MOVEMENT_VELOCITY = 10f;
    private const float MIN_MOUSE_MOVEMENT_DISTANCE = 10f;
    private const float MIN_VR_SIDE_TOUCH_PAD_SWIPE_VELOCITY = 5f;

    private Vector2 mSwipeStartPosition;
    private Vector2 mSwipeEndPosition;

    private readonly Vector2 mXAxis = new Vector2(1.0f, 0.0f);

    private bool mIsCheckingTouchpadSwipe = false;
    private float mSwipeStartTime;
    /// <summary>
    /// This is an initialization function
    /// </summary>
    void Awake()
    {

    }
    /// <summary>
    /// This is the initialization function after awake function
    /// </summary>
    void Start()
    {

    }
    /// <summary>
    /// This function is called once per frame.
    /// </summary>
    void Update()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                {
                    // Only one branch runs per frame. The release branch uses the end position
                    // from the last held frame, not the mouse position at release.
                    if (Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        mSwipeStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                        mSwipeEndPosition = mSwipeStartPosition;
                        mSwipeStartTime = Time.time;
                    }

                    else if (Input.GetKey(KeyCode.Mouse0))
                    {
                        mSwipeEndPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    }

                    else if (Input.GetKeyUp(KeyCode.Mouse0))
                    {
                        float deltaTime = Time.time - mSwipeStartTime;
                        Vector2 deltaPosition = mSwipeEndPosition - mSwipeStartPosition;
                        // A click with no drag ends where it started, so deltaPosition is zero and
                        // no swipe is reported.
                        float velocity = deltaPosition.magnitude / deltaTime;

                        // Velocity is in pixels per second. A 60-pixel drag released 0.5 s after
                        // the press gives 120, which passes both the 10 px/s and the 50 px limits.
                        if ((velocity > MIN_MOUSE_MOVEMENT_VELOCITY) && (deltaPosition.magnitude > MIN_MOUSE_SWIPE_DISTANCE))
                        {
                            deltaPosition.Normalize();
                            float angle = Vector2.Dot(deltaPosition, mXAxis);
                            angle = Mathf.Acos(angle) * Mathf.Rad2Deg;

                            // Angles run from 0 to 180 degrees. A delta of (100, 100) gives 45 and
                            // reports right, while (0, 100) gives 90 and reports left, as does
                            // anything at 80 or more.
                            if (angle < MAX_VALID_TOUCH_PAD_SWIPE_ANGLE_RANGE)
                                onPanelSwipedRight?.Invoke();
                            else
                                onPanelSwipedLeft?.Invoke();
                        }
                    }
                    break;
                }
            case RuntimePlatform.Android:
                {
                    // The controller is looked up every frame. With none, this frame's touchpad
                    // input is ignored.
                    IController iController = HVRControllerWrapper.GetFirstController();
                    if (iController == null)
                    {
                        break;
                    }
                    if (iController.IsTouchpadTouchDown())
                    {
                        iController.GetTouchpadTouchPos(ref mSwipeStartPosition);
                        mSwipeEndPosition = mSwipeStartPosition;
                        mSwipeStartTime = Time.time;
                    }
                    else if (iController.IsTouchpadTouching())
                    {
                        iController.GetTouchpadTouchPos(ref mSwipeEndPosition);
                    }
                    else if (iController.IsTouchpadTouchUp())
                    {
                        float deltaTime = Time.time - mSwipeStartTime;
                        Vector2 deltaPosition = mSwipeEndPosition - mSwipeStartPosition;
                        float velocity = deltaPosition.magnitude / deltaTime;
                        // Distance and speed here are in the units GetTouchpadTouchPos reports.
                        // The angle test below matches the mouse path.
                        if ((velocity > MIN_VR_SIDE_TOUCH_PAD_SWIPE_VELOCITY) && (deltaPosition.magnitude > MIN_MOUSE_MOVEMENT_DISTANCE))
                        {
                            deltaPosition.Normalize();
                            float angle = Vector2.Dot(deltaPosition, mXAxis);
                            angle = Mathf.Acos(angle) * Mathf.Rad2Deg;

                            if (angle < MAX_VALID_TOUCH_PAD_SWIPE_ANGLE_RANGE)
                                onPanelSwipedRight?.Invoke();
                            else
                                onPanelSwipedLeft?.Invoke();
                        }

                    }
                    else if (iController.IsTouchpadSwipeLeft())
                    {
                        CallbackSwipeMoved(true);
                    }
                    else if (iController.IsTouchpadSwipeRight())
                    {
                        CallbackSwipeMoved(false);
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// Maps the direction flag to onPanelSwipedMoveLeft or onPanelSwipedMoveRight, skipping the
    /// event when it has no listeners.
    /// </summary>
    private void CallbackSwipeMoved(bool isLeft)
    {
        if (isLeft && (onPanelSwipedMoveLeft != null))
            onPanelSwipedMoveLeft();
        if (!isLeft && (onPanelSwipedMoveRight != null))
            onPanelSwipedMoveRight();
    }
}
