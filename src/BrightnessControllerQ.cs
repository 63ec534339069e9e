/*
 * Brightness setting tile that runs a three-state machine (normal, hovered, pressed), driven both
 * by its own pointer events and by the brightness bar's pointer events. Each state change is
 * pushed to the value circle, the bar and the image layer. RefreshUi sets the background color and
 * shows either the icon or the details, depending on whether the pointer is over the tile or the
 * bar. Brightness is read from and written to Android through ConnectAndroid, and after each write
 * the value is read back after a short delay and passed to the circle and the bar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class BrightnessControllerQ : SettingsOnHoverHandlerQ
{
    private const string TAG = "BrightnessControllerQ";

    [SerializeField]
    private Transform valueCircle;
    [SerializeField]
    private Transform valueBar;

    [SerializeField]
    private Transform imageLayer;

    [SerializeField]
    private Image mBackgroundSprite;
    [SerializeField]
    private Transform brightnessIcon;
    [SerializeField]
    private Transform brightnessDetails;

    /// <summary>
    /// Accepted range for a brightness reading; UpdateBrightness ignores any reply outside 0..9.
    /// </summary>
    public const int BRIGHTNESS_MIN_VALUE = 0;
    public const int BRIGHTNESS_MAX_VALUE = 9;
    public const int BRIGHTNESS_HALLIDAY_MAX_VALUE = 4;

    /// <summary>
    /// State codes shared with the circle, bar and layer controllers through their
    /// ChangeButtonState methods.
    /// </summary>
    public const int BRIGHTNESS_STATE_NORMAL = 1;
    public const int BRIGHTNESS_STATE_HOVERED = 2;
    public const int BRIGHTNESS_STATE_PRESSED = 3;

    /// <summary>
    /// Focus flags, one for this tile and one copied from the bar; the tile counts as focused while
    /// either flag is true.
    /// </summary>
    private bool mIsPointerEnter; 
    private bool mIsBarPointerEnter;

    private int mButtonState = BRIGHTNESS_STATE_NORMAL;
    
    /// <summary>
    /// Label shown on hover. Start replaces it with a localized string on every platform except the
    /// Windows editor.
    /// </summary>
    private string BRIGHTNESS = "Brightness";

    /// <summary>
    /// Tile size while pressed, and tile size in the other states.
    /// </summary>
    private readonly Vector2 BACK_IMAGE_BIG_SIZE = new Vector2(200, 150);
    private readonly Vector2 BACK_IMAGE_NORMAL_SIZE = new Vector2(96, 96);

    private const float TEXT_DOWN_VALUE = -90f;
    private UnityAction mBarPointerAction;
    private UnityAction<int> mBrightnessChangeAction;
    /// <summary>
    /// Invoke finds UpdateBrightness by this name, so the constant and the method name have to
    /// match.
    /// </summary>
    private const string BRIGHTNESS_INVOKE_UPDATE = "UpdateBrightness";
    private const float BRIGHTNESS_INVOKE_TIME = 0.05f;

    public override void Start()
    {
        base.Start();
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            BRIGHTNESS = ConnectAndroid.GetStringByName("BrightnessControllerQ Start() " + BRIGHTNESS, "settings_brightness");
        }

        mBackgroundSprite.color = Define.SETTINGS_UI_BG_NOT_FOCUS_COLOR;
        mBarPointerAction = new UnityAction(ValueBarOnPointerChange);
        mBrightnessChangeAction = new UnityAction<int>(ChangeBrightness);
        transform.GetComponent<RectTransform>().sizeDelta = BACK_IMAGE_NORMAL_SIZE;
        // The bar reports its focus changes through mPointerEvent and the values the user picks
        // through mBrightnessChangeEvent.
        valueBar.GetComponent<BrightnessBarControllerQ>().mPointerEvent.AddListener(mBarPointerAction);
        valueBar.GetComponent<BrightnessBarControllerQ>().mBrightnessChangeEvent.AddListener(mBrightnessChangeAction);
        brightnessDetails.gameObject.SetActive(false);
        brightnessIcon.gameObject.SetActive(true);
        ChangeButtonState(BRIGHTNESS_STATE_NORMAL);
       
        // The first brightness read is delayed by BRIGHTNESS_INVOKE_TIME instead of running
        // immediately.
        Invoke(BRIGHTNESS_INVOKE_UPDATE, BRIGHTNESS_INVOKE_TIME);
    }

    /// <summary>
    /// Only the normal state reacts to entry. NormalToHovered ends in RefreshUi, which sees the
    /// hovered state and moves straight on to pressed, so one entry leaves the tile pressed.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        SetStringContent(BRIGHTNESS);
        
        mIsPointerEnter = true;
        switch (mButtonState)
        {
            case BRIGHTNESS_STATE_NORMAL:
                NormalToHovered();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A pressed tile goes back to normal here only if the pointer is not on the bar; otherwise
    /// ValueBarOnPointerChange does it once the bar is left as well.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        mIsPointerEnter = false;
        switch (mButtonState)
        {
            case BRIGHTNESS_STATE_HOVERED:
                HoveredToNormal();
                break;
            case BRIGHTNESS_STATE_PRESSED:
                if (!mIsBarPointerEnter)
                {
                    PressedToNormal();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called by the bar when its hover state changes. It copies the bar's flag and collapses the
    /// tile once neither the tile nor the bar holds the pointer.
    /// </summary>
    public void ValueBarOnPointerChange()
    {
        VRLog.d(TAG, "ValueBarOnPointerChange");
        mIsBarPointerEnter = valueBar.GetComponent<BrightnessBarControllerQ>().mIsPointerEnter;
        if (!mIsBarPointerEnter && !mIsPointerEnter)
        {
            PressedToNormal();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Order matters: ChangeButtonState stores the hovered state before RefreshUi, so RefreshUi's
    /// switch calls HoveredToPressed.
    /// </summary>
    private void NormalToHovered()
    {
        VRLog.d(TAG, "Normal To Hovered");
        base.OnPointerEnter(null);
        ChangeButtonState(BRIGHTNESS_STATE_HOVERED);
        RefreshUi();
    }

    /// <summary>
    /// Enlarges the tile to make room for the bar and the details. Its RefreshUi call sees the
    /// pressed state and stops there.
    /// </summary>
    private void HoveredToPressed()
    {
        VRLog.d(TAG, "Hovered To Pressed");
        transform.GetComponent<RectTransform>().sizeDelta = BACK_IMAGE_BIG_SIZE;
        ChangeButtonState(BRIGHTNESS_STATE_PRESSED);
        RefreshUi();
    }

    private void HoveredToNormal()
    {
        VRLog.d(TAG, "Hovered To Normal");
        base.OnPointerExit(null);
        ChangeButtonState(BRIGHTNESS_STATE_NORMAL);
        RefreshUi();
    }

    /// <summary>
    /// Restores the normal size. RefreshUi then finds both focus flags false, so it hides the
    /// details and shows the icon.
    /// </summary>
    private void PressedToNormal()
    {
        VRLog.d(TAG, "Pressed To Normal");
        base.OnPointerExit(null);
        transform.GetComponent<RectTransform>().sizeDelta = BACK_IMAGE_NORMAL_SIZE;
        ChangeButtonState(BRIGHTNESS_STATE_NORMAL);
        RefreshUi();
    }

    private void ChangeButtonState(int state)
    {
        mButtonState = state;
        NotifyButtonStateToChildren();
    }

    private void NotifyButtonStateToChildren()
    {
        ValueCircleButtonProcess();
        valueBar.GetComponent<BrightnessBarControllerQ>().ChangeButtonState(mButtonState);
        imageLayer.GetComponent<BrightnessLayerControllerQ>().ChangeButtonState(mButtonState);
    }

    /// <summary>
    /// Reads the current value from Android. A reply outside 0..9 is logged and leaves the circle
    /// and the bar unchanged.
    /// </summary>
    private void UpdateBrightness()
    {
        int brightnessValue = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BRIGHTNESS);
        if (brightnessValue < BRIGHTNESS_MIN_VALUE || brightnessValue > BRIGHTNESS_MAX_VALUE)
        {
            VRLog.w(TAG, "request brightness failed.");
            return;
        }
        
        ValueCircleBrightnessProcess(brightnessValue);
        valueBar.GetComponent<BrightnessBarControllerQ>().ChangeBrightness(brightnessValue);
    }

    /// <summary>
    /// Bar callback. It writes the chosen value and schedules a read-back whether or not the write
    /// succeeded, so the circle and bar show the value that Android reports.
    /// </summary>
    private void ChangeBrightness(int brightnessValue)
    {
        VRLog.d(TAG, "set brightness value " + brightnessValue);
        int opResult = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_BRIGHTNESS, brightnessValue);
        if (opResult != 1)
        {
            VRLog.d(TAG, "set brightness value " + brightnessValue + " failed, brightness not change.");
        }

        Invoke(BRIGHTNESS_INVOKE_UPDATE, BRIGHTNESS_INVOKE_TIME);
    }

    /// <summary>
    /// Looks for the Halliday circle controller first and returns after using it, so the Wallex
    /// controller is used only when the Halliday one is absent.
    /// </summary>
    private void ValueCircleButtonProcess()
    {
        BrightnessCircleControllerHalliday brightnessCircleHalliday =
            valueCircle.GetComponent<BrightnessCircleControllerHalliday>();
        if (brightnessCircleHalliday != null)
        {
            brightnessCircleHalliday.ChangeButtonState(mButtonState);
            return;
        }

        BrightnessCircleControllerWallex brightnessCircleWallex =
            valueCircle.GetComponent<BrightnessCircleControllerWallex>();
        if (brightnessCircleWallex != null)
        {
            brightnessCircleWallex.ChangeButtonState(mButtonState);
        }
    }

    private void ValueCircleBrightnessProcess(int brightnessValue)
    {
        BrightnessCircleControllerHalliday brightnessCircleHalliday =
            valueCircle.GetComponent<BrightnessCircleControllerHalliday>();
        if (brightnessCircleHalliday != null)
        {
            brightnessCircleHalliday.ChangeBrightness(brightnessValue);
            return;
        }

        BrightnessCircleControllerWallex brightnessCircleWallex =
            valueCircle.GetComponent<BrightnessCircleControllerWallex>();
        if (brightnessCircleWallex != null)
        {
            brightnessCircleWallex.ChangeBrightness(brightnessValue);
        }
        
        
    }

    /// <summary>
    /// Focus is tile flag OR bar flag. It picks the background color and shows either the details
    /// or the icon, never both at once.
    /// </summary>
    private void RefreshUi()
    {
        if (mIsBarPointerEnter || mIsPointerEnter)
        {
            mBackgroundSprite.color = Define.SETTINGS_UI_BG_FOCUS_COLOR;
        }
        else
        {
            mBackgroundSprite.color = Define.SETTINGS_UI_BG_NOT_FOCUS_COLOR;
        }

        brightnessDetails.gameObject.SetActive(mIsBarPointerEnter || mIsPointerEnter);
        brightnessIcon.gameObject.SetActive(!(mIsBarPointerEnter || mIsPointerEnter));

        switch (mButtonState)
        {
            case BRIGHTNESS_STATE_HOVERED:
                HoveredToPressed();
                break;
            default:
                break;
        }
    }
}
