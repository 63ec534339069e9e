using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Time control at the top status bar.
/// </summary>
public class TimeControllerQ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Display the date and day from a week.
    /// </summary>
    [SerializeField]
    private Text dateAndDayInWeek;
    // A prefix is displayed in the 12-hour system.
    [SerializeField]
    private string twelveHourClockString;

    private const string TAG = "TimeControllerQ";
    private const int RET_CODE_ERROR = -1;
    private const int RET_CODE_ACT_SUCCESSFUL = 1;
    private const int RET_CODE_ACT_FAILED = 0;
    private const int TIME_TYPE_IS_12_HOUR_CLOCK = 1;
    private const int TIME_TYPE_IS_24_HOUR_CLOCK = 2;

    // Time type display: true 12-hour, false 24-hour
    [SerializeField]
    private bool timeTypeIs12HourClock;
    private Text mTimeText;
    private RectTransform mRectTransform;

    /// <summary>
    /// Initialization.
    /// </summary>
    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
        
        mTimeText = GetComponent<Text>();
        Check12HourOr24HourClock();

        // Runs at once and then every 3 seconds, so the clock can lag behind the real minute by up
        // to 3 seconds.
        InvokeRepeating("UpdateTime", 0.0f, Define.UPDATE_TIME_SHORT);
    }

    private void Start()
    {
        // The date line stays hidden until the pointer enters the time text.
        dateAndDayInWeek.gameObject.SetActive(false);
    }

    private void OnApplicationPause(bool pauseState)
    {
        if(!pauseState)
        {
            // Rebuilds the layout on resume so the time text is laid out again to fit its current
            // content.
            LayoutRebuilder.ForceRebuildLayoutImmediate(mRectTransform);
        }
    }

    /// <summary>
    /// Update time display.
    /// </summary>
    private void UpdateTime()
    {
        dateAndDayInWeek.text = GetCurrentDate();
        if (timeTypeIs12HourClock)
        {
            VRLog.d(TAG, "UpdateTime 12", false);
            mTimeText.text = GetCurrentTimeString12();
        }
        else
        {
            VRLog.d(TAG, "UpdateTime 24", false);
            mTimeText.text = GetCurrentTimeString24();
            // Only the 24-hour path rebuilds the layout after setting the text.
            LayoutRebuilder.ForceRebuildLayoutImmediate(mRectTransform);
        }
    }
    /// <summary>
    /// Access 12/24 hour system information is only available on Android frequency devices,
    /// so timeTypeIs12HourClock is displayed only for android devices.
    /// </summary>
    private void Check12HourOr24HourClock()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // The system reports true for 24-hour, so the flag here is the inverse.
                timeTypeIs12HourClock = !IsTwentyFourHourClock();
                break;
            case RuntimePlatform.WindowsPlayer:
                // Other platforms keep the value set in the inspector.
                timeTypeIs12HourClock = false;
                break;
        }
    }

    /// <summary>
    /// Access 12 hour system time
    /// </summary>
    /// <returns>
    /// 12 Time. The format is AM09: 56 (ok), pm09: 56, AM09: 56 (ok), 01: 12 (wrong)
    /// don't display, default is am, pm.
    /// </returns>
    private string GetCurrentTimeString12()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // The system returns the formatted 12-hour string; the prefix field is only used
                // on Windows.
                string resultString = ConnectAndroid.RequestSettingsSceneString(ConnectAndroid.EVT_GET_TIME_TWELVE, RET_CODE_ERROR);
                VRLog.d(TAG, "GetCurrentTimeString12 " + resultString, false);
                return resultString;
            case RuntimePlatform.WindowsPlayer:
                // The prefix is added before the time, e.g. the prefix then "09:56".
                return twelveHourClockString + DateTime.Now.ToString("hh:mm");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Access 24 hour system time
    /// </summary>
    /// <returns>
    /// 24 Hour system time.
    /// </returns>
    private string GetCurrentTimeString24()
    {
        return DateTime.Now.ToString("HH:mm");
    }

    /// <summary>
    /// Access the current date.
    /// </summary>
    private string GetCurrentDate()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                string resultDateString = ConnectAndroid.RequestSettingsSceneString(ConnectAndroid.EVT_GET_TIME_DATE, RET_CODE_ERROR);
                VRLog.d(TAG, "GetCurrentDate " + resultDateString, false);
                return resultDateString; 
            case RuntimePlatform.WindowsPlayer:
                // On Windows the date text stays as set in the scene.
                return dateAndDayInWeek.text;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Get the 12 hour system or 24 hour system.
    /// </summary>
    /// <returns>
    /// true 24 hour system.
    /// false 12 hour system
    /// </returns>
    private bool IsTwentyFourHourClock()
    {
        // A true result means 24-hour time.
        bool timeTypeFlag = ConnectAndroid.RequestSettingsBoolHalliday(ConnectAndroid.EVT_GET_TIME_TWELVE_OR_TWENTY_FOUR);
        VRLog.d(TAG, "isTwelveOrTwentyFourHourClock " + timeTypeFlag, false);
        return timeTypeFlag;
    }

    /// <summary>
    /// Called when the object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (IsInvoking())
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// When the mouse enters the control.
    /// </summary>
    /// <param name="eventData">
    /// Event's data.
    /// </param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        dateAndDayInWeek.gameObject.SetActive(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Reports 1 for 12-hour and 2 for 24-hour.
            UserExperienceDataBridge.GetInstance().RequestReportData(
            "event_signal_bar_time",
            timeTypeIs12HourClock ? TIME_TYPE_IS_12_HOUR_CLOCK : TIME_TYPE_IS_24_HOUR_CLOCK);
        }
    }

    /// <summary>
    /// When the mouse leaves the control.
    /// </summary>
    /// <param name="eventData">
    /// Event's data.
    /// </param>
    public void OnPointerExit(PointerEventData eventData)
    {
        dateAndDayInWeek.gameObject.SetActive(false);
    }
}
