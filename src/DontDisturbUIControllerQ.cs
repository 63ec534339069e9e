/*
 * Do-not-disturb toggle tile. On Android, Awake loads localized labels and the current mode. Each
 * click asks Android to flip the mode and then updates the local flag, the DontDisturbSignManager
 * image and the shared WalleXData record. RefreshUi picks the label and the sprite from the mode
 * and the hover flag. Off Android no request is made, so the toggle only changes local state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DontDisturbUIControllerQ : SettingsOnHoverHandlerQ
{
    const string TAG = "DontDisturbUIControllerQ";        

    [SerializeField] private Sprite dontDisturbOnSpritesNormal;
    [SerializeField] private Sprite dontDisturbOnSpritesHover;
    [SerializeField] private Sprite dontDisturbOffSpritesNormal;
    [SerializeField] private Sprite dontDisturbOffSpritesHover;
    [SerializeField] private Image backgroundSprite;
    [SerializeField] private Image disturbImage;
    
    /// <summary>
    /// mIsFocus tracks hover; mIsDisturb is the current mode as this tile knows it.
    /// </summary>
    private bool mIsFocus = false;
    private bool mIsDisturb = false;
    /// <summary>
    /// Shown while the mode is off (mIsDisturb false); DISABLE_DO_NOT_DISTURB is shown while it is
    /// on.
    /// </summary>
    private string ENABLE_DO_NOT_DISTURB = "Do not disturb OFF";
    
    private string DISABLE_DO_NOT_DISTURB = "Do not disturb ON";
    
    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ENABLE_DO_NOT_DISTURB = ConnectAndroid.GetStringByName("DontDisturbUIControllerQ Awake() " + ENABLE_DO_NOT_DISTURB, "settings_halliday_button_silentmode_off", false);
            DISABLE_DO_NOT_DISTURB = ConnectAndroid.GetStringByName("DontDisturbUIControllerQ Awake() " + DISABLE_DO_NOT_DISTURB, "settings_halliday_button_silentmode_on", false);
            GetDisturbMode();
        }
    }
    
    public override void Start()
    {
        base.Start();
        backgroundSprite.color = Define.SETTINGS_UI_BG_NOT_FOCUS_COLOR;
        RefreshUi();
    }

    /// <summary>
    /// A -1 reply is logged and then treated like any other value that is not 1, so the mode reads
    /// as off. The result is copied into WalleXData before the refresh.
    /// </summary>
    private void GetDisturbMode()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            int isDisturbMode = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_NO_DISTURB);
            if (isDisturbMode == -1)
            {
                VRLog.w(TAG, "request disturb mode failed, get " + isDisturbMode);
            }
            mIsDisturb = isDisturbMode == 1;
        }

        WalleXData.GetInstance().DontDisturbMode = mIsDisturb;
        RefreshUi();
    }
    
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        mIsFocus = true;
        RefreshUi(); 
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        mIsFocus = false;
        RefreshUi();
    }

    public override void OnPointerDown(PointerEventData eventData) { }

    public override void OnPointerUp(PointerEventData eventData) { }

    /// <summary>
    /// Sends the opposite of the current mode (1 to turn it on, 0 to turn it off), and any reply
    /// other than 1 returns with no local change. Off Android the request is skipped and the toggle
    /// always applies.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            int opResult = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_NO_DISTURB, mIsDisturb ? 0 : 1);
            if (opResult != 1)
            {
                VRLog.i(TAG, "get EVT_SET_NO_DISTURB failed, opResult != 1");
                return;
            }
        }

        // 反转操作
        mIsDisturb = !mIsDisturb;
        // Searches the scene by name on every click; an object named DontDisturbSignManager with
        // an Image must exist, or this line throws a NullReferenceException.
        GameObject.Find("DontDisturbSignManager").GetComponent<Image>().enabled = mIsDisturb;
        // 保存勿扰状态
        WalleXData.GetInstance().DontDisturbMode = mIsDisturb;
        VRLog.i(TAG, "DontDisturbUIControllerQ " + WalleXData.GetInstance().DontDisturbMode);
        RefreshUi();
    }

    /// <summary>
    /// After the sprite swap, SetStringContent sets the label and Utils.SetSettingsItemsColor
    /// applies the focus colors to the icon and the background.
    /// </summary>
    private void RefreshUi()
    {
        if (mIsDisturb)
        {
            SetStringContent(DISABLE_DO_NOT_DISTURB);
            disturbImage.sprite = mIsFocus ? dontDisturbOnSpritesHover : dontDisturbOnSpritesNormal;
        }
        else
        {
            SetStringContent(ENABLE_DO_NOT_DISTURB);
            disturbImage.sprite = mIsFocus ? dontDisturbOffSpritesHover : dontDisturbOffSpritesNormal;
        }
        
        Utils.SetSettingsItemsColor(mIsFocus, disturbImage, backgroundSprite);
    }
}
