using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using HVRCORE;

/// <summary> 
///  
/// OOBE Page 9 : Home key and finished
/// OOBE 第9页：点击Home键结束
/// 
/// </summary>
public class OOBEPage9 : MonoBehaviour
{
    /// <summary>
    /// Prefix for log and string-lookup tags.
    /// </summary>
    private const string TAG = "OOBE OOBEPage9";
    /// <summary>
    /// 
    /// Provide OOBE page title to complete fade-in effect
    /// 提供OOBE页面标题完成渐显效果
    /// 
    /// </summary>
    private OOBETextFadeInEffect mOobeTextEffectTitle;

    /// <summary>
    /// 
    /// Instantiation of OOBE Page Title
    /// OOBE页面标题实例化 
    /// 
    /// </summary>
    private Text mOobeTitle;

    /// <summary>
    /// 
    /// Provide OOBE page subtitle to complete fade-in effect
    /// 提供OOBE页面副标题完成渐显效果
    /// 
    /// </summary>
    private OOBETextFadeInEffect mOobeTextEffectSubtitle;

    /// <summary>
    /// 
    /// Instantiation of OOBE page subtitle
    /// OOBE页面副标题实例化
    /// 
    /// </summary>
    private Text mOobeSubtitle;

    /// <summary> 
    /// 
    /// Animation State Machine
    /// 动画状态机实例化
    ///
    /// </summary>
    private Animator mAnimatorOfPageNine;

    /// <summary>
    /// 
    /// Display interval between page title and subtitle
    /// 页面标题与副标题间的显示间隔
    /// 
    /// </summary>
    public float mIntervalOfTheDisplayOfTwoText;

    /// <summary> 
    /// 
    /// After waiting for the text gradient process to complete
    /// 等待文本渐变过程完成后
    /// 
    /// </summary>
    public float mWaitTextEffectEndTime;

    /// <summary>
    /// 
    /// Wait for animation jump duration - animation corresponding to the page
    /// 等待动画跳转持续时间 - 本页对应的动画
    /// 
    /// </summary>
    public float mClickToNextPageWaitTime;

    /// <summary> 
    ///
    /// Basic text broadcast sequence switch
    /// 基础文本播报顺序开关
    /// 
    /// </summary> 
    private bool mStageSwitchPlayWords  = true;

    /// <summary> 
    /// 
    /// Broadcast Sequence Switch Between Text and Punch Jump to Next Page Branch
    /// 文本播报顺序和打卡跳转下一页分支之间的开关
    /// 
    /// </summary>
    private bool mStageSwitchBetweenPlayWordsAndWaitToNext  = true;

    /// <summary>
    /// 
    /// Click to Jump Form Sequence Switch
    /// 点击跳转表单顺序开关
    /// 
    /// </summary>
    private bool mStageSwitchNextPage = true;

    private static int TITLE_FINISH_TRIGGER = Animator.StringToHash("TitleFinishTrigger");
    private static int TEXT_FINISH_TRIGGER = Animator.StringToHash("TextFinishTrigger");
    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    private void Awake()
    {
        // Both texts are looked up by their own keys. In the editor the authored text is kept.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            mOobeTitle = transform.Find("Title").GetComponent<Text>();
            mOobeSubtitle = transform.Find("Text").GetComponent<Text>();

            mOobeTitle.text = ConnectAndroid.GetStringByName(TAG + " Awake() " + mOobeTitle.text, "operation_guidance_welcome_content", true);
            mOobeSubtitle.text = ConnectAndroid.GetStringByName(TAG + " Awake() " + mOobeSubtitle.text, "operation_guidance_start_VR_experience", true);
        }
            
    }

    private void Start()
    {
        // These fade components must belong to the same Title and Text objects that Awake
        // localized. Each fade captures its text in its own Start, which runs after Awake, so it
        // picks up the localized string.
        VRLog.d(TAG, "Entered OOBE page nine: Homepage Tutorial OOBE finishes", true);
        mOobeTextEffectTitle = transform.Find("Title").GetComponent<OOBETextFadeInEffect>();
        mOobeTextEffectSubtitle = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();
        mAnimatorOfPageNine = transform.GetComponent<Animator>();
    }

    void Update()
    {
        // Switch 1: Display basic text and play the word
        // 开关1：显示基础文本，并播放字
        if ((OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.HomepageTutorial) && mStageSwitchPlayWords)
        {
            // Ensure that the broadcast is played only once
            // 确保仅一次播报
            mStageSwitchPlayWords = false;
            PageNinePlay();
        }

        // Switch 2: Press the back key to jump to the next page
        // 开关2：点击返回键跳转到下一页
        HVRCORE.IController iController = HVRControllerWrapper.GetFirstController();
        // Accepts only a result of 1 from HomeButtonShortOrLongPressed, and only after the intro
        // coroutine has cleared its flag.
        if ((iController != null && iController.IsAvailable()) && (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.HomepageTutorial) && (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 1) && !mStageSwitchBetweenPlayWordsAndWaitToNext && mStageSwitchNextPage)
        {
            // Cleared before the call, so a held key cannot start a second page change.
            mStageSwitchNextPage = false;
            PageNineClickToNextPage();
        }
    }

    /// <summary>
    /// 
    /// Basic attributes performed in the initial encounter with the page
    /// 初见页面时执行的基础属性
    /// 
    /// </summary>
    private void PageNinePlay()
    {
        StartCoroutine(PlayPageNineCoroutine());
    }

    private IEnumerator PlayPageNineCoroutine()
    {
        // Broadcast Basic Text (non-gradient)
        // 播报基础文本（非渐变）
        mOobeTextEffectTitle.PlayTextEffect();

        // Broadcast animation     Subtitle appears and fades in
        // 播出动画  副标题出现并完成渐显            
        mAnimatorOfPageNine.SetTrigger(TITLE_FINISH_TRIGGER);

        // The subtitle fade starts after this interval, while the title's fade may still be
        // running.
        yield return new WaitForSeconds(mIntervalOfTheDisplayOfTwoText);

        mOobeTextEffectSubtitle.PlayTextEffect();
        mAnimatorOfPageNine.SetTrigger(TEXT_FINISH_TRIGGER);
        // Spatial adequacy buffer (play animation)
        // 空间充足缓冲(播放animation)
        yield return new WaitForSeconds(mWaitTextEffectEndTime);
        // The Home key is accepted only from here on.
        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    /// <summary>
    /// 
    /// Operation Actuator for Complying with Jump to Next Page Determination
    /// 满足跳转下一页判定的操作执行器
    /// 
    /// </summary>
    private void PageNineClickToNextPage()
    {
        // Sets the exit animation first, then moves to the next page after
        // mClickToNextPageWaitTime.
        mAnimatorOfPageNine.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);
        StartCoroutine(PageNineClickToNextPageCoroutine());
    }

    /// <summary>
    /// 
    /// Control Animation and Picture Broadcast to Jump to the Next Page
    /// 控制动画与图片播音跳转到下一页
    /// 
    /// </summary>
    /// <returns></returns>
    private IEnumerator PageNineClickToNextPageCoroutine()
    {
        // Wait for animation jump duration - animation corresponding to the page
        // 等待动画跳转持续时间 - 本页对应的动画
        yield return new WaitForSeconds(mClickToNextPageWaitTime);
        // Control animation state machine and picture broadcast jump to next page
        // 控制动画状态机与图片播音跳转到下一页
        OOBEManager.Instance.SetOOBEToNextPage();
    }
}
