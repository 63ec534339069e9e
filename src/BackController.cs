/*
 * Button that swaps between a normal and a hover sprite and, on click, toggles the active state of
 * the panel in mMorePanel. Update counts cooldown down each frame. A click is acted on only once
 * cooldown has reached zero or below, and acting on it resets cooldown to CLICK_COOLDOWN.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BackController : SettingsOnHoverHandlerQ {
    [SerializeField]
    private Sprite backSpritesNormal;
    [SerializeField]
    private Sprite backSpritesHover;

    [SerializeField]
    private Transform mMorePanel;

    private Image buttonImage;

    private bool isFocus;

    private string BACK = string.Empty;

    private static readonly string TAG = "BackController";

    private const float CLICK_COOLDOWN = 1.05f;

    //防抖 间隙1s
    private float cooldown = CLICK_COOLDOWN;

    // Use this for initialization
    public override void Start() {
        base.Start();
        BACK = ConnectAndroid.GetStringByName("BackController Start() " + BACK, "dock_back");
        buttonImage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update() {
        if (cooldown > 0) {
            cooldown -= Time.deltaTime;
        }
    }

    // 光标划入
    public override void OnPointerEnter(PointerEventData eventData) {
        base.OnPointerEnter(eventData);
        isFocus = true;
        RefreshUi();
    }

    // 光标划出
    public override void OnPointerExit(PointerEventData eventData) {
        base.OnPointerExit(eventData);
        isFocus = false;
        RefreshUi();
    }

    // 按下鼠标
    public override void OnPointerDown(PointerEventData eventData) {
    }

    // 松开鼠标
    public override void OnPointerUp(PointerEventData eventData) {
    }

    // 执行单击
    public override void OnPointerClick(PointerEventData eventData) {
        // 防抖
        if (cooldown > 0) {
        } else {
            // Re-arming before the toggle means a second click within 1.05 s is dropped.
            cooldown = CLICK_COOLDOWN;
            SetMoreNewPanelVisible();
        }
    }

    // 对话框出现和消失时按台标
    public void SetMoreNewPanelVisible() {
        mMorePanel.gameObject.SetActive(!mMorePanel.gameObject.activeSelf);
    }

    public void RefreshUi() {
        // Unity's bool conversion is false for a missing or destroyed Image, so in that case
        // hovering changes nothing.
        if (buttonImage) {
            buttonImage.sprite = isFocus ? backSpritesHover : backSpritesNormal;
        }

    }
}
