using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滚动文本编辑器，控制文本的字体大小，文本框的宽度
/// </summary>
public class ScrollTextEditor : MonoBehaviour
{
    private Text mText;
    private RectTransform mTextRect;

    /// <summary>
    /// 滚动字体的大小
    /// </summary>
    private const int FONT_SIZE = 70;

    /// <summary>
    /// 滚动字体字体 X Y 的缩放倍数
    /// </summary>
    private const float FONT_LOCAL_SCALE_X_Y = 0.3f;

    /// <summary>
    /// 滚动字体 Z 的缩放倍数
    /// </summary>
    private const float FONT_LOCAL_SCALE_Z = 0;

    /// <summary>
    /// 文本显示框的宽度
    /// </summary>
    private const float TEXT_RECT_SIZEDELTA_X = 460f;

    void Start()
    {
        mTextRect = this.transform.gameObject.GetComponent<RectTransform>();
        mText = this.transform.GetComponent<Text>();

        mText.fontSize = FONT_SIZE;
        // A large font scaled down to 0.3 renders sharper than a small font at scale 1; Z scale 0
        // flattens the label.
        this.mText.transform.localScale = new Vector3(FONT_LOCAL_SCALE_X_Y, FONT_LOCAL_SCALE_X_Y, FONT_LOCAL_SCALE_Z);
        // Only the width is forced to 460; the height set in the editor is kept.
        mTextRect.sizeDelta = new Vector2(TEXT_RECT_SIZEDELTA_X, mTextRect.sizeDelta.y);
    }
}
