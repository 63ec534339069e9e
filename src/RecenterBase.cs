using System;
using UnityEngine;
using HVRCORE;
using static HVRCORE.HVRLayoutCore;
using static HVRCORE.HVRPluginCore;

/// <summary>
/// Base for canvases that follow the wearer's yaw. The static fields are shared by every subclass
/// instance, so the last recentre carries over to canvases that start later.
/// </summary>
public class RecenterBase : MonoBehaviour
{
    [SerializeField]
    protected int index = 0;


    /// <summary>
    /// Start from world forward (0,0,1) until the first recentre stores a real direction.
    /// </summary>
    protected static Vector3 mLastCanvasForward = new Vector3(0, 0, 1);
    protected static bool mIsBackFromBackground = false;
    protected static bool mIsTopArea = false;

    protected static Quaternion mLastCanvasRotation;

    protected static HVRCORE.Posture mPosture = new HVRCORE.Posture();

    private const string TAG = "RecenterBase";

    /// <summary>
    /// Pitch is in radians here: -1.396 is about -80 degrees. Below it, the full headset rotation
    /// is copied in place of the flattened forward.
    /// </summary>
    private const float PITCH_EULAR_ANGLE_BOUNDARY = -1.396f; // P sensor is upside down, they are opposite to the real environment when pitch is less than -80,. It's a special status they defined.

    // Value of time used to skip display lag caused by android service start, it's average value measured in two devices
    private const float INVOKE_LATENCY_AWAY_TO_NEAR = 0.035f;

    private bool mAwayToNearInReady = false;
    private bool mIsStartVr = false;

    /// <summary>
    /// Set by a long press and cleared when home is released, so each long press recentres once.
    /// </summary>
    private float mReadyCooldown;

    private void Start()
    {
        mIsStartVr = true; // Every time Displayer start will execute this statement, such as enter VR scene or the ready panel final launch.

        VRLog.i(TAG, "Start(), ready canvas.");
    }

    private void Update()
    {
        VRLog.d(TAG, "Update(), m_CamCtrObj " + m_CamCtrObj.forward);
        if (BothController.IsButtonUp(ButtonType.BT_HOME))
        {
            mReadyCooldown = 0;
        }
        // Long press to recenter ob
        if (IsPressButtonRecentered() && mReadyCooldown == 0)
        {
            mReadyCooldown = Define.COOLDOWN_MAX;
            RecenterObject();
            VRLog.i(TAG, "Update(), long press home button to recenter ready canvas");
        }
        else if (mIsStartVr || mAwayToNearInReady)
        {
            // Waits until the headset reports a posture, so the recentre does not run on a stale
            // or empty pose.
            if (HVRCORE.HvrApi.GetHelmetHandle().GetPosture(ref mPosture) == HVRCORE.StatusCode.SUCCESS) // Detection posture
            {
                // Delayed by a fixed latency, not called at once, so the recentre lands after the
                // display catches up.
                Invoke("RecenterObject", INVOKE_LATENCY_AWAY_TO_NEAR);
                mIsStartVr = false;
                mAwayToNearInReady = false;

                VRLog.i(TAG, "Proximity is away to near, recenter ready canvas.");
            }
        }
    }

    // Ready canvas and 2D\3D VR canvases have a different way to recenter. 
    void OnApplicationPause(bool pauseState)
    {
        VRLog.i(TAG, "OnApplicationPause() " + pauseState);
        if (!pauseState)
        {
            // The ready canvas recentres through its own flag. Other canvases pick up the shared
            // static flag in RecenterCanvas.
            if (ReadyCanvasController.Instance.IsReadyCanvas())
            {
                mAwayToNearInReady = true;

            }
            else
            {
                mIsBackFromBackground = true;
            }
        }
        else
        {
            // Clears the top-area state on pause, so a later Start does not reapply the saved
            // tilted rotation.
            mIsTopArea = false;
        }
    }

    // When execute recenter function, the angle is not correct (our device map angle is equal to that, max angle is +-80 degree),
    // So Verticality is abandoned. Adds the focus angle, it's true. 
    protected void RecenterObject()
    {
        // With this controller, yaw is never taken from the head. The canvas always faces world
        // forward.
        if (ConnectAndroid.IsNoloConnected() && ConnectAndroid.IsNoloAvailable() && HVRControllerWrapper.IsNolo())
        {
            VRLog.i(TAG, "RecenterObject in nolo, set default forward");
            gameObject.transform.forward = new Vector3(0, 0, 1); //hard code forward direction in nolo
            mLastCanvasForward = gameObject.transform.forward;
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            HVRPluginCore.HVR_ResetSensorYaw();
        }

        // Keeps pitch and drops yaw. z becomes the horizontal length, e.g. forward (0.6,-0.2,0.8)
        // gives (0,0,1). A downward y is clamped to 0, so the canvas never tilts below the
        // horizon.
        Vector3 vector = m_CamCtrObj.forward;
        double val = Math.Sqrt(Math.Pow(vector.x, 2) + Math.Pow(vector.z, 2));
        vector.x = 0;
        if (vector.y < 0)
            vector.y = 0;
        vector.z = (float)val;
        gameObject.transform.forward = vector;
        mLastCanvasForward = gameObject.transform.forward;
        VRLog.i(TAG, "RecenterObject(), transform forward is " + gameObject.transform.forward + ", canvas index is " + index);

        HVRCORE.HvrApi.GetHelmetHandle().GetPosture(ref mPosture);
        Vector3 eulerAngles = Utils.GetEularAngle(mPosture.rotation);
        VRLog.i(TAG, "RecenterObject(), eulerAngles " + eulerAngles + ", canvas index is " + index);
        // Call recenter-angle function in displayer scene
        if (eulerAngles.x < PITCH_EULAR_ANGLE_BOUNDARY)
        {
            gameObject.transform.rotation = mPosture.rotation;
            mLastCanvasRotation = gameObject.transform.rotation;
            mIsTopArea = true;
        }
        else
        {
            mIsTopArea = false;
        }
    }
    
    /// <summary>
    /// Code 2 from the home button helper counts as the recentre press.
    /// </summary>
    protected bool IsPressButtonRecentered()
    {
        if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.LONG_PRESS)
        {
            return true;
        }

        return false;
    }
}
