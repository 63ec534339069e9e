/*
 * Turns per-frame button states from BothController into press results for the home, back
 * (AppButton) and trigger buttons. Each method returns 0 for nothing, Define.SHORT_PRESS or
 * Define.LONG_PRESS, with one second as the threshold. The start of a press is kept in fields
 * across calls, so a method must be called on every frame from the down event to the up event to
 * see the whole press. In the Windows editor all three methods return 0 at once. Instance is set
 * in Awake, so it is ready for other components' Start.
 */
using System;
using HVRCORE;
using UnityEngine;

public class ButtonUtils : MonoBehaviour
{
    private const string TAG = "ButtonUtils ";
    private const string TAG_BACK_BUTTON = "Back Button ";
    private const string TAG_HOME_BUTTON = "Home Button ";
    private const string TAG_TRIGGER_BUTTON = "Trigger Button ";
    private const string TIME_SPAN = "0";
    private const int NO_BUTTON_PRESSED = 0;
    // Home Button
    private DateTime mHomeButtonTimeStampStart;
    private DateTime mHomeButtonTimeStampEnd;
    private DateTime mHomeButtonTimeStampPressing;
    // Back Button
    private DateTime mBackButtonTimeStampStart;
    private DateTime mBackButtonTimeStampEnd;
    private DateTime mBackButtonTimeStampPressing;

    // Trigger Button
    private bool isTriggerButtonDown = false;
    /// <summary>
    /// Set on release and consumed further down in the same TriggerButtonShortOrLongPressed call,
    /// so it never stays true between calls.
    /// </summary>
    private bool isTriggerButtonCal = false;
    /// <summary>
    /// Trigger times are stored as text with milliseconds ("fff") and parsed back before
    /// subtracting, so sub-second precision is kept.
    /// </summary>
    private string mTriggerButtonTimeStampStart;
    private string mTriggerButtonTimeStampEnd;
    private string mTriggerButtonTimeStampPressing;
    private TimeSpan mTriggerButtonTimePressedPeriod;

    private TimeSpan mHomeButtonTimeSpan;
    private TimeSpan mBackButtonTimeSpan;
    private static ButtonUtils instance;
    public static ButtonUtils Instance
    {
        get { return instance; }
    }


    private void Awake()
    {
        instance = this;
        mHomeButtonTimeSpan = TimeSpan.Zero;
        mBackButtonTimeSpan = TimeSpan.Zero;
    }


    void Start()
    {
    }


    /// <summary>
    /// TimeSpan.Parse("0") reads the text as zero days, so this resets the stored home hold time to
    /// TimeSpan.Zero. The back button span is left as it is.
    /// </summary>
    public void SetTimeSpan()
    {
        mHomeButtonTimeSpan = TimeSpan.Parse(TIME_SPAN);
    }

    /// <summary>
    /// Decide whether come from short press home button or long press home button in Unity.
    /// </summary>
    /// <returns> label for the custom long+short press home button action
    /// NO_BUTTON_PRESSED:0
    /// SHORT_PRESS:1
    /// LONG_PRESS:2
    /// </returns>
    public int HomeButtonShortOrLongPressed()
    {
        // Returns before any controller is queried, so in the editor the stored times are never
        // touched.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return NO_BUTTON_PRESSED;
        }
        // The start time is recorded only when the trigger is not also down or held, so a trigger
        // plus home combination does not begin a home press: its start is cleared, and a press
        // with no start is reported neither as long nor as short.
        if (BothController.IsAvailable() && BothController.IsButtonDown(HVRCORE.ButtonType.HomeButton) && !BothController.IsButtonDown(HVRCORE.ButtonType.TriggerButton) && !BothController.IsButtonPressed(HVRCORE.ButtonType.TriggerButton))
        {
            mHomeButtonTimeStampStart = DateTime.Now;
            VRLog.d(TAG, mHomeButtonTimeStampStart.ToString());
        }
        else if (BothController.IsAvailable() && BothController.IsButtonDown(HVRCORE.ButtonType.HomeButton))
        {
            mHomeButtonTimeStampStart = DateTime.MinValue;
        }

        // A start equal to DateTime.MinValue blocks both results; this is the default for a field
        // never set and the value written on a trigger-plus-home down. After the hold passes one
        // second, the method returns LONG_PRESS on every call while the button stays held, because
        // the start is not cleared.
        if (BothController.IsAvailable() && BothController.IsButtonPressed(HVRCORE.ButtonType.HomeButton) && mHomeButtonTimeStampStart != DateTime.MinValue)
        {
            mHomeButtonTimeStampPressing = DateTime.Now;
            VRLog.d(TAG, mHomeButtonTimeStampPressing.ToString());
            TimeSpan timePressedPeriod = mHomeButtonTimeStampPressing - mHomeButtonTimeStampStart;

            mHomeButtonTimeSpan = timePressedPeriod;
            // TotalSeconds is the whole hold, so a hold of 60.5 seconds is still long.
            if (timePressedPeriod.TotalSeconds >= 1)
            {
                VRLog.d(TAG, TAG_HOME_BUTTON + Define.LONG_PRESS);
                return Define.LONG_PRESS;
            }
        }

        if (BothController.IsAvailable() && BothController.IsButtonUp(HVRCORE.ButtonType.HomeButton) && mHomeButtonTimeStampStart != DateTime.MinValue)
        {
            mHomeButtonTimeStampEnd = DateTime.Now;
            VRLog.d(TAG, mHomeButtonTimeStampEnd.ToString());
            TimeSpan pressedPeriod = mHomeButtonTimeStampEnd - mHomeButtonTimeStampStart;

            // Example: down at 0 s and up at 0.4 s gives SHORT_PRESS. A hold released after 1.3 s
            // has already been reported as long while held, and gets 0 here.
            if (pressedPeriod.TotalSeconds < 1)
            {
                VRLog.d(TAG, TAG_HOME_BUTTON + Define.SHORT_PRESS);
                return Define.SHORT_PRESS;
            }
        }
        return NO_BUTTON_PRESSED;
    }

    /// <summary>
    /// Decide whether come from short press back button or long press back button in Unity.
    /// </summary>
    ///  <returns> label for the custom long+short press back button action
    /// NO_BUTTON_PRESSED:0
    /// SHORT_PRESS:1
    /// LONG_PRESS:2
    /// </returns>
    public int BackButtonShortOrLongPressed()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return NO_BUTTON_PRESSED;
        }
        // Mirrors the home logic for AppButton: a trigger that is down or held at the same time
        // clears the start instead of recording it.
        if (BothController.IsAvailable() && BothController.IsButtonDown(HVRCORE.ButtonType.AppButton) && !BothController.IsButtonDown(HVRCORE.ButtonType.TriggerButton) && !BothController.IsButtonPressed(HVRCORE.ButtonType.TriggerButton))
        {
            mBackButtonTimeStampStart = DateTime.Now;
            VRLog.d(TAG, "Back Button start " + mBackButtonTimeStampStart.ToString());
        }
        else if (BothController.IsAvailable() && BothController.IsButtonDown(HVRCORE.ButtonType.AppButton))
        {
            mBackButtonTimeStampStart = DateTime.MinValue;
        }

        if (BothController.IsAvailable() && BothController.IsButtonPressed(HVRCORE.ButtonType.AppButton) && mBackButtonTimeStampStart != DateTime.MinValue)
        {
            mBackButtonTimeStampPressing = DateTime.Now;
            VRLog.d(TAG, "Back Button pressed " + mBackButtonTimeStampPressing.ToString());
            TimeSpan timePressedPeriod = mBackButtonTimeStampPressing - mBackButtonTimeStampStart;
            VRLog.d(TAG, "Back Button pressed time span seconds " + timePressedPeriod.Seconds.ToString());
            mBackButtonTimeSpan = timePressedPeriod;
            if (timePressedPeriod.TotalSeconds >= 1)
            {
                VRLog.d(TAG, TAG_BACK_BUTTON + Define.LONG_PRESS);
                return Define.LONG_PRESS;
            }
        }

        if (BothController.IsAvailable() && BothController.IsButtonUp(HVRCORE.ButtonType.AppButton) && mBackButtonTimeStampStart != DateTime.MinValue)
        {
            mBackButtonTimeStampEnd = DateTime.Now;
            VRLog.d(TAG, "Back Button up    " + mBackButtonTimeStampEnd.ToString());
            TimeSpan pressedPeriod = mBackButtonTimeStampEnd - mBackButtonTimeStampStart;

            VRLog.d(TAG, "Back Button pressed time span seconds " + pressedPeriod.Seconds.ToString());
            if (pressedPeriod.TotalSeconds < 1)
            {
                VRLog.d(TAG, TAG_BACK_BUTTON + Define.SHORT_PRESS);
                return Define.SHORT_PRESS;
            }
        }
        return NO_BUTTON_PRESSED;
    }

    public int TriggerButtonShortOrLongPressed()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return NO_BUTTON_PRESSED;
        }
        // The !isTriggerButtonDown guard stops a second down event during a tracked press from
        // moving the start. A home button that is down or held at the same time stops tracking
        // from starting.
        if (!isTriggerButtonDown && BothController.IsAvailable() && BothController.IsButtonDown(HVRCORE.ButtonType.TriggerButton)
            && !BothController.IsButtonDown(HVRCORE.ButtonType.HomeButton) && !BothController.IsButtonPressed(HVRCORE.ButtonType.HomeButton))
        {
            isTriggerButtonDown = true;
            mTriggerButtonTimeStampStart = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        if (isTriggerButtonDown && BothController.IsAvailable() && BothController.IsButtonPressed(HVRCORE.ButtonType.TriggerButton))
        {
            mTriggerButtonTimeStampPressing = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            TimeSpan timePressedPeriod = DateTime.Parse(mTriggerButtonTimeStampPressing) - DateTime.Parse(mTriggerButtonTimeStampStart);
            if (timePressedPeriod.Seconds >= 1)
            {
                // Clearing the flag reports the long press once and also skips the release branch,
                // so the later up returns 0 instead of a second result.
                isTriggerButtonDown = false;
                VRLog.d(TAG, TAG_TRIGGER_BUTTON + Define.LONG_PRESS);
                return Define.LONG_PRESS;
            }
        }
        if (isTriggerButtonDown && BothController.IsAvailable() && BothController.IsButtonUp(HVRCORE.ButtonType.TriggerButton))
        {
            isTriggerButtonDown = false;
            // The release result is worked out in this same call below: a hold of 0.4 s returns
            // SHORT_PRESS, anything else returns LONG_PRESS.
            isTriggerButtonCal = true;
            mTriggerButtonTimeStampEnd = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        if (isTriggerButtonCal)
        {
            isTriggerButtonCal = false;
            TimeSpan pressedPeriod = DateTime.Parse(mTriggerButtonTimeStampEnd) - DateTime.Parse(mTriggerButtonTimeStampStart);
            mTriggerButtonTimePressedPeriod = pressedPeriod;
            if (pressedPeriod.Seconds < 1)
            {
                VRLog.d(TAG, TAG_TRIGGER_BUTTON + Define.SHORT_PRESS);
                return Define.SHORT_PRESS;
            }
            else
            {
                VRLog.d(TAG, TAG_TRIGGER_BUTTON + Define.LONG_PRESS);
                return Define.LONG_PRESS;
            }
        }

        return NO_BUTTON_PRESSED;
    }
    public bool AnyKeyUp()
    {
        // True when the home, trigger, app or red button is reported up on either available
        // controller.
        return BothController.IsAvailable() && (BothController.IsButtonUp(HVRCORE.ButtonType.HomeButton) || BothController.IsButtonUp(HVRCORE.ButtonType.TriggerButton) || BothController.IsButtonUp(HVRCORE.ButtonType.AppButton) || BothController.IsButtonUp(HVRCORE.ButtonType.RedButton));
    }
}
