/*
 * Shows a ready prompt whose icon and text match the connected controller (Nolo, phone or handle).
 * On the chosen input it fades out, destroys itself and moves to the launcher scene. Awake caches
 * the child transforms, fills the prompt and then deactivates the object, so it waits to be
 * enabled. Each enable and each detected type change rebuilds the prompt through
 * SetJoystickOrPhoneControllerDisplay, which also reports the type on Android. While active,
 * Update runs only in the Windows editor and on Android, refreshing the icon, polling the trigger
 * and resizing the panel every frame; needShowRecenterInfo lets the exit coroutine start once.
 */
using HVRCORE;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/**
 * @file   ReadyCanvasController.cs
 * @brief  Continue or recenter to open launcher window;
*/
public class ReadyCanvasController : MonoBehaviour
{
    /// <summary>
    /// Log tag, also passed to ConnectAndroid.GetStringByName when the prompt text is looked up.
    /// </summary>
    private const string TAG = "ReadyCanvasController";

    // ReadyCanvasController.TYPE
    private enum ControllerType
    {
        /// <summary>
        /// The values double as indices into recenterTransform and textKeys: NOLO 0, PHONE 1,
        /// HANDLE 2; OTHER is 3, beyond the TYPE_COUNT slots, and is what mOriginalControllerType
        /// holds before the first DisplayRecenter.
        /// </summary>
        NOLO,
        PHONE,
        HANDLE,
        OTHER
    };

    // The number of three type
    private const int TYPE_COUNT = 3;

    // The type of controller used in the editor
    [SerializeField]
    private ControllerType mNewControllerType;

    // Singleton reference
    private static ReadyCanvasController sInstance;

    /// <summary>
    /// Label found at Panel/Text; DisplayRecenter sets its string and alignment, and its preferred
    /// height is part of the panel height.
    /// </summary>
    private Text readyText;

    // The prompt box image
    private Transform[] recenterTransform;

    // The location of readyCanvas
    private RectTransform mReadyCanvasPanel;

    // preserve readyCanvas increase height
    private const float READYCANVAS_HANDLE_SPACE_HEIGHT = 70f;

    // preserve readyCanvas increase height
    private const float READYCANVAS_SPACE_HEIGHT = 26f;

    // The key of text strings sources
    private string[] textKeys =
    {
        // Nolo Handle text
        "operation_controller_recenter_view",
        // Phone Handle text
        "first_launch_recenter_phone",
        // Normal Hadle text
        "first_launcher_recenter"
    };

    // Whether or not to display the recenter ready info
    private bool needShowRecenterInfo = true;

    // Default controller type
    private ControllerType mOriginalControllerType = ControllerType.OTHER;

    /// <summary>
    /// Gets the instance of ReadyCanvasController in singleton pattern
    /// </summary>
    public static ReadyCanvasController Instance
    {
        get
        {
            // Set in Awake, so this is null until the component has awoken.
            return sInstance;
        }
    }

    private void Awake()
    {
        sInstance = this;
        // Indexed by ControllerType; the three children are looked up by fixed paths under Panel.
        recenterTransform = new Transform[TYPE_COUNT];
        readyText = transform.Find("Panel/Text").GetComponent<Text>();
        recenterTransform[(int)ControllerType.PHONE] = transform.Find("Panel/Phone");
        recenterTransform[(int)ControllerType.HANDLE] = transform.Find("Panel/Image");
        recenterTransform[(int)ControllerType.NOLO] = transform.Find("Panel/Nolo");
        mReadyCanvasPanel = transform.Find("Panel").GetComponent<RectTransform>();
        // Fills the prompt before the object is hidden, so text, icon and mOriginalControllerType
        // are already set when it is first enabled.
        SetJoystickOrPhoneControllerDisplay();
        VRLog.w(TAG, "ReadyCanvasController awake");

        // Starts hidden; Update and the triggers run only after other code activates the object.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        VRLog.w(TAG, "ReadyCanvasController OnEnable");
        // The controller may have changed while hidden, so the prompt is rebuilt, and reported on
        // Android, on every enable.
        SetJoystickOrPhoneControllerDisplay();
    }

    private void Update()
    {
        // Other platforms get no refresh, trigger or resize, so the prompt never leaves on its own
        // there.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                RefreshControllerDisplay();
                TriggerToContinueInWindows();
                // Resizing comes last so the height uses the icon and text chosen this frame.
                AdjustRectOfReadyCanvasPanel();
                break;

            case RuntimePlatform.Android:
                RefreshControllerDisplay();
                TriggerToContinueInAndroid();
                AdjustRectOfReadyCanvasPanel();
                break;
        }
    }

    /// <summary>
    /// Key triggers to continue in windows
    /// </summary>
    private void TriggerToContinueInWindows()
    {
        // GetKey is true on every frame E is held; clearing the flag first keeps the coroutine
        // from starting again while the fade runs.
        if (Input.GetKey(KeyCode.E) && needShowRecenterInfo)
        {
            needShowRecenterInfo = false;
            StartCoroutine(ReadyResetCenterCoroutine());
        }
    }

    /// <summary>
    /// OP triggers to continue in Android
    /// </summary>
    private void TriggerToContinueInAndroid()
    {
        if (HVRControllerWrapper.IsNolo())
        {
            // As in the home-press branch, needShowRecenterInfo lets a recenter reported on
            // several frames start the coroutine only once.
            if (HVRControllerWrapper.IsNoloHomeRecentered() && needShowRecenterInfo)
            {
                VRLog.i(TAG, "Recenter in nolo home");
                needShowRecenterInfo = false;
                StartCoroutine(ReadyResetCenterCoroutine());
            }
        }
        // When long press the handle, we need to recenter and back to phone scene
        else if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.LONG_PRESS)
        {
            if (needShowRecenterInfo)
            {
                needShowRecenterInfo = false;
                StartCoroutine(ReadyResetCenterCoroutine());
            }
        }
    }

    /// <summary>
    /// Is readyCanvas or not
    /// </summary>
    /// <returns>True: it is readyCanvas; false: it is not readyCanvas</returns>
    public bool IsReadyCanvas()
    {
        // Logs on every call.
        VRLog.i(TAG, "IsReadyCanvas " + needShowRecenterInfo);
        // True until a trigger fires or SetNeedShowRecenterInfo clears it.
        return needShowRecenterInfo;
    }

    private void RefreshControllerDisplay()
    {
        if (IsControllerTypeChanged())
        {
            SetJoystickOrPhoneControllerDisplay();
        }
    }

    private bool IsControllerTypeChanged()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                IController controller = HVRControllerWrapper.GetFirstController();
                // With no usable controller no change is reported, so the icon already shown is
                // kept until a controller becomes available.
                if (controller == null || !controller.IsAvailable())
                {
                    return false;
                }

                return GetControllerType() != mOriginalControllerType;

            case RuntimePlatform.WindowsEditor:
                // In the editor the type is switched by changing the serialized
                // mNewControllerType.
                return mNewControllerType != mOriginalControllerType;
        }

        return false;
    }

    private void SetJoystickOrPhoneControllerDisplay()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                IController controller = HVRControllerWrapper.GetFirstController();
                if (controller == null || !controller.IsAvailable())
                {
                    // Falls back to the handle icon and returns before ReportControllerType, so
                    // nothing is reported for an unavailable controller.
                    DisplayRecenter(ControllerType.HANDLE);
                    VRLog.w(TAG, "iController is null or unavaliable");
                    return;
                }

                // Both branches go on to ReportControllerType, which sends only on Android.
                DisplayRecenter(GetControllerType());
                break;

            case RuntimePlatform.WindowsEditor:
                DisplayRecenter(mNewControllerType);
                break;
        }

        ReportControllerType();
    }

    private ControllerType GetControllerType()
    {
        // Order matters: the Nolo check wins over the phone check, and anything else counts as a
        // handle.
        if (HVRControllerWrapper.IsNolo())
        {
            return ControllerType.NOLO;
        }
        if (HVRPluginCore.IsPhoneController())
        {
            return ControllerType.PHONE;
        }
        return ControllerType.HANDLE;
    }

    /// <summary>
    /// Display readyCanvas handle icon
    /// </summary>
    /// <param name="type">Handle icon</param>
    private void DisplayRecenter(ControllerType type)
    {
        VRLog.i(TAG, "DisplayRecenter:" + type);
        // Shows only the child at the type's index and hides the other two; e.g. PHONE (1)
        // activates Panel/Phone and hides Panel/Nolo and Panel/Image.
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            recenterTransform[i].gameObject.SetActive(i == (int)type);
        }
        readyText.text = ConnectAndroid.GetStringByName(TAG, textKeys[(int)type], true);
        // Nolo locate on anchor left
        if (type == ControllerType.NOLO)
        {
            readyText.alignment = TextAnchor.MiddleLeft;
        }
        else
        {
            readyText.alignment = TextAnchor.MiddleCenter;
        }
        // Recorded as the shown type; IsControllerTypeChanged compares against it and
        // ReportControllerType sends it.
        mOriginalControllerType = type;
    }

    private IEnumerator ReadyResetCenterCoroutine()
    {
        VRLog.i("FadingController", "ReadyResetCenterCoroutine");
        // The wait matches the fade duration so the canvas goes away only after the screen has
        // faded.
        FadingController.Instance.FadeOut(Define.FADING_NORMAL_TIME);
        yield return new WaitForSeconds(Define.FADING_NORMAL_TIME);

        EnviromentController.Instance.SetBlackBg();
        gameObject.SetActive(false);
        // No yield follows, so the scene change still runs in this same step even though the
        // object is deactivated and marked for destruction.
        Destroy(gameObject);

        WalleXSceneManager.Instance.FirstEnterLauncherChangeScene();
    }

    /// <summary>
    /// Report the controller type to our server
    /// </summary>
    private void ReportControllerType()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sends the enum's int value, e.g. 2 for HANDLE.
            UserExperienceDataBridge.GetInstance().RequestReportData("event_controller_type", (int)mOriginalControllerType);
        }
    }

    /// <summary>
    /// Lets other code disarm the trigger (false) or re-arm it (true) after it has fired.
    /// </summary>
    public void SetNeedShowRecenterInfo(bool needShow)
    {
        needShowRecenterInfo = needShow;
    }

    private void AdjustRectOfReadyCanvasPanel()
    {
        // Null only before Awake has filled the array.
        if (GetActivieImage() == null)
        {
            return;
        }
        // Handle layout adds 70 units of spacing, the others 26: with a 100-high icon and 40-high
        // text the panel becomes 210 for HANDLE and 166 otherwise; the width is kept.
        if (mOriginalControllerType == ControllerType.HANDLE)
        {
            mReadyCanvasPanel.sizeDelta = new Vector2(mReadyCanvasPanel.sizeDelta.x,
                                                   GetActivieImage().
                                                   gameObject.
                                                   GetComponent<RectTransform>().
                                                   sizeDelta.y + readyText.preferredHeight + READYCANVAS_HANDLE_SPACE_HEIGHT);
        }
        else
        {
            mReadyCanvasPanel.sizeDelta = new Vector2(mReadyCanvasPanel.sizeDelta.x,
                                                   GetActivieImage().
                                                   gameObject.
                                                   GetComponent<RectTransform>().
                                                   sizeDelta.y + readyText.preferredHeight + READYCANVAS_SPACE_HEIGHT);
        }
    }

    private Transform GetActivieImage()
    {
        if (recenterTransform == null)
        {
            VRLog.i(TAG, "GetActivieImage: recenterTransform is null");
            return null;
        }
        for (int i = 0; i < TYPE_COUNT; i++)
        {
            // activeSelf is read, so the child's own flag counts even if a parent is inactive.
            if (recenterTransform[i].gameObject.activeSelf)
            {
                return recenterTransform[i];
            }
        }
        // If no icon is active, the phone icon's size is used for the layout.
        return recenterTransform[(int)ControllerType.PHONE];
    }
}
