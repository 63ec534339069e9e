/*
 * Drives the Nolo controller guide as a step machine from welcome (0) to return-home (5). Start
 * fades in, finds the panel's image, text and video components, and resumes at the step stored in
 * WalleXData. Update then runs the check for the current step. Each check that passes increments
 * currentStep and calls ShowStep, which refreshes every part of the panel. The last step ends the
 * guide on any key release, clearing the stored flags and leaving the scene.
 */
using UnityEngine;

public class NoloOobeManager : MonoBehaviour, IFinishOobe {
    [SerializeField] private PreviousPageOobe previousOobe;

    private const string TAG = "NoloOobeManager";
    private const int MAX_STEP = 5;
    private const int OOBE_STEP_WELCOME = 0; // 欢迎页的步骤
    private const int OOBE_STEP_DOUBLE_CLICK = 1; // 双击左手菜单键的步骤
    private const int OOBE_STEP_DOUBLE_CLICK_BACK = 2; // 双击左手菜单键返回的步骤
    private const int OOBE_STEP_RESET_HEIGHT = 3; //调整高度的步骤
    private const int OOBE_STEP_RECENTER = 4; // 调整朝向的步骤
    private const int OOBE_STEP_RETURN_TO_HOME = 5; // 按任意键返回的步骤
    private const float WELCOME_MAX_TIME = 3; // 最大的欢迎时间，超过这个时间之后进入下一步
    private const float DOUBLE_CLICK_MENU_MAX_TIME = 0.05f;
    private const float DOUBLE_CLICK_MENU_BACK_MAX_TIME = 0.5f;
    private const float OPPOSITE_Z = -2286;
    private const float OPPOSITE_DEGREE = -180;

    private const float INVOKER_LATENCY = 0.2f;

    NoloOobeImage noloOobeImage;
    NoloDescription noloDescription;
    NoloVideo noloVideo;

    private RectTransform panelRect;
    private RectTransform exitPanelRect;

    private int currentStep;
    /// <summary>
    /// Seconds summed from Time.deltaTime during the timed steps 0 to 2, not a clock reading. It is
    /// zeroed when one of those steps advances and in FinishOobe.
    /// </summary>
    private float startTime;

    protected void Start() {
        VRLog.i("FadingController", "NoloOobeManager start");
        FadingController.Instance.FadeIn(0.5f);
        Controller3Dof.Instance.ShowController(true);
        noloOobeImage = transform.Find("Panel/Image").GetComponent<NoloOobeImage>();
        noloDescription = transform.Find("Panel/Description").GetComponent<NoloDescription>();
        noloVideo = transform.Find("Panel/Video").GetComponent<NoloVideo>();
        noloVideo.gameObject.SetActive(false);
        panelRect = transform.Find("Panel").GetComponent<RectTransform>();
        exitPanelRect = transform.Find("PanelExit").GetComponent<RectTransform>();
        currentStep = WalleXData.GetInstance().NoloOobeStep;
        ShowStep(currentStep);
        // Applies the exit button state again 0.2 seconds after start, on top of the call ShowStep
        // already made.
        Invoke("ShowExitButtonInvoker", INVOKER_LATENCY);
    }

    private void ShowExitButtonInvoker() {
        ShowExitButton(!WalleXData.GetInstance().NeedShowNoloOobePreference);
    }

    protected void Update() {
        CheckSteps();
    }

    public void ShowStep(int step) {
        // Persists currentStep so that a later Start resumes the guide where it stopped.
        WalleXData.GetInstance().NoloOobeStep = currentStep;
        VRLog.i(TAG, "show step " + step);
        SetPanel(step);
        noloOobeImage.SetImage(step);
        noloDescription.SetText(step);
        // Only the height and recenter steps keep the video object active, and they are the only
        // steps NoloVideo plays a clip for.
        noloVideo.gameObject.SetActive(step == OOBE_STEP_RESET_HEIGHT || step == OOBE_STEP_RECENTER);
        noloVideo.SetVideo(step);
        ShowExitButton(!WalleXData.GetInstance().NeedShowNoloOobePreference);
    }

    private void ShowExitButton(bool needShow) {
        // The button and its parent are shown together, and only while NeedShowNoloOobePreference
        // is false.
        previousOobe.gameObject.SetActive(needShow);
        previousOobe.transform.parent.gameObject.SetActive(needShow);
        //控制返回按钮是否显示重播视频
        previousOobe.GetComponent<PreviousPageOobe>().ShowReplayVideoButton();
    }

    /// <summary>
    /// 设置Oobe是否在头的后面进行文字显示
    /// </summary>
    /// <param name="step"></param>
    private void SetPanel(int step) {
        // Vector3 is a value type, so the positions and angles are copied, edited and written back
        // whole.
        Vector3 localPosition = panelRect.localPosition;
        Vector3 localEuler = panelRect.localEulerAngles;
        Vector3 exitPosition = exitPanelRect.localPosition;
        Vector3 exitEuler = exitPanelRect.localEulerAngles;
        // Step 2 places both panels at z -2286, turned 180 degrees about y, so the text sits
        // behind the starting view. Every other step returns them to z 0 and yaw 0.
        if (step == OOBE_STEP_DOUBLE_CLICK_BACK) {
            localPosition.z = OPPOSITE_Z;
            localEuler.y = OPPOSITE_DEGREE;
            exitPosition.z = OPPOSITE_Z;
            exitEuler.y = OPPOSITE_DEGREE;
        } else {
            localPosition.z = 0;
            localEuler.y = 0;
            exitPosition.z = 0;
            exitEuler.y = 0;
        }

        panelRect.localPosition = localPosition;
        panelRect.localEulerAngles = localEuler;
        exitPanelRect.localPosition = exitPosition;
        exitPanelRect.localEulerAngles = exitEuler;
    }

    private void CheckSteps() {
        switch (currentStep) {
            case OOBE_STEP_WELCOME:
                CheckWelcomeStep();
                break;
            // Both double-click steps share one check, which tells them apart by currentStep.
            case OOBE_STEP_DOUBLE_CLICK:
                CheckDoubleClickMenu();
                break;
            case OOBE_STEP_DOUBLE_CLICK_BACK:
                CheckDoubleClickMenu();
                break;
            case OOBE_STEP_RESET_HEIGHT:
                CheckResetHeight();
                break;
            case OOBE_STEP_RECENTER:
                CheckRecenter();
                break;
            case OOBE_STEP_RETURN_TO_HOME:
                CheckReturnToHome();
                break;
            default:
                break;
        }
    }

    private void CheckWelcomeStep() {
        startTime += Time.deltaTime;
        // At 60 frames per second this passes after about 181 frames, a little over three seconds.
        if (startTime > WELCOME_MAX_TIME) {
            startTime = 0;
            currentStep += 1;
            ShowStep(currentStep);
        }
    }

    private void CheckDoubleClickMenu() {
        startTime += Time.deltaTime;
        // Each step waits its own grace time before polling IsTurnAround: 0.05 s on step 1 and 0.5
        // s on step 2.
        if (currentStep == OOBE_STEP_DOUBLE_CLICK && startTime < DOUBLE_CLICK_MENU_MAX_TIME) {
            return;
        }

        if (currentStep == OOBE_STEP_DOUBLE_CLICK_BACK && startTime < DOUBLE_CLICK_MENU_BACK_MAX_TIME) {
            return;
        }

        // The timer keeps running until IsTurnAround reports true; only then is it zeroed and the
        // step advanced.
        if (HVRControllerWrapper.IsTurnAround()) {
            startTime = 0;
            currentStep += 1;
            ShowStep(currentStep);
        }
    }

    private void CheckResetHeight() {
        if (HVRControllerWrapper.IsHeightAdjusted()) {
            currentStep += 1;
            ShowStep(currentStep);
        }
    }

    private void CheckRecenter() {
        if (HVRControllerWrapper.IsNoloHomeRecentered()) {
            currentStep += 1;
            ShowStep(currentStep);
        }
    }

    private void CheckReturnToHome() {
        if (ButtonUtils.Instance.AnyKeyUp()) {
            FinishOobe();
        }
    }

    /// <summary>
    /// Clears the guide flags and resets the step both here and in WalleXData, so the next run
    /// starts at the welcome page. It then either returns to the previous package through
    /// ReturnToNoloApp or loads HomeScene.
    /// </summary>
    public void FinishOobe(bool isSaved = true) {
        //结束OOBE的引导
        WalleXData.GetInstance().NeedShowOOBE = false;
        WalleXData.GetInstance().NeedShowPhoneOobe = false;
        WalleXData.GetInstance().NeedShowNoloOobePreference = false;
        WalleXData.GetInstance().mCurrentState.OobePage = 0;
        currentStep = OOBE_STEP_WELCOME;
        WalleXData.GetInstance().NoloOobeStep = 0;
        startTime = 0;
        if (WalleXSceneManager.NeedReturnToNolo()) {
            WalleXSceneManager.Instance.ReturnToNoloApp(ConnectAndroid.GetPreviousPackageName());
        } else {
            WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", true);
        }
    }
}
