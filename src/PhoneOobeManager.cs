/*
 * Runs the phone-as-controller guide through an Animator state machine that starts at Page0Step0.
 * CheckEvents sets its triggers each frame from video completion, hardware buttons, touchpad
 * swipes and poster selection, and ShowPage forwards each step to the PagePhone on
 * pagesTransform[0]. A PlayerPrefs flag read in Awake marks a first run, which controls when the
 * exit button appears and whether Home can quit early. FinishOobe runs on the last page, on a Home
 * quick exit or when the phone controller is lost; it clears the guide flags and loads HomeScene
 * only once.
 */
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Phone添加Oobe主控制器
/// </summary>
public class PhoneOobeManager : MonoBehaviour, IShowPage, IFinishOobe
{
    private const string TAG = "PhoneOobeManager";

    /// <summary>
    /// ShowPage treats any page index of 3 or more as the end of the guide.
    /// </summary>
    private const int PAGE_COUNT = 3;
    /// <summary>
    /// Value written under needShowPhoneOOBE when FinishOobe is called with isSaved true; any
    /// stored value other than 1 counts as not a first run.
    /// </summary>
    private const int OOBE_PERSISTENCE = 0;
    /// <summary>
    /// On a first run, the exit button appears only at page 2, step 8.
    /// </summary>
    private const int PAGE_NUMBER = 2;
    private const int STEP_NUMBER = 8;

    // 动画播放控制器
    [SerializeField]
    private GameObject animationContainer;

    // 页面队列
    [SerializeField]
    private Transform[] pagesTransform;

    // pages list
    private IPageController[] pages = new IPageController[PAGE_COUNT];

    // page状态机映射
    private readonly string pageStateMap = "Page0Step0";

    // 状态机
    private Animator oobeAnimator;

    // 页面三逻辑控制
    private PagePhone pagePhone;

    // 标记是否第一次启动添加Phone的Oobe
    private int firstTimeRun;

    /// <summary>
    /// Set by the first FinishOobe call and never cleared, so every later call returns at once.
    /// </summary>
    private bool isOobeFinishing;

    // 控制状态栏的组件,用于里Phone的oobe快速退出
    [SerializeField]
    private Image fillCircleImage;

    // 是否已经显示了退出按钮
    private bool isShowExitButton = false;

    /// <summary>
    /// 动画播放控制器
    /// </summary>
    private IAnimation videoPlayerController;

    void Awake()
    {
        videoPlayerController = animationContainer.GetComponent<IAnimation>();

        isOobeFinishing = false;
        pagePhone = pagesTransform[0].GetComponent<PagePhone>();
        // Defaults to 1 when the key is missing, so a device that has never saved a finished guide
        // counts as a first run.
        firstTimeRun = PlayerPrefs.GetInt("needShowPhoneOOBE", 1);
        oobeAnimator = GetComponent<Animator>();
        // Every slot gets the IPageController on pagesTransform[0]; ShowPage only uses slot 0.
        for (int i = 0; i < PAGE_COUNT; i++)
        {
            pages[i] = pagesTransform[0].GetComponent<IPageController>();
        }
        fillCircleImage.fillAmount = 0f;
    }

    void Start()
    {
        VRLog.i("FadingController", TAG + " start");
        FadingController.Instance.FadeIn(0.5f);
        EnviromentController.Instance.SetDynamicSky();
        Controller3Dof.Instance.ShowController(true);

        oobeAnimator.Play(pageStateMap);
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReport("event_start_phone_oobe");
        }

    }

    void Update()
    {
        // 扫描所有的事件
        CheckEvents();

        // On device, losing the phone controller ends the guide with isSaved false, so the stored
        // first-run flag keeps its value; the isOobeFinishing guard stops this from running again
        // on every frame.
        if (Application.platform == RuntimePlatform.Android && !HVRPluginCore.IsPhoneController())
        {
            FinishOobe(false);
        }
    }

    /// <summary>
    /// 接口实现
    /// </summary>
    /// <param name="page">页码</param>
    /// <param name="step">步数</param>
    public void ShowPage(int page, int step)
    {
        VRLog.i(TAG, "ShowPage : " + page + "   step : " + step);
        // A page of 3 or more reports the exit and finishes with saving, without showing a step.
        if (page >= PAGE_COUNT)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                UserExperienceDataBridge.GetInstance().RequestReport("event_exit_phone_oobe");
            }
            FinishOobe(true);
            return;
        }
        // On a first run, the exit button waits for page 2, step 8; on any other run, every
        // ShowPage call shows it.
        if (firstTimeRun == 1)
        {
            if (page == PAGE_NUMBER && step == STEP_NUMBER)
            {
                isShowExitButton = true;
                ShowExitButton();
            }
        }
        else
        {
            isShowExitButton = true;
            ShowExitButton();
        }

        // The page argument only affects exit handling and reporting; the step always goes to the
        // PagePhone in slot 0, which is activated first.
        pagesTransform[0].gameObject.SetActive(true);
        pages[0].ShowStep(step);
        if (Application.platform == RuntimePlatform.Android)
        {
            // User experience data report
            UserExperienceDataBridge.GetInstance().RequestReportPhoneOobeNext(page, step);
        }


    }

    /// <summary>
    /// 视频播放结束后状态机跳转
    /// </summary>
    private void CheckVideoEvents()
    {
        //点击手柄的下方圆形探索完成
        if (IsVideoFinish())
        {
            // Every check calls IsVideoFinish with no argument, so all of them read the same
            // videoPlayerController.IsEnd. When it is true, all eight triggers are set in the same
            // frame, and the transitions out of the current Animator state decide which one has an
            // effect.
            oobeAnimator.SetTrigger("PhoneDown");
        }

        //边框下顺时针转一圈完成
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("PhoneModelDownVideo");
        }

        //logo顺时针上转完成
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("PhoneModelUpVideo");
        }

        //摸底手机探索完成
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("FirstSequenceFinish");
        }

        //logo顺时针上转结束，边框下顺时针转一圈开始
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("AfterRotationAndDown");
        }

        //边框下顺时针转一圈结束，logo顺时针上转开始
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("FifthUp");
        }

        //边框下顺时针视频结束，logo顺时针上转
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("AfterRotationAndDownFuYong");
        }

        //logo顺时针上转结束，边框下顺时针上转开始
        if (IsVideoFinish())
        {
            oobeAnimator.SetTrigger("FifthUpFuYong");
        }

    }

    /// <summary>
    /// 扫描状态机跳转条件
    /// </summary>
    private void CheckEvents()
    {
        // Video triggers are evaluated before button input each frame.
        CheckVideoEvents();

        //Home键快速退出Phone Oobe
        bool needShowHomeProgressBar = !oobeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Page2Step16")
           && !oobeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Page2Step6")
           && !oobeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Page2Step15")
           && !oobeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Page2Step14");

        // Quick exit with Home needs a run that is not the first, Home returning 1, and a current
        // layer-0 state other than Page2Step6, 14, 15 or 16. It saves, reports and returns, so no
        // other trigger is set in this frame.
        if (firstTimeRun != 1 && ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1 && needShowHomeProgressBar)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                UserExperienceDataBridge.GetInstance().RequestReport("event_exit_phone_oobe");
            }
            FinishOobe();
            return;
        }

        //回中
        if (IsRecentered())
        {
            // Off Android, each of the checks below is a release of E, so one key release sets
            // Recentered, SwipeLeftOrRight, BackToHomePanel, BackToLastPanel, CardSelected and
            // Finished together.
            oobeAnimator.SetTrigger("Recentered");
        }

        //滑动左右
        if (IsSwiped(true) || IsSwiped(false))
        {
            oobeAnimator.SetTrigger("SwipeLeftOrRight");
        }

        //返回首页
        if (IsBackToHomePanel())
        {
            // On Android, Home returning 1 satisfies both this check and IsFinish, so
            // BackToHomePanel and Finished are set together whenever the quick exit above did not
            // apply.
            oobeAnimator.SetTrigger("BackToHomePanel");
        }

        //返回上一页
        if (IsBackToLastPanel())
        {
            oobeAnimator.SetTrigger("BackToLastPanel");
        }

        //海报被点击
        if (IsCardSelected())
        {
            oobeAnimator.SetTrigger("CardSelected");
        }

        //点击左下角的圆形按钮完成
        if (IsFinish())
        {
            oobeAnimator.SetTrigger("Finished");
        }

        // back button pressed
        if (ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1)
        {
            // Back returning 1 already set BackToLastPanel above; here it is only logged.
            VRLog.d(TAG, "this scene back button short pressing can lead to last page", true);
        }
    }

    /// <summary>
    /// 是否已经有一个视频播放结束
    /// </summary>
    private bool IsVideoFinish(VideoPlayer videoPlayer = null)
    {
        // With the default null argument, both branches return videoPlayerController.IsEnd
        // directly. The frame comparison, and off Android the E-key check, run only when a
        // VideoPlayer is passed that has not reached frameCount.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (videoPlayer != null)
            {
                if ((ulong)videoPlayer.frame >= videoPlayer.frameCount)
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
            if (videoPlayer != null)
            {
                if ((ulong)videoPlayer.frame >= videoPlayer.frameCount)
                {
                    return true;
                }
            }
            else
            {
                return videoPlayerController.IsEnd;
            }

            if (Input.GetKeyUp(KeyCode.E))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 是否点击了最后一页的知道了
    /// </summary>
    private bool IsFinish()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On device, finishing is Home returning 1 or Back returning 2; what those codes mean
            // is defined by ButtonUtils.
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 2)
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

    //返回首页Panel
    private bool IsBackToHomePanel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1)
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

    //返回上一界面
    private bool IsBackToLastPanel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1)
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

    //是否已经回中
    private bool IsRecentered()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Recentering uses Home returning 2, apart from the value 1 that BackToHomePanel,
            // IsFinish and the quick exit use.
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 2)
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

    //是否点击了海报
    private bool IsCardSelected()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Delegates to the PagePhone found in Awake.
            if (pagePhone.IsCardSelected())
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

    //滑动左右，接口测试工具可能为HVR接口滑动输入
    private bool IsSwiped(bool isLeft)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // CheckEvents calls this once per direction, and either swipe sets the same trigger.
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

    /// <summary>
    /// 退出Oobe
    /// </summary>
    public void FinishOobe(bool isSaved = true)
    {
        if (isOobeFinishing)
        {
            // 如果没有这个判断，在非主线程中会重复跳转,导致正在跳转的时候调用了销毁方法，然后原来的Oobe再次跳转程序会挂死
            return;
        }
        // Releases the animation's temporary resources, then sets the guard, clears the progress
        // fill, clears NeedShowPhoneOobe and calls SetIfNeedShowOtherOobe on the shared
        // WalleXData.
        videoPlayerController.RealeaseTemporary();
        isOobeFinishing = true;
        fillCircleImage.fillAmount = 0f;
        WalleXData.GetInstance().NeedShowPhoneOobe = false;
        WalleXData.GetInstance().SetIfNeedShowOtherOobe();

        // Only a saved finish writes 0 under needShowPhoneOOBE, which makes later runs not first
        // runs; an unsaved finish leaves the stored value as it was.
        if (isSaved)
        {
            PlayerPrefs.SetInt("needShowPhoneOOBE", OOBE_PERSISTENCE);
            PlayerPrefs.Save();
        }
        // Resets the stored guide page to 0 before HomeScene is loaded.
        WalleXData.GetInstance().mCurrentState.OobePage = 0;
        WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", true);


    }

    // show the close button (exit phone oobe button)
    private void ShowExitButton()
    {
        // Slot 1 of pagesTransform holds the exit button; this class only activates it and never
        // hides it.
        pagesTransform[1].gameObject.SetActive(true);
    }

}
