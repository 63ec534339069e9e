using UnityEngine;
using UnityEngine.UI;

/// <summary> 
/// 
/// OOBE Page 6  Follow PageSix Animation State Machine Behaviours
/// 
/// PageSix伴随动画状态机行为根
/// 
/// </summary>
public class OOBEPage6_RightSlide : StateMachineBehaviour
{
    /// <summary>
    /// Prefix for the string lookups below, so the label shows which page and method asked for a
    /// string.
    /// </summary>
    private const string TAG = "OOBE OOBEPage6 slide method";
    /// <summary>
    /// 
    /// Slide Gesture Control _ Direction
    /// 滑动手势操作 _ 方向
    /// 
    /// </summary>
    public string mLeftOrRightSwipe;

    /// <summary>
    /// 
    /// Dusk scene display picture resource
    /// 黄昏场景显示图片资源
    /// 
    /// </summary>
    /// 
    [SerializeField]
    private Sprite dusk;

    /// <summary>
    /// 
    /// Daytime scene display picture resource
    /// 白天场景显示图片资源
    /// 
    /// </summary>
    /// 
    [SerializeField]
    private Sprite day;

    /// <summary>
    /// 
    /// Night scene display picture resource
    /// 夜间场景显示图片资源
    /// 
    /// </summary>
    /// 
    [SerializeField]
    private Sprite night;

    /// <summary>
    /// 
    /// Go right and index determines
    /// 向右移动 and index 判定
    /// 
    /// </summary>
    private const string LEFT_OR_RIGHT = "right";

    /// <summary>
    /// 
    /// Theme scene index on the right, constraint
    /// 主题场景右边索引，约束
    /// 
    /// </summary>
    private const int THEME_INDEX_RIGHT_LIMIT = 3;

    /// <summary>
    /// 
    /// Reset the theme scene index to the right, target
    /// 重置主题场景右边索引，目标
    /// 
    /// </summary>
    private const int THEME_INDEX_RIGHT_TARGET = 0;

    /// <summary>
    /// 
    /// Theme scene index on the left, constraint
    /// 主题场景左边索引，约束
    /// 
    /// </summary>
    private const int THEME_INDEX_LEFT_LIMIT = -1;

    /// <summary>
    /// 
    /// Reset the theme scene index to the left, target
    /// 重置主题场景左边索引，目标
    /// 
    /// </summary>
    private const int THEME_INDEX_LEFT_TARGET = 2;

    /// <summary>
    /// 
    /// Time order reversal
    /// 时间顺序反转
    /// 
    /// </summary>
    private const int TIME_ORDER_REVERSE = -1;

    /// <summary>
    /// 
    /// Theme Scene Index Content Text
    /// 主题场景索引内容文本
    /// 
    /// </summary>
    private Text mIndexBuffer, mThemeName;

    /// <summary>
    /// 
    /// Theme Scene Index
    /// 主题场景索引
    /// 
    /// </summary>
    private int mThemeIndex;

    // Left, middle and right images
    private Image mThemeImageLeftBeyond, mThemeImageLeft, mThemeImageMiddle, mThemeImageRight, mThemeImageRightBeyond;

    /// <summary>
    /// Flags that the theme page has been satisfied. It is set only when the index lands on 2.
    /// </summary>
    private OOBEPage6 oobePage6;
    
    private Animator mAnimPageSixExt;

    /// <summary>
    /// Built-in fallback names. On a device they are replaced with the localized strings the first
    /// time each theme is shown.
    /// </summary>
    private string QINGKONG = "晴空",
           MUGUANG = "暮光",
           XINGKONG = "星空";

    /// <summary>
    /// 
    /// Forward or backward time order of pictures in Panel
    /// Panel中图片正向或反向的时间顺序
    /// 
    /// </summary>
    private int mTimeOrder = 1;

    /// <summary>
    /// Runs each time the slide state ends. Every reference is looked up again on each call, so
    /// nothing has to be wired up in the inspector. Every path below must exist under the
    /// animator's object, or Find returns null and the call throws.
    /// </summary>
    public override void OnStateExit(Animator animPageSix, AnimatorStateInfo stateInfo, int layerIndex)
    {
        mThemeImageLeftBeyond = animPageSix.transform.Find("Theme/ThemeImageLeftBeyond").GetComponent<Image>();
        mThemeImageLeft = animPageSix.transform.Find("Theme/ThemeImageLeft").GetComponent<Image>();
        mThemeImageMiddle = animPageSix.transform.Find("Theme/ThemeImageMiddle").GetComponent<Image>();
        mThemeImageRight = animPageSix.transform.Find("Theme/ThemeImageRight").GetComponent<Image>();
        mThemeImageRightBeyond = animPageSix.transform.Find("Theme/ThemeImageRightBeyond").GetComponent<Image>();

        mIndexBuffer = animPageSix.transform.Find("Theme/Text").GetComponent<Text>();
        mThemeName = animPageSix.transform.Find("Theme/ThemeName").GetComponent<Text>();

        // The theme index has no field that lasts between calls. The hidden "Theme/Text" label
        // holds it, and the label must always contain an integer from 0 to 2, or int.Parse throws.
        mThemeIndex = int.Parse(mIndexBuffer.text);
        // Moving the middle image to the end of its siblings draws it over the four side images
        // that share its parent.
        animPageSix.transform.Find("Theme/ThemeImageMiddle").SetAsLastSibling();

        mAnimPageSixExt = animPageSix.transform.Find("LineTwo").GetComponent<Animator>();
        oobePage6 = animPageSix.transform.GetComponent<OOBEPage6>();

        // The index moves to the next picture when switching to the right.
        // 向右切换时index移动到下一张图
        if (mLeftOrRightSwipe.Equals(LEFT_OR_RIGHT))
        {
            // Wraps forward through 0, 1, 2. For example, 2 + 1 = 3 hits the limit and becomes 0.
            mThemeIndex++;
            if (mThemeIndex == THEME_INDEX_RIGHT_LIMIT)
            {
                mThemeIndex = THEME_INDEX_RIGHT_TARGET; // reset to start
            }
        }
        // The index moves to the previous picture when switching to the left.
        // 向左切换时index到前一张图
        else
        {
            // Wraps backward. For example, 0 - 1 = -1 hits the limit and becomes 2.
            mThemeIndex--;
            if (mThemeIndex == THEME_INDEX_LEFT_LIMIT)
            {
                mThemeIndex = THEME_INDEX_LEFT_TARGET;
            }
        }
        // Passes true only when the direction string is exactly "right". Any other value,
        // including a typo, counts as a left swipe.
        SetPanelImageSwitch(animPageSix,mAnimPageSixExt, mThemeIndex, mLeftOrRightSwipe.Equals(LEFT_OR_RIGHT) );
    }

    /// <summary>
    /// 
    /// Button image display switching according to index to realize turning pages
    /// 根据index按钮图片显示切换来实现翻页
    /// 
    /// </summary>
    /// <param name="anim">
    /// animation state machine behaviour
    /// 动画状态机行为根
    /// </param>
    /// <param name="themeIndex">
    /// theme index
    /// 主题索引
    /// </param>
    private void SetPanelImageSwitch(Animator anim, Animator animExt, int themeIndex, bool leftOrRightSwipe)
    {
        // Writes the new index back into the label, which is the only place the next exit can read
        // it from.
        anim.transform.Find("Theme/Text").GetComponent<Text>().text = themeIndex.ToString();
        if (!leftOrRightSwipe)
        {
            mTimeOrder = TIME_ORDER_REVERSE;
        }
        switch (themeIndex)
        {
            case 0: // Night -> Dusk -> Daytime -> Night -> Dusk
                // The middle argument is the theme shown in focus, and the other four fill the
                // neighbouring slots in the same order.
                SetPanelImage(night, dusk, day,
                    night, dusk);
                // The Android string lookup is skipped in the Windows editor, so the built-in
                // names are used there.
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    QINGKONG = ConnectAndroid.GetStringByName(TAG + " SetPanelImageSwitch() " + QINGKONG, "operation_guidance_sunny_sky", true);
                }
                mThemeName.text = QINGKONG;
                break;
            case 1:// Daytime -> Night -> Dusk -> Daytime -> Night
                SetPanelImage(day, night, dusk,
                    day, night);
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    MUGUANG = ConnectAndroid.GetStringByName(TAG + " SetPanelImageSwitch() " + MUGUANG, "operation_guidance_dawn_light", true);
                }
                mThemeName.text = MUGUANG;
                break;
            case 2:// Dusk -> Daytime -> Night -> Dusk -> Daytime
                SetPanelImage(dusk, day, night,
                    dusk, day);
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    XINGKONG = ConnectAndroid.GetStringByName(TAG + " SetPanelImageSwitch() " + XINGKONG, "operation_guidance_starry_night", true);
                }
                mThemeName.text = XINGKONG;
                // Only reaching theme 2 opens the way to the next page. Indexes 0 and 1 set no
                // animator flag.
                anim.SetBool(NEXT_PAGE_TRIGGER, true);

                oobePage6.SetPageSixSatisfyFlag(true);

                // PageSixExtCheck
                animExt.SetBool(PAGE_SIX_EXT_CHECK, true);
                break;
            default:
                // The wrap logic above keeps the index in 0..2. An out-of-range value in the label
                // would leave the images and name unchanged.
                break;
        }
    }

    /// <summary>
    /// 
    /// To switch the panel picture
    /// 切换Panel图片
    /// 
    /// </summary>
    /// <param name="beyondLeftSprite">picture beyond the left side</param>
    /// <param name="leftSprite">left immediate neighbouring picture</param>
    /// <param name="middleSprite">intermediate picture</param>
    /// <param name="rightSprite">right side with the immediately neighbouring picture</param>
    /// <param name="beyondRightSprite">picture beyond the right side</param>
    public void SetPanelImage(Sprite beyondLeftSprite, Sprite leftSprite, Sprite middleSprite,
        Sprite rightSprite, Sprite beyondRightSprite)
    {
        // The five images must already be cached by OnStateExit before this runs.
        mThemeImageLeftBeyond.sprite = beyondLeftSprite;
        mThemeImageLeft.sprite = leftSprite;
        mThemeImageMiddle.sprite = middleSprite;
        mThemeImageRight.sprite = rightSprite;
        mThemeImageRightBeyond.sprite = beyondRightSprite;
    }


    /// <summary>
    /// 
    /// List the requirements for the trigger Call Jump to Next Page
    /// 列出触发器调用的跳转下一页需要满足的条件
    /// 
    /// </summary>
    private static int NEXT_PAGE_TRIGGER = Animator.StringToHash("NextPageTrigger");

    /// <summary>
    /// 
    /// List the requirements for the trigger PageSixExt play
    /// 列出触发器PageSixExt播放需要满足的条件
    /// 
    /// </summary>
    private static int PAGE_SIX_EXT_CHECK = Animator.StringToHash("PageSixExtCheck");
}
