/*
 * Compares the forward vector of HVRLayoutCore.m_CamCtrObj across two frames and raises
 * onHeadSwayed with the length of their difference when it passes a threshold. Update alternates
 * between two kinds of frame. One frame records the start vector. The next records the end vector
 * and runs the check in that same frame, so each comparison spans one frame step.
 */
using UnityEngine;
using HVRCORE;

public class HVRHeadSwayDetector : MonoBehaviour
{
    public delegate void DoHeadSwayDetectorHandler(float FSwayAngleArgs);
    public static event DoHeadSwayDetectorHandler onHeadSwayed;
    public static event DoHeadSwayDetectorHandler onHeadNotSwayed;

    private bool mIsTrackingSway = true;
    private bool mIsCheckingSway = false;

    private const float mMinSwayDistance = 5f;
    private const float mMinSwayVelocity = 4f;
    private const int mSwayVectorRatio = 500;

    private Vector3 mSwayStartPosition;
    private Vector3 mSwayEndPosition;
    private float mSwayAngle;

    private float mCoolDown = 0f;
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
        // Nothing in this class sets mCoolDown above zero, so the end sample is taken on every
        // frame that does not take a start sample.
        if (mCoolDown <= 0f)
            mCoolDown = 0f;

        if (mCoolDown > 0f)
            mCoolDown -= Time.deltaTime;

        if (mIsTrackingSway)
        {
            mIsTrackingSway = false;
            mSwayStartPosition = HVRLayoutCore.m_CamCtrObj.forward;
        }
        else if (!mIsTrackingSway && mCoolDown <= 0f)
        {
            mSwayEndPosition = HVRLayoutCore.m_CamCtrObj.forward;
            mIsTrackingSway = true;
            mIsCheckingSway = true;

        }

        if (mIsCheckingSway)
        {
            mIsCheckingSway = false;
            Vector3 mTempSwayPosition = mSwayEndPosition - mSwayStartPosition;
            // Scaling by 500 against 5 means the difference must exceed 0.01. For unit forward
            // vectors that is a turn of roughly 0.57 degrees between the two frames.
            if ((mTempSwayPosition.magnitude * mSwayVectorRatio) > mMinSwayDistance)
            {
                mSwayAngle = mTempSwayPosition.magnitude;

                if (onHeadSwayed != null)
                    onHeadSwayed(mSwayAngle);
            }
        }
    }
}
