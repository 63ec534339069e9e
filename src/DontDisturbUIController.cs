/*
 * Toggle for do-not-disturb mode: it reads the mode from the Android side at Start, asks for the
 * opposite mode on click, and changes its local flag only when the request reports success.
 * RefreshUI picks one of four sprites from the mode and from whether the pointer is over the
 * button, and sets the label to the action a click would perform. The base class's hover handling
 * runs first in enter and exit.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DontDisturbUIController : SettingsOnHoverHandler
{
    private const string TAG = "DontDisturbUIController";

    [SerializeField]
    private Sprite dontDisturbOnSpritesNormal;
    [SerializeField]
    private Sprite dontDisturbOnSpritesHover;
    [SerializeField]
    private Sprite dontDisturbOffSpritesNormal;
    [SerializeField]
    private Sprite dontDisturbOffSpritesHover;

    private Image mDisturbImage;

    private bool mIsFocus;
    private bool mIsDisturb;

    private string ENABLE_DO_NOT_DISTURB;
    private string DISABLE_DO_NOT_DISTURB;

    public override void Start()
    {
        base.Start();

        // The label strings are fetched only on Android; on other platforms they stay null and the
        // label is set to null.
        if (Application.platform == RuntimePlatform.Android)
        {
            ENABLE_DO_NOT_DISTURB = ConnectAndroid.GetStringByName($"{TAG} SetInformationText() {ENABLE_DO_NOT_DISTURB}", "settings_enable_do_not_disturb");
            DISABLE_DO_NOT_DISTURB = ConnectAndroid.GetStringByName($"{TAG} SetInformationText() {DISABLE_DO_NOT_DISTURB}", "settings_disable_do_not_disturb");
        }

        mDisturbImage = GetComponent<Image>();
        GetDisturbMode();
    }

    private void GetDisturbMode()
    {
        int isDisturb = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_NO_DISTURB);
        // A result of -1 is only logged, then falls through: any value other than 1 counts as off,
        // so a failed read shows the off state.
        if (isDisturb == -1)     
        {                
            Debug.LogError("request disturb mode failed, get " + isDisturb);
        }

        mIsDisturb = isDisturb == 1 ? true : false;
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

    /// <summary>
    /// Empty overrides replace the base handling for down and up.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData) { }
    public override void OnPointerUp(PointerEventData eventData) { }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Requests the opposite mode, 0 when it is on and 1 when it is off.
        int result = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_NO_DISTURB, mIsDisturb ? 0 : 1);
        // Any result other than 1 leaves the flag, sprite and label unchanged.
        if (result == 1)
        {
            mIsDisturb = !mIsDisturb;
            RefreshUI();
        }
    }


    public void RefreshUI()
    {
        if (mIsDisturb)
        {
            // When the mode is on, the label offers to disable it; when off, to enable it.
            SetStringContent(DISABLE_DO_NOT_DISTURB);
            mDisturbImage.sprite = mIsFocus ? dontDisturbOnSpritesHover : dontDisturbOnSpritesNormal;
        }
        else
        {
            SetStringContent(ENABLE_DO_NOT_DISTURB);
            mDisturbImage.sprite = mIsFocus ? dontDisturbOffSpritesHover : dontDisturbOffSpritesNormal;
        }
    }
}
