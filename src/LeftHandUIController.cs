/*
 * Shows and toggles left-hand mode in the settings UI. Start reads the current mode from the
 * Android side, where a reply of 1 means left-hand mode. A click asks Android to switch to the
 * opposite mode and flips the local state only when the request returns 1. RefreshUI picks one of
 * four sprites from the mode and the hover state. It also sets the tooltip text to the action a
 * click would take, so the label is always the opposite of the current mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeftHandUIController : SettingsOnHoverHandler
{
    private const string TAG = "LeftHandUIController";

    [SerializeField]
    private Sprite leftHandOnSpritesNormal;
    [SerializeField]
    private Sprite leftHandOnSpritesHover;
    [SerializeField]
    private Sprite leftHandOffSpritesNormal;
    [SerializeField]
    private Sprite leftHandOffSpritesHover;

    /// <summary>
    /// Static labels shared by every instance. On Android, each Start overwrites them with
    /// localized strings looked up by resource name.
    /// </summary>
    private static string LEFT_HAND_ON = "左手模式开";
    private static string LEFT_HAND_OFF = "左手模式关";

    private Image mBgmImage;

    private bool mIsFocus = false;
    private bool mIsLeftHandMode;

    public override void Start()
    {
        // base.Start must run first, because it sets up the tooltip text that SetStringContent
        // writes to in RefreshUI.
        base.Start();
        if (Application.platform == RuntimePlatform.Android)
        {
            LEFT_HAND_ON = ConnectAndroid.GetStringByName("LeftHandUIController Start() " + LEFT_HAND_ON, "settings_switch_to_lefthand", true);
            LEFT_HAND_OFF = ConnectAndroid.GetStringByName("LeftHandUIController Start() " + LEFT_HAND_OFF, "settings_switch_to_righthand", true);
        }

        mBgmImage = GetComponent<Image>();
        // This Android request is made on every platform, not only inside the platform check
        // above.
        mIsLeftHandMode = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_LEFT_HAND, 0) == 1;
        RefreshUI();
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        mIsFocus = true;
        RefreshUI();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        mIsFocus = false;
        RefreshUI();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Requests 1 to turn left-hand mode on and 0 to turn it off, which is the inverse of the
        // current mode.
        int result = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_LEFT_HAND,
                                                         mIsLeftHandMode ? 0 : 1);
        if (result == 1)
        {
            // The shared WalleXData flag is updated only together with the local state, so the two
            // agree after a successful switch.
            mIsLeftHandMode = !mIsLeftHandMode;
            WalleXData.GetInstance().IsLeftHandOn = mIsLeftHandMode;
            RefreshUI();
        }
    }

    public void RefreshUI()
    {
        if (mIsLeftHandMode)
        {
            mBgmImage.sprite = mIsFocus ? leftHandOnSpritesHover : leftHandOnSpritesNormal;
            // In left-hand mode the tooltip offers the switch to right hand, and the reverse in
            // the other branch.
            SetStringContent(LEFT_HAND_OFF);
        }
        else
        {
            mBgmImage.sprite = mIsFocus ? leftHandOffSpritesHover : leftHandOffSpritesNormal;
            SetStringContent(LEFT_HAND_ON);
        }
    }
}
