/*
 * Once at start, cuts the attached Text to its first DisplayLength characters and appends "...".
 * For example, a 10-character text with DisplayLength 6 becomes 9 characters, and a negative
 * length leaves the text alone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 根据 Text 文本框的大小，显示文本的部分内容，多余的内容使用 ... 省略
/// </summary>
public class LongTextDisplayManager : MonoBehaviour
{
    private Text mText;

    /// <summary>
    /// 实现文本显示的字符长度
    /// </summary>
    [SerializeField]
    private int DisplayLength;

    private void Start()
    {
        mText = transform.GetComponent<Text>();
        if (mText.text.Length > DisplayLength && DisplayLength >= 0)
        {
            mText.text = mText.text.Substring(0, DisplayLength) + "...";
        }
    }
}
