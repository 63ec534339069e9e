/*
 * Runs the third OOBE page, which introduces the controller keys from the front. Update waits
 * until OOBEManager reports JoystickKeyIntroFrontview. It then starts a coroutine that only waits
 * mWaitTextEffectEndTime before unlocking input; this class starts no text effect itself. Once
 * input is unlocked, a touchpad, trigger or menu press, or a press reported by ButtonUtils, fires
 * the exit trigger. After mClickToNextPageWaitTime, it asks OOBEManager for the next page. The
 * three stage flags only ever go from true to false, so each step happens once.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using System.Collections;

public class OOBEPage3 : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage3";

    private Animator mAnimatorOfPageThree;

    public float mWaitTextEffectEndTime;
    public float mClickToNextPageWaitTime;

    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    private float mGetTriggerData;

    private Text mTitle;
    private Text mPad;
    private Text mVolume;
    private Text mHome;
    private Text mReturn;
    private Text mContinue;

    /// <summary>
    /// Cleared before the wait starts, so the unlock timer is started only once.
    /// </summary>
    bool mStageSwitchPlayWords = true;
    /// <summary>
    /// Presses are ignored while this is true. Only the wait coroutine clears it.
    /// </summary>
    bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    /// <summary>
    /// Stops a second press from firing the exit trigger and starting another page change.
    /// </summary>
    bool mStageSwitchNextPage = true;

    void Awake()
    {
        // Fetched in Awake, before the platform check, so the exit trigger works on Android too.
        mAnimatorOfPageThree = transform.GetComponent<Animator>();
        // On Android the six Text fields stay null and the scene text is kept. Elsewhere each
        // label is replaced by the string found under its key.
        if (Application.platform != RuntimePlatform.Android)
        {
            mTitle = transform.Find("Text").GetComponent<Text>();
            mPad = transform.Find("Text_pad").GetComponent<Text>();
            mVolume = transform.Find("Text_volumn").GetComponent<Text>();
            mHome = transform.Find("Text_home").GetComponent<Text>();
            mReturn = transform.Find("Text_return").GetComponent<Text>();
            mContinue = transform.Find("Text_continue").GetComponent<Text>();
            mTitle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage3 Awake() mTitle " + mTitle.text, "operation_guidance_get_familiar_with_buttons");
            mPad.text = ConnectAndroid.GetStringByName("OOBE OOBEPage3 Awake() mPad " + mPad.text, "operation_guidance_touchpad");
            mVolume.text = ConnectAndroid.GetStringByName("OOBE OOBEPage3 Awake() mVolume " + mVolume.text, "operation_guidance_volume");
            mHome.text = ConnectAndroid.GetStringByName("OOBE OOBEPage3 Awake() mHome " + mHome.text, "operation_guidance_home");
            mReturn.text = ConnectAndroid.GetStringByName("OOBE OOBEPage3 Awake() mReturn " + mReturn.text, "operation_guidance_back");
            mContinue.text = ConnectAndroid.GetStringByName("OOBE OOBEPage3 Awake() mContinue " + mContinue.text, "operation_guidance_press_touchpad_to_continue");
        }
    }

    void Start()
    {
        VRLog.d(TAG, "Entered OOBE page three: Joystick Key Intro (Frontview)");
    }

    void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickKeyIntroFrontview && mStageSwitchPlayWords == true)
        {
            mStageSwitchPlayWords = false;
            PageThreePlayWords();
        }

        // A controller that is missing or not available skips all input handling this frame. No
        // page change can happen without it.
        IController iController = HVRControllerWrapper.GetFirstController();
        if (iController != null && iController.IsAvailable())
        {
            iController.GetTriggerData(ref mGetTriggerData);

            // The page must still be JoystickKeyIntroFrontview when the press lands, so input
            // meant for other pages does nothing here.
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickKeyIntroFrontview
                && (iController.IsButtonDown(HVRCORE.ButtonType.HVR_BUTTON_TOUCHPAD) || ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.TriggerButtonShortOrLongPressed() == 1 || iController.IsButtonDown(HVRCORE.ButtonType.CONTROLLER_BUTTON_TRIGGER) || iController.IsButtonDown(HVRCORE.ButtonType.CONTROLLER_BUTTON_MENU)))
            {
                if (mStageSwitchBetweenPlayWordsAndWaitToNext == false && mStageSwitchNextPage)
                {
                    mStageSwitchNextPage = false;
                    PageThreeClickToNextPage();
                }
            }
        }
    }

    private void PageThreePlayWords()
    {
        StartCoroutine(PageThreePlayWordsCoroutine());
    }

    IEnumerator PageThreePlayWordsCoroutine()
    {
        // Example: with mWaitTextEffectEndTime at 2, presses count from 2 seconds after the page
        // becomes active.
        yield return new WaitForSeconds(mWaitTextEffectEndTime);

        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    private void PageThreeClickToNextPage()
    {
        mAnimatorOfPageThree.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);

        StartCoroutine(PageThreeClickToNextPageCoroutine());
    }

    IEnumerator PageThreeClickToNextPageCoroutine()
    {
        // SetOOBEToNextPage is delayed until the exit animation has had time to play.
        yield return new WaitForSeconds(mClickToNextPageWaitTime);

        OOBEManager.Instance.SetOOBEToNextPage();
    }

}
