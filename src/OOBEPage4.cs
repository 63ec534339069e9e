/*
 * Runs the fourth OOBE page, the side view of the controller keys. When OOBEManager reports
 * JoystickKeyIntroSideview, Update starts a coroutine that waits mWaitTextEffectEndTime and then
 * unlocks input. Once unlocked, any of the listed controller or ButtonUtils presses fires the exit
 * trigger, and after a delay the page advances through OOBEManager. Each stage flag only ever goes
 * from true to false, so each step runs once.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using System.Collections;

public class OOBEPage4 : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage4";

    private Animator mAnimatorOfPageFour;

    public float mWaitTextEffectEndTime;
    public float mClickToNextPageWaitTime;

    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    private float mGetTriggerData;

    private Text mTitle;
    private Text mHandle;
    private Text mContinue;

    /// <summary>
    /// Ensures the unlock timer starts only once.
    /// </summary>
    bool mStageSwitchPlayWords = true;
    /// <summary>
    /// Blocks page changes until the wait coroutine clears it.
    /// </summary>
    bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    /// <summary>
    /// Cleared on the first accepted press, so the exit runs once.
    /// </summary>
    bool mStageSwitchNextPage = true;

    void Awake()
    {
        // On Android the Text fields stay null and the scene text is kept. Elsewhere three labels
        // are replaced by localized strings.
        if (Application.platform != RuntimePlatform.Android)
        {
            mTitle = transform.Find("Text").GetComponent<Text>();
            mHandle = transform.Find("Text_handle").GetComponent<Text>();
            mContinue = transform.Find("Text_continue").GetComponent<Text>();
            mTitle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage4 Awake() " + mTitle.text, "operation_guidance_get_familiar_with_buttons");
            mHandle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage4 Awake() " + mHandle.text, "operation_guidance_trigger");
            mContinue.text = ConnectAndroid.GetStringByName("OOBE OOBEPage4 Awake() " + mContinue.text, "operation_guidance_press_touchpad_to_continue");
        }
    }

    void Start()
	{
        VRLog.d(TAG, "Entered OOBE page four: Joystick Key Intro (Sideview)");

        // Set in Start, which always runs before the first Update, so the animator is ready before
        // any press can reach PageFourClickToNextPage.
        mAnimatorOfPageFour = transform.GetComponent<Animator>();
	}

	void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickKeyIntroSideview && mStageSwitchPlayWords == true)
        {
            mStageSwitchPlayWords = false;
            PageFourPlayWords();
        }

        IController iController = HVRControllerWrapper.GetFirstController();
        if (iController != null && iController.IsAvailable())
        {
            iController.GetTriggerData(ref mGetTriggerData);

            // Presses count only while this page is current.
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.JoystickKeyIntroSideview
                && (iController.IsButtonDown(HVRCORE.ButtonType.HVR_BUTTON_TOUCHPAD) || ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.TriggerButtonShortOrLongPressed() == 1 || iController.IsButtonDown(HVRCORE.ButtonType.CONTROLLER_BUTTON_TRIGGER) || iController.IsButtonDown(HVRCORE.ButtonType.CONTROLLER_BUTTON_MENU)))
            {
                if (mStageSwitchBetweenPlayWordsAndWaitToNext == false && mStageSwitchNextPage)
                {
                    mStageSwitchNextPage = false;
                    PageFourClickToNextPage();
                }
            }
        }
    }

    private void PageFourPlayWords()
    {
        StartCoroutine(PageFourPlayWordsCoroutine());
    }

    IEnumerator PageFourPlayWordsCoroutine()
    {
        yield return new WaitForSeconds(mWaitTextEffectEndTime);

        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    private void PageFourClickToNextPage()
    {
        mAnimatorOfPageFour.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);

        StartCoroutine(PageFourClickToNextPageCoroutine());
    }

    IEnumerator PageFourClickToNextPageCoroutine()
    {
        // OOBEManager is not told until mClickToNextPageWaitTime seconds after the exit trigger.
        yield return new WaitForSeconds(mClickToNextPageWaitTime);

        OOBEManager.Instance.SetOOBEToNextPage();
    }
}
