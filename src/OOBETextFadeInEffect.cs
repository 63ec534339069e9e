using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.UI;

/// <summary> 
/// 
/// Fade-in effect of page text at O end
/// OOBE页面文本的渐变效果
/// 
/// </summary>
public class OOBETextFadeInEffect : MonoBehaviour {
    // 类常量
    private const string STR1 = "<color=\"#ffffff";
    /// <summary>
    /// The tags are built from these pieces for each character: color "#ffffff" followed by a
    /// two-digit hex alpha, then the size, the character, and the closing tags.
    /// </summary>
    private const string STR2 = "\">";
    private const string STR3 = "<size=";
    private const string STR4 = ">";
    private const string STR5 = "</size></color>";
    private const int    STR_ZERO = 0;
    /// <summary>
    /// The highest alpha value, which is also the threshold that ends the fade.
    /// </summary>
    private const int    MAX_ALPHA = 255;
    private const int    STR_POS = 1;

    /// <summary>
    /// 
    /// Stitching text
    /// 拼接文本
    /// 
    /// </summary>
    StringBuilder mStringSum = new StringBuilder(string.Empty);

    /// <summary>
    /// 
    /// Appearance delay
    /// 出现延迟
    /// 
    /// </summary>
    public int mAppearTimeDelay = 0;

    /// <summary>
    /// 
    /// Interval of occurrence
    /// 出现的间隔
    /// 
    /// </summary>
    public int mCharacterAppearInterval;

    /// <summary>
    /// 
    /// Frequency of occurrence
    /// 出现的频次
    /// 
    /// </summary>
    public float mCharacterAppearFrequency;

    /// <summary>
    /// 
    /// Final text font size
    /// 终点文本字体大小
    /// 
    /// </summary>
    public int mFinalFontSize;

    /// <summary>
    /// 
    /// Interval of font change
    /// 字体变化间隔
    /// 
    /// </summary>
    public int mFontChangeInterval;

    /// <summary>
    /// 
    /// Difference between variable font size and final font size
    /// 变化字体大小与终点字体大小间的差值
    /// 
    /// </summary>
    public int mFontEnlargeDegree;

    /// <summary>
    /// 
    /// Frequency of font change
    /// 字体变化频率
    /// 
    /// </summary>
    public float mFontEnlargeFrequency;

    /// <summary>
    /// 
    /// Instantiation of Text in OOBE Page
    /// OOBE页面Text实例化
    /// 
    /// </summary>
    private Text mTransformText;

    /// <summary>
    /// 
    /// Umbrella string corresponding to text segmentation
    /// 纲要字符串对应的分割后文本
    /// 
    /// </summary>
    private string mRawText;

    /// <summary>
    /// 
    /// Outline String Corresponding to Text After Segmentation
    /// 纲要字符串对应的分割后文本
    /// 
    /// </summary>
    private StringBuilder mRawText2;

    /// <summary>
    /// 
    /// Text array to segment the outline string
    /// 分割纲要字符串的文本数组
    /// 
    /// </summary>
    private StringBuilder[] mRawTextSplited;

    /// <summary>
    /// This counter is never reset, so calling PlayTextEffect again resumes from the current count
    /// and not from zero.
    /// </summary>
    private int mFrameCounter;

    private Color mColourTemp;

    /// <summary>
    /// The text is captured in Start. A text set later through setText is not picked up by the
    /// fade.
    /// </summary>
    void Start()
    {
        mTransformText = transform.GetComponent<Text>();
        mRawText = mTransformText.text;
        mRawText2 = new StringBuilder(mTransformText.text);
        mRawTextSplited = new StringBuilder[mRawText.Length];

        for (int i = 0; i < mRawTextSplited.Length; i++)
        {
            // Splits the text one UTF-16 unit at a time, so each character is wrapped in its own
            // tags.
            mRawTextSplited[i] = new StringBuilder(mRawText.Substring(STR_ZERO, STR_POS));
            mRawText = mRawText.Substring(STR_POS, mRawText.Length - STR_POS);
        } 
    }

    /// <summary>
    /// 
    /// Display text
    /// 显示文本
    /// 
    /// </summary>
    /// <param name="content"></param>
    public void setText(string content)
    {
        mTransformText.text = content;
    }

    void Update()
    {
    }

    /// <summary>
    /// 
    /// To play the text broadcasting effect for calling OOBE,
    /// call the public function provided by Text
    /// 播放本OOBE的文本播音效果，调用Text提供的公共函数
    /// 
    /// </summary>
    public void PlayTextEffect()
    {
        StartCoroutine(PlayTextEffectCoroutine());
    }

    private IEnumerator PlayTextEffectCoroutine()
    {

        bool isPlaying = true;
        while (isPlaying)
        {
            mFrameCounter++;
            mStringSum.Length = STR_ZERO; // 清空字符串

            // Every character starts mFontEnlargeDegree below the final size and grows up to it.
            int initFontSize = mFinalFontSize - mFontEnlargeDegree;

            for (int i = 0; i < mRawTextSplited.Length; i++)
            {
                // Character i starts i * interval frames after the first one, which makes the fade
                // move from left to right.
                int charCounter = mFrameCounter - i * mCharacterAppearInterval;
                int counterFont = mFrameCounter - i * mFontChangeInterval;

                float alphaTemp = charCounter * mCharacterAppearFrequency;

                // The alpha is (counter * frequency - delay), clamped to 0..255 and written as two
                // hex digits. For example, a frame counter of 10, i = 2, an interval of 3 and a
                // frequency of 20 give (10 - 6) * 20 = 80, written as "50".
                mStringSum.Append(STR1)
                .Append(Mathf.Clamp(System.Convert.ToInt32(alphaTemp) - mAppearTimeDelay, STR_ZERO, MAX_ALPHA).ToString("x2"))
                .Append(STR2)
                .Append(STR3).Append(Mathf.Clamp(System.Convert.ToInt32(counterFont * mFontEnlargeFrequency + initFontSize),
                initFontSize, mFinalFontSize))
                .Append(STR4).Append(mRawTextSplited[i]).Append(STR5);

                // The last character is finished (the end condition of coroutine)
                // 最后一个字符完成(协程的终止条件)
                if ((i == mRawTextSplited.Length - 1) && (alphaTemp - mAppearTimeDelay) > MAX_ALPHA)
                {
                    // The fade is over once the last character's alpha passes 255. At that point
                    // the plain text is shown without tags.
                    isPlaying = false;
                    mStringSum = mRawText2;
                }
            }

            mTransformText.text = mStringSum.ToString();

            yield return null;
        }
        yield return null;
    }

}
