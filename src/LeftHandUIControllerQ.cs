/*
 * Left/right-hand toggle tile. Start loads localized labels and the current handedness from
 * Android and finds the icon and text children. It also disables the tile when
 * HVRControllerWrapper reports a Nolo controller. A click asks Android to flip the handedness and,
 * on success, updates the local flag, WalleXData and HVRControllerManager. RefreshUi picks the
 * sprite and the label from the handedness and the hover flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeftHandUIControllerQ : SettingsOnHoverHandlerQ
{
    /// <summary>
    /// Static, so the localized text loaded by one instance is shared by all instances.
    /// </summary>
    private static string LEFT_HAND_ON = "Left hand";
    private static string LEFT_HAND_OFF = "Right hand";
    
    const string TAG = "LeftHandUIControllerQ";

    [SerializeField]
    private Sprite leftHandOnSpritesNormal;
    [SerializeField]
    private Sprite leftHandOnSpritesHover;
    [SerializeField]
    private Sprite leftHandOffSpritesNormal;
    [SerializeField]
    private Sprite leftHandOffSpritesHover;
    [SerializeField]
    private Image mBackgroundSprite;

    [SerializeField] private Image mBgmImage;

    private Image mIconImage;
    private Text mText;
    
    private bool mIsFocus;
    
    private bool mIsLeftHandMode;
    
    /// <summary>
    /// Once false, pointer enter, exit and click are all ignored. Nothing in this class sets it
    /// back to true.
    /// </summary>
    private bool mEnabled = true;
    
    /// <summary>
    /// White at 38% alpha, used to gray out the icon and the text.
    /// </summary>
    readonly Color DISABLED_COLOR = new Color(1f, 1f, 1f, 0.38f); 
    
    public override void Start()
    {
        base.Start();
        if (Application.platform == RuntimePlatform.Android)
        {
            LEFT_HAND_ON = ConnectAndroid.GetStringByName("LeftHandUIControllerQ Start() " + LEFT_HAND_ON, "settings_halliday_button_lefthanded", false);
            LEFT_HAND_OFF = ConnectAndroid.GetStringByName("LeftHandUIControllerQ Start() " + LEFT_HAND_OFF, "settings_halliday_button_righthanded", false);
            // Only a reply of exactly 1 means left-handed; off Android the mode starts as
            // right-handed.
            mIsLeftHandMode = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_LEFT_HAND) == 1;
        }

        // Needs children named LeftHand and LeftHandText/Text. DisableButton uses these
        // references, so it only works after Start has run.
        mIconImage = transform.Find("LeftHand").GetComponent<Image>();
        mText = transform.Find("LeftHandText/Text").GetComponent<Text>();

        mBackgroundSprite.color = Define.SETTINGS_UI_BG_NOT_FOCUS_COLOR;
        RefreshUi();
        
        // For Nolo controllers the tile is disabled after RefreshUi has already drawn the normal
        // state.
        if (mEnabled && HVRControllerWrapper.IsNolo())
        {
            mEnabled = false;
            DisableButton();
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!mEnabled)
        {
            return;
        }

        base.OnPointerEnter(eventData);
        mIsFocus = true;   
        RefreshUi(); 
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!mEnabled)
        {
            return;
        }

        base.OnPointerExit(eventData);
        mIsFocus = false;
        RefreshUi();
    }

    public override void OnPointerDown(PointerEventData eventData) { }

    public override void OnPointerUp(PointerEventData eventData) { }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!mEnabled)
        {
            return;
        }
        
        // Starts as success so that off Android the toggle applies locally.
        int opResult = 1;
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sends the opposite of the current handedness: 1 for left and 0 for right.
            opResult = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_LEFT_HAND, mIsLeftHandMode ? 0 : 1);
        }

        if (opResult != 1)
        {
            VRLog.w(TAG, "OnPointerClick connectAndroid failed");
            return;
        }
        
        // 反转操作
        mIsLeftHandMode = !mIsLeftHandMode;
        WalleXData.GetInstance().IsLeftHandOn = mIsLeftHandMode;
        // The static flag on HVRControllerManager is set as well as WalleXData.
        HVRControllerManager.m_IsLeftHandMode = mIsLeftHandMode;
        RefreshUi();
    }

    private void RefreshUi()
    {
        if (mIsLeftHandMode)
        {
            mBgmImage.sprite = mIsFocus ? leftHandOnSpritesHover : leftHandOnSpritesNormal;
            SetStringContent(LEFT_HAND_ON);
        }
        else
        {
            mBgmImage.sprite = mIsFocus ? leftHandOffSpritesHover : leftHandOffSpritesNormal;
            SetStringContent(LEFT_HAND_OFF);
        }
        
        Utils.SetSettingsItemsColor(mIsFocus, mBgmImage, mBackgroundSprite);
    }

    /// <summary>
    /// Grays out the icon and the text and blocks further input. It leaves the background and the
    /// sprite as they are.
    /// </summary>
    public void DisableButton()
    {
        mIconImage.color = DISABLED_COLOR;
        mText.color = DISABLED_COLOR;
        mEnabled = false;
    }
}
