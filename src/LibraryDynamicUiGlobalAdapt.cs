/*
 * Fits the library's sort button and its three sort-option entries to localized text of any
 * length. On Android, Start fills the four labels once from localized strings, and every Update
 * then resizes the backgrounds, moves each option's text, and widens the divider lines. Widths are
 * measured from each label's RectTransform, so sizes follow the label's current rect. On other
 * platforms nothing is resized or moved.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//存储各个size改变后的值
[System.Serializable]
public class SortButton
{
    /// <summary>
    /// Background whose width grows with the label; TextRoot is shifted horizontally and TextString
    /// is the label whose measured width drives both.
    /// </summary>
    public RectTransform BackGround;
    public Transform TextRoot;
    public Text TextString;
}

/// <summary>
/// 文字内容调整
/// </summary>
public class LibraryDynamicUiGlobalAdapt : MonoBehaviour
{
    private const string TAG = "LibraryDynamicUiGlobalAdapt";
    /// <summary>
    /// Reference center for option text, half the initial option background width (200 / 2 = 100).
    /// </summary>
    private float mStartCenterValue;

    //各个按钮的ui页面对象，用于存储更新的值

    [SerializeField]
    private SortButton mSortBtn;

    [SerializeField]
    private SortButton mRecentUsedBtn;

    [SerializeField]
    private SortButton mInstallTimeBtn;

    [SerializeField]
    private SortButton mNameBtn;

    /// <summary>
    /// Divider lines, each set to the width of the option backgrounds.
    /// </summary>
    [SerializeField]
    private RectTransform[] mLineRects;

    //存储从翻译文件获取到字数的缓存
    private List<float> mCachRatio;

    //三种排序方式
    private readonly int mSortTypeCount = 3;

    //排序按钮初始宽度
    private readonly float mSortButtonBgStartWidth = 140.0f;

    //"Sort"文本初始翻译宽度
    private readonly float mSortButtonTextStartWidth = 48.0f;

    //"排序方式"按钮的初始背景图宽度
    private readonly float mSortTypeBgStartWidth = 200.0f;

    //排序按钮文字宽度最大值
    private readonly float mSortTypeTextMaxWidth = 96.0f;

    //"最近使用"时文字宽度
    private readonly float mRecentStartTextWidth = 96.0f;

    //"按安装时间"时文字宽度
    private readonly float mInstallStartTextWidth = 96.0f;

    //"按名称"时文字宽度
    private readonly float mNameStartTextWidth = 48.0f;

    //线的高度，直接写死这一个UI元素1像素，就不需要再增加换算了
    private readonly float mLineHeight = 1.0f;

    private void Awake()
    {
        // Holds the three option label widths; it is cleared and refilled on every frame.
        mCachRatio = new List<float>(mSortTypeCount);
        mStartCenterValue = mSortTypeBgStartWidth / 2.0f;
    }

    // Use this for initialization
    private void Start()
    {
        VRLog.i(TAG, "start library dynamic Ui global adapt");
        if (Application.platform == RuntimePlatform.Android)
        {
            // Labels are filled once; Update keeps re-measuring them, so text changed later is
            // still fitted.
            SetTextString();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Runs every frame, so layout keeps tracking the label widths rather than being set
            // once.
            UpdateTextAndBackground();
        }
    }

    /// <summary>
    /// 获取从翻译文件获取对应的文本
    /// </summary>
    private void SetTextString()
    {
        mSortBtn.TextString.text = ConnectAndroid.GetStringByName(TAG,"oobe_sort",true);
        mRecentUsedBtn.TextString.text = ConnectAndroid.GetStringByName(TAG, "oobe_recently_used", true);
        mInstallTimeBtn.TextString.text = ConnectAndroid.GetStringByName(TAG, "oobe_installed_time", true);
        mNameBtn.TextString.text = ConnectAndroid.GetStringByName(TAG, "oobe_name", true);
    }

    /// <summary>
    /// 更新文本框和icon的位置和值
    /// </summary>
    private void UpdateTextAndBackground()
    {
        // Order matters: text placement and line widths read the background widths, so backgrounds
        // are sized first.
        SetBackGround();
        // Each option's text x = (labelWidth - startWidth) / 2 - backgroundWidth / 2 + 100; e.g. a
        // 120-wide recent label in a 224-wide background gives 12 - 112 + 100 = 0.
        SetTextAndIconPostion();
        SetLines();
    }

    /// <summary>
    /// 设置背景图大小
    /// </summary>
    private void SetBackGround()
    {
        //获取按钮宽度
        Vector2 sortBtnSize = mSortBtn.BackGround.sizeDelta;

        //获取按钮文字宽度
        float sortWidth = mSortBtn.TextString.GetComponent<RectTransform>().rect.width;

        //如果文字宽度大于48，则进行重新设置，让所有图片宽度计算方式保持统一
        if (sortWidth > mSortButtonTextStartWidth)
        {
            // The background grows by however much the label exceeds 48; e.g. a 60-wide label
            // gives 60 - 48 + 140 = 152. A label of 48 or less leaves the current width unchanged.
            float newWidth = sortWidth - mSortButtonTextStartWidth + mSortButtonBgStartWidth;

            //重新设置宽度
            mSortBtn.BackGround.sizeDelta = new Vector2(newWidth, sortBtnSize.y);
        }

        //清空缓存器
        mCachRatio.Clear();

        //取得最近使用文本宽度
        mCachRatio.Add(mRecentUsedBtn.TextString.GetComponent<RectTransform>().rect.width);
        //取得安装时间文本宽度
        mCachRatio.Add(mInstallTimeBtn.TextString.GetComponent<RectTransform>().rect.width);
        //取得名称文本宽度
        mCachRatio.Add(mNameBtn.TextString.GetComponent<RectTransform>().rect.width);

        //计算宽度
        float width = mCachRatio.Max() - mSortTypeTextMaxWidth + mSortTypeBgStartWidth;

        //重新设置排序方式x大小
        mRecentUsedBtn.BackGround.sizeDelta = new Vector2(width, mRecentUsedBtn.BackGround.sizeDelta.y);
        // All three options share one width, taken from the widest label; e.g. widest 120 gives
        // 120 - 96 + 200 = 224. Unlike the sort button, this can also shrink below 200 when every
        // label is narrower than 96.
        mInstallTimeBtn.BackGround.sizeDelta = new Vector2(width, mInstallTimeBtn.BackGround.sizeDelta.y);
        mNameBtn.BackGround.sizeDelta = new Vector2(width, mNameBtn.BackGround.sizeDelta.y);

    }

    /// <summary>
    /// 设置下划线宽度
    /// </summary>
    private void SetLines()
    {
        // The recent-used background stands for all three, since they were given the same width.
        float lineWidth = mRecentUsedBtn.BackGround.GetComponent<RectTransform>().rect.width;
        //设置下划线
        foreach (RectTransform line in mLineRects)
        {
            // The height is fixed at one unit; only the width follows the options.
            line.sizeDelta = new Vector2(lineWidth, mLineHeight);
        }
    }

    /// <summary>
    /// 设置文本和图片位置
    /// </summary>
    private void SetTextAndIconPostion()
    {
        //最近使用时，文本的偏移量 (当前文本宽-初始宽)/2
        float ratio = (mRecentUsedBtn.TextString.GetComponent<RectTransform>().rect.width - mRecentStartTextWidth) / 2.0f;
        //最近使用时，文本应该放置的位置 当前文本偏移量-(背景图宽/2)+背景宽初始值/2(初始宽为整个view的中心)
        float lastPos = ratio - mRecentUsedBtn.BackGround.rect.width / 2 + mStartCenterValue;

        //重新设置文字
        mRecentUsedBtn.TextRoot.localPosition = new Vector3(lastPos, 0.0f, 0.0f);

        //按安装时间时，文本的偏移量 (当前文本宽-初始宽)/2
        ratio = (mInstallTimeBtn.TextString.GetComponent<RectTransform>().rect.width - mInstallStartTextWidth) / 2.0f;
        //按安装时间时，文本应该放置的位置 当前文本偏移量-(背景图宽/2)+背景宽初始值/2(初始宽为整个view的中心)
        lastPos = ratio - mInstallTimeBtn.BackGround.rect.width / 2 + mStartCenterValue;

        //重新设置文字
        mInstallTimeBtn.TextRoot.localPosition = new Vector3(lastPos, 0.0f, 0.0f);

        //按名称时，文本的偏移量 (当前文本宽-初始宽)/2
        ratio = (mNameBtn.TextString.GetComponent<RectTransform>().rect.width - mNameStartTextWidth) / 2.0f;
        //按名称时，文本应该放置的位置 当前文本偏移量-(背景图宽/2)+背景宽初始值/2(初始宽为整个view的中心)
        lastPos = ratio - mNameBtn.BackGround.rect.width / 2 + mStartCenterValue;

        //重新设置文字
        mNameBtn.TextRoot.localPosition = new Vector3(lastPos, 0.0f, 0.0f);


    }
}
