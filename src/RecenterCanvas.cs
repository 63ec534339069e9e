/*
 * Recentres a canvas using RecenterBase's shared static state. Unless the app is returning from
 * background, Start restores the saved forward, and in the top area also the saved rotation.
 * Update clears the cooldown on home release and recentres once per long press. After a resume it
 * recentres once the helmet posture reads successfully.
 */
using UnityEngine;
using HVRCORE;

public class RecenterCanvas : RecenterBase
{
    private const string TAG = "RecenterCanvas";
    private bool mAwayToNear = false;

    private float mCooldown;

    private void Start()
    {
        if (!mIsBackFromBackground)
        {
            gameObject.transform.forward = mLastCanvasForward;
            if (mIsTopArea)
            {
                gameObject.transform.rotation = mLastCanvasRotation;
            }
            VRLog.i(TAG, "Start(), Last transform forward " + mLastCanvasForward + ", canvas index is " + index);
        }
    }

    private void Update()
    {
        if (BothController.IsButtonUp(ButtonType.BT_HOME))
        {
            VRLog.i(TAG, "Update(), home button up, canvas index is " + index);
            mCooldown = 0;
            // Returning skips the rest of this frame, including any pending resume recentre.
            return;
        }

        // Long press to recenter ob
        if (IsPressButtonRecentered() && mCooldown == 0)
        {
            mCooldown = Define.COOLDOWN_MAX;
            RecenterObject();
            VRLog.i(TAG, "Update(), long press home button to recenter canvas, canvas index is " + index);
        }

        // Equals mAwayToNear || mIsBackFromBackground; that flag is static, so the first canvas to
        // recentre clears it for all others.
        if (mAwayToNear || (!mAwayToNear && mIsBackFromBackground))
        {
            if (HVRCORE.HvrApi.GetHelmetHandle().GetPosture(ref mPosture) == HVRCORE.StatusCode.SUCCESS) // Detection posture
            {
                RecenterObject();
                mAwayToNear = false;
                mIsBackFromBackground = false;
                VRLog.i(TAG, "Back from background, recenter canvas index is " + index);
            }
        }
    }

    // Ready canvas and 2D\3D VR canvases have a different way to recenter. 
    void OnApplicationPause(bool pauseState)
    {
        VRLog.i(TAG, "OnApplicationPause() " + pauseState + ", canvas index is " + index);
        if (!pauseState)
        {
            mAwayToNear = true;
        }
    }
}
