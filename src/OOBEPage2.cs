/*
 * Runs the second OOBE page: plays its text, then waits for one press to move on. On the first
 * frame OOBEManager reports AdjustPupilDistanceTutorial, Update starts a coroutine that fades in
 * the first sentence, fires two animator triggers with inspector delays between them, and then
 * unlocks input. After that, a touchpad, trigger or menu press, or a press reported by
 * ButtonUtils, plays the exit animation and then asks OOBEManager for the next page. Three flags
 * only ever go from true to false, so each stage runs once per component lifetime.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using System.Collections;

public class OOBEPage2 : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage2";

    private static int PAGE_TWO_UP_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageTwoUpToNotRichTrigger");
    private static int PAGE_TWO_DOWN_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageTwoDownToNotRichTrigger");

    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    public float mTextOneToNotRichWaitTime;
    public float mTextTwoToNotRichWaitTime;
    public float mClickToNextPageWaitTime;

    private OOBETextFadeInEffect mOobeTextEffectSentenceOne;
    private Text mOobeSentenceOne;
    private Text mOobeSentenceTwo;
    private Animator mAnimatorOfPageTwo;

    /// <summary>
    /// Cleared before the coroutine starts, so a later frame on the same page cannot start a second
    /// one.
    /// </summary>
    bool mStageSwitchPlayWords = true;
    /// <summary>
    /// Stays true until the text coroutine finishes both waits. Until then, presses are ignored.
    /// </summary>
    bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    /// <summary>
    /// Cleared on the first accepted press, so held or repeated presses cannot start the exit
    /// twice.
    /// </summary>
    bool mStageSwitchNextPage = true;

    private IController iController;
    private float mGetTriggerData;

    void Awake()
    {
       // On Android the Text fields stay null and the scene text is kept. On other platforms each
       // label is replaced by the string looked up under its key.
       if (Application.platform != RuntimePlatform.Android)
       {
           mOobeSentenceOne = transform.Find("Text").GetComponent<Text>();
           mOobeSentenceOne.text = ConnectAndroid.GetStringByName("OOBE OOBEPage2 Awake() " + mOobeSentenceOne.text, "operation_guidance_ready_to_use");
           mOobeSentenceTwo = transform.Find("Text1").GetComponent<Text> ();
           mOobeSentenceTwo.text = ConnectAndroid.GetStringByName("OOBE OOBEPage2 Awake() " + mOobeSentenceTwo.text, "operation_guidance_press_touchpad_to_continue");
       }
    }

    void Start()
    {
        VRLog.d(TAG, "Entered OOBE page two: Adjust Pupil Distance Tutorial");

        // Fetched here for every platform. Start runs before the first Update, so the coroutine
        // always finds these set.
        mOobeTextEffectSentenceOne = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();
        mAnimatorOfPageTwo = transform.GetComponent<Animator>();

    }

    void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.AdjustPupilDistanceTutorial && mStageSwitchPlayWords == true)
        {
            mStageSwitchPlayWords = false;
            PageTwoPlayWords();
        }


        // The controller is fetched again every frame rather than cached. A missing or
        // unavailable controller just skips input for that frame.
        IController iController = HVRControllerWrapper.GetFirstController();
        if (iController != null && iController.IsAvailable())
        {
            iController.GetTriggerData(ref mGetTriggerData);

            // The page is checked again here, so presses on any other page are ignored even after
            // input is unlocked.
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.AdjustPupilDistanceTutorial
                && (iController.IsButtonDown(HVRCORE.ButtonType.HVR_BUTTON_TOUCHPAD) || ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1 || ButtonUtils.Instance.TriggerButtonShortOrLongPressed() == 1 || iController.IsButtonDown(HVRCORE.ButtonType.CONTROLLER_BUTTON_TRIGGER) || iController.IsButtonDown(HVRCORE.ButtonType.CONTROLLER_BUTTON_MENU)))
            {
                if (mStageSwitchBetweenPlayWordsAndWaitToNext == false && mStageSwitchNextPage)
                {
                    mStageSwitchNextPage = false;
                    PageTwoClickToNextPage();
                }
            }
        }
    }

    private void PageTwoPlayWords()
    {
        StartCoroutine(PageTwoPlayWordsCoroutine());
    }

    IEnumerator PageTwoPlayWordsCoroutine()
    {
        mOobeTextEffectSentenceOne.PlayTextEffect();
        mAnimatorOfPageTwo.SetTrigger(PAGE_TWO_UP_TO_NOT_RICH_TRIGGER);

        yield return new WaitForSeconds(mTextOneToNotRichWaitTime);

        mAnimatorOfPageTwo.SetTrigger(PAGE_TWO_DOWN_TO_NOT_RICH_TRIGGER);

        // Example: with waits of 1.5 and 2 seconds, presses are accepted 3.5 seconds after the
        // page becomes active.
        yield return new WaitForSeconds(mTextTwoToNotRichWaitTime);

        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    private void PageTwoClickToNextPage()
    {
        mAnimatorOfPageTwo.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);

        StartCoroutine(PageTwoClickToNextPageCoroutine());
    }

    IEnumerator PageTwoClickToNextPageCoroutine()
    {
        // The exit animation gets mClickToNextPageWaitTime seconds before OOBEManager changes the
        // page.
        yield return new WaitForSeconds(mClickToNextPageWaitTime);

        OOBEManager.Instance.SetOOBEToNextPage();
    }
}
