/*
 * Runs the title scene: it plays a start animation or skips it, then leads the user through up to
 * two consent dialogs, a set of common permission terms and a carrier notice. Confirmations are
 * stored through ConnectAndroid, and an optional dialog for the IsNoloConnected device may follow
 * before the next scene or app is chosen. ShowPermission and OnAgreeButtonClicked follow the same
 * decision order over three flags: whether the device is free of the common declaration, whether
 * the common terms are confirmed, and whether the carrier notice is confirmed. mNotificationTr
 * holds the agreement panel; its texts are filled per platform and ChangePopupSize resizes it to
 * fit. Start subscribes OnAnimationEnd to StartCutController.animationEnd, and OnDestroy removes
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TitleSceneManager : MonoBehaviour
{
    private const string TAG = "TitleSceneManager";

    private const float WAIT_ANIMATION_END_TIME = 2f;
    /// <summary>
    /// Used both as the delay before the logo animation starts and as the fade-in duration.
    /// </summary>
    private const float WAIT_ANIMATION_START_TIME = 0.5f;
    /// <summary>
    /// Fixed padding added to the summed text heights when the panel holds the full common terms.
    /// </summary>
    private const float LAYOUT_SPACE_HEIGHT = 154.0f;
    /// <summary>
    /// Smaller padding used when only the carrier title and subtitle are shown.
    /// </summary>
    private const float CARRIER_LAYOUT_SPACE_HEIGHT = 130.0f;
    /// <summary>
    /// Seconds during which agree presses are ignored after the carrier notice replaces the common
    /// terms.
    /// </summary>
    private const float COOL_DOWN_MAX = 1.0f;
    /// <summary>
    /// Package name of the previous app, read in PrepareStartMainScene; StartMainScene returns to
    /// it when non-empty and different from the one excluded literal.
    /// </summary>
    private string mNoloReturnSubject = string.Empty;
    private Text mAgreementTitle;
    private Text mAgreementSubTitle;
    private Text mAgreementLauncherMsg;
    private Text mAgreementScreenMsg;
    private Text mAgreementServiceMsg;
    private Text mDisagree;
    private Text mAgree;
    private Text mQuitMessage;
    private RectTransform mPanel;
    private RectTransform mLayout;
    /// <summary>
    /// Counts down in Update; OnAgreeButtonClicked acts only once it is at or below zero.
    /// </summary>
    private float mCoolDown;

    /// <summary>
    /// Inspector-assigned; Init deactivates mNoloDialogTr and mNotificationTr, so both must be set
    /// in the scene.
    /// </summary>
    [SerializeField] private Transform mNotificationTr;
    [SerializeField] private Transform mQuitMessageTr;
    [SerializeField] private Transform mNoloDialogTr;

    /// <summary>
    /// Finds every text by a fixed child path; if a child is renamed, Find returns null and the
    /// GetComponent call throws.
    /// </summary>
    private void Init()
    {
        this.mPanel = this.transform.Find("Panel").GetComponent<RectTransform>();
        this.mLayout = this.transform.Find("Panel/Layout").GetComponent<RectTransform>();
        this.mAgreementTitle = this.transform.Find("Panel/Title").GetComponent<Text>();
        this.mAgreementSubTitle = this.transform.Find("Panel/Layout/SubTitle").GetComponent<Text>();
        this.mAgreementLauncherMsg = this.transform.Find("Panel/Layout/LauncherMsg").GetComponent<Text>();
        this.mAgreementScreenMsg = this.transform.Find("Panel/Layout/ScreenMsg").GetComponent<Text>();
        this.mAgreementServiceMsg = this.transform.Find("Panel/Layout/ServiceMsg").GetComponent<Text>();
        this.mDisagree = this.transform.Find("Panel/ButtonGroup/ButtonNo/TextNo").GetComponent<Text>();
        this.mAgree = this.transform.Find("Panel/ButtonGroup/ButtonYes/TextYes").GetComponent<Text>();
        this.mQuitMessage = this.transform.Find("QuitMessage").GetComponent<Text>();
        // Both dialogs start hidden; ShowPermission later decides which one appears.
        mNoloDialogTr.gameObject.SetActive(false);
        mNotificationTr.gameObject.SetActive(false);
    }

    private void Awake()
    {
        this.Init();
    }
    /// <summary>
    /// Picks the first unconfirmed step. Example: device not free of the declaration, common terms
    /// confirmed, carrier not confirmed, so the carrier notice is shown. With everything confirmed
    /// it goes straight on.
    /// </summary>
    private void ShowPermission()
    {
            // A device free of the common declaration can only ever be shown the carrier notice.
            if (ConnectAndroid.IsFreeOfCommonPermissionDeclare())
            {
                if (!ConnectAndroid.GetCarrierPermissionConfirm())
                {
                    this.showChinaMobilePermission();
                    return;
                }

                this.PrepareStartMainScene();
                return;
            }

            if (!ConnectAndroid.GetPermissionConfirm())
            {
                this.showCommonPermission();
                return;
            }

            if (!ConnectAndroid.GetCarrierPermissionConfirm())
            {
                this.showChinaMobilePermission();
                return;
            }

            this.PrepareStartMainScene();
    }

    /// <summary>
    /// The Windows editor gets built-in strings; Android loads localized strings. Other platforms
    /// keep whatever text the panel already has.
    /// </summary>
    private void showCommonPermission()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            this.mAgreementTitle.text = "teldafen VR 服务条款";
            this.mAgreementSubTitle.text = "本软件需获取以下权限和数据，以便用户在线体验 VR、连接蓝牙外设、查看短信/彩信及接听电话：";
            this.mAgreementLauncherMsg.text = "“teldafen VR 桌面”将获取 Wi-Fi、移动数据、蓝牙状态、联系人、短信/彩信、眼镜 SN、网络访问及存储权限。";
            this.mAgreementScreenMsg.text = "“teldafen VR 手机投屏”将获取手机屏幕录制权限。";
            this.mAgreementServiceMsg.text = "“teldafen VR 服务”将获取联系人、短信/彩信权限。";
            this.mAgree.text = "同意";
            this.mDisagree.text = "取消";
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            this.showCommonPermissionForAndroid();
            // Must run after the texts are set, because it measures their preferredHeight.
            this.ChangePopupSize();
        }

        mNoloDialogTr.gameObject.SetActive(false);
        this.mNotificationTr.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same flow as the common terms, but the three message fields end up empty, leaving only title
    /// and subtitle.
    /// </summary>
    public void showChinaMobilePermission()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            this.mAgreementTitle.text = "运营商服务声明";
            this.mAgreementSubTitle.text = "为提供更好的服务，您的设备会通过WLAN、移动数据网络给电信运营商发送您的设备标识符(中国移动设备辨识码)。电信运营商承诺将仅分析相关信息，用于改进服务质量或提供自定义服务或技术，不会以任何可识别您个人身份的形式向外界披露相关信息。";
            this.mAgreementLauncherMsg.text = string.Empty;
            this.mAgreementScreenMsg.text = string.Empty;
            this.mAgreementServiceMsg.text = string.Empty;
            this.mAgree.text = "同意";
            this.mDisagree.text = "取消";
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            this.showCarrierPermissionForAndroid();
            this.ChangePopupSize();
        }

        mNoloDialogTr.gameObject.SetActive(false);
        this.mNotificationTr.gameObject.SetActive(true);
    }

    private void ChangePopupSize()
    {
        float titleHeight = this.mAgreementTitle.preferredHeight;
        float subTitleHeight = this.mAgreementSubTitle.preferredHeight;
        float launcherMsgHeight = this.mAgreementLauncherMsg.preferredHeight;
        float screenMsgHeight = this.mAgreementScreenMsg.preferredHeight;
        float serviceMsgHeight = this.mAgreementServiceMsg.preferredHeight;
        float panelWidth = this.mPanel.sizeDelta.x;
        // Example: title 60, subtitle 120 and three messages of 40 each give 60+120+120+154 = 454.
        // The width stays as it is.
        float panelHeight = titleHeight + subTitleHeight + launcherMsgHeight + screenMsgHeight + serviceMsgHeight + LAYOUT_SPACE_HEIGHT;
        // Matches the states in which the carrier notice shows: after confirmed common terms or on
        // a device free of them. Its three message fields are emptied, so only the title and
        // subtitle are counted.
        if ((ConnectAndroid.GetPermissionConfirm() || ConnectAndroid.IsFreeOfCommonPermissionDeclare()) && !ConnectAndroid.GetCarrierPermissionConfirm())
        {
            // Same example in the carrier case: 60+120+130 = 310.
            panelHeight = titleHeight + subTitleHeight + CARRIER_LAYOUT_SPACE_HEIGHT;
        }

        this.mPanel.sizeDelta = new Vector2(panelWidth, panelHeight);
        // Panel and layout get identical sizes so the layout fills the panel.
        this.mLayout.sizeDelta = new Vector2(panelWidth, panelHeight);
    }

    /// <summary>
    /// Title, buttons and quit message always pass true as the third argument. The four body texts
    /// pass true only for Chinese (any variant), Japanese or Korean system languages, and false
    /// otherwise.
    /// </summary>
    private void showCommonPermissionForAndroid()
    {
        this.mAgreementTitle.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementTitle " + this.mAgreementTitle.text, "protocol_title", true);
        this.mDisagree.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mDisagree " + this.mDisagree.text, "protocol_cancel", true);
        this.mAgree.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgree " + this.mAgree.text, "protocol_agree", true);
        this.mQuitMessage.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mQuitMessage " + this.mQuitMessage.text, "unplug_the_glass_and_the_phone", true);
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Japanese ||
            Application.systemLanguage == SystemLanguage.Korean)
        {
            this.mAgreementSubTitle.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementSubTitle " + this.mAgreementSubTitle.text, "protocol_msg_1", true);
            this.mAgreementLauncherMsg.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementLauncherMsg " + this.mAgreementLauncherMsg.text, "protocol_msg_2", true);
            this.mAgreementScreenMsg.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementScreenMsg " + this.mAgreementScreenMsg.text, "protocol_msg_3", true);
            this.mAgreementServiceMsg.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementServiceMsg " + this.mAgreementServiceMsg.text, "protocol_msg_4", true);
        }
        else
        {
            this.mAgreementSubTitle.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementSubTitle " + this.mAgreementSubTitle.text, "protocol_msg_1", false);
            this.mAgreementLauncherMsg.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementLauncherMsg " + this.mAgreementLauncherMsg.text, "protocol_msg_2", false);
            this.mAgreementScreenMsg.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementScreenMsg " + this.mAgreementScreenMsg.text, "protocol_msg_3", false);
            this.mAgreementServiceMsg.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementServiceMsg " + this.mAgreementServiceMsg.text, "protocol_msg_4", false);
        }
    }

    private void showCarrierPermissionForAndroid()
    {
        this.mAgreementTitle.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementTitle " + this.mAgreementTitle.text, "carrier_protocol_title", true);
        this.mDisagree.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mDisagree " + this.mDisagree.text, "protocol_cancel", true);
        this.mAgree.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgree " + this.mAgree.text, "protocol_agree", true);
        this.mQuitMessage.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mQuitMessage " + this.mQuitMessage.text, "unplug_the_glass_and_the_phone", true);
        // Emptied so these fields take no visible space and match the carrier branch of
        // ChangePopupSize.
        this.mAgreementLauncherMsg.text = string.Empty;
        this.mAgreementScreenMsg.text = string.Empty;
        this.mAgreementServiceMsg.text = string.Empty;
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Japanese ||
            Application.systemLanguage == SystemLanguage.Korean)
        {
            this.mAgreementSubTitle.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementSubTitle" + this.mAgreementSubTitle.text, "carrier_protocol_msg", true);
        }
        else
        {
            this.mAgreementSubTitle.text = ConnectAndroid.GetStringByName("TitleSceneManager Awake() mAgreementSubTitle" + this.mAgreementSubTitle.text, "carrier_protocol_msg", false);
        }
    }

    /// <summary>
    /// The subscription must exist before the animation can finish and raise animationEnd. When no
    /// logo animation is needed, PlayAnimation calls OnAnimationEnd itself during this
    /// StartCoroutine call.
    /// </summary>
    void Start()
    {
        StartCutController.animationEnd += OnAnimationEnd;
        StartCoroutine(this.PlayAnimation());
        VRLog.i("FadingController", "TitleSceneManager Start");
        FadingController.Instance.FadeIn(WAIT_ANIMATION_START_TIME);
    }

    /// <summary>
    /// The cooldown may end slightly below zero, which still passes the &lt;= 0 check.
    /// </summary>
    void Update()
    {
        if (this.mCoolDown > 0f)
        {
            this.mCoolDown -= Time.deltaTime;
        }

        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                // In the editor the E key stands in for the agree button.
                if (Input.GetKeyDown(KeyCode.E))
                {
                    this.OnAgreeButtonClicked();
                }
                break;
        }

        if (mNoloDialogTr.gameObject.activeSelf)
        {
            // Losing the connection while its dialog is open counts as disagreeing. The dialog is
            // hidden there, so this fires once.
            if (!ConnectAndroid.IsNoloConnected())
            {
                OnNoloDialogDisagree();
            }
        }
    }

    /// <summary>
    /// Restarts the start animation by resetting before playing, the same pair of calls
    /// PlayAnimation makes.
    /// </summary>
    public void PlayStartCut()
    {
        StartCutController.Instance.Reset();
        StartCutController.Instance.Play();
    }

    /// <summary>
    /// Shows the controller pointer so the dialog can be used, then starts the consent sequence.
    /// </summary>
    public void OnAnimationEnd()
    {
        Controller3Dof.Instance.ShowController(true);
        ShowPermission();
    }

    /// <summary>
    /// With the logo it waits 0.5 s, plays the cut and hides the pointer. The consent flow then
    /// resumes only when animationEnd fires.
    /// </summary>
    IEnumerator PlayAnimation()
    {
        if (WalleXData.GetInstance().NeedShowLogoAnimation)
        {
            yield return new WaitForSeconds(WAIT_ANIMATION_START_TIME);
            StartCutController.Instance.Reset();
            StartCutController.Instance.Play();
            if (Controller3Dof.Instance != null)
            {
                Controller3Dof.Instance.ShowController(false);
            }
        }
        else
        {
            OnAnimationEnd();
        }
    }

    public void OnDestroy()
    {
        // The event is static, so without this a destroyed manager would still be called.
        StartCutController.animationEnd -= OnAnimationEnd;
    }

    /// <summary>
    /// Waits one frame, then shows the agreement panel, hides the start cut object, shows the
    /// pointer and fades in.
    /// </summary>
    IEnumerator ShowWarningInfo()
    {
        yield return null;
        mNotificationTr.gameObject.SetActive(true);
        if (StartCutController.Instance)
        {
            StartCutController.Instance.gameObject.SetActive(false);
        }
        Controller3Dof.Instance.ShowController(true);
        VRLog.i("FadingController", "ShowWarningInfo");
        FadingController.Instance.FadeIn(WAIT_ANIMATION_START_TIME);
    }

    /// <summary>
    /// Example: nothing confirmed. The first press confirms the common terms, starts the 1 s
    /// cooldown and shows the carrier notice; the next press after the cooldown confirms the
    /// carrier notice and proceeds. With both already confirmed, a press does nothing.
    /// </summary>
    public void OnAgreeButtonClicked()
    {
        if (this.mCoolDown <= 0.0f)
        {
            if (ConnectAndroid.IsFreeOfCommonPermissionDeclare())
            {
                // The common flag is set as well, so later checks treat the terms as confirmed.
                ConnectAndroid.SetPermissionConfirm(true);
                if (!ConnectAndroid.GetCarrierPermissionConfirm())
                {
                    ConnectAndroid.SetCarrierPermissionConfirm(true);
                }

                this.PrepareStartMainScene();
                return;
            }

            if (!ConnectAndroid.GetPermissionConfirm())
            {
                ConnectAndroid.SetPermissionConfirm(true);
                if (ConnectAndroid.GetCarrierPermissionConfirm())
                {
                    this.PrepareStartMainScene();
                }
                else
                {
                    // Set before the carrier notice appears, so a press repeated within a second
                    // cannot accept it unseen.
                    this.mCoolDown = COOL_DOWN_MAX;
                    this.showChinaMobilePermission();
                }

                return;
            }

            if (!ConnectAndroid.GetCarrierPermissionConfirm())
            {
                ConnectAndroid.SetCarrierPermissionConfirm(true);
                this.PrepareStartMainScene();
            }
        }
    }

    /// <summary>
    /// Stores no flag and goes no further; the flow stops at the quit message.
    /// </summary>
    public void OnDisagreeButtonClicked()
    {
        this.mNotificationTr.gameObject.SetActive(false);
        this.mQuitMessageTr.gameObject.SetActive(true);
    }

    private void PrepareStartMainScene()
    {
        // Run before any extra dialog, so the warning flag is cleared whichever path follows.
        WalleXData.GetInstance().NeedShowWarningInfo = false;
        // Captured now and used later by StartMainScene, including after the extra dialog is
        // answered.
        mNoloReturnSubject = ConnectAndroid.GetPreviousPackageName();
        // The extra dialog appears only when the device is connected, its permission is not
        // confirmed, and it was not already answered (NoloPermissionHandled).
        if (ConnectAndroid.IsNoloConnected() &&
            !ConnectAndroid.GetNoloPermissionConfirm() &&
            !WalleXData.GetInstance().NoloPermissionHandled)
        {
            ShowNoloPermissionDialog();
        }
        else
        {
            Controller3Dof.Instance.ShowController(false);
            StartMainScene();
        }
    }

    /// <summary>
    /// Swaps the agreement panel for the extra dialog and shows the pointer to operate it.
    /// </summary>
    private void ShowNoloPermissionDialog()
    {
        mNotificationTr.gameObject.SetActive(false);
        mNoloDialogTr.gameObject.SetActive(true);
        Controller3Dof.Instance.ShowController(true);
    }

    public void OnNoloDialogAgree()
    {
        // Persists the confirmation, and NoloPermissionHandled is set too, so
        // PrepareStartMainScene will not ask again.
        ConnectAndroid.SetNoloPermissionConfirm(true);
        mNoloDialogTr.gameObject.SetActive(false);
        Controller3Dof.Instance.ShowController(false);
        // unlock title scene
        WalleXSceneManager.Instance.UnlockTitleScene();
        WalleXData.GetInstance().NoloPermissionHandled = true;
        StartMainScene();
    }

    /// <summary>
    /// Stores no confirmation but marks the dialog handled. Passing true steers StartMainScene to
    /// the previous page, unless an earlier branch there wins.
    /// </summary>
    public void OnNoloDialogDisagree()
    {
        mNoloDialogTr.gameObject.SetActive(false);
        Controller3Dof.Instance.ShowController(false);
        WalleXData.GetInstance().NoloPermissionHandled = true;
        StartMainScene(true);
    }

    /// <summary>
    /// Priority order: carrier reporter init on non-common devices, then a ringing phone, a
    /// third-party jump, a return to the previous package, the cancel return, and finally Home or
    /// OOBE.
    /// </summary>
    public void StartMainScene(bool isCancelPermission = false)
    {
        if (!ConnectAndroid.IsCommonDevice())
        {
            VRLog.i(TAG, "This is not a common device, init china mobile sdk.");
            ConnectAndroid.InitChinaMobileReporter();
        }
        // Checked before any navigation, so an incoming call overrides every other target.
        if (Utils.IsPhoneRinging())
        {
            Debug.Log("End title scene but phone ringing.");
            WalleXSceneManager.Instance.ChangeToPhoneForce();
            return;
        }
        VRLog.i(TAG, "start main scene: JumpExtraParam=" + WalleXData.GetInstance().JumpExtraParam);
        if (IsStart3rdPartyApp())
        {
            // Cleared before jumping, so the direct-start request is not repeated on a later pass.
            ConnectAndroid.SetNeedStart3rdAppDirectly(false);
            // The jump parameter travels as the single element of a TYPE_NATIVE message, switched
            // to with zero delay.
            HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] {WalleXData.GetInstance().JumpExtraParam });
            WalleXSceneManager.Instance.ChangeToOtherApp(message, 0f);
        }
        else
        {
            // A stored previous package outranks isCancelPermission, so even a disagree on the
            // extra dialog returns to that app.
            if (mNoloReturnSubject.Length > 0 && !mNoloReturnSubject.Equals("com.galvorio.vrlauncherx"))
            {
                WalleXSceneManager.Instance.ReturnToNoloApp(mNoloReturnSubject);
            }
            else if(isCancelPermission)
            {
                WalleXSceneManager.Instance.ReturnToPreviousPage(true, false);
                isCancelPermission = false;
            }
            else
            {
                // When OOBE is needed, the title scene stays locked and the OOBE scene loads;
                // otherwise the scene is unlocked before Home loads.
                if (!WalleXSceneManager.Instance.NeedShowOobe())
                {
                    WalleXSceneManager.Instance.UnlockTitleScene();
                    WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", false);
                }
                else
                {
                    WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName, true);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the state is "jumpOtherApp". For "jumpTypeUsed" it is true only if the
    /// device is connected and the direct-start flag is set. Any other state, or a missing
    /// parameter or state, gives false.
    /// </summary>
    private bool IsStart3rdPartyApp()
    {
        string jumpExtraParam = WalleXData.GetInstance().JumpExtraParam;
        // Null and empty both count as no parameter.
        bool hasExtraParams = jumpExtraParam != null && jumpExtraParam.Length > 0;
        if (!hasExtraParams)
        {
            VRLog.i(TAG, "no jump extra param, ignore");
            return false;
        }
        string jumpUseState = WalleXData.GetInstance().JumpTypeWithUseState;
        if (string.IsNullOrEmpty(jumpUseState))
        {
            VRLog.i(TAG, "no jumpUseState, ignore");
            return false;
        }
        VRLog.i(TAG, "IsStart3rdPartyApp, jumpUseState = " + jumpUseState);
        if ("jumpOtherApp".Equals(jumpUseState))
        {
            return true;
        }

        // 镜子已经被使用，需要启动第三方应用时， 直接去启动第三方应用
        bool isNeedStart3rdAppDirectly = ConnectAndroid.IsNeedStart3rdAppDirectly();
        VRLog.i(TAG, "isNeedStart3rdAppDirectly = " + isNeedStart3rdAppDirectly);
        return "jumpTypeUsed".Equals(jumpUseState) && ConnectAndroid.IsNoloConnected() && isNeedStart3rdAppDirectly;
    }
}
