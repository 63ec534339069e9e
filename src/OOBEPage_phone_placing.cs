/*
 * Plays the phone placing page in the same way as the welcome page, with one text fade-in and one
 * wait. Once OOBEManager reports PhonePlacingTutorial, the sentence fades in. After
 * mProcessingTime, one press of the listed buttons plays the exit animation and, after
 * mClickToNextPageWaitTime, advances the manager. Unlike the welcome page, it fetches the
 * controller every frame and adds no extra delay before accepting input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;

public class OOBEPage_phone_placing : MonoBehaviour
{
    private const string TAG = "OOBE OOBEPage2.5";

    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    public float mProcessingTime;
    public float mClickToNextPageWaitTime;

    private bool mStageSwitchPlayWords = true;
    private bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;
    /// <summary>
    /// Starts true, so a press counts as soon as the text wait ends. It is cleared on the accepted
    /// press so the page advances once.
    /// </summary>
    private bool mStageSwitchNextPage = true;

    // 提示文字浮现效果
    private OOBETextFadeInEffect mOobeTextEffectSentenceOne;

    private Text mTitle;
    private Text mText;
    private Text mNextPageText;

    private Animator mAnimatorOfPagePhonePlacement;

    private float mGetTriggerData;


    private void Awake()
    {
        // Localized strings replace the Title, Text and Text1 labels only outside the Windows
        // editor. The editor keeps the text set in the scene.
        if(Application.platform != RuntimePlatform.WindowsEditor)
        {
            mTitle = transform.Find("Title").GetComponent<Text>();
            mTitle.text = ConnectAndroid.GetStringByName("OOBE OOBEPage2.5 Awake() " + mTitle.text, "operation_guidance_place_phone");
            mText = transform.Find("Text").GetComponent<Text>();
            mText.text = ConnectAndroid.GetStringByName("OOBE OOBEPage2.5 Awake() " + mText.text, "operation_guidance_place_phone_details");
            mNextPageText = transform.Find("Text1").GetComponent<Text>();
            mNextPageText.text = ConnectAndroid.GetStringByName("OOBE OOBEPage2.5 Awake() " + mNextPageText.text, "operation_guidance_press_touchpad_to_continue");
        }
    }

    private void Start()
    {
        Debug.Log("Entered OOBE page 2.5: Phone Placing Tutorial");
        // Text must carry an OOBETextFadeInEffect, since the word coroutine calls it without a
        // null check.
        mOobeTextEffectSentenceOne = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();
        mAnimatorOfPagePhonePlacement = transform.GetComponent<Animator>();
    }

    private void Update()
    {
        if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.PhonePlacingTutorial)
        {
            if (mStageSwitchPlayWords)
            {
                mStageSwitchPlayWords = false;
                PagePhonePlacementPlayWords();
            }
        }
        
        // With no available controller this frame, input is skipped, but the text sequence above
        // still runs.
        IController iController = HVRControllerWrapper.GetFirstController();
        if (iController != null && iController.IsAvailable())
        {

            iController.GetTriggerData(ref mGetTriggerData);
            if (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.PhonePlacingTutorial)
            {
                if (iController.IsButtonDown(ButtonType.HVR_BUTTON_TOUCHPAD) 
                    || ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1
                    || ButtonUtils.Instance.BackButtonShortOrLongPressed() == 1
                    || ButtonUtils.Instance.TriggerButtonShortOrLongPressed() == 1
                    || iController.IsButtonDown(ButtonType.HVR_BUTTON_APP) 
                    || iController.IsButtonDown(ButtonType.HVR_BUTTON_HOME))
                {
                    // Both gates are checked only when a listed button fires this frame. Presses
                    // during the text wait are dropped.
                    if(!mStageSwitchBetweenPlayWordsAndWaitToNext && mStageSwitchNextPage)
                    {
                        mStageSwitchNextPage = false;
                        PagePhonePlacementClickToNextPage();
                    }
                }
            }
        }
    }

    private void PagePhonePlacementPlayWords()
    {
        StartCoroutine(PagePhonePlacementPlayWordsCoroutine());
    }

    private IEnumerator PagePhonePlacementPlayWordsCoroutine()
    {
        mOobeTextEffectSentenceOne.PlayTextEffect();
        yield return new WaitForSeconds(mProcessingTime);
        // Clearing this flag is what opens input. Until then, the button checks in Update have no
        // effect.
        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    private void PagePhonePlacementClickToNextPage()
    {
        mAnimatorOfPagePhonePlacement.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);
        StartCoroutine(PagePhonePlacementClickToNextPageCoroutine());
    }

    private IEnumerator PagePhonePlacementClickToNextPageCoroutine()
    {
        yield return new WaitForSeconds(mClickToNextPageWaitTime);
        OOBEManager.Instance.SetOOBEToNextPage();
    }

}
