using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// At the top status bar
/// wifi Cellular signal strengthen,
/// cellular signal number table.
/// </summary>
public class WifiControllerQ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private const string TAG = "WifiControllerQ";

    /// <summary>
    /// Shows the type of the signal.
    /// </summary>
    private enum SignalType
    {
        /// <summary>
        /// The numeric values are not used as sprite indexes; the level argument chooses the
        /// sprite.
        /// </summary>
        NoNetwork = 0,
        Cellular = 1,
        Wifi = 2,
    }

    private const int NEED_SHOW = 1;
    private const int NEED_NOT_SHOW = 0;

    // The number for type convertion
    private const int INT_NO_SIGNAL = 0;
    private const int INT_SIGNAL_VERY_WEEK = 1;
    private const int INT_SIGNAL_WEEK = 2;
    private const int INT_SIGNAL_MEDIUM = 3;
    private const int INT_SIGNAL_STRONG = 4;
    private const int INT_SIGNAL_FULL = 5;
    private const string EMPTY_STRING = "";
    /// <summary>
    /// One character is cut from each end of the network name, so "abcd" becomes "bc".
    /// </summary>
    private const int WIFI_NAME_TRIM = 1;

    // Maximum length of the displayed network name.
    private const int MAX_TITLE_LENGTH_LIMIT = 36;

    // Display Wifi Signal
    private const int WIFI_SIGNAL = 1;
    // The data stream is a displays signal priority is lower than WI-FI.
    private const int DATA_SIGNAL = 2;
    // Displays sim card does not have signal priority is lower than data
    private const int NO_SIM_CARD = 3;
    // Displays no signal priority is lower than sim card exists.
    private const int NO_SERVICE = 4;

    // Network data flow is 1
    private const int IS_DATA_FLOW = 1;
    // In sim card 1
    private const int SIM_EXISTENCE = 1;

    // Wifi 0 power
    private const int STRENGTH_LEVEL_ZERO = 0;
    // The wifi power level is 1
    private const int STRENGTH_LEVEL_ONE = 1;
    // Wifi power level is 2
    private const int STRENGTH_LEVEL_TWO = 2;
    // Wifi power level is 3
    private const int STRENGTH_LEVEL_THREE = 3;
    // The wifi power level is 4
    private const int STRENGTH_LEVEL_FOUR = 4;
    // The network is connected
    private const int NETWORK_CONNECTED = 1;

    // The current phone's Wifi signal strength.
    private int mWifiStrength;

    // The signal level will be 5, the signal is strong,
    // 4 signal strength, 3 high signal, 2 signal medium, 1 signal low power and 0.
    private int mWlanLevel = 5;

    // The type of signal display.
    [SerializeField]
    private SignalType defaultType;

    // No signal is not displayed: displays the default signal 0
    // The number of signal strength threshold.
    [SerializeField]
    private int defaultState;

    [SerializeField]
    private Sprite[] wifiOnSprites;

    [SerializeField]
    private Sprite[] wlanOnSprites;

    [SerializeField]
    private Sprite[] noNetwork;

    /// <summary>
    /// Five dBm thresholds in descending order; index 0 is the bound for level 5 and index 4 the
    /// bound for level 1.
    /// </summary>
    [SerializeField]
    private int[] wlanStrengthLevelNumber;

    // Displays the network name.
    [SerializeField]
    private Text wifiNameText;

    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private string NoSignalString;

    [SerializeField]
    private string NoSimString;

    [SerializeField]
    private string cellularString;

    // Show the old signal.
    private SignalType mOldSignalType = SignalType.Wifi;

    /// <summary>
    /// Used only to log changes of type or level.
    /// </summary>
    private int mOldSignalLevel;

    private void OnApplicationPause(bool pauseState)
    {
        VRLog.i(TAG, "OnApplicationPause, pauseState : " + pauseState
            + ", " + (pauseState ? "OnPause" : "OnResume") + ", before, is invoking : "
            + IsInvoking("UpdateWifiOrSignalLevel"));
        // Polling stops while paused and starts again on resume, so the two branches must stay
        // paired with the same method name and rate.
        if (pauseState)
        {
            if (IsInvoking("UpdateWifiOrSignalLevel"))
            {
                CancelInvoke("UpdateWifiOrSignalLevel");
                VRLog.i(TAG, "OnApplicationPause, pauseState : " + pauseState
                    + ", " + (pauseState ? "OnPause" : "OnResume") + ", after, is invoking : "
                    + IsInvoking("UpdateWifiOrSignalLevel"));
            }
            else
            {
                VRLog.w(TAG, "OnApplicationPause not invoking when go onPause, abnormal");
            }
        }
        else
        {
            if (IsInvoking("UpdateWifiOrSignalLevel"))
            {
                VRLog.w(TAG, "OnApplicationPause invoking when go onResume, abnormal");
            }
            else
            {
                // Same 1.5-second rate as in Awake; the first call runs at once.
                InvokeRepeating("UpdateWifiOrSignalLevel", 0f, Define.UPDATE_TIME_SHORTEST);
                VRLog.i(TAG, "OnApplicationPause, pauseState : " + pauseState
                    + ", " + (pauseState ? "OnPause" : "OnResume") + ", after, is invoking : "
                    + IsInvoking("UpdateWifiOrSignalLevel"));
            }
        }//if (pauseState)
    }

    private void Awake()
    {
        VRLog.i(TAG, "Awake");

        if (Application.platform == RuntimePlatform.Android)
        {
            NoSignalString = ConnectAndroid.GetStringByName(TAG + " Awake() " + NoSignalString, "signalbar_signal_noservice", true);
            NoSimString = ConnectAndroid.GetStringByName(TAG + " Awake() " + NoSimString, "signalbar_signal_nocard", true);
            cellularString = ConnectAndroid.GetStringByName(TAG + " Awake() " + cellularString, "signalbar_signal_mobile_data", true);
        }

        VRLog.i(TAG, "Awake, before, is invoking : " + IsInvoking("UpdateWifiOrSignalLevel"));
        // Refresh status bar per 1.5s.
        InvokeRepeating("UpdateWifiOrSignalLevel", 0f, Define.UPDATE_TIME_SHORTEST);
        VRLog.i(TAG, "Awake, after, is invoking : " + IsInvoking("UpdateWifiOrSignalLevel"));
    }

    private void Start()
    {
        VRLog.i(TAG, "Start");
    }

    private void UpdateWifiOrSignalLevel()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // On Windows the inspector type and state drive the icon, and no network query is
            // made.
            RefreshImage(defaultType, defaultState);
            switch (defaultType)
            {
                case SignalType.NoNetwork:
                    UpdateTextViewName(SignalType.NoNetwork, defaultState);
                    break;
                case SignalType.Cellular:
                    UpdateTextViewName(SignalType.Cellular, defaultState);
                    break;
                default:
                    break;
            }
            return;
        }

        // 0 or less means no Wi-Fi, which is also the default when the request fails.
        int wifiStrength = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_WIFI, STRENGTH_LEVEL_ZERO);

        mWifiStrength = wifiStrength;

        VRLog.d(TAG, "wifiStrength : " + wifiStrength, false);
        if (wifiStrength > STRENGTH_LEVEL_ZERO)
        {
            VRLog.d(TAG, "Network type: wifi", false);

            // Sets the signal for a maximum of 4 power levels.
            if (wifiStrength > STRENGTH_LEVEL_FOUR)
            {
                // Clamped to 4, so wifiOnSprites needs indexes 1 to 4; level 0 never reaches it.
                wifiStrength = STRENGTH_LEVEL_FOUR;
            }
            RefreshImage(SignalType.Wifi, wifiStrength);
            UpdateTextViewName(SignalType.Wifi, NEED_SHOW);
        }
        else
        {
            UpdateTextViewName(SignalType.Wifi, NEED_NOT_SHOW);

            // -1 is the default when the request fails, and it counts as not connected.
            int isNetworkConnected = ConnectAndroid.RequestSettingsIntHalliday(
                ConnectAndroid.EVT_GET_NETWORK_AVAILABILITY, -1);
            VRLog.d(TAG, "isNetworkConnected : " + isNetworkConnected, false);
            if (isNetworkConnected != NETWORK_CONNECTED)
            {
                VRLog.d(TAG, "Network type: no", false);
                int simExistence = ConnectAndroid.RequestSettingsIntHalliday(
                    ConnectAndroid.EVT_GET_SIM_EXISTENCE, STRENGTH_LEVEL_ZERO);
                VRLog.d(TAG, "simExistence : " + simExistence, false);
                // 0:sim card not exist.
                RefreshImage(SignalType.NoNetwork, simExistence);
                UpdateTextViewName(SignalType.NoNetwork, simExistence);
            }
            else
            {
                VRLog.d(TAG, "Network type: cellular", false);
                // Uses the level last set by SignalLevelCallback; it is 5 until the first
                // callback.
                RefreshImage(SignalType.Cellular, mWlanLevel);
                UpdateTextViewName(SignalType.Cellular, NEED_SHOW);
            }
        }//if (wifiStrength > STRENGTH_LEVEL_ZERO)
    }

    // Cellular signal callback.
    public void SignalLevelCallback(string lteDbm)
    {

        if (string.IsNullOrEmpty(lteDbm))
        {
            VRLog.w(TAG, "Cellular level callback abandoned");
            return;
        }

        // Stays 0 when parsing overflows, and 0 is then compared against the thresholds.
        int lteDbmValue = 0;
        try
        {
            // A non-numeric string throws FormatException, which this catch does not handle.
            lteDbmValue = Convert.ToInt32(lteDbm);
        }
        catch (OverflowException e)
        {
            VRLog.w(TAG, "Cellular level callback number parse exception " + e.Message);
        }
        VRLog.d(TAG, "Cellular level callback int: " + lteDbmValue, false);

        // dbm much bigger, the signal is more strong.
        if (lteDbmValue >= wlanStrengthLevelNumber[0])
        {
            mWlanLevel = 5;
        }
        else if (lteDbmValue >= wlanStrengthLevelNumber[1])
        {
            mWlanLevel = 4;
        }
        else if (lteDbmValue >= wlanStrengthLevelNumber[2])
        {
            mWlanLevel = 3;
        }
        else if (lteDbmValue >= wlanStrengthLevelNumber[3])
        {
            mWlanLevel = 2;
        }
        else if (lteDbmValue >= wlanStrengthLevelNumber[4])
        {
            mWlanLevel = 1;
        }
        else
        {
            mWlanLevel = 0;
        }
        VRLog.d(TAG, "Cellular level: " + mWlanLevel, false);

        // Cellular signal display.
        UpdateWifiOrSignalLevel();
    }

    /// <summary>
    /// Refresh Indicator icon.
    /// </summary>
    /// <param name="signalType">
    /// Shows the type of the signal.
    /// type:wifi, Cellular, no network.
    /// </param>
    /// <param name="level">
    /// Signal strength level:
    /// 1, 2, 3 and 4
    /// </param>
    private void RefreshImage(SignalType signalType, int level)
    {
        if(mOldSignalType != signalType || mOldSignalLevel != level)
        {
            VRLog.i(TAG, "RefreshImage old signalType: " + mOldSignalType
            + ",level: " + mOldSignalLevel
            + "; new signalType: " + signalType
            + ",level: " + level);

            mOldSignalType = signalType;
            mOldSignalLevel = level;
        }

        switch (signalType)
        {
            case SignalType.Wifi:
                VRLog.d(TAG, "RefreshImage sprite wifi", false);
                iconImage.sprite = wifiOnSprites[level];
                break;
            case SignalType.Cellular:
                VRLog.d(TAG, "RefreshImage sprite cellular", false);
                iconImage.sprite = wlanOnSprites[level];
                break;
            default:
                VRLog.d(TAG, "RefreshImage sprite no", false);
                iconImage.sprite = noNetwork[level];
                break;
        }
    }

    /// <summary>
    /// Update the title of the Wi-Fi name.
    /// Returns the ssid string of the connected network. <WLAN_NAME>
    /// Here, for a subsequent requirement (Switch to hide wifi name), the declaration callback function passed parameters
    /// </summary>
    /// <param name="needShow">
    /// Whether the display state needs to be changed.
    ///   1 indicates that display status 0
    ///   means not show.
    /// </param>
    private void UpdateWifiName(int needShow)
    {
        if (needShow == NEED_NOT_SHOW)
        {
            wifiNameText.text = string.Empty;
        }
        else
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return;
            }
            // The returned name is expected to have one wrapping character at each end; a name
            // shorter than 2 characters makes Substring throw.
            string wifiName = ConnectAndroid.RequestSettingsSceneString(ConnectAndroid.EVT_GET_WIFI_NAME, 0);
            wifiName = wifiName.Substring(WIFI_NAME_TRIM, wifiName.Length - WIFI_NAME_TRIM - WIFI_NAME_TRIM);
            // Longer names are cut to 36 characters with "..." added.
            wifiNameText.text = Utils.GetLimitLengthString(wifiName, MAX_TITLE_LENGTH_LIMIT, "...");
        }//if (needShow == NEED_NOT_SHOW)
    }

    /// <summary>
    /// Updates the network name when the network is not connected.
    /// in simExistence for judging sim card.
    /// simExistence == 1
    /// There is a sim card, show signal.
    /// 
    /// simExistence == 0
    /// Indicates no sim card.
    /// </summary>
    /// <param name="simExistence">
    /// Returns 1, indicating that there is a sim card.
    /// simExistence == 1
    /// </param>
    private void UpdateNoNetworkName(int simExistence)
    {
        // Only 1 means a SIM is present; any other value shows the no-SIM text.
        wifiNameText.text = (simExistence == SIM_EXISTENCE) ? NoSignalString : NoSimString;
    }


    /// <summary>
    /// Refresh Top status bar network sign name.
    /// </summary>
    /// <param name="signalType">
    /// Network type.:
    /// wifi，cellular，no network.
    /// </param>
    ///  <param name="methodIndex">
    /// Wifi connected state and wifi disconnected state operate different operations.
    /// Different operations are performed when the wifi connection state and the wifi disconnection state.
    /// </param>
    private void UpdateTextViewName(SignalType signalType, int methodIndex)
    {
        switch (signalType)
        {
            case SignalType.Wifi:
                UpdateWifiName(methodIndex);
                break;
            case SignalType.NoNetwork:
                UpdateNoNetworkName(methodIndex);
                break;
            case SignalType.Cellular:
                wifiNameText.text = cellularString;
                break;
        }
    }

    /// <summary>
    /// Called when the object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        VRLog.i(TAG, "OnDestroy");
        if (IsInvoking())
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// When the object is disabled.
    /// </summary>
    public void OnDisable()
    {
        VRLog.i(TAG, "OnDisable");
    }

    /// <summary>
    /// When the object enabled.
    /// </summary>
    public void OnEnable()
    {
        VRLog.i(TAG, "OnEnable");
    }

    /// <summary>
    /// When the mouse enters the control.
    /// </summary>
    /// <param name="eventData">
    /// Event's data.
    /// </param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        wifiNameText.gameObject.SetActive(true);

        // Reported on every platform, unlike the other status icons, which check for Android
        // first.
        UserExperienceDataBridge.GetInstance().RequestReportData(
            "event_signal_bar_network_status", GetNetworkStatus());
    }

    /// <summary>
    /// When the mouse leaves the control.
    /// </summary>
    /// <param name="eventData">
    /// Event's data.
    /// </param>
    public void OnPointerExit(PointerEventData eventData)
    {
        wifiNameText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same checks as the poll but returns a report code: 1 Wi-Fi, 2 data, 3 no SIM, 4 no
    /// service.
    /// </summary>
    private int GetNetworkStatus()
    {
        // wifi
        int wifiStrength = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_WIFI, 0);
        if (wifiStrength > 0)
        {
            return WIFI_SIGNAL;
        }

        // no
        int isNetworkConnected = ConnectAndroid.RequestSettingsIntHalliday(
            ConnectAndroid.EVT_GET_NETWORK_AVAILABILITY, -1);
        if (isNetworkConnected != IS_DATA_FLOW)
        {
            int simExistence = ConnectAndroid.RequestSettingsIntHalliday(
                ConnectAndroid.EVT_GET_SIM_EXISTENCE, 0);
            return simExistence == SIM_EXISTENCE ? NO_SERVICE : NO_SIM_CARD;
        }

        // data
        return DATA_SIGNAL;
    }
}
