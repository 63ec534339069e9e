/*
 * Runs the sixth OOBE page, where the user swipes the touchpad to browse images and then confirms
 * to move on. When OOBEManager reports JoystickTouchpadSlideTutorial, Update starts a coroutine
 * that shows the title, a circle animation and two lines of text in timed steps, then unlocks
 * input. After that, each frame with a left or right touchpad swipe fires a direction trigger and
 * adds to mCountTimesUserSwiped. Moving on needs a touchpad press or a full trigger, at least one
 * counted swipe, and mSatisfy. mSatisfy is set only through SetPageSixSatisfyFlag, after a delay.
 * The stage flags only ever go from true to false, so the intro and the exit each run once.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using System.Collections;

public class OOBEPage6 : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage6";

    private static int CLICK_TO_NEXT_PAGE_TRIGGER_RIGHT = Animator.StringToHash("ClickToNextPageTriggerRight");
    private static int CLICK_TO_NEXT_PAGE_TRIGGER_LEFT = Animator.StringToHash("ClickToNextPageTriggerLeft");

    private static int PAGE_SIX_B_TITLE_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageSix_B_TitleToNotRichTrigger");
    private static int PAGE_SIX_EXT_CIRCLE_TRIGGER = Animator.StringToHash("PageSixExtCircleTrigger");
    private static int PAGE_SIX_D_TEXT_OF_BUTTON_FIRST_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageSix_D_TextOfButtonFirstToNotRichTrigger");

    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    /// <summary>
    /// Delay in seconds between the title starting and the first bottom line with the circle
    /// animation.
    /// </summary>
    public float mIntervalOfTheDisplayOfTwoText;
    /// <summary>
    /// Delay in seconds between the first and second bottom lines.
    /// </summary>
    public float mGapBetweenTwoBottomText;

    public float mWaitTextEffectEndTime;
    public float mClickToNextPageWaitTime;
    /// <summary>
    /// Seconds between a call to SetPageSixSatisfyFlag and the moment its value takes effect.
    /// </summary>
    public float mWaitToBeAbleToClickDelay;

    /// <summary>
    /// Counts frames in which a swipe was reported after unlock. Advancing needs at least 1.
    /// </summary>
    public int mCountTimesUserSwiped;

    private OOBETextFadeInEffect mOobeTextEffectTitle;
    private Text mOobeTitle;
    private OOBETextFadeInEffect mOobeTextEffectTextOfButtonFirst;
    private Text mOobeButtonFirst;
    private OOBETextFadeInEffect mOobeTextEffectTextOfButtonSecond;
    private Text mOobeButtonSecond;
    private OOBETextFadeInEffect mOobeTextEffectTextOfButtonThird;
    private Text mOobeButtonThird;

    private Text mThemeName;

    private Animator mAnimatorOfPageSix;
    private Animator mAnimatorOfPageSixExt;

    /// <summary>
    /// These two flags are only written by the swipe handlers. Update counts swipes from the
    /// controller instead.
    /// </summary>
    private bool mIsPanelSwipedRight;
    private bool mIsPanelSwipedLeft;
    /// <summary>
    /// Holds the latest value passed to SetPageSixSatisfyFlag until the delayed call copies it to
    /// mSatisfy.
    /// </summary>
    private bool mSatisfyFlag;
    private bool mSatisfy;

    private IController iController;
    private float mGetTriggerData;

    bool mStageSwitchPlayWords = true;
    bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    bool mStageSwitchNextPage = true;

    public void Awake()
    {
        // On Android the Text fields stay null and the scene text is kept. Elsewhere the title,
        // three lines and theme name are replaced by localized strings.
        if (Application.platform != RuntimePlatform.Android)
        {
            mOobeTitle = transform.Find("Title").GetComponent<Text>();
            mOobeButtonFirst = transform.Find("TextBelow/LineFirst/Text").GetComponent<Text>();
            mOobeButtonSecond = transform.Find("TextBelow/LineSecond/Text").GetComponent<Text>();
            mOobeButtonThird = transform.Find("TextBelow/LineThird/Text").GetComponent<Text>();

            mThemeName = transform.Find("Theme/ThemeName").GetComponent<Text>();
            mOobeTitle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage6 Awake() mOobeTitle " + mOobeTitle.text, "operation_guidance_scroll_pages");
            mOobeButtonFirst.text = ConnectAndroid.GetStringByName("OOBE OOBEPage6 Awake() mOobeButtonFirst " + mOobeButtonFirst.text, "operation_guidance_swipe_to_browse_images");
            mOobeButtonSecond.text = ConnectAndroid.GetStringByName("OOBE OOBEPage6 Awake() mOobeButtonSecond " + mOobeButtonSecond.text, "operation_guidance_move_Starry_night_to_center");
            mOobeButtonThird.text = ConnectAndroid.GetStringByName("OOBE OOBEPage6 Awake() mOobeButtonThird " + mOobeButtonThird.text, "operation_guidance_go_to_next_tutorial");

            mThemeName.text = ConnectAndroid.GetStringByName("OOBE OOBEPage6 Awake() mThemeName " + mThemeName.text, "operation_guidance_sunny_sky");
        }


        // Static events: OnDestroy removes these handlers with equal delegates so the detector
        // drops this component.
        HVRSwipeDetector.onPanelSwipedRight += new HVRSwipeDetector.DoPanelSwipeHandler(panelSwipedRight);
        HVRSwipeDetector.onPanelSwipedLeft += new HVRSwipeDetector.DoPanelSwipeHandler(panelSwipedLeft);
    }

    public void OnDestroy()
    {
        HVRSwipeDetector.onPanelSwipedRight -= new HVRSwipeDetector.DoPanelSwipeHandler(panelSwipedRight);
        HVRSwipeDetector.onPanelSwipedLeft -= new HVRSwipeDetector.DoPanelSwipeHandler(panelSwipedLeft);
    }

    public void panelSwipedRight()
    {
        mIsPanelSwipedRight = true;
    }

    public void panelNotSwipedRight()
    {
        mIsPanelSwipedRight = false;
    }

    public void panelSwipedLeft()
    {
        mIsPanelSwipedLeft = true;
    }

    public void panelNotSwipedLeft()
    {
        mIsPanelSwipedLeft = false;
    }

    void Start()
    {
        VRLog.d(TAG, "Entered OOBE page six: Joystick Touchpad Slide Tutorial");

        // The text effects and both animators are looked up in Start on every platform. Start runs
        // before the first Update, so PlayPageSixCoroutine finds them set.
        mOobeTextEffectTitle = transform.Find("Title").GetComponent<OOBETextFadeInEffect>();
        mOobeTextEffectTextOfButtonFirst = transform.Find("TextBelow/LineFirst/Text").GetComponent<OOBETextFadeInEffect>();
        mOobeTextEffectTextOfButtonSecond = transform.Find("TextBelow/LineSecond/Text").GetComponent<OOBETextFadeInEffect>();
        mOobeTextEffectTextOfButtonThird = transform.Find("TextBelow/LineThird/Text").GetComponent<OOBETextFadeInEffect>();

        mAnimatorOfPageSix = transform.GetComponent<Animator>();
        // A separate Animator on the LineTwo child plays the circle animation, apart from the
        // page's own animator.
        mAnimatorOfPageSixExt = transform.Find("LineTwo").GetComponent<Animator>();

        // The controller is cached once here. While it is null, Update fetches it again.
        iController = HVRControllerWrapper.GetFirstController();
        if (iController == null || !iController.IsAvailable())
            Debug.LogError("Controller handle is null");
    }

    void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickTouchpadSlideTutorial && mStageSwitchPlayWords == true)
        {
            mStageSwitchPlayWords = false;
            PageSixPlay();
        }

        if (iController == null)
            iController = HVRControllerWrapper.GetFirstController();
        if (iController != null && iController.IsAvailable())
        {
            // Swipes are checked only after the intro unlocks and before the exit starts. Both
            // directions can count in the same frame.
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickTouchpadSlideTutorial
                && iController.IsTouchpadSwipeRight()
                && mStageSwitchBetweenPlayWordsAndWaitToNext == false && mStageSwitchNextPage)
            {
                mAnimatorOfPageSix.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER_RIGHT);

                mCountTimesUserSwiped++;
            }

            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickTouchpadSlideTutorial
                && iController.IsTouchpadSwipeLeft()
                && mStageSwitchBetweenPlayWordsAndWaitToNext == false && mStageSwitchNextPage)
            {
                mAnimatorOfPageSix.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER_LEFT);

                mCountTimesUserSwiped++;
            }

            iController.GetTriggerData(ref mGetTriggerData);
            // A full trigger value of exactly 1 counts as a press along with the touchpad.
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickTouchpadSlideTutorial
                && (iController.IsButtonDown(HVRCORE.ButtonType.HVR_BUTTON_TOUCHPAD) || mGetTriggerData == 1))
            {
                // The swipe count and mSatisfy must both be met, so a press alone cannot leave the
                // page.
                if (mStageSwitchBetweenPlayWordsAndWaitToNext == false && mStageSwitchNextPage && 
                    mCountTimesUserSwiped >= 1 && mSatisfy)
                {
                    mStageSwitchNextPage = false;
                    PageSixClickToNextPage();
                }
            }
        }
    }

    private void PageSixPlay()
    {
        StartCoroutine(PlayPageSixCoroutine());
    }

    IEnumerator PlayPageSixCoroutine()
    {
        mOobeTextEffectTitle.PlayTextEffect();
        mAnimatorOfPageSix.SetTrigger(PAGE_SIX_B_TITLE_TO_NOT_RICH_TRIGGER);

        // Example: with interval 1, gap 0.5 and wait 2, the first line starts at 1 second, the
        // second at 1.5, and input unlocks at 3.5.
        yield return new WaitForSeconds(mIntervalOfTheDisplayOfTwoText);

        mAnimatorOfPageSixExt.SetTrigger(PAGE_SIX_EXT_CIRCLE_TRIGGER);
        mOobeTextEffectTextOfButtonFirst.PlayTextEffect();

        yield return new WaitForSeconds(mGapBetweenTwoBottomText);

        mOobeTextEffectTextOfButtonSecond.PlayTextEffect();
        mAnimatorOfPageSix.SetTrigger(PAGE_SIX_D_TEXT_OF_BUTTON_FIRST_TO_NOT_RICH_TRIGGER);

        yield return new WaitForSeconds(mWaitTextEffectEndTime);

        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    private void SiblingRightSlide()
    {
        // Stops every coroutine on this component. If PlayPageSixCoroutine or
        // PageSixClickToNextPageCoroutine is still running, its remaining steps do not happen.
        StopAllCoroutines();
        // In Unity UI the last sibling is drawn on top, so this image is drawn over the other
        // theme images.
        transform.Find("Theme/ThemeImageLeft").SetAsLastSibling();
    }

    private void SiblingLeftSlide()
    {
        StopAllCoroutines();
        transform.Find("Theme/ThemeImageRight").SetAsLastSibling();
    }

    private void PageSixClickToNextPage()
    {
        mAnimatorOfPageSix.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);

        StartCoroutine(PageSixClickToNextPageCoroutine());
    }

    IEnumerator PageSixClickToNextPageCoroutine()
    {
        yield return new WaitForSeconds(mClickToNextPageWaitTime);

        OOBEManager.Instance.SetOOBEToNextPage();
    }

    /// <summary>
    /// Starts the third line's effect, then yields a single frame.
    /// </summary>
    IEnumerator ShowTextThree()
    {
        mOobeTextEffectTextOfButtonThird.PlayTextEffect();

        yield return null;
    }

    public void SetPageSixSatisfyFlag(bool flag)
    {
        mSatisfyFlag = flag;

        // Invoke finds the method by its name string, so renaming WaitToBeAbleToClick stops it
        // from being called, with no compile error. Each call schedules its own Invoke, and every
        // one copies whatever mSatisfyFlag holds when it fires. Example: true and then false
        // within the delay leaves mSatisfy false.
        Invoke("WaitToBeAbleToClick", mWaitToBeAbleToClickDelay);
    }

    private void WaitToBeAbleToClick()
    {
        mSatisfy = mSatisfyFlag;
    }
}
