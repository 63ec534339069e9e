/*
 * Implements the "More" settings entry on top of the shared hover handler. Each enter or exit
 * first runs the base hover behaviour, then records focus and recolours the icon and background.
 * Each click toggles the More panel and, on Android only, sends a usage report. Start must call
 * base.Start so the hover label is cached before the initial colours are applied.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// More 按钮
/// </summary>
public class MoreController : SettingsOnHoverHandlerQ {
    [SerializeField]
    private Image mBackgroundSprite;
    [SerializeField]
    private Image mMoreImage;       //更多的图片
    [SerializeField]
    private Transform mMoreNewPanel; //更多的页面

    private bool mIsFocus;

    public override void Start() {
        base.Start();

        mBackgroundSprite.color = Define.SETTINGS_UI_BG_NOT_FOCUS_COLOR;
        // The panel starts hidden, so the first click shows it.
        mMoreNewPanel.gameObject.SetActive(false);
    }

    #region 三自由度事件

    public override void OnPointerEnter(PointerEventData eventData) {
        base.OnPointerEnter(eventData);
        mIsFocus = true;
        RefreshUi();
    }

    public override void OnPointerExit(PointerEventData eventData) {
        base.OnPointerExit(eventData);
        mIsFocus = false;
        RefreshUi();
    }

    public override void OnPointerDown(PointerEventData eventData) {
        
    }

    public override void OnPointerUp(PointerEventData eventData) {
        
    }

    public override void OnPointerClick(PointerEventData eventData) {
        SetMoreNewPanelVisible();
        // 更多点击上报
        if(Application.platform == RuntimePlatform.Android) {
            UserExperienceDataBridge.GetInstance().RequestReport("event_setting_more");
        }
    }

    #endregion

    #region More页面的相关自定义处理

    private void SetMoreNewPanelVisible() {
        // Toggles on the panel's own active flag, so a second click hides it again.
        mMoreNewPanel.gameObject.SetActive(!mMoreNewPanel.gameObject.activeSelf);
    }

    #endregion

    #region 刷新UI

    private void RefreshUi() {
        Utils.SetSettingsItemsColor(mIsFocus, mMoreImage, mBackgroundSprite);
    }

    #endregion
}
