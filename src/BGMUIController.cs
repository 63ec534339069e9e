/*
 * Toggle button for background audio in the settings scene. On Start it reads two labels and the
 * current state from ConnectAndroid, and RefreshUI picks one of four sprites from the on/off state
 * and hover focus. A click only sends the inverted state to ConnectAndroid. mIsBgmOn changes
 * later, when BgmStateChanged or SetBgmStateCallback is called, and each of these redraws through
 * RefreshUI, as the pointer enter and exit handlers do.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BGMUIController : SettingsOnHoverHandler {
    [SerializeField]
    private Sprite bgmOnSpritesNormal;
    [SerializeField]
    private Sprite bgmOnSpritesHover;
    [SerializeField]
    private Sprite bgmOffSpritesNormal;
    [SerializeField]
    private Sprite bgmOffSpritesHover;

    private string BGM_ON;
    private string BGM_OFF;
    private static readonly string TAG = "BGMUIController";

    private Image bgmImage;
    private bool mIsFocus;

    // receive from java.
    private static readonly string STATE_BGM_ON = "true";
    private static readonly string STATE_BGM_OFF = "false";

    /// <summary>
    /// Starts as on, and stays on if RequestBgmState gets anything other than 0 or 1.
    /// </summary>
    private bool mIsBgmOn = true;

    public override void Start() {
        base.Start();
        // Must be set before RefreshUI runs, since RefreshUI writes to this Image without a null
        // check.
        bgmImage = GetComponent<Image>();

        BGM_ON = ConnectAndroid.GetStringByName("BGMUIController Start() " + BGM_ON, "settings_enable_background_audio");
        BGM_OFF = ConnectAndroid.GetStringByName("BGMUIController Start() " + BGM_ON, "settings_disable_background_audio");

        RequestBgmState();

        RefreshUI();
    }

    // callback by Java vis Unity APIs.
    // "true" is on, anything else is off.
    // Note : this object is a toggle button.
    public void BgmStateChanged(string state) {
        VRLog.i(TAG, "BgmStateChanged with " + state);
        mIsBgmOn = STATE_BGM_ON.Equals(state) ? true : false;
        RefreshUI();
    }

    //request the current system bg states and set the UI by asking JAVA Systems
    private void RequestBgmState() {
        int state = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BGM, 0);
        // Only 1 (on) and 0 (off) are accepted; any other reply keeps the current mIsBgmOn.
        if (state != 1 && state != 0) {
            VRLog.w(TAG, "RequestBgmState failed");
            return;
        }

        mIsBgmOn = (state == 1) ? true : false;
    }

    // 光标划入
    public override void OnPointerEnter(PointerEventData eventData) {
        base.OnPointerEnter(eventData);
        mIsFocus = true;
        RefreshUI();
    }

    // 光标划出
    public override void OnPointerExit(PointerEventData eventData) {
        base.OnPointerExit(eventData);
        mIsFocus = false;
        RefreshUI();
    }

    // 按下鼠标
    public override void OnPointerDown(PointerEventData eventData) {
    }

    // 松开鼠标
    public override void OnPointerUp(PointerEventData eventData) {
    }

    // 执行单击
    public override void OnPointerClick(PointerEventData eventData) {
        // Sends 0 when on and 1 when off; the displayed state stays unchanged until a callback
        // reports the result.
        ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_BGM, mIsBgmOn ? 0 : 1);
    }

    /// <summary>
    /// Refreshs the UI.
    /// </summary>
    private void RefreshUI() {
        if (mIsBgmOn) {
            bgmImage.sprite = mIsFocus ? bgmOnSpritesHover : bgmOnSpritesNormal;
            // The label shows the opposite state's string, the one a click would switch to.
            SetStringContent(BGM_OFF);
        } else {
            bgmImage.sprite = mIsFocus ? bgmOffSpritesHover : bgmOffSpritesNormal;
            SetStringContent(BGM_ON);
        }
    }

    /// <summary>
    /// Sets the bgm state callback.
    /// </summary>
    public void SetBgmStateCallback(string result) {
        Debug.Log("Set bgm state successd, refresh ui now.");
        // Here the on value is "1", unlike the "true" that BgmStateChanged expects; any other
        // string means off.
        mIsBgmOn = "1".Equals(result) ? true : false;
        RefreshUI();
    }

}
