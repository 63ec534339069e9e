/*
 * Drives the footer dock. Store, cinema and settings presses pass through a shared cooldown and a
 * same-dock check, then a switch routine updates the dock highlights, the selected dock and the
 * scene. The cooldown starts at 1.05 seconds and counts down in Update, so presses right after
 * load are ignored too. Library and virtual-screen presses skip that path and hand off straight to
 * other managers, and every press except home reports a dock index on Android.
 */
using HVRCORE;
using System.Collections;
using UnityEngine;


public class FooterControllerV3 : MonoBehaviour {

    private const string TAG = "FooterControllerV3";

    [SerializeField]
    private Transform mHomeCanvas;
    [SerializeField]
    private Transform mLibCanvas;
    [SerializeField]
    private FooterDockController[] mDockControllers;

    private DockType mCurrentSelectedDock;
    private DockType mNextDock;

    /// <summary>
    /// Seconds left before another footer switch is accepted; OnFooterButtonPressed re-arms it to
    /// 1.05 and SetFooterClickCoolDown overwrites it.
    /// </summary>
    private float mCoolDown = 1.05f;

    /// <summary>
    /// Setting this from outside changes what the same-dock check in OnFooterButtonPressed compares
    /// against, without touching the dock highlights.
    /// </summary>
    public DockType CurrentSelectedDock
    {
        get
        {
            return mCurrentSelectedDock;
        }

        set
        {
            mCurrentSelectedDock = value;
        }
    }


    private const float FADE_OUT_WAIT_TIME = 0.3f;

    private const int DEFAULT_FADE_INDEX_FEATURED_CANVAS = 2;
    private const int DEFAULT_FADE_INDEX_LIBRARY_CANVAS = 7;

    /// <summary>
    /// Indexes sent with the dock click event by ReportDockerData.
    /// </summary>
    private const int DOCK_SETTINGS = 1;
    private const int DOCK_STORE = 2;
    private const int DOCK_LIBRARY = 3;
    private const int DOCK_VIRTUAL_SCREEN = 4;
    private const int DOCK_VIDEO = 5;

    private static FooterControllerV3 sFooterControllerV3;
    private void Awake()
    {
        sFooterControllerV3 = this;
    }

    // Use this for initialization
    void Start()
    {
        mCurrentSelectedDock = DockType.HOME;
        // Highlights read mNextDock, which only OnFooterButtonPressed writes, so here they get its
        // field default rather than the HOME set just above.
        UpdateDockControllerUI();
        
        WalleXData.GetInstance().GetProjectionLaunchSource();
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down only while positive; at 60 frames per second the 1.05 second gate lasts
        // about 63 frames.
        if (mCoolDown > 0)
        {
            mCoolDown -= Time.deltaTime;
        }
    }
    public static FooterControllerV3 Instance
    {
        get
        {
            return sFooterControllerV3;
        }
    }

    public void OnHomeButtonPressed()
    {
        VRLog.d(TAG, "Home button pressed", true);
    }

    public void OnLibraryButtonPressed()
    {
        VRLog.d(TAG, "Lib button pressed", true);
        // Goes to HomeSceneManager, which has its own 1.05 second cooldown; this path neither
        // checks nor re-arms the footer cooldown or the selected dock.
        HomeSceneManager.GetInstance().OnLibraryButtonPressed();
        ReportDockerData(DOCK_LIBRARY);
    }

    public void OnStoreButtonPressed()
    {
        VRLog.d(TAG, "Store button pressed", true);
        OnFooterButtonPressed(DockType.STORE);
        ReportDockerData(DOCK_STORE);
    }

    public void OnVirtualScreenButtonPressed()
    {
        VRLog.d(TAG, "Virtual screen button pressed", true);
        // Jumps straight to projection, outside the cooldown and selection logic used by store,
        // cinema and settings.
        WalleXSceneManager.Instance.ProjectionButtonJump();
        ReportDockerData(DOCK_VIRTUAL_SCREEN);
    }

    public void OnCinemaButtonPressed()
    {
        VRLog.d(TAG, "Cinema button pressed", true);
        OnFooterButtonPressed(DockType.VIDEO);
        ReportDockerData(DOCK_VIDEO);
    }

    public void OnSettingsButtonPressed()
    {

        VRLog.d(TAG, "Settings button pressed", true);
        OnFooterButtonPressed(DockType.SETTINGS);
        ReportDockerData(DOCK_SETTINGS);
    }

    private void ReportDockerData(int index) {
        if (Application.platform == RuntimePlatform.Android
            ) {
            UserExperienceDataBridge.GetInstance()
                    .RequestReportData("event_click_dock_region", index);
        }
    }

    private void UpdateDockControllerUI() {
        for (int i = 0; i < mDockControllers.Length; i++) {
            mDockControllers[i].UpdateSelectedDockType(mNextDock);
        }
    }

    private void OnFooterButtonPressed(DockType target, bool forceUpdate = false) {
        if (mCoolDown > 0 && !forceUpdate) {
            return;
        }
        // mNextDock still holds the previous target here, so after a settings request a press on
        // the current dock is let through.
        if (target == mCurrentSelectedDock && !forceUpdate && mNextDock != DockType.SETTINGS) {
            return;
        }

        mNextDock = target;

        mCoolDown = 1.05f;
        // StartCoroutine runs the routine at once up to its first yield, and it has none but yield
        // break, so the whole switch finishes inside this call.
        StartCoroutine(SwitchMenuCoroutine());
    }

    private IEnumerator SwitchMenuCoroutine() {
        // Every dock that comes here leaves the home page, which no fade lets through: a switch
        // during a fade is dropped before the click sound, dock highlight and selection, but the
        // cooldown has already been re-armed.
        if (FadingController.Instance.IsFading()) {
            yield break;
        }

        // Play button click sound
        Controller3Dof.Instance.PlayClickSound();

        // Update dock UI
        UpdateDockControllerUI();

        VRLog.i(TAG, mCurrentSelectedDock + "->" + mNextDock);

        // No fade runs here (checked above), so the switch below goes ahead.
        mCurrentSelectedDock = mNextDock;

        // Each case repeats the selection already set above and, if no fade began meanwhile, calls
        // the matching scene change; any other target only logs a warning.
        switch (mNextDock) {
            case DockType.STORE:
                if(!FadingController.Instance.IsFading()) {
                    mCurrentSelectedDock = DockType.STORE;
                    WalleXSceneManager.Instance.ChangeToStoreHome();
                }

                break;
            case DockType.VIRTUAL_SCREEN:
                if (!FadingController.Instance.IsFading()) {
                    mCurrentSelectedDock = DockType.VIRTUAL_SCREEN;
                    WalleXSceneManager.Instance.ProjectionButtonJump();
                }
                break;
            case DockType.SETTINGS:
                if (!FadingController.Instance.IsFading()) {
                    mCurrentSelectedDock = DockType.SETTINGS;
                    WalleXSceneManager.Instance.ChangeSceneBySceneName("SettingsSceneQ", false);
                }
                break;
            case DockType.VIDEO:
                if (!FadingController.Instance.IsFading()) {
                    mCurrentSelectedDock = DockType.VIDEO;
                    WalleXSceneManager.Instance.ChangeToVideo();
                }
                break;
            default:
                VRLog.w(TAG, "This is not normal to getting in to this branch.");
                break;
        }
    }

    private void OnApplicationPause(bool pauseState) {
        if (pauseState) return;

        // Only resuming reaches here: unused assets are released and WalleXData is refreshed from
        // the Android side.
        Resources.UnloadUnusedAssets();

        WalleXData.GetInstance().GetDataFromAndroid();
    }

    public void SetFooterClickCoolDown(float coolDown)
    {
        // Zero or less lets the next footer press through at once, since Update only counts down
        // while the value is positive.
        mCoolDown = coolDown;
    }
}
