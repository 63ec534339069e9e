using HVRCORE;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// On the status bar controller handle signal class.
/// </summary>
public class ControllerSignalControllerQ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Also used as the prefix of the fallback key passed to GetStringByName, so renaming it
    /// changes those log and lookup strings.
    /// </summary>
    private const string TAG = "ControllerControllerQ";
    private const string PERCENTAGE_SYMBOL = "%";
    /// <summary>
    /// Battery at or above this percentage shows the number; below it shows the low-battery text,
    /// so 20 shows "20" and 19 shows the warning.
    /// </summary>
    private const int PERCENTAGE_ENOUGH_VALUE = 20;
    // handle disconnected
    private const int HANDLE_DISCONNECTED = 0;
    // handle connected
    private const int HANDLE_CONNECTED = 1;
    // phone
    private const int IS_PHONE = 1;
    // handle
    private const int IS_HANDLE = 2;

    /// <summary>
    /// The handle is switched to the phone controller state,
    /// followed by the normal text.
    /// </summary>
    [SerializeField]
    private string controllerBatteryNormalText;

    /// <summary>
    /// The handle is switched to the phone controller state, and the
    /// text is displayed when the power is insufficient.
    /// </summary>
    [SerializeField]
    private string controllerBatteryNotEnoughText;

    /// <summary>
    /// The picture in the connected state is displayed.
    /// </summary>
    [SerializeField]
    private Sprite connectedIcon;

    /// <summary>
    /// The picture in the disconnected state is displayed.
    /// </summary>
    [SerializeField]
    private Sprite disconnectedIcon;

    /// <summary>
    /// Editor test power.
    /// </summary>
    [SerializeField]
    private int testPercentageInEditor;

    /// <summary>
    /// Display the controller battery control.
    /// </summary>
    [SerializeField]
    private Text controllerText;

    /// <summary>
    /// The handle is switched to the phone controller state, followed
    /// by the text of disconnect.
    /// </summary>
    [SerializeField]
    private string controllerBatteryDisconnectedText;
    // Store the content of the display connection.
    private string connectedString = string.Empty;
    // Mobile controller or handle.
    private bool mIsPhoneController = true;
    // Mobile phone controller in front - or handle.
    private bool mIsPhoneControllerPre = true;
    private Image mImage;
    private ControllerStatus mControllerStatus;

    /// <summary>
    /// Initialization language.
    /// </summary>
    private void SetMultiLanguageText()
    {
        // Outside Android the serialized inspector strings are kept as they are, and
        // connectedString stays empty.
        if (Application.platform == RuntimePlatform.Android)
        {
            controllerBatteryNormalText = ConnectAndroid.GetStringByName(
                TAG + " SetMultiLanguageText() " + controllerBatteryNormalText,
                "signalbar_battery_percentage_controller_number", true);
            controllerBatteryNotEnoughText = ConnectAndroid.GetStringByName(
                TAG + " SetMultiLanguageText() " + controllerBatteryNotEnoughText,
                "signalbar_battery_percentage_controller_low",
                true);
            controllerBatteryDisconnectedText = ConnectAndroid.GetStringByName(
                TAG + " SetMultiLanguageText() " + controllerBatteryDisconnectedText,
                "signalbar_battery_percentage_controller_unconnected",
                true);

            // Read here so the Nolo branch of RefreshConnectionState has localized text to show
            // when the controller is ready.
            connectedString = ConnectAndroid.GetStringByName(TAG, "controller_connected", true);
        }

    }

    /// <summary>
    /// Reloads the language when the application resumes.
    /// </summary>
    /// <param name="pauseState">
    /// pauseState is true, onPause.
    /// pauseState is false, onResume.
    /// </param>
    private void OnApplicationPause(bool pauseState)
    {
        if (!pauseState)
        {
            // Strings are fetched again on resume so a language change made while paused is picked
            // up.
            SetMultiLanguageText();
        }
    }

    /// <summary>
    /// Initialization.
    /// </summary>
    private void Awake()
    {
        SetMultiLanguageText();
        // The Image on this object holds the connected or disconnected icon;
        // RefreshConnectionState needs it on the first invoke.
        mImage = GetComponent<Image>();
        controllerText.text = ConnectAndroid.getStringResourcesByName(
            TAG + " Awake() " + controllerText.text,
             "signalbar_battery_percentage_controller_number",
            GetControllerBattery(),
            true);

        // The first call runs at once, then every 5 seconds; the name must stay in step with
        // UpdateStateRepeatedly.
        InvokeRepeating("UpdateStateRepeatedly", 0.0f, Define.UPDATE_TIME);
    }

    private void Start()
    {
        // The battery text starts hidden and only shows while the pointer is over the icon.
        controllerText.gameObject.SetActive(false);
    }

    private void UpdateStateRepeatedly()
    {
        CheckConnection();

        // Nolo
        if (HVRControllerWrapper.IsNolo())
        {
            // For Nolo the text is set by RefreshConnectionState to the connected string and is
            // not overwritten with a battery value.
            return;
        }

        CheckBattery();
    }

    /// <summary>
    /// Check that the handle is switched to the connected/disconnected state.
    /// </summary>
    private void CheckConnection()
    {
        // The old value is saved before reading the new one so a change of controller type can be
        // noticed.
        mIsPhoneControllerPre = mIsPhoneController;
        mIsPhoneController = HVRControllerWrapper.IsPhoneController();

        // This status is taken from the first controller and is replaced below when Nolo is in
        // use.
        mControllerStatus = HVRControllerWrapper.GetFirstController().GetControllerStatus();

        //Nolo
        if (HVRControllerWrapper.IsNolo())
        {
            IControllerHandle controllerHandle = HvrApi.GetControllerHandle();
            int[] indices = controllerHandle.GetValidIndices();
            // Reads the second valid index, so indices must hold at least two entries when Nolo is
            // in use.
            mControllerStatus = controllerHandle.GetControllerByIndex(indices[1]).GetControllerStatus();
        }

        RefreshConnectionState();

        // Reports only when the controller type changes, not on every 5-second poll.
        if (mIsPhoneControllerPre != mIsPhoneController)
        {
            ReportControllerType(mIsPhoneController);
            mIsPhoneControllerPre = mIsPhoneController;
        }
    }

    private void ReportControllerType(bool isPhoneController)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReportData("event_controller_type"
                , mIsPhoneController ? IS_PHONE : IS_HANDLE);
        }
    }

    private void RefreshConnectionState()
    {
        //handle respond
        if (HVRControllerWrapper.IsPhoneController())
        {
            // When the phone acts as controller, the status bar always shows the disconnected icon
            // and text.
            SetDisConnectedState();
            return;
        }

        // handle state
        switch (mControllerStatus)
        {
            // Only Ready counts as connected; every other status, including values not listed,
            // shows as disconnected.
            case ControllerStatus.Ready:
                if (HVRControllerWrapper.IsNolo())
                {
                    controllerText.text = connectedString;
                }
                mImage.sprite = connectedIcon;
                break;
            case ControllerStatus.NotConnected:
            case ControllerStatus.NotInitialized:
            case ControllerStatus.Scanning:
            case ControllerStatus.PairNotSupported:
            default:
                SetDisConnectedState();
                break;
        }
    }

    private void SetDisConnectedState()
    {
        mImage.sprite = disconnectedIcon;
        controllerText.text = controllerBatteryDisconnectedText;
    }

    private void CheckBattery()
    {
        //handle or disconnect.
        if (mControllerStatus != ControllerStatus.Ready || HVRControllerWrapper.IsPhoneController())
        {
            return;
        }

        int percentage = GetControllerBattery();

        // power must be greater than or equal to 20%.
        if (percentage >= PERCENTAGE_ENOUGH_VALUE)
        {
            controllerText.text = ConnectAndroid.getStringResourcesByName(
                TAG + " CheckBattery() " + controllerText.text,
                "signalbar_battery_percentage_controller_number",
                percentage,
                true);
        }
        else
        {
            controllerText.text = controllerBatteryNotEnoughText;
        }
    }

    private int GetControllerBattery()
    {
        // In the editor and other non-Android players, the inspector value stands in for the
        // battery level.
        int percentage = testPercentageInEditor;
        if (Application.platform == RuntimePlatform.Android)
        {
            percentage = HVRControllerWrapper.GetFirstController().GetBatteryLevel();
        }
        return percentage;
    }

    /// <summary>
    /// Called when the object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        // Stops the repeating poll so it does not call into destroyed UI.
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
        controllerText.gameObject.SetActive(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Reports 1 when the controller is Ready and 0 otherwise, each time the pointer
            // enters.
            UserExperienceDataBridge.GetInstance().RequestReportData(
                "event_signal_bar_handle_connected_status",
                mControllerStatus == ControllerStatus.Ready ? HANDLE_CONNECTED : HANDLE_DISCONNECTED);
        }//if
    }

    /// <summary>
    /// When the mouse leaves the control.
    /// </summary>
    /// <param name="eventData">
    /// Event's data.
    /// </param>
    public void OnPointerExit(PointerEventData eventData)
    {
        controllerText.gameObject.SetActive(false);
    }
}
