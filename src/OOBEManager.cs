/*
 * Runs the sequence of setup pages. It keeps the current PageStep, shows only that page's
 * transform and mirrors the step into WalleXData's current state. It ends by switching to
 * HomeScene, clearing NeedShowOOBE and storing 0 under needShowOOBE. Awake publishes the instance
 * that page scripts call. Start restores the stored step and sets the fade ratio, and each
 * SetOOBEToNextPage call advances one step and redisplays.
 */
using UnityEngine;

public class OOBEManager : MonoBehaviour
{
    public const string TAG = "OOBE ";

    public const float FINAL_FADING_RATIO = 0.9f;

    public const int PAGE_INIT = 0;
    public const int OOBE_PERSISTENCE = 0;
    public const int NUMBER_OF_FIRST_PAGE_TO_BE_PLAYED = 5;

    public const int PAGE_ADJUST = 1;
    public const float FADING_RATIO_MIN = 0.1f;
    public const float FADING_RATIO_MAX = 1.0f;

    public const int PAGE_MIN = (int)PageStep.WelcomePage;
    public const int PAGE_MAX = (int)PageStep.HomepageTutorial;

    [SerializeField]
    private Transform[] mPageTransform;

    private PageStep mPageNum;

    /// <summary>
    /// Assigned in Awake with no check, so the last instance to wake is the one Instance returns.
    /// </summary>
    private static OOBEManager instance;
    public static OOBEManager Instance
    {
        get
        {
            return instance;
        }
    }

    public enum PageStep
    {
        WelcomePage = 0,
        AdjustPupilDistanceTutorial = 1,
        PhonePlacingTutorial = 2,
        JoystickKeyIntroFrontview = 3,
        JoystickKeyIntroSideview = 4,
        JoystickRotateControlTutorial = 5,
        JoystickTouchpadSlideTutorial = 6,
        HelmetRotateControlTutorial = 7,
        CentralViewTutorial = 8,
        HomepageTutorial = 9,
        FarewellPage = 10,
    }

    public void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        EnviromentController.Instance.SetDynamicSky();
        Controller3Dof.Instance.ShowController(true);
        FadingController.Instance.SetModeOOBE();

        SetInitPageNumAndFadeRatio();
        PageDisplayController();
    }

    private void Update()
    {
    }

    public void Reset()
    {
        mPageNum = PageStep.WelcomePage;
        WalleXData.GetInstance().mCurrentState.OobePage = (int)mPageNum;
        VRLog.d(TAG,"Reset, oobe page: "+ WalleXData.GetInstance().mCurrentState.OobePage,true);
    }

    public void FinishOOBE()
    {
        VRLog.d(TAG, "FinishOOBE process", true);
        // Reset runs first so the stored page is WelcomePage again before the scene change. The
        // PlayerPrefs write makes the setting survive a restart.
        Reset();
        WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", true);
        WalleXData.GetInstance().NeedShowOOBE = false;
        PlayerPrefs.SetInt("needShowOOBE", OOBE_PERSISTENCE);
        PlayerPrefs.Save();
    }

    public void SetInitPageNumAndFadeRatio()
    {
        mPageNum = (PageStep)WalleXData.GetInstance().mCurrentState.OobePage;
        // Restored steps 0 to 5 get 0.1 and later steps get 1.0. A resumed step 3 fades at 0.1,
        // while step 7 fades at 1.0.
        FadingController.Instance.SetFadingRatio((int)mPageNum <= NUMBER_OF_FIRST_PAGE_TO_BE_PLAYED ? FADING_RATIO_MIN : FADING_RATIO_MAX);
    }

    public void SetOOBEToNextPage()
    {
        mPageNum++;
        VRLog.d(TAG, "next page number ++ to " + mPageNum, true);
        PageDisplayController();
    }

    private void PageDisplayController()
    {
        VRLog.d(TAG, "Current page number: " + mPageNum + " " + (int)mPageNum, true);
        if ((int)mPageNum <= PAGE_MAX)
        {
            // mPageTransform must hold at least ten entries, indexed by step value. Every entry
            // except the current one is deactivated.
            for (int i = PAGE_MIN; i <= PAGE_MAX; i++)
            {
                mPageTransform[i].gameObject.SetActive(i == (int)mPageNum);
            }
            WalleXData.GetInstance().mCurrentState.OobePage = (int)mPageNum;
        }
        else if (mPageNum == PageStep.FarewellPage)
        {
            FinishOOBE();
        }
        else
        {
            VRLog.e(TAG, "PageNumber Abnormal: " + (int)mPageNum + " finish oobe");
            FinishOOBE();
        }
    }

    public PageStep GetPageNumber()
    {
        return this.mPageNum;
    }
}
