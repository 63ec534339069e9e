/*
 * Top-level controller for the phone guide scene. Start fades in, shows the controller, takes the
 * IPageController from pagesTransform and plays the animator's "Page3Step1" state. ShowPage passes
 * steps to the pages and finishes the guide when page reaches 4 or more. Every frame, Update polls
 * input to fire the animator triggers "Recentered" and "Finished". On Android it also ends the
 * guide without saving once the controller is no longer a phone controller. FinishOobe runs its
 * work at most once, because of isOobeFinishing.
 */
using UnityEngine;

public class PlayVideoManager : MonoBehaviour, IShowPage, IFinishOobe
{
    private const string TAG = "PlayVideoManager";

    private const int PAGE_COUNT = 4;
    private const int OOBE_PERSISTENCE = 0;
    private const int PAGE_NUMBER = 3;
    private const int STEP_NUMBER = 1;
    private const int PERSISTENCE_KEY_SHOW = 1;

    [SerializeField]
    private Transform pagesTransform;
    [SerializeField]
    private PreviousPageOobe previousOobe;

    private Animator oobeAnimator;
    private Transform previousButton;
    private IPageController pages;

    private const string INIT_STATE = "Page3Step1";
    private bool isOobeFinishing;

    private static bool sIsPhone = false;

    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            sIsPhone = HVRCORE.HVRPluginCore.IsPhoneController();
        }
        else
        {
            sIsPhone = true;
        }
    }

    void Start()
    {
        isOobeFinishing = false;
        VRLog.i("FadingController", "PlayVideoManager start");
        FadingController.Instance.FadeIn(0.5f);
        Controller3Dof.Instance.ShowController(true);
        previousButton = transform.Find("PanelExit");
        pages = pagesTransform.GetComponent<IPageController>();
        oobeAnimator = GetComponent<Animator>();
        oobeAnimator.Play(INIT_STATE);
    }

    void Update()
    {
        CheckEvents();
        // On a Nolo controller, the controller-type check below is skipped.
        if (HVRControllerWrapper.IsNolo())
        {
            return;
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android && !HVRCORE.HVRPluginCore.IsPhoneController())
            {
                // Passes false so the needShowPhoneOOBE preference is left as it was.
                FinishOobe(false);
            }
        }
    }

    /// <summary>
    /// 显示相应页面
    /// </summary>
    /// <param name="page">页数</param>
    /// <param name="step">步数</param>
    public void ShowPage(int page, int step)
    {
        if (page >= PAGE_COUNT)
        {
            FinishOobe();
            return;
        }
        if (page > 0)
        {
            previousButton.gameObject.SetActive(true);
        }
        else
        {
            previousButton.gameObject.SetActive(false);
            // Called with a null event so that leaving page 0 resets the exit button's hover look.
            previousOobe.OnPointerExit(null);
        }
        // Only the step reaches the page controller. Any page below PAGE_COUNT is otherwise used
        // only to decide whether the back button shows.
        pages.ShowStep(step);
    }

    /// <summary>
    /// 检查用户交互
    /// </summary>
    private void CheckEvents()
    {
        // When the phone guide is no longer needed, a finish input ends it at once instead of
        // setting the "Finished" trigger.
        if (!WalleXData.GetInstance().NeedShowPhoneOobe && IsFinish())
        {
            FinishOobe();
            return;
        }

        // Off Android, a single E release makes both IsRecentered and IsFinish true in the same
        // frame, so both triggers are set together. On Android, home code 2 means recentered, and
        // home code 1 or back code 2 means finished.
        if (IsRecentered())
        {
            oobeAnimator.SetTrigger("Recentered");
        }

        if (IsFinish())
        {
            oobeAnimator.SetTrigger("Finished");
        }
    }

    /// <summary>
    /// 跳转到上一个Oobe
    /// </summary>
    public void BackToPreviousOobe()
    {
        oobeAnimator.SetTrigger("Previous");
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    /// <returns></returns>
    private bool IsFinish()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 2)
            {
                return true;
            }
        }
        else if (Input.GetKeyUp(KeyCode.E))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 屏幕重置是否完成
    /// </summary>
    /// <returns></returns>
    private bool IsRecentered()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 2)
            {
                return true;
            }
        }
        else if (Input.GetKeyUp(KeyCode.E))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 手机界面向导结束
    /// </summary>
    public void FinishOobe(bool isSaved = true)
    {
        if (isOobeFinishing)
        {
            return;
        }
        // Set before the scene change, so any later call, from Update or ShowPage, returns at the
        // top.
        isOobeFinishing = true;
        WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", true);
        WalleXData.GetInstance().NeedShowPhoneOobe = false;
        WalleXData.GetInstance().SetIfNeedShowOtherOobe();

        if (isSaved == true)
        {
            // Writes 0 under this key and saves it immediately, so the value persists even if the
            // app closes during the scene change.
            PlayerPrefs.SetInt("needShowPhoneOOBE", OOBE_PERSISTENCE);
            PlayerPrefs.Save();
        }
        WalleXData.GetInstance().mCurrentState.OobePage = 0;
    }
    public void ShowExitButton()
    {
        previousButton.gameObject.SetActive(true);
        // Activates the first child of PanelExit as well as the panel itself.
        previousButton.GetChild(0).gameObject.SetActive(true);
    }
}
