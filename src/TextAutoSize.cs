/*
 * Each frame, sets the font size of the attached Text from its content. Without the fitter option,
 * it measures the text at size 24 and drops to size 20 when the text would be wider than 595. With
 * the option, it waits until the fitter has grown the rect to 800 wide, then pins the width there,
 * uses size 20 and stops the fitter from widening it further.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文本根据内容的长度，自动设置字体大小
/// </summary>
public class TextAutoSize : MonoBehaviour
{
    /// <summary>
    /// 文本组件
    /// </summary>
    private Text descriptionText;

    /// <summary>
    /// 文本显示宽度
    /// </summary>
    private const float TEXT_WIDTH = 595f;

    /// <summary>
    /// 规定的文本最大字符大小
    /// </summary>
    private const int FONT_SIZE_MAX = 24;

    /// <summary>
    /// 规定的文本最下字符大小
    /// </summary>
    private const int FONT_SIZE_MIN = 20;

    /// <summary>
    /// 是否允许根据内容，自动确定文本框的宽高
    /// </summary>
    [SerializeField]
    private bool enableContentSizeFitter;

    /// <summary>
    /// contentSizeFitter 内容尺寸适配器 ，根据内容自动设置当前尺寸
    /// </summary>
    [SerializeField]
    private ContentSizeFitter contentSizeFitter;

    /// <summary>
    /// 水平布局组，绑定到focus描述子文本节点，水平自动排列
    /// </summary>
    [SerializeField]
    private HorizontalLayoutGroup horizontalLayoutGroup;

    /// <summary>
    /// Width cap for the fitter-driven rect; it is both the threshold and the width written back.
    /// </summary>
    private const float CONTENT_SIZE_WIDTH = 800;

    private void Awake()
    {
        descriptionText = transform.GetComponent<Text>();
    }

    void Update()
    {
        UpdateTextDeatil();
    }

    /// <summary>
    /// 更新文字类容, 设置文字大小
    /// </summary>
    private void UpdateTextDeatil()
    {
        if (descriptionText == null)
        {
            return;
        }

        var prefferedWidth = Utils.GetTextPreferredWidth(descriptionText.text, FONT_SIZE_MAX);

        if (enableContentSizeFitter)
        {
            if (contentSizeFitter != null)
            {
                // 初始情况的矩形描述
                RectTransform rectTransform = contentSizeFitter.GetComponent<RectTransform>();
                Rect rect = rectTransform.rect;

                // 宽度超过上限时固定宽度并缩小字体
                if (rect.width >= CONTENT_SIZE_WIDTH)
                {
                    rectTransform.sizeDelta = new Vector2(CONTENT_SIZE_WIDTH, rect.height);
                    descriptionText.fontSize = FONT_SIZE_MIN;
                    contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                }
            }
        }
        else
        {
            if (prefferedWidth > TEXT_WIDTH)
            {
                // Example: a preferred width of 620 at size 24 exceeds 595, so the size becomes
                // 20; at 590 it goes back to 24.
                descriptionText.fontSize = FONT_SIZE_MIN;
            }
            else
            {
                descriptionText.fontSize = FONT_SIZE_MAX;
            }
        }
    }
}
