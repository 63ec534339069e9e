/*
 * Runs the simple setup guide as an Animator state machine. Each frame CheckEvents polls
 * controller, head-gesture, home/back and video-end conditions and turns each one into an animator
 * trigger, and the animator states decide which triggers matter. ShowPage is the entry point for
 * switching the three page objects and the pager; pagesTransform[3] is the exit button.
 * FixedUpdate times a touchpad hold that fills a circle, and FinishOOBE leaves to the home scene
 * once, clearing the guide flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SimpleOobeManager : MonoBehaviour, IShowPage
{
    private const string TAG = "SimpleOobeManager";
    /// <summary>
    /// Number of page objects; pagesTransform also needs a fourth entry, the exit button.
    /// </summary>
    private const int PAGE_COUNT = 3;
    /// <summary>
    /// Index of the last page, whose PageThree component supplies card selection.
    /// </summary>
    private const int PAGE_NUMBER = 2;
    /// <summary>
    /// Step of the last page at which a first-time user gets the exit button.
    /// </summary>
    private const int STEP_NUMBER = 8;
    private const float CIRCLE_FILL_TIME = 2f;

    /// <summary>
    /// Countdown for StartTime, in seconds; restarts at 4 each time it expires.
    /// </summary>
    private float elapsedTime = 4f;

    private IPageController[] pages = new IPageController[PAGE_COUNT];

    [SerializeField]
    private Transform[] pagesTransform;

    [SerializeField]
    private Image fillCircleImage;
    private float circleTimer = 0f;

    private Animator oobeAnimator;
    private Pager pager;
    [SerializeField]
    private GameObject animationContainer;
    private IAnimation videoPlayerController;

    private const string HVR_RIGHT_CONTROLLER_STRING = "HVRController/HVRRightController";

    private PageThree pageThree;

    private readonly string pageStateMap = "Page0Step0";

    /// <summary>
    /// Countdown for StartSwipeLeft, restarting at 1 s.
    /// </summary>
    private float elapsedTimeTwo = 1f;

    /// <summary>
    /// 1 (the default) means the "needShowOOBE" preference says this is a first run, which
    /// restricts early exit.
    /// </summary>
    private int firstTimeRun;
    /// <summary>
    /// Guards FinishOOBE so the scene change and cleanup happen once.
    /// </summary>
    private bool isOobeFinishing;

    private void Awake()
    {
        WalleXData.GetInstance().mCurrentState.OobePage = 0;
        videoPlayerController = animationContainer.GetComponent<IAnimation>();
        isOobeFinishing = false;
        firstTimeRun = PlayerPrefs.GetInt("needShowOOBE", 1);
        oobeAnimator = GetComponent<Animator>();
        pager = transform.Find("Pager").GetComponent<Pager>();
        for (int i = 0; i < PAGE_COUNT; i++)
        {
            // Each of the first three page transforms must carry an IPageController.
            pages[i] = pagesTransform[i].GetComponent<IPageController>();
        }
        fillCircleImage.fillAmount = 0f;
    }


    private void Start()
    {
        VRLog.i("FadingController", "SimpleOobeManager start");
        FadingController.Instance.FadeIn(0.5f);
        pageThree = pagesTransform[PAGE_NUMBER].GetComponent<PageThree>();
        // The exit button starts hidden; ShowExitButton reveals it.
        pagesTransform[3].gameObject.SetActive(false);

        EnviromentController.Instance.SetDynamicSky();
        Controller3Dof.Instance.ShowController(true);
        // Enters the first animator state directly; later states are driven by triggers from
        // CheckEvents.
        oobeAnimator.Play(pageStateMap);
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReport("event_start_oobe");
        }
    }

    private void Update()
    {
         CheckEvents();
    }

    public void ShowPage(int page, int step)
    {
        // First-time users only get the exit button on the last step of the last page; returning
        // users get it on every page shown.
        if (firstTimeRun == 1)
        {
            if (page == PAGE_NUMBER && step == STEP_NUMBER)
            {
                ShowExitButton();
            }
        }
        else
        {
            ShowExitButton();
        }
        // Asking for a page past the last one ends the guide instead of showing a page.
        if (page >= PAGE_COUNT)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                UserExperienceDataBridge.GetInstance().RequestReport("event_exit_oobe");
            }
            FinishOOBE();
            return;
        }
        for (int i = 0; i < PAGE_COUNT; i++)
        {
            // Only the requested page stays active, so page steps and pager update together.
            pagesTransform[i].gameObject.SetActive(i == page);
        }
        pages[page].ShowStep(step);
        pager.ShowStep(page, step);
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReportOobeNext(page, step);
        }
    }

    private void FixedUpdate()
    {
        ChangeFillAmount();
    }

    bool ChangeFillAmount()
    {
        return ChangeFillAmount2();
    }

    // 根据按键时长推算步长
    bool ChangeFillAmount2()
    {
        // Either controller's touchpad, or Q in the editor, counts as holding.
        bool touchpadIsPressed = BothController.IsButtonPressed(HVRCORE.ButtonType.Touchpad);
        if (touchpadIsPressed || Input.GetKey(KeyCode.Q))
        {
            circleTimer += Time.deltaTime;
            if (circleTimer <= CIRCLE_FILL_TIME)
            {
                // Fill is half the held time, so 1 s held gives 0.5 and the full 2 s gives 1.
                fillCircleImage.fillAmount = circleTimer * 0.5f;
                return false;
            }
            // Past the fill time the timer keeps running, which CheckThreePageEvents reads as a
            // completed hold.
            return true;
        }
        else if (BothController.IsButtonUp(HVRCORE.ButtonType.Touchpad) || Input.GetKeyUp(KeyCode.Q))
        {
            // Releasing before the circle is full resets both the fill and the timer; a full
            // circle stays full after release.
            if (fillCircleImage.fillAmount != 1.0f)
            {
                fillCircleImage.fillAmount = 0f;
                circleTimer = 0f;
                return false;
            }
        }
        return fillCircleImage.fillAmount == 1.0f;
    }

    private bool MyTimer()
    {
        elapsedTime -= Time.deltaTime;

        if (elapsedTime <= 0)
        {
            elapsedTime = 4f;
            return true;
        }

        return false;
    }

    private bool MyTimerTwo()
    {
        elapsedTimeTwo -= Time.deltaTime;

        if (elapsedTimeTwo <= 0)
        {
            elapsedTimeTwo = 1f;
            return true;
        }

        return false;
    }

    /// <summary>
    /// While called every frame, fires HandleUpVideo once every 4 s.
    /// </summary>
    private void StartTime()
    {
        if (MyTimer())
        {
            oobeAnimator.SetTrigger("HandleUpVideo");
        }

    }

    /// <summary>
    /// While called every frame, fires SwipeLeftFinish once each second.
    /// </summary>
    private void StartSwipeLeft()
    {
        if (MyTimerTwo())
        {
            oobeAnimator.SetTrigger("SwipeLeftFinish");
        }
    }

    private void CheckVideoEvents()
    {
        // Every check below asks the same question, so when a video ends all these triggers are
        // set in the same frame and the current animator state decides which one it uses.
        if (IsVideoFinish())
        { 
                oobeAnimator.SetTrigger("FinalDown");
        }

        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("HandleDown");
        }

        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("WelcomePage");
        }

        if (IsVideoFinish())
            {
                oobeAnimator.SetTrigger("FinishFourthSequenceFrame");
            }

        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("FifthUp");
        }

        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("AfterRotationAndDownFuYong");
        }

        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("FifthUpFuYong");
        }

        if (IsVideoFinish())
        {
            // Timers only advance on frames where a video has finished.
            StartTime();
        }

        if (IsVideoFinish())
        {
            StartSwipeLeft();
        }
    }

    private void CheckThreePageEvents()
    {
        if (IsSwiped(true))
        {
            oobeAnimator.SetTrigger("SwipeLeft");
        }
        if (IsSwiped(false))
        {
            oobeAnimator.SetTrigger("SwipeRight");
        }
        if (IsCardSelected())
        {
            oobeAnimator.SetTrigger("CardSelected");
        }
        // A long home press or a completed touchpad hold both count as recentering. The hold is
        // timed in FixedUpdate alone.
        if (IsRecentered() || circleTimer > CIRCLE_FILL_TIME)
        {
            oobeAnimator.SetTrigger("Recentered");
        }
        if (IsFinish())
        {
            oobeAnimator.SetTrigger("Finished");
        }
    }

    private bool IsRecentered()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.LONG_PRESS)
            {
                return true;
            }
        }
        else if(Input.GetKeyUp(KeyCode.E))
        {
            return true;
        }
        return false;
    }

    // 进入需要的判断条件
    private void CheckEvents()
    {
        CheckVideoEvents();

        // Returning users may leave with a short home press, but not while the fill circle's
        // grandparent object is active.
        if (firstTimeRun != 1)
        {
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.SHORT_PRESS
                && !fillCircleImage.transform.parent.parent.gameObject.activeSelf)
            {
                FinishOOBE();
            }
        }

        if (IsHandsUp())
        {
            oobeAnimator.SetTrigger("HandsUp");
        }
        if (IsConfirmOrTriggerClicked())
        {
            oobeAnimator.SetTrigger("Clicked");
        }

        // Also set from the same video-end signal, alongside the triggers in CheckVideoEvents.
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("LeftRotationFuWei");
        }

        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("AfterRotationAndDown");
        }

        CheckThreePageEvents();

        if (ButtonUtils.Instance.BackButtonShortOrLongPressed()
            == Define.SHORT_PRESS) {
            VRLog.d(TAG, "this scene back button short pressing can lead to last page", true);
        }
    }

    private bool IsVideoFinish(VideoPlayer videoPlayer = null)
    {
        // With no player passed, Android relies on the animation container's IsEnd flag; otherwise
        // the last frame counts as the end.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (videoPlayer != null)
            {
                if ((ulong)videoPlayer.frame >= videoPlayer.frameCount - 1)
                {
                    return true;
                }
            }
            else
            {
                return videoPlayerController.IsEnd;
            }
        }
        else
        {
            if (videoPlayer != null
                && (ulong)videoPlayer.frame >= videoPlayer.frameCount - 1)
            {
                return true;
            }

            // In the editor, releasing E satisfies every condition check in that frame.
            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsFinish()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android a short home press or a long back press ends the last page.
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.SHORT_PRESS
                || ButtonUtils.Instance.BackButtonShortOrLongPressed()
                == Define.LONG_PRESS)
            {
                return true;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsCardSelected()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (pageThree.IsCardSelected())
            {
                return true;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsSwiped(bool isLeft)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if ((HVRControllerWrapper.GetFirstController().IsTouchpadSwipeLeft() && isLeft)
                || (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeRight() && !isLeft))
            {
                return true;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsConfirmOrTriggerClicked()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (HVRControllerWrapper.GetFirstController().IsButtonUp(HVRCORE.ButtonType.Grip)
                || HVRControllerWrapper.GetFirstController().IsButtonUp(HVRCORE.ButtonType.Trigger))
            {
                return true;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    private bool IsHandsUp()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Vector3 rightControllerForward = GameObject.Find(HVR_RIGHT_CONTROLLER_STRING)
                .transform.forward.normalized;

            // Counts as raised when the right controller points more steeply up than sideways,
            // above 45°, e.g. forward (0, 0.8, 0.6) gives 0.8 > 0.6.
            if (rightControllerForward.y > Mathf.Sqrt(rightControllerForward.x * rightControllerForward.x
                                                      + rightControllerForward.z * rightControllerForward.z))
            {
                return true;
            }
        }
        else
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    public void FinishOOBE()
    {
        // The stored page is reset even on repeated calls, before the guard returns.
        WalleXData.GetInstance().mCurrentState.OobePage = 0;
        if (isOobeFinishing)
        {
            return;
        }
        // Temporary video resources are released before the scene change starts.
        videoPlayerController.RealeaseTemporary();
        isOobeFinishing = true;
        fillCircleImage.fillAmount = 0;
        WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", true);
        WalleXData.GetInstance().NeedShowOOBE = false;
        WalleXData.GetInstance().NeedShowPhoneOobe = false;
        WalleXData.GetInstance().NeedShowOobePreference = false;
    }
    private void ShowExitButton()
    {
        pagesTransform[3].gameObject.SetActive(true);
    }
}
