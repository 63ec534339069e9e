using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using HVRCORE;

/// <summary> 
/// 
/// OOBE Page 8 : Click on the centre key to reset the camera view direction
/// OOBE 第8页：点击中心键重置相机视向
/// 
/// </summary>
public class OOBEPage8 : MonoBehaviour
{
    /// <summary>
    /// Prefix for log and string-lookup tags.
    /// </summary>
    private const string TAG = "OOBE OOBEPage8";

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
    /// Minimum distance between panel and camera
    /// panel与相机之间的最小距离
    /// 
    /// </summary>
    public float mDistanceBetweenCameraAndPanel;

    /// <summary>
    /// 
    /// initial angle
    /// 初始夹角
    /// 
    /// </summary>
    public int mAngleInit;

    /// <summary>
    /// 
    /// full angle
    /// 完整夹角
    /// 
    /// </summary>
    public int mAngleFull;

    /// <summary>
    /// 
    ///  horizontal direction unit vector
    /// 水平方向单位向量
    /// 
    /// </summary>
    public float mVectorParam;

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
    private Animator mAnimatorOfPageEight;

    /// <summary>
    /// 
    /// Handle Instantiation
    /// 手柄实例化
    /// 
    /// </summary>
    private IController iController;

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
    /// Click to Jump Form Sequence Switch
    /// 点击跳转表单顺序开关
    /// 
    /// </summary>
    private bool mStageSwitchNextPage = true;

    private static int SHOW_PIC_TRIGGER = Animator.StringToHash("ShowPicTrigger");
    private static int CLICK_TO_NEXT_PAGE_TRIGGER = Animator.StringToHash("ClickToNextPageTrigger");

    private void Awake()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            mOobeText = transform.Find("Text").GetComponent<Text>();
            mOobeText.text = ConnectAndroid.GetStringByName(TAG + " Awake() " + mOobeText.text, "operation_guidance_recenter_view", true);
        }
    }

    private void Start()
    {
        VRLog.d(TAG, "Entered OOBE page eight: Central View Tutorial", true);

        // Taken once in Start. While it is null, Update fetches it again.
        iController = HVRControllerWrapper.GetFirstController();
        mOobeTextEffect = transform.Find("Text").GetComponent<OOBETextFadeInEffect>();
        mAnimatorOfPageEight = transform.GetComponent<Animator>();
    }

    void Update()
    {
        // Switch 1: Display basic text, adjust the position of the panel, and play the word
        // 开关1：显示基础文本，调整panel的位置，并播放字
        if ((OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.CentralViewTutorial) && mStageSwitchPlayWords)
        {
            // Places the panel in front of the view before the text starts, so it does not appear
            // at a stale spot.
            PanelRotationFunction();
            // Ensure that the broadcast is played only once
            // 确保仅一次播报
            mStageSwitchPlayWords = false;
            PageEightPlay();

            // Clear CLICK_TIME_HOME and LONG_CLICK_TIME_HOME
            // 清除CLICK_TIME_HOME和LONG_CLICK_TIME_HOME 
            ButtonUtils.Instance.SetTimeSpan();
        }

        // Panel rotation function (always move automatically to follow the camera when the scene is displayed)
        if ((OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.CentralViewTutorial) && !mStageSwitchBetweenPlayWordsAndWaitToNext && mStageSwitchNextPage)
        {
            // Keeps following the camera from the end of the text wait until the advancing press
            // is accepted.
            PanelRotationFunction();
        }

        // Switch 2: Press the red key and change the image (play the clavicle tutorial)
        if (iController == null)
            iController = HVRControllerWrapper.GetFirstController();
        if ((iController != null && iController.IsAvailable()) && (OOBEManager.Instance.GetPageNumber() == OOBEManager.PageStep.CentralViewTutorial) && (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == 2) && !mStageSwitchBetweenPlayWordsAndWaitToNext && mStageSwitchNextPage)
        {
            mStageSwitchNextPage = false;
            PageEightClickToNextPage();
        }
    }

    /// <summary>
    /// 
    /// Basic attributes performed in the initial encounter with the page
    /// 初见页面时执行的基础属性
    /// 
    /// </summary>
    private void PageEightPlay()
    {
        StartCoroutine(PlayPageEightCoroutine());
    }

    private IEnumerator PlayPageEightCoroutine()
    {
        // Divide screen into two parts to display text and illustrations
        // 将screen分成两部分显示文本与插图
        mAnimatorOfPageEight.SetTrigger(SHOW_PIC_TRIGGER);
        // Broadcast Basic Text (non-gradient)
        // 播报基础文本（非渐变）
        mOobeTextEffect.PlayTextEffect();
        // Waiting for the text gradient process to complete (time can be set by itself)
        // 等待文本渐变过程完成(时间可自行设置)
        yield return new WaitForSeconds(mWaitTextEffectEndTime);
        // The press is ignored until this wait ends, because the checks in Update require this
        // flag to be false.
        mStageSwitchBetweenPlayWordsAndWaitToNext = false;
    }

    /// <summary>
    /// 
    /// Operation Actuator for Complying with Jump to Next Page Determination
    /// 符合跳转下一页判定的操作执行器
    /// 
    /// </summary>
    private void PageEightClickToNextPage()
    {
        // Triggers trigger 2
        // 搬出触发器触发2
        mAnimatorOfPageEight.SetTrigger(CLICK_TO_NEXT_PAGE_TRIGGER);
        // Enter the next page of the process
        // 进入下一页流程
        StartCoroutine(PageEightClickToNextPageCoroutine());
    }

    /// <summary>
    /// 
    /// Control Animation and Picture Broadcast to Jump to the Next Page
    /// 控制动画与图片播音跳转到下一页
    /// 
    /// </summary>
    /// <returns></returns>
    private IEnumerator PageEightClickToNextPageCoroutine()
    {
        // Wait for animation jump duration - animation corresponding to the page
        // 等待动画跳转持续时间 - 本页对应的动画
        yield return new WaitForSeconds(mClickToNextPageWaitTime);
        // Control animation state machine and picture broadcast jump to next page
        // 控制动画状态机与图片播音跳转到下一页
        OOBEManager.Instance.SetOOBEToNextPage();
    }

    /// <summary>
    /// 
    /// the 360-degree rotation of the Panel screen continues until the 8th page of the OOBE finishes.
    /// Panel屏幕360°旋转持续不断直至OOBE第8页完成
    /// 
    /// </summary>
    private void PanelRotationFunction()
    {
        // Only the horizontal direction of the camera is followed. mVectorParam sets the height
        // before normalizing, so the panel sits mDistanceBetweenCameraAndPanel from the origin,
        // not from the camera's position.
        transform.position = mDistanceBetweenCameraAndPanel * new Vector3(HVRLayoutCore.m_CamCtrObj.forward.x, mVectorParam, HVRLayoutCore.m_CamCtrObj.forward.z).normalized;
        // Yaw is atan2(x, z) scaled by mAngleFull / PI. With mAngleFull = 180 the result is in
        // degrees. For example, forward (1, 0, 0) gives PI/2 * 180 / PI = 90. mAngleInit is used
        // for both the pitch and the roll.
        transform.rotation = Quaternion.Euler(mAngleInit, (float)(System.Math.Atan2(HVRLayoutCore.m_CamCtrObj.forward.x, HVRLayoutCore.m_CamCtrObj.forward.z) * mAngleFull / System.Math.PI), mAngleInit);
    }
}
