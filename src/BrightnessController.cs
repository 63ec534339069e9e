/*
 * Round brightness button of the settings menu that runs a three-state machine (normal, hovered
 * and pressed) driven by pointer events on itself and on the brightness bar. Entering from normal
 * goes to hovered, a click while hovered goes to pressed and enlarges the background, and leaving
 * returns to normal unless the pointer is still over the bar. Each transition stores the state and
 * forwards it to the circle, the bar and the image layer. Levels chosen on the bar are sent to the
 * Android side through ConnectAndroid, then read back and shown on the circle and bar.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/*****
 * bg of brightness (round)
 * */
public class BrightnessController : SettingsOnHoverHandler
{
    private const string TAG = "BrightnessController";

    /// <summary>
    /// Together these decide when pressed falls back to normal: only once the pointer is over
    /// neither this button nor the bar.
    /// </summary>
    private bool mIsPointerEnter;
    private bool mIsBarPointerEnter;

    private UnityAction mBarPointerAction;
    private UnityAction<int> mBrightnessChangeAction;

    [SerializeField]
    private Transform valueCircle = default;

    [SerializeField]
    private Transform valueBar = default;

    [SerializeField]
    private Transform imageLayer = default;

    /// <summary>
    /// The same numbers are passed unchanged to the children; BrightnessLayerController's layer
    /// codes 1 to 3 match them.
    /// </summary>
    private int mButtonState = BRIGHTNESS_STATE_NORMAL;
    public const int BRIGHTNESS_MIN_VALUE = 0;
    /// <summary>
    /// Valid level range; a reading outside it is treated as a failed request.
    /// </summary>
    public const int BRIGHTNESS_MAX_VALUE = 9;

    public const int BRIGHTNESS_STATE_NORMAL = 1;
    public const int BRIGHTNESS_STATE_HOVERED = 2;
    public const int BRIGHTNESS_STATE_PRESSED = 3;

    private readonly Vector2 BACK_IMAGE_BIG_SIZE = new Vector2(200, 150);
    private readonly Vector2 BACK_IMAGE_NORMAL_SIZE = new Vector2(96, 96);
    private const float TEXT_DOWN_VALUE = -90f;

    private string BRIGHTNESS = string.Empty;

    override public void Start()
    {
        base.Start();

        // Localized label looked up by resource name and shown through SetStringContent on pointer
        // enter.
        BRIGHTNESS = ConnectAndroid.GetStringByName($"{TAG} Start() {BRIGHTNESS}", "settings_brightness");
        mBarPointerAction = ValueBarOnPointerChange;
        mBrightnessChangeAction = ChangeBrightness;

        this.transform.GetComponent<RectTransform>().sizeDelta = BACK_IMAGE_NORMAL_SIZE;

        // Subscribing in Start works because the bar created these events in its Awake.
        valueBar.GetComponent<BrightnessBarController>().mPointerEvent.AddListener(mBarPointerAction);
        valueBar.GetComponent<BrightnessBarController>().mBrightnessChangeEvent.AddListener(mBrightnessChangeAction);
        // Starting in normal also hides the bar and circle and turns off swipes on the bar.
        ChangeButtonState(BRIGHTNESS_STATE_NORMAL);

        // Reads the current level so the circle and bar match the device before any interaction.
        UpdateBrightness();
    }

    override public void OnPointerEnter(PointerEventData eventData)
    {
        SetStringContent(BRIGHTNESS);
        mIsPointerEnter = true;

        // Only normal reacts to entering; re-entering while pressed keeps pressed.
        switch (mButtonState)
        {
            case BRIGHTNESS_STATE_NORMAL:
                NormalToHovered();
                break;
            default:
                break;
        }
    }

    override public void OnPointerExit(PointerEventData eventData)
    {
        mIsPointerEnter = false;
        switch (mButtonState)
        {
            case BRIGHTNESS_STATE_HOVERED:
                HoveredToNormal();
                break;
            // While pressed, moving from the button onto the bar keeps it open;
            // ValueBarOnPointerChange handles the later exit from the bar.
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

    public void ValueBarOnPointerChange()
    {
        Debug.LogWarning("ValueBarOnPointerChange");
        // Runs on both enter and exit of the bar: it copies the bar's flag, and once the pointer
        // is over neither element it returns to normal.
        mIsBarPointerEnter = valueBar.GetComponent<BrightnessBarController>().mIsPointerEnter;
        if (!mIsBarPointerEnter && !mIsPointerEnter)
        {
            PressedToNormal();
        }
    }

    override public void OnPointerDown(PointerEventData eventData)
    {

    }

    override public void OnPointerUp(PointerEventData eventData)
    {

    }

    override public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks act only while hovered; a click while pressed or normal does nothing.
        switch (mButtonState)
        {
            case BRIGHTNESS_STATE_HOVERED:
                HoveredToPressed();
                break;
            default:
                break;
        }
    }

    private void NormalToHovered()
    {
        Debug.LogWarning("NormalToHovered");
        // Runs the base class's enter handling with null event data before switching state.
        base.OnPointerEnter(null);
        ChangeButtonState(BRIGHTNESS_STATE_HOVERED);
    }

    private void HoveredToPressed()
    {
        Debug.LogWarning("HoveredToPressed");
        // Moves the label down by 90 units each time pressed is entered and swaps the background
        // to the large size.
        settingsTextTr.localPosition += new Vector3(0, TEXT_DOWN_VALUE, 0);
        transform.GetComponent<RectTransform>().sizeDelta = BACK_IMAGE_BIG_SIZE;
        ChangeButtonState(BRIGHTNESS_STATE_PRESSED);
    }

    private void HoveredToNormal()
    {
        Debug.LogWarning("HoveredToNormal");
        base.OnPointerExit(null);
        ChangeButtonState(BRIGHTNESS_STATE_NORMAL);
    }

    private void PressedToNormal()
    {
        Debug.LogWarning("PressedToNormal");
        base.OnPointerExit(null);
        transform.GetComponent<RectTransform>().sizeDelta = BACK_IMAGE_NORMAL_SIZE;
        ChangeButtonState(BRIGHTNESS_STATE_NORMAL);
    }

    private void ChangeButtonState(int state)
    {
        mButtonState = state;
        NotifyButtonStateToChildren();
    }

    private void NotifyButtonStateToChildren()
    {
        valueCircle.GetComponent<BrightnessCircleController>().ChangeButtonState(mButtonState);
        valueBar.GetComponent<BrightnessBarController>().ChangeButtonState(mButtonState);
        imageLayer.GetComponent<BrightnessLayerController>().ChangeButtonState(mButtonState);
    }

    private void UpdateBrightness()
    {
        // An out-of-range result leaves the circle and bar unchanged.
        int result = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BRIGHTNESS);
        if (result < BRIGHTNESS_MIN_VALUE || result > BRIGHTNESS_MAX_VALUE)
        {
            Debug.Log("request brightness failed.");
            return;
        }
        valueCircle.GetComponent<BrightnessCircleController>().ChangeBrightness(result);
        valueBar.GetComponent<BrightnessBarController>().ChangeBrightness(result);
    }

    private void ChangeBrightness(int brightnessValue)
    {
        Debug.Log("set brightness value " + brightnessValue);
        int result = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_BRIGHTNESS, brightnessValue);
        // Only 1 counts as success, and failure is only logged; either way the level is read back,
        // so the display shows the device's actual level rather than the one requested.
        if (result != 1)
        {
            Debug.Log("set brightness value " + brightnessValue + " failed, brightness not change.");
        }
        UpdateBrightness();
    }
}
