/*
 * Toast with a confirm button whose label is localized at start and whose background height also
 * makes room for the button. It registers itself as a static instance that other code reaches
 * through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 需要带按钮的消息提示
/// </summary>
public class ConfirmableToast : BaseToast
{
    /// <summary>
    /// TAG
    /// </summary>
    private const string TAG = "ConfirmableToast";

    [SerializeField]
    private Text buttonText;

    [SerializeField]
    private RectTransform buttonTransform;

    /// <summary>
    /// 描述文字和按钮之间的距离
    /// </summary>
    protected const float EXTRA_HEIGHT = 80f;

    /// <summary>
    /// ConfirmableToast 单例
    /// </summary>
    private static ConfirmableToast instance;
    /// <summary>
    /// 单例
    /// </summary>
    public static ConfirmableToast Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// base start
    /// </summary>
    new private void Start()
    {
        base.Start();
        // Instance stays null until this Start has run, and base.Start has already hidden the
        // toast by then.
        instance = this;
        buttonText.text = ConnectAndroid.GetStringByName(TAG, "toast_reinssert_marker_ok", true);
    }
    
    /// <summary>
    /// 根据文字和按钮高度调整显示框高度
    /// </summary>
    protected override void OnTextChanged()
    {
        var textHeiht = toastText.preferredHeight;
        var buttonHeight = buttonTransform.sizeDelta.y;
        var oldSize = rectTransfrom.sizeDelta;
        
        // Example: text 60 high and a button 100 high give 60 + 100 + 80 = 240.
        rectTransfrom.sizeDelta = new Vector2(oldSize.x, buttonHeight + textHeiht + EXTRA_HEIGHT);
    }

    /// <summary>
    /// 消息框的显示状态
    /// </summary>
    /// <returns>是否正在显示</returns>
    public bool IsShowing()
    {
        // Show and Dismiss switch this background object on and off, so its own active flag is the
        // showing state.
        return this.background.gameObject.activeSelf;
    }
}
