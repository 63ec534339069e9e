using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary> 
/// 
/// OOBE Page 7 : Deactivate the animation state machine of the previous picture and enter the helmet
/// OOBE 第7页：前一张图片的动画状态机停用，进入头盔转动操作引导页面
/// 
/// </summary>
public class OOBEPage7 : MonoBehaviour
{
    /// <summary>
    /// Prefix for log and string-lookup tags.
    /// </summary>
    private const string TAG = "OOBE OOBEPage7";

    public float mClickToNextPageWaitTime;

    /// <summary>
    /// 
    /// Current head rotation angle
    /// 当前头部旋转角度
    /// 
    /// </summary>
    public float mSwayAngle;

    /// <summary>
    /// 
    /// Complete head rotation angle
    /// 完整头部旋转角度
    /// 
    /// </summary>
    public float mSwayAngleFull;

    /// <summary>
    /// 
    /// initial head rotation angle
    /// 头部初始旋转角度
    /// 
    /// </summary>
    public float mSwayAngleInit;

    /// <summary>
    /// 
    /// Provide OOBE page text to complete fade-in effect
    /// 提供OOBE页面文本完成渐显效果
    ///
    /// </summary>
    private OOBETextFadeInEffect mOobeTextEffect;

    /// <summary>
    /// 
    /// Instantiation of OOBE page text
    /// OOBE页面文本实例化
    /// 
    /// </summary>
    private Text mOobeText;

    /// <summary>
    /// 
    /// Animation State Machine Instantiation
    /// 动画状态机实例化
    /// 
    /// </summary>
    private Animator mAnimatorOfPageSeven;

    /// <summary>
    /// 
    /// Head Rotation Condition Flag
    /// 头部旋转条件标志
    /// 
    /// </summary>
    private bool mIsHeadSwayed;

    /// <summary>
    /// 
    /// Basic text broadcast sequence switch
    /// 基础文本播报顺序开关
    /// 
    /// </summary>
    private bool mStageSwitchPlayWords = true;

    /// <summary>
    /// 
    /// Broadcast Sequence Switch Between Text and Punch Jump to Next Page Branch
    /// 文本播报顺序和打卡跳转下一页分支之间的开关
    /// 
    /// </summary>
    private bool mStageSwitchBetweenPlayWordsAndWaitToNext = true;

    /// <summary>
    /// 
    /// Switch to Determine if the Sequence of Next Page Meets the Requirements
    /// 判定跳转下一页条件是否满足的顺序开关
    /// 
    /// </summary>
    private bool mStageSatisfied = true;

    /// <summary>
    /// 
    /// Click to Jump Form Sequence Switch
    /// 点击跳转表单顺序开关
    /// 
    /// </summary>
    private bool mStageSwitchNextPage = true;

    /// <summary>
    /// 
    /// First Time Entry Sequence Switch
    /// 首次进入顺序开关
    /// 
    /// </summary>
    private bool mFirstTimeGetInPageSeven = true;

    private static int PAGE_SEVEN_TO_NOT_RICH_TRIGGER = Animator.StringToHash("PageSevenToNotRichTrigger");
    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    /// <summary>
    /// The handlers are subscribed in Awake and removed in OnDestroy. The events are static, so
    /// without that removal they would keep calling this object after it is destroyed.
    /// </summary>
    public void Awake()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            mOobeText = transform.Find("Text").GetComponent<Text>();
            // The current text is part of the lookup tag. In the editor the text stays as
            // authored.
            mOobeText.text = ConnectAndroid.GetStringByName(TAG + " Awake() " + mOobeText.text, "operation_guidance_360_scene", true);
        }

        // Subscription Method A
        // 订阅方法A
        HVRHeadSwayDetector.onHeadSwayed += headSwayed;
        HVRHeadSwayDetector.onHeadNotSwayed += headNotSwayed;
    }

    public void OnDestroy()
    {
        // Cancel Subscription Method A
        // 取消订阅方法A
        HVRHeadSwayDetector.onHeadSwayed -= headSwayed;
        HVRHeadSwayDetector.onHeadNotSwayed -= headNotSwayed;
    }

    /// <summary>
    /// 
    /// Method A: Methods to be Rewritten by Subscribers
    /// 方法A：需由订阅者重写的方法
    /// 
    /// </summary>
    /// <param name="angle"></param>
    public void headSwayed(float angle)
    {
        // Sway amounts add up but stop at mSwayAngleFull. For example, with a full angle of 90,
        // adding 50 and then 60 gives 90, not 110.
        mIsHeadSwayed = true;
        mSwayAngle = mSwayAngle + angle;
        if (mSwayAngle >= mSwayAngleFull)
        {
            mSwayAngle = mSwayAngleFull;
        }
    }

    /// <summary>
    /// 
    /// Method B: Methods to be Rewritten by Subscribers
    /// 方法B：需由订阅者重写的方法
    /// 
    /// </summary>
    /// <param name="angle"></param>
    public void headNotSwayed(float angle)
    {
        // Clears the flag, so each sway event is used by at most one Update.
        mIsHeadSwayed = false;
    }

    private void Start()
    {
        VRLog.d(TAG, "Entered OOBE page seven: Helmet Rotate Control Tutorial", true);

        mOobeTextEffect = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();
        mAnimatorOfPageSeven = transform.GetComponent<Animator>();
    }

    /// <summary>
    /// Each block runs only while the manager is on the head-rotation step. The flags make the
    /// blocks run in order, once each: play, then collect sway, then advance.
    /// </summary>
    private void Update()
    {
        // Switch 1: Display basic text, adjust the position of the panel, and play the word
        // 开关1：显示基础文本，调整panel的位置，并播放字
        if ((OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.HelmetRotateControlTutorial) && mStageSwitchPlayWords)
        {
            // Ensure that the broadcast is played only once
            // 确保仅一次播报
            mStageSwitchPlayWords = false;
            PageSevenPlay();
        }

        // Switch 2: Completing the head rotation process
        // 开关2：完成头部转动过程
        if ((OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.HelmetRotateControlTutorial) && mIsHeadSwayed && !mStageSwitchBetweenPlayWordsAndWaitToNext && mStageSatisfied)
        {
            // On the first sway that gets through, the accumulated angle is overwritten with
            // mSwayAngleInit. Amounts added before that moment are discarded.
            if (mFirstTimeGetInPageSeven)
            {
                mSwayAngle = mSwayAngleInit;
                mFirstTimeGetInPageSeven = false;
            }
            // Consumes the sway flag. The next increase must come from a fresh onHeadSwayed event.
            headNotSwayed(mSwayAngle);
            if (mSwayAngle >= mSwayAngleFull)
            {
                // The actual function should be used to determine the change of the conditions for advancing to the next page
                // 实际功能应使用判定跳转下一页条件变化
                mStageSatisfied = false;
            }
        }

        // Switch 3: Change the picture and trigger the click jump trigger
        // 开关3：转换图片，触发点击跳转触发器
        if ((OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.HelmetRotateControlTutorial) && mSwayAngle >= mSwayAngleFull && !mStageSatisfied && mStageSwitchNextPage)
        {
            // Cleared before the call, so the trigger and the page change fire only once.
            mStageSwitchNextPage = false;
            PageSevenClickToNextPage();
        }
    }

    /// <summary>
    /// 
    /// Basic attributes performed in the initial encounter with the page
    ///  初见页面时执行的基础属性
    /// 
    /// </summary>
    private void PageSevenPlay()
    {
        // Broadcast Basic Text (non-gradient)
        // 播报基础文本（非渐变）
        mOobeTextEffect.PlayTextEffect();

        // Play picture
        // 播出图片
        mAnimatorOfPageSeven.SetTrigger(PAGE_SEVEN_TO_NOT_RICH_TRIGGER);
        // Opens the sway-checking block from the next Update onward.
        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    /// <summary>
    /// 
    /// Operation Actuator for Complying with Jump to Next Page Determination
    /// 符合跳转下一页判定的操作执行器
    /// 
    /// </summary>
    private void PageSevenClickToNextPage()
    {
        // Triggers trigger 2
        // 搬出触发器触发2
        mAnimatorOfPageSeven.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);
        // Enter the next page of the process
        // 进入下一页流程
        StartCoroutine(PageSevenClickToNextPageCoroutine());
    }

    /// <summary>
    /// 
    /// Control Animation and Picture Broadcast to Jump to the Next Page
    /// 控制动画与图片播音跳转到下一页
    /// 
    /// </summary>
    /// <returns></returns>
    private IEnumerator PageSevenClickToNextPageCoroutine()
    {
        // Wait for animation jump duration - animation corresponding to the page
        // 等待动画跳转持续时间 - 本页对应的动画
        yield return new WaitForSeconds(mClickToNextPageWaitTime);
        // Control animation state machine and picture broadcast jump to next page
        // 控制动画状态机与图片播音跳转到下一页
        OOBEManager.Instance.SetOOBEToNextPage();
    }
}
