/*
 * Manages the update-notification panel in the settings scene and exposes itself as a static
 * singleton. Awake stores the instance and, outside the Windows editor, loads localized app names.
 * Start decides the panel's visibility from WalleXData, looks up the text fields by child path and
 * fills them with localized strings. It then stamps today's day in PlayerPrefs and starts a
 * coroutine that shows the pending update list if there is one. NoticeBar and NoticeConfirmBar
 * call SetBoolToShowPanel and SetBoolToClosePanel, which drive an animator parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class NoticeManager : MonoBehaviour
{
    private const string TAG = "NoticeManager";
    private Transform mUpdateNotificationManagerInSettings;
    private Image mUpdateNotificationBarInSettings;

    private Text mNotice;
    private Animator mAnim;
    /// <summary>
    /// The parameter hash is computed once for all instances, so the SetBool calls avoid string
    /// lookups.
    /// </summary>
    private static int SET_BOOL_TO_SHOW_PANEL = Animator.StringToHash("SetBoolToShowPanel");

    private Text mNoticeBoardList;
    private Text mNoticeBoardTheme;
    private Text mNoticeBoardText;
    private Text mNoticeConfirm;

    private string VR_STORE_APP_NAME;
    private string VR_LAUNCHER_APP_NAME;
    private string VR_VIDEO_APP_NAME;
    private string VR_SDK_APP_NAME;
    private string VR_HANDLE_APP_NAME;

    private const string TAG_UPDATENOTIFICATION = "UpdateNotification ";

    //Dictionary of package-> app names
    private Dictionary<string, string> mPkgAndAppNamePairList;

    private static NoticeManager instance;

    public static NoticeManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // The last NoticeManager to run Awake becomes the instance, and nothing clears it when
        // that object is destroyed.
        instance = this;
        mAnim = this.transform.GetComponent<Animator>();
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
        VR_STORE_APP_NAME = ConnectAndroid.GetStringByName("NoticeManager Awake() VR_STORE_APP_NAME " + VR_STORE_APP_NAME, "vr_store_name", true);
        VR_LAUNCHER_APP_NAME = ConnectAndroid.GetStringByName("NoticeManager Awake() VR_LAUNCHER_APP_NAME " + VR_LAUNCHER_APP_NAME, "vr_launcher_name", true);
        VR_VIDEO_APP_NAME = ConnectAndroid.GetStringByName("NoticeManager Awake() VR_VIDEO_APP_NAME " + VR_VIDEO_APP_NAME, "vr_video_name", true);
        VR_SDK_APP_NAME = ConnectAndroid.GetStringByName("NoticeManager Awake() VR_SDK_APP_NAME " + VR_SDK_APP_NAME, "vr_sdk_name", true);
        VR_HANDLE_APP_NAME = ConnectAndroid.GetStringByName("NoticeManager Awake() VR_HANDLE_APP_NAME " + VR_HANDLE_APP_NAME, "vr_handle_name", true);
        }
    }

    void Start()
    {
        // SetPanel runs before the text lookups below. Those use Transform.Find, which still finds
        // children of an inactive panel.
        SetPanel();
        mNotice = this.transform.Find("NoticePanel/NoticeBar/Notice").GetComponent<Text>();
        mNoticeBoardTheme = this.transform.Find("NoticePanel/NoticeBoard/NoticeBoardTheme").GetComponent<Text>();
        mNoticeBoardText = this.transform.Find("NoticePanel/NoticeBoard/NoticeBoardText").GetComponent<Text>();
        mNoticeBoardList = this.transform.Find("NoticePanel/NoticeBoard/NoticeBoardList").GetComponent<Text>();
        mNoticeConfirm = this.transform.Find("NoticePanel/NoticeBoard/NoticeConfirmBar/Notice").GetComponent<Text>();
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
        mNotice.text = ConnectAndroid.GetStringByName("NoticeManager Start() mNotice " + mNotice.text, "update_tips", true);
        mNoticeBoardTheme.text = ConnectAndroid.GetStringByName("NoticeManager Start() mNoticeBoardTheme " + mNoticeBoardTheme.text, "update_tips", true);
        mNoticeBoardText.text = ConnectAndroid.GetStringByName("NoticeManager Start() mNoticeBoardText " + mNoticeBoardText.text, "update_notification_description", false);
        // The list first shows the launcher's name. The coroutine replaces it when update info is
        // present.
        mNoticeBoardList.text = ConnectAndroid.GetStringByName("NoticeManager Start() mNoticeBoardList " + mNoticeBoardList.text, "vr_launcher_name", true);
        mNoticeConfirm.text = ConnectAndroid.GetStringByName("NoticeManager Start() mNoticeConfirm " + mNoticeConfirm.text, "update_confirm_button", true);
        }
        mUpdateNotificationBarInSettings = this.transform.Find("NoticePanel/NoticeBar").GetComponent<Image>();
        // Records that the notice was handled today. This happens on every Start, before the panel
        // content is decided.
        UpdatePressedDate();
        StartCoroutine(DisplayNotificationPanelCoroutine());
    }

    private void SetPanel()
    {
        if (WalleXData.GetInstance().GetShouldUpdateNotificationPanelDisplayOrNot())
        {
            this.transform.Find("NoticePanel").gameObject.SetActive(true);
            VRLog.d("BelleMex_" + TAG_UPDATENOTIFICATION, "NoticePanel set active to true +" + this.transform.Find("NoticePanel").gameObject.activeSelf, true);
        }
        else
        {
            this.transform.Find("NoticePanel").gameObject.SetActive(false);
            VRLog.d("BelleMex_" + TAG_UPDATENOTIFICATION, "NoticePanel set active to false +" + this.transform.Find("NoticePanel").gameObject.activeSelf, true);
        }
    }

    //has updated at current day
    private void UpdatePressedDate()
    {
        PlayerPrefs.SetInt("NotificationOncePerDay", 0);
        DateTime now = DateTime.Now;
        // Stores only the day of the month as a string, so on the 15th the value is "15". The
        // month and year are not kept.
        PlayerPrefs.SetString("GetTodayDatetime", now.Day.ToString());
        PlayerPrefs.Save();
    }

    //Display panel
    private IEnumerator DisplayNotificationPanelCoroutine()
    {
        //Alpha of panel
        Color tempColor = mUpdateNotificationBarInSettings.color;

        // A non-empty update package info decides visibility here and overrides whatever SetPanel
        // chose in Start.
        if (!string.Empty.Equals(WalleXData.GetInstance().GetUpdatePackageInfo()))
        {
            this.transform.Find("NoticePanel").gameObject.SetActive(true);
            mNoticeBoardList.text = WalleXData.GetInstance().GetUpdatePackageInfo();
            // tempColor is a copied struct, so it is assigned back to apply the alpha.
            tempColor.a = PlayerPrefs.GetFloat("UpdateNotificationRedPointDisplay");
            mUpdateNotificationBarInSettings.color = tempColor;
        }
        else
        {
            this.transform.Find("NoticePanel").gameObject.SetActive(false);
        }

        // Everything above runs during the StartCoroutine call itself. The single yield only ends
        // the coroutine on the next frame.
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetBoolToShowPanel()
    {
        // Setting this animator parameter is the only thing the notice bar and the confirm button
        // do to open and close the panel.
        mAnim.SetBool(SET_BOOL_TO_SHOW_PANEL, true);
    }

    public void SetBoolToClosePanel()
    {
        mAnim.SetBool(SET_BOOL_TO_SHOW_PANEL, false);
    }

    private void SetPkgAndAppNamePairDictionary()
    {
        mPkgAndAppNamePairList.Add("VRStore", VR_STORE_APP_NAME);
        mPkgAndAppNamePairList.Add("BelleMex", VR_LAUNCHER_APP_NAME);
        mPkgAndAppNamePairList.Add("YouKuVR", VR_VIDEO_APP_NAME);
        mPkgAndAppNamePairList.Add("HVRSDKServerAppSigned", VR_SDK_APP_NAME);
        mPkgAndAppNamePairList.Add("VR手柄", VR_HANDLE_APP_NAME);
    }
}
