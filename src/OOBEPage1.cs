/*
 * Plays the welcome page once OOBEManager reports WelcomePage. It fades in the title and subtitle,
 * with animator triggers between timed waits. After a further delay it accepts one button press,
 * plays an exit animation and asks the manager for the next page. Two flags gate input:
 * mStageSwitchBetweenPlayWordsAndWaitToNext clears when the text sequence ends, and
 * mStageSwitchNextPage sets after the delay. Both must allow it before a press counts.
 * Localization and controller lookup are skipped in the Windows editor, so input cannot advance
 * the page there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;

public class OOBEPage1 : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage1";

    private static int HELLO_TO_NOT_RICH_TRIGGER = Animator.StringToHash("HelloToNotRichTrigger");
    private static int TEXT_TO_NOT_RICH_TRIGGER = Animator.StringToHash("TextToNotRichTrigger");
    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");
    
    /// <summary>
    /// Timings are in seconds. With 1, 2 and 0.5 for the hello wait, text wait and click delay, a
    /// press is accepted from 3.5 s after the words start.
    /// </summary>
    public float mHelloToNotRichWaitTime;
    public float mTextToNotRichWaitTime;
    public float mClickToNextPageWaitTime;
    public float mWaitToBeAbleToClickDelay;

    // Page_1【Welcome】text fading-in effect
    private OOBETextFadeInEffect mOobeTextEffectTitle;
    private Text mOobeTitle;

    private OOBETextFadeInEffect mOobeTextEffectSubtitle;
    private Text mOobeSubtitle;

    private Text mContinue;

    private Animator mAnimatorOfPageOne;

    /// <summary>
    /// Starts false and becomes true only through WaitToBeAbleToClick. It turns false again on the
    /// accepted press, so the page advances at most once.
    /// </summary>
    private bool mStageSwitchNextPage = false;
    
    private bool mStageSwitchPlayWords = true;
    private bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    
    private IController iController;

    private float mGetTriggerData;

    private void Awake()
    {
        if(Application.platform != RuntimePlatform.WindowsEditor)
        {
            mOobeTitle = transform.Find("Hello").GetComponent<Text>();
            mOobeTitle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage1 Awake() " + mOobeTitle.text, "operation_guidance_welcome_title");
            mOobeSubtitle = transform.Find("Text").GetComponent<Text>();
            mOobeSubtitle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage1 Awake() " + mOobeSubtitle.text, "operation_guidance_welcome_caution");
            mContinue = transform.Find("Continue").GetComponent<Text>();
            mContinue.text = ConnectAndroid.GetStringByName("OOBE OOBEPage1 Awake() " + mContinue.text, "operation_guidance_press_touchpad_to_continue");
        }
    }

    private void Start()
    {
        VRLog.d(TAG, "Entered OOBE page one: Welcome Page");

        mOobeTextEffectTitle = transform.Find("Hello").GetComponent<OOBETextFadeInEffect>();
        mOobeTextEffectSubtitle = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();

        mAnimatorOfPageOne = transform.GetComponent<Animator>();

        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            // The controller is fetched once here. If it is unavailable now but becomes available
            // later, Update still uses it, since it checks IsAvailable each frame.
            iController = HVRControllerWrapper.GetFirstController();
            if (iController == null)
                Debug.LogError("Controller handle is null");

            if (iController != null && !iController.IsAvailable())
                Debug.LogError("Controller handle is not available");
        }
    }

    private void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.WelcomePage)
        {
            // One-shot: the word sequence starts on the first frame the manager is on WelcomePage
            // and never again.
            if (mStageSwitchPlayWords)
            {
                mStageSwitchPlayWords = false;
                PageOnePlayWords();
            }
        }
        if(iController != null && iController.IsAvailable())
        {
            iController.GetTriggerData(ref mGetTriggerData);
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.WelcomePage)
            {
                // Any one of the six checks passing is enough. Presses before both gates open are
                // dropped, not queued.
                if (iController.IsButtonDown(ButtonType.HVR_BUTTON_TOUCHPAD) 
                    || ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1
                    || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1
                    || ButtonUtils.Instance.TriggerButtonShortOrLongPressed() == 1
                    || iController.IsButtonDown(ButtonType.HVR_BUTTON_APP) 
                    || iController.IsButtonDown(ButtonType.HVR_BUTTON_HOME))
                {
                    if(!mStageSwitchBetweenPlayWordsAndWaitToNext && mStageSwitchNextPage)
                    {
                        mStageSwitchNextPage = false;
                        PageOneClickToNextPage();
                    }
                }
            }
        }
    }

    private void PageOnePlayWords()
    {
        StartCoroutine(PageOnePlayWordsCoroutine());
    }

    private IEnumerator PageOnePlayWordsCoroutine()
    {
        mOobeTextEffectTitle.PlayTextEffect();
        mAnimatorOfPageOne.SetTrigger(HELLO_TO_NOT_RICH_TRIGGER);

        yield return new WaitForSeconds(mHelloToNotRichWaitTime);

        mOobeTextEffectSubtitle.PlayTextEffect();
        mAnimatorOfPageOne.SetTrigger(TEXT_TO_NOT_RICH_TRIGGER);

        yield return new WaitForSeconds(mTextToNotRichWaitTime);

        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
        // Invoke finds WaitToBeAbleToClick by name, so renaming that method breaks the delay
        // without a compile error.
        Invoke("WaitToBeAbleToClick", mWaitToBeAbleToClickDelay);
    }

    private void WaitToBeAbleToClick()
    {
        mStageSwitchNextPage = true;
    }

    private void PageOneClickToNextPage()
    {
        mAnimatorOfPageOne.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);
        StartCoroutine(PageOneClickToNextPageCoroutine());
    }

    private IEnumerator PageOneClickToNextPageCoroutine()
    {
        // The manager is advanced only after this wait, so the click trigger has time to play on
        // this page.
        yield return new WaitForSeconds(mClickToNextPageWaitTime);
        OOBEManager.Instance.SetOOBEToNextPage();
    }

}
