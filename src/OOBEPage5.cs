/*
 * Runs the fifth OOBE page, where turning the controller fills a progress value until the page
 * advances by itself. Shake events from HVRJoystickShakeDetector add angles to mShakeAngleSum,
 * capped at mShakeAngleSumFull. Update handles a pending shake once the intro text has finished:
 * it passes the sum to an animator trigger and to FadingController. When the sum reaches the full
 * value, it starts the exit. No button press is involved. The stage flags only ever go from true
 * to false, so the intro, the fill and the exit each happen once.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using System.Collections;

public class OOBEPage5 : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage5";

    private static int PAGE_FIVE_ONE_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageFiveOneToNotRichTrigger");
    private static int PAGE_FIVE_TWO_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageFiveTwoToNotRichTrigger");
    private static int CLICK_TO_SET_RATIO_TRIGGER = Animator.StringToHash("ClickToSetRatioTrigger");
    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    public float mWaitTextEffectEndTime;
    public float mClickToNextPageWaitTime;

    private OOBETextFadeInEffect mOobeTextEffectSentenceOne;
    private Text mOobeSentenceOne;
    private OOBETextFadeInEffect mOobeTextEffectSentenceTwo;
    private Animator mAnimatorOfPageFive;

    /// <summary>
    /// Set by a shake event and cleared by Update after handling, so each shake is handled at most
    /// once.
    /// </summary>
    private bool mIsControllerShaked;
    public float mShakeAngleSumInit;
    /// <summary>
    /// Running total of shake angles. It is held at mShakeAngleSumFull once it reaches that value.
    /// </summary>
    public float mShakeAngleSum;
    public float mShakeAngleSumFull;

    bool mStageSwitchPlayWords = true;
    bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    /// <summary>
    /// True while the sum is still filling. Clearing it ends the fill and allows the exit.
    /// </summary>
    bool mStageSatisfied = true;
    bool mStageSwitchNextPage = true;

    /// <summary>
    /// Makes Update start the sum from mShakeAngleSumInit the first time it handles a shake.
    /// </summary>
    bool mFirstTimeGetInPageFive = true;

    public void Awake()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            mOobeSentenceOne = transform.Find("Text").GetComponent<Text>();
            mOobeSentenceOne.text = ConnectAndroid.GetStringByName("OOBE OOBEPage5 Awake() " + mOobeSentenceOne.text, "operation_guidance_turn_handle", false);
        }


        // Subscribes to static events, so OnDestroy must remove them or the detector keeps calling
        // this destroyed component.
        HVRJoystickShakeDetector.onControllerShaked += new HVRJoystickShakeDetector.DoPanelControllerShakeHandler(controllerShaked);
        HVRJoystickShakeDetector.onControllerNotShaked += new HVRJoystickShakeDetector.DoPanelControllerShakeHandler(controllerNotShaked);
    }

    public void OnDestroy()
    {
        // A new delegate for the same instance and method compares equal, so these removals detach
        // the handlers added in Awake.
        HVRJoystickShakeDetector.onControllerShaked -= new HVRJoystickShakeDetector.DoPanelControllerShakeHandler(controllerShaked);
        HVRJoystickShakeDetector.onControllerNotShaked -= new HVRJoystickShakeDetector.DoPanelControllerShakeHandler(controllerNotShaked);
    }


    public void controllerShaked(float shakeAngle)
    {
        mIsControllerShaked = true;

        mShakeAngleSum += shakeAngle;

        // Example: with a full value of 1, a sum of 0.8 and a shake of 0.3, the sum becomes 1.1
        // and is set back to 1.
        if (mShakeAngleSum >= mShakeAngleSumFull)
        {
            mShakeAngleSum = mShakeAngleSumFull;
        }
    }

    public void controllerNotShaked(float angle)
    {
        mIsControllerShaked = false;

    }

    void Start()
    {
        VRLog.d(TAG, "Entered OOBE page five: Joystick Rotate Control Tutorial");

        mOobeTextEffectSentenceOne = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();

        mOobeTextEffectSentenceTwo = transform.Find("Text1").GetComponent<OOBETextFadeInEffect>();

        mAnimatorOfPageFive = transform.GetComponent<Animator>();
    }

    void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickRotateControlTutorial && mStageSwitchPlayWords == true)
        {
            mStageSwitchPlayWords = false;
            PageFivePlay();
        }

        // Shakes before the intro finishes still add to the sum, but nothing is shown until the
        // intro unlocks this block.
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickRotateControlTutorial
                && mIsControllerShaked
                && mStageSwitchBetweenPlayWordsAndWaitToNext == false
                && mStageSatisfied)
        {
            if (mFirstTimeGetInPageFive)
            {
                // On this first pass the sum is replaced, so any angles added before it are
                // discarded.
                mShakeAngleSum = mShakeAngleSumInit;
                mFirstTimeGetInPageFive = false;
            }
            // Clears the shake flag, so another shake event is needed before this block runs
            // again.
            controllerNotShaked(mShakeAngleSum);
            ShakeToEndFade(mShakeAngleSum);
            // Reaching the full value ends the fill. The next block, later in the same frame, then
            // starts the exit.
            if (mShakeAngleSum >= mShakeAngleSumFull)
            {
                mStageSatisfied = false;
            }

        }


        // No press is needed: a filled sum alone moves the page on.
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickRotateControlTutorial
                 && !mStageSatisfied && mStageSwitchNextPage)
        {
            mStageSwitchNextPage = false;
            PageFiveClickToNextPage();
        }
    }

    private void PageFivePlay()
    {
        StartCoroutine(PageFivePlayCoroutine());
    }

    IEnumerator PageFivePlayCoroutine()
    {
        mOobeTextEffectSentenceOne.PlayTextEffect();
        mAnimatorOfPageFive.SetTrigger(PAGE_FIVE_ONE_TO_NOT_RICH_TRIGGER);

        // Input unlocks as soon as the second sentence starts, without waiting for it to finish.
        yield return new WaitForSeconds(mWaitTextEffectEndTime);

        mOobeTextEffectSentenceTwo.PlayTextEffect();
        mAnimatorOfPageFive.SetTrigger(PAGE_FIVE_TWO_TO_NOT_RICH_TRIGGER);

        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    private void ShakeToEndFade(float ratio)
    {
        mAnimatorOfPageFive.SetTrigger(CLICK_TO_SET_RATIO_TRIGGER);
        // The accumulated angle sum is passed on directly as the ratio.
        FadingController.Instance.SetFadingRatio(ratio);
    }

    private void PageFiveClickToNextPage()
    {
        mAnimatorOfPageFive.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);

        StartCoroutine(PageFiveClickToNextPageCoroutine());
    }

    IEnumerator PageFiveClickToNextPageCoroutine()
    {
        yield return new WaitForSeconds(mClickToNextPageWaitTime);

        OOBEManager.Instance.SetOOBEToNextPage();
    }
}
