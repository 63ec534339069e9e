/*
 * Samples the first controller's rotation twice, a cooldown interval apart, and raises
 * onControllerShaked with one of three configured values chosen by the angle between the samples.
 * Update runs a two-phase cycle: a start sample arms the cooldown, and later frames tick it down.
 * Once it reaches mCoolDownBase, the end sample is taken and classified in that same frame, and
 * the next frame starts a new cycle. The event fires on every completed cycle, not only on large
 * turns.
 */
using UnityEngine;
using HVRCORE;

public class HVRJoystickShakeDetector : MonoBehaviour
{
    public delegate void DoPanelControllerShakeHandler(float FShakeAngleArgs);
    public static event DoPanelControllerShakeHandler onControllerShaked;
    public static event DoPanelControllerShakeHandler onControllerNotShaked;

    [SerializeField]
    private float mMinShakeDistance;
    [SerializeField]
    private float mMinShakeVelocity;
    [SerializeField]
    private int mShakeVectorRatio;

    [SerializeField]
    private float mCoolDownBase = 0f;
    [SerializeField]
    private float mCoolDown = 0f;
    [SerializeField]
    private float mCoolDownLimit;

    [SerializeField]
    private float mShakeAngleWideMargin;
    [SerializeField]
    private float mShakeAngleWideMarginModification;
    [SerializeField]
    private float mShakeAngleSliceMargin;
    [SerializeField]
    private float mShakeAngleSliceMarginModification;
    [SerializeField]
    private float mShakeAngleMiddleMarginModification;

    private bool mIsTrackingShaked = true;
    private bool mIsCheckingShaked = false;
    private float mShakeAngle;

    private IController iController;
    private Posture mPosture;

    private Quaternion mShakeStartRotation;
    private Quaternion mShakeEndRotation;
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
        iController = HVRControllerWrapper.GetFirstController();
        if (iController == null)
            Debug.LogError("Controller handle is null");

    }
    /// <summary>
    /// This function is called once per frame.
    /// </summary>
    void Update()
    {
        // mCoolDown is clamped to mCoolDownBase and counted down only while above it. The wait
        // after a start sample is therefore about mCoolDownLimit minus mCoolDownBase seconds,
        // rounded up to whole frames; a limit of 0.5 and a base of 0 give 0.5 s.
        if (mCoolDown <= mCoolDownBase)
            mCoolDown = mCoolDownBase;

        if (mCoolDown > mCoolDownBase)
            mCoolDown -= Time.deltaTime;

        // With no controller found in Start, nothing is tracked.
        if (iController != null && iController.IsAvailable())
        {
            iController.GetPosture(ref mPosture);
            if (mIsTrackingShaked)
            {
                mIsTrackingShaked = false;
                mShakeStartRotation = mPosture.rotation;
                mCoolDown = mCoolDownLimit;

            }
            else if (!mIsTrackingShaked && mCoolDown <= mCoolDownBase)
            {
                mShakeEndRotation = mPosture.rotation;
                mIsCheckingShaked = true;
            }
            if (mIsCheckingShaked)
            {
                mIsTrackingShaked = true;
                mIsCheckingShaked = false;

                // Quaternion.Angle gives degrees from 0 to 180. With a wide margin of 30 and a
                // slice margin of 10, 45 degrees maps to the wide value, 5 to the slice value and
                // 20 to the middle value. The wide test runs first.
                float mTempAngle = Quaternion.Angle(mShakeStartRotation, mShakeEndRotation);

                if (mTempAngle > mShakeAngleWideMargin)
                    mTempAngle = mShakeAngleWideMarginModification;
                else if (mTempAngle < mShakeAngleSliceMargin)
                    mTempAngle = mShakeAngleSliceMarginModification;
                else
                    mTempAngle = mShakeAngleMiddleMarginModification;

                if (onControllerShaked != null)
                    onControllerShaked(mTempAngle);
            }
        }
    }
}
