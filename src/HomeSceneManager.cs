/*
 * Swaps the home and library pages by fading one CanvasGroup out and the other in over
 * HomeConstants.COUNTER seconds, then fixing each group's alpha and input flags. A 1.05 second
 * cooldown, counted down only in Update, gates the library button, the home button and the editor
 * or joystick return from the library page. The page shown is stored as an int in WalleXData's
 * HomeType, which Update reads before polling keys. On first use the start animation runs, and
 * Start may hide the featured, library and footer panels and load the OOBE scene.
 */
using System.Collections;
using UnityEngine;


public class HomeSceneManager : MonoBehaviour
{
    private const string TAG = "HomeSceneManager";

    private const float ALPHA_MINIMUM = 0f;
    private const float ALPHA_MAXIMUM = 1f;

    [SerializeField] private Transform mLibraryPage;

    [SerializeField] private CanvasGroup mHomePageCanvasGroup;
    [SerializeField] private CanvasGroup mLibraryPageCanvasGroup;
    [SerializeField] private CanvasGroup mSignalCanvasGroup;
    [SerializeField] private CanvasGroup[] mCanvasGroups;

    private Animator mAnimator;

    private float mSceneButtonCooldown;

    private static HomeSceneManager sInstance;

    public static HomeSceneManager GetInstance()
    {
        if (null == sInstance)
        {
            sInstance = new HomeSceneManager();
        }
        return sInstance;
    }

    private void Awake()
    {
        sInstance = this;
        // Starts armed, so page buttons and the back-button poll are ignored for about the first
        // 1.05 seconds.
        mSceneButtonCooldown = 1.05f;
    }

    void OnEnable()
    {
        VRLog.i(TAG, "OnStartAnimationFirstUse onEnable : "+WalleXData.GetInstance().OnStartAnimationFirstUse);
        if (WalleXData.GetInstance().OnStartAnimationFirstUse)
        {
            gameObject.GetComponent<Animator>().enabled = true;
            // Only on first use is the carousel's page-turn cooldown set to TOTAL_TIME_EXTENSION,
            // 2.7 seconds.
            FirstTimeUseAnimationSetCoolDown();
        }
        else
        {
            gameObject.GetComponent<Animator>().enabled = false;
        }
    }

    /*
     * 这里专门为首次进入banner界面设置翻页延时
     */
    private void FirstTimeUseAnimationSetCoolDown()
    {
        // Relies on a child at FeatureCanvas/CarouselPanel; if that path changes, Find returns
        // null and the chained GetComponent call throws.
        transform.Find("FeatureCanvas/CarouselPanel")
            .GetComponent<FeaturedCanvasControllerV3>()
            .SetCooldownValue(HomeConstants.TOTAL_TIME_EXTENSION);
    }

    private void Start()
    {
        HomeUtils.SetControllerDisplay(true);
        HomeUtils.SetBackgroundMusicCondition(true);
        CheckIfNeedShowOobeFirstly();
    }

    
    public void OnStartAnimationFinished()
    {
        // Clearing the first-use flag here makes the next OnEnable leave the Animator off; the
        // alphas below are set to 1 either way, without changing interactable or raycast flags.
        if (gameObject.GetComponent<Animator>().isActiveAndEnabled)
        {
            gameObject.GetComponent<Animator>().enabled = false;
            VRLog.i(TAG, "OnStartAnimationFirstUse animation finished : " + WalleXData.GetInstance().OnStartAnimationFirstUse);
            WalleXData.GetInstance().OnStartAnimationFirstUse = false;
        }
        mHomePageCanvasGroup.alpha = ALPHA_MAXIMUM;
        mSignalCanvasGroup.alpha = ALPHA_MAXIMUM;
        foreach (var canvasGroupItem in mCanvasGroups)
        {
            canvasGroupItem.alpha = ALPHA_MAXIMUM;
             VRLog.i(TAG,"canvasGroupItem : "+canvasGroupItem.alpha);
        }
        VRLog.i(TAG, "mHomePageCanvasGroup : " + mHomePageCanvasGroup.alpha+" mSignalCanvasGroup : "+mSignalCanvasGroup.alpha);
    }


    private void Update()
    {
        LibraryPageJoystickBackButton();
    }

    private void LibraryPageJoystickBackButton()
    {
        // This is the only place the cooldown counts down, and it counts on every page, so it also
        // runs out while the home page is shown.
        if (mSceneButtonCooldown > 0) {
            mSceneButtonCooldown -= Time.deltaTime;
            return;
        }

        if (WalleXData.GetInstance().mCurrentState.HomeType != (int)HomePageType.HomeScenePageEnum.LIBRARY_PAGE) {
            return;
        }

        // The editor uses the E key; on Android a home press coded 1 or a back press coded 1 or 2
        // returns home.
        switch (Application.platform) {
            case RuntimePlatform.WindowsEditor:
                if (Input.GetKeyDown(KeyCode.E)) {
                    OnHomeButtonPressed();
                }
                break;
            case RuntimePlatform.Android:
                if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1
                    || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1
                     || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 2
                    ) {
                    OnHomeButtonPressed();
                }

                break;
            default:
                break;
        }
    }

    public void OnHomeButtonPressed()
    {
        if (mSceneButtonCooldown > 0) return;
        // Both fades last 0.5 seconds, shorter than this cooldown, so the button handlers cannot
        // start a transition while one is still fading.
        mSceneButtonCooldown = 1.05f;

        HomeLibraryTransition(false, mLibraryPageCanvasGroup);
        HomeLibraryTransition(true, mHomePageCanvasGroup);
        LibraryOperationManager.Instance.SetOperationState(OperationState.DISABLE);

        // Update last state
        WalleXData.GetInstance().mCurrentState.HomeType = (int)HomePageType.HomeScenePageEnum.HOME_PAGE;
    }

    public void OnLibraryButtonPressed()
    {
        if (mSceneButtonCooldown > 0) return;

        // Play button click sound
        Controller3Dof.Instance.PlayClickSound();

        mSceneButtonCooldown = 1.05f;

        HomeLibraryTransition(false, mHomePageCanvasGroup);
        HomeLibraryTransition(true, mLibraryPageCanvasGroup);

        LibraryOperationManager.Instance.SetOperationState(OperationState.IDLE);

        // Update lastHomestate
        WalleXData.GetInstance().mCurrentState.HomeType = (int)HomePageType.HomeScenePageEnum.LIBRARY_PAGE;
    }

    //从home页面切換到library页面
    private void HomeLibraryTransition(bool isForward, CanvasGroup canvasGroup)
    {
        StartCoroutine(HomeLibraryTransitionCoroutine(isForward, canvasGroup));
    }

    private IEnumerator HomeLibraryTransitionCoroutine(bool isForward, CanvasGroup canvasGroup)
    {
        // Worked example with COUNTER 0.5 and frames of 0.1 seconds fading in: alpha goes 0.2,
        // 0.4, 0.6, 0.8, then 1.0 meets the bound, is clamped and the loop breaks; fading out
        // starts at 1 and falls the same way.
        float offset = isForward ? ALPHA_MINIMUM : ALPHA_MAXIMUM;
        float timer = 0;

        while (timer < HomeConstants.COUNTER)
        {
            timer += Time.deltaTime;
            double alpha = offset + ((isForward ? timer : -timer) / HomeConstants.COUNTER);
            canvasGroup.alpha = (float)alpha;
            if (isForward ? alpha >= ALPHA_MAXIMUM : alpha <= ALPHA_MINIMUM)
            {
                canvasGroup.alpha = isForward ? ALPHA_MAXIMUM : ALPHA_MINIMUM;
                break;
            }
            yield return null;
        }

        // Input flags change only here, at the end, so during the fade both groups keep whatever
        // interactable and raycast flags they had.
        SetCanvasGroupActivation(canvasGroup, isForward);
    }

    /// <summary>
    /// 直接显示对应的 page
    /// </summary>
    /// <param name="isHomePage"> True : true home page;False : true library page</param>
    public void SetHomeOrLibraryImmediateShow(bool isHomePage)
    {
        // No fade, cooldown, HomeType or operation-state change happens here, only the final alpha
        // and input flags.
        SetCanvasGroupActivation(mLibraryPageCanvasGroup, !isHomePage);
        SetCanvasGroupActivation(mHomePageCanvasGroup, isHomePage);
    }


    /// <summary>
    /// isShown true gives alpha 1 and input on; false gives alpha 0 with clicks and raycasts off.
    /// </summary>
    private void SetCanvasGroupActivation(CanvasGroup canvasGroup, bool isShown)
    {
        canvasGroup.alpha = isShown ? ALPHA_MAXIMUM : ALPHA_MINIMUM;
        canvasGroup.interactable = isShown;
        canvasGroup.blocksRaycasts = isShown;
        VRLog.i(TAG, "CanvasGroup alpha : " + canvasGroup.alpha);
    }

    private void InvokeToSetLibraryActivation()
    {
        mLibraryPage.gameObject.SetActive(true);
    }

    private void CheckIfNeedShowOobeFirstly()
    {
        // Each panel is looked up through its own singleton and hidden only when present, before
        // the OOBE scene is loaded.
        if (WalleXSceneManager.Instance.NeedShowOobe())
        {
            FeaturedCanvasControllerV3 featuredCanvasControllerV3 = FeaturedCanvasControllerV3.Instance;
            if (featuredCanvasControllerV3 != null)
            {
                featuredCanvasControllerV3.gameObject.SetActive(false);
            }

            LibraryCanvasManager libraryCanvasManager = LibraryCanvasManager.GetInstance();
            if (libraryCanvasManager != null)
            {
                libraryCanvasManager.gameObject.SetActive(false);
            }

            FooterControllerV3 footerControllerV3 = FooterControllerV3.Instance;
            if (footerControllerV3 != null)
            {
                footerControllerV3.gameObject.SetActive(false);
            }

            WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName, true);

            VRLog.i(TAG,"load oobe");
        }
    }
}
