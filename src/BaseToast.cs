using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息提示 toast 的基类
/// </summary>
public class BaseToast : MonoBehaviour
{
    /// <summary>
    /// Toast 需要展示的文本
    /// </summary>
    protected Text toastText;

    /// <summary>
    /// 用于修改消息提醒 toast 的虚拟空间大小， 以在文字变化后修改 toast 的长度
    /// </summary>
    protected RectTransform rectTransfrom;

    /// <summary>
    /// toast 的背景
    /// </summary>
    protected Image background;

    /// <summary>
    /// toast 文字的上下空间总和
    /// </summary>
    protected const float BLANK_AREA_HEIGHT = 30;

    /// <summary>
    /// 按照 2 秒显示
    /// </summary>
    public const float DISMISS_NORMAL_TIME = 2f;

    protected void Start()
    {
        toastText = transform.Find("Background/Text").GetComponent<Text>();
        background = transform.Find("Background").GetComponent<Image>();
        rectTransfrom = background.GetComponent<RectTransform>();

        // Starts hidden; the children are found by path, so renaming Background or Text breaks
        // Start.
        this.Dismiss();
    }

    /// <summary>
    /// 文本变化，修改显示框的大小
    /// </summary>
    protected virtual void OnTextChanged()
    {
        var textHeiht = toastText.preferredHeight;
        var oldSize = rectTransfrom.sizeDelta;

        // Only the height follows the text; the width stays as set. Example: text 40 high gives a
        // box 70 high.
        rectTransfrom.sizeDelta = new Vector2(oldSize.x, textHeiht + BLANK_AREA_HEIGHT);
    }

    /// <summary>
    /// 设置显示框内的文本
    /// </summary>
    /// <param name="content">需要展示的文字</param>
    public void SetText(string content)
    {
        toastText.text = content;
        OnTextChanged();
    }


    /// <summary>
    /// 展示 Toast
    /// </summary>
    /// <param name="time">展示 toast 的时间</param>
    public virtual void Show(float time)
    {
        // time is not used here; a subclass has to handle the timed dismissal.
        background.gameObject.SetActive(true);
        toastText.gameObject.SetActive(true);
    }

    /// <summary>
    /// 使 toast 消失
    /// </summary>
    public void Dismiss()
    {
        background.gameObject.SetActive(false);
        toastText.gameObject.SetActive(false);
    }
}
