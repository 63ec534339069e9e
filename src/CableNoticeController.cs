/*
 * Shows a cable upgrade prompt when NoticeCableUpgrade receives version data as JSON. Start
 * records the cable type: it comes from ConnectAndroid on Android and is fixed to the old type in
 * the Windows editor. NoticeCableUpgrade then passes a chain of gates: non-empty data, a non-zero
 * type, the shared WalleXData.NeedUpgradeCable flag and, on Android, a per-version 30-day window
 * kept in PlayerPrefs. If all gates pass, the panel texts are filled, the panel is sized invisibly
 * for 20 frames and then made visible, after which Update keeps resizing it each frame. The agree
 * and disagree buttons hand the choice to Android and hide the panel.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 线缆升级管理类
/// </summary>
public class CableNoticeController : MonoBehaviour
{

    private const string TAG = "CableNoticeController";

    /// <summary>
    /// Extra height added to the sum of the three texts' preferred heights in AdjustUiHeight.
    /// </summary>
    [SerializeField]
    private float adjustHeight;

    /// <summary>
    /// 等待combanner结束的动画结束时间
    /// </summary>
    private const float WAIT_ANIMATION_END_TIME = 2f;

    /// <summary>
    /// 等待combanner页面动画开始时间
    /// </summary>
    private const float WAIT_ANIMATION_START_TIME = 0.5f;

    /// <summary>
    /// 冷却时间
    /// </summary>
    private const float COOL_DOWN_MAX = 1f;

    /// <summary>
    /// Values from ConnectAndroid.CheckCableInfo that choose the sub-content wording; 0 blocks the
    /// notice, and any other unlisted value shows an empty sub-content.
    /// </summary>
    private const int NEW_CABLE_TYPE = 1;

    private const int OLD_CABLE_TYPE = 2;

    /// <summary>
    /// Passed as format arguments to the localized sub-content strings.
    /// </summary>
    private const int STATEMENT_1 = 1;

    private const int STATEMENT_2 = 2;

    private const int STATEMENT_3 = 3;

    /// <summary>
    /// Wraps the server version for display, so version "3" becomes "c.9.3.6 ".
    /// </summary>
    private const string ON_LINE_VERSION_HALLIDAY_PREFIX = "c.9.";
    private const string ON_LINE_VERSION_HALLIDAY_SUFFIX = ".6";
    private const int FIXED_FRAMES = 20;             //界面刷新的总帧数
    private const string JSON_DATA_FOR_WINDOWS_VERIFY = "";  

    

    /// <summary>
    /// Cap for the panel height only; mLayout can be set taller than this.
    /// </summary>
    private const int MAX_FRAME_HEIGHT = 500;

    private Text mTitle;
    private Text mContent;
    private Text mSubContent;
    private Text mDisagree;
    private Text mAgree;
    private RectTransform mPanel;
    private RectTransform mLayout;
    /// <summary>
    /// Seconds left before the agree button accepts another click, counted down in Update.
    /// </summary>
    private float mCoolDown;
    /// <summary>
    /// Cable type, which stays 0 until Start assigns it, so data arriving earlier is rejected.
    /// </summary>
    private int mType;
    /// <summary>
    /// Set once the initial sizing coroutine ends; from then on the panel is resized every frame.
    /// </summary>
    private bool mUpdateSwitch;
    private CanvasGroup mCanvasGroup;

    void Awake()
    {

        VRLog.i(TAG, "Awake");
        mPanel = transform.Find("Panel").GetComponent<RectTransform>();
        mLayout = transform.Find("Panel/Layout").GetComponent<RectTransform>();
        mTitle = transform.Find("Panel/Title").GetComponent<Text>();
        mContent = transform.Find("Panel/Layout/SubTitle").GetComponent<Text>();
        mSubContent = transform.Find("Panel/Layout/Content").GetComponent<Text>();
        mDisagree = transform.Find("Panel/ButtonGroup/ButtonNo/TextNo").GetComponent<Text>();
        mAgree = transform.Find("Panel/ButtonGroup/ButtonYes/TextYes").GetComponent<Text>();


        // The CanvasGroup hides the panel while its height settles, so one is added if the object
        // lacks it.
        if (!gameObject.GetComponent<CanvasGroup>())
        {
            gameObject.AddComponent<CanvasGroup>();
        }

        mCanvasGroup = transform.GetComponent<CanvasGroup>();
        mCanvasGroup.alpha = 0;
        VRLog.i(TAG, "Awake, Adjust ui height coroutine set alpha 0");
        mPanel.gameObject.SetActive(false);
        
    }

    void OnEnable()
    {
        VRLog.i(TAG, "OnEnable");
    }

    void Start()
    {
        VRLog.i(TAG, "Start");
        
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                mType = OLD_CABLE_TYPE;
                VRLog.i(TAG, "Start, windows type = " + mType);
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    NoticeCableUpgrade(string.Empty);
                }
                break;
            case RuntimePlatform.Android:
                // On Android the type comes from the cable query, and the notice itself waits for
                // NoticeCableUpgrade to be called with data.
                mType = ConnectAndroid.CheckCableInfo();
                VRLog.i(TAG, "Start, in Anzhuo, not windows");
                break;
            default:
                VRLog.i(TAG, "Start, switch go in default, abnormal");
                break;
        }
    }

    void Update()
    {
        if (mCoolDown > 0)
        {
            mCoolDown -= Time.deltaTime;
        }
        // Editor shortcut: pressing E acts like the agree button, cooldown included.
        if (Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.E))
        {
            OnAgreeButtonClicked();
        }

        if (mUpdateSwitch)
        {
            AdjustUiHeight();
        }
        
    }

    private void AdjustUiHeight()
    {
        // For example, title 60, content 120, sub-content 380 and adjustHeight 40 give 600; the
        // panel is capped at 500, while mLayout gets the full 600.
        var frameTitle = mTitle.preferredHeight;
        var frameContent = mContent.preferredHeight;
        var frameSubContent = mSubContent.preferredHeight;
        var frameWidth = mPanel.sizeDelta.x;
        var frameHeight = frameTitle + frameContent +
                        frameSubContent + adjustHeight;
        mPanel.sizeDelta = new Vector2(frameWidth, frameHeight);
        // 设置最大高度
        if (mPanel.sizeDelta.y > MAX_FRAME_HEIGHT)
        {
            mPanel.sizeDelta = new Vector2(mPanel.sizeDelta.x, MAX_FRAME_HEIGHT);
        }

        mLayout.sizeDelta = new Vector2(frameWidth, frameHeight);
    }
    /// <summary>
    /// 通知线缆升级
    /// </summary> 
    public void NoticeCableUpgrade(string data)
    {
        // The gates run in order, and each early return leaves the panel hidden.
        if (string.IsNullOrEmpty(data))
        {
            VRLog.w(TAG, "NoticeCableUpgrade data error:"+data);
            return;
        }
        VRLog.i(TAG, "Got data from Anzhuo, Show cable panel, data : " + data);
        if (mType == 0)
        {
            VRLog.w(TAG, "Cable type is not support upgrade.");
            return;
        }

        // IfDateMoreThanMonth clears this shared flag, so later calls stop here unless something
        // else sets it again.
        if (!WalleXData.GetInstance().NeedUpgradeCable)
        {
            VRLog.i(TAG, "Already showed upgrade notice, skip.");
            return;
        }


        // Only fields whose names match are filled; versionID keys the PlayerPrefs entries and
        // version feeds the displayed text.
        var serverInfo = JsonUtility.FromJson<ServerInfoData>(data);
        // The date window is enforced only on Android; in the editor the notice is shown without
        // touching PlayerPrefs.
        if (Application.platform == RuntimePlatform.Android && IfDateMoreThanMonth(serverInfo))
        {
            VRLog.w(TAG, "Cable notice has been shown for more than 1 month, don't show it anymore.");
            return;
        }

        VRLog.i(TAG, "Cable notice demonstration is not last more than 1 month, could be shown.");
        ShowUpgradeCableNotice(serverInfo);
    }

    private void ShowUpgradeCableNotice(ServerInfoData serverInfo)
    {
        mPanel.gameObject.SetActive(true);

        var version = ON_LINE_VERSION_HALLIDAY_PREFIX + serverInfo.version + ON_LINE_VERSION_HALLIDAY_SUFFIX + " ";
        VRLog.i(TAG, "ShowNotice, param : " + version);



        mTitle.text = ConnectAndroid.GetStringByName(TAG, "cable_push_title", true);
        mAgree.text = ConnectAndroid.GetStringByName(TAG, "cable_push_btn_update", true);
        mDisagree.text = ConnectAndroid.GetStringByName(TAG, "cable_push_btn_later", true);

        StringBuilder tempStringBuilder = new StringBuilder();
        tempStringBuilder.Append(ConnectAndroid.GetStringByName(TAG, "cable_push_description_wifi", version, Utils.IsSquareCharacter()));
        mContent.text = tempStringBuilder.ToString();


        StringBuilder subContent = new StringBuilder();
        // An unrecognised type only logs, which leaves the sub-content empty.
        switch (mType)
        {
            case NEW_CABLE_TYPE:
                subContent.Append(ConnectAndroid.GetStringByName(TAG, "cable_prompt_connected_description", STATEMENT_1, STATEMENT_2, STATEMENT_3, Utils.IsSquareCharacter()));
                break;

            case OLD_CABLE_TYPE:
                subContent.Append(ConnectAndroid.GetStringByName(TAG, "cable_prompt_disconnected_description", STATEMENT_1, STATEMENT_2, STATEMENT_3, Utils.IsSquareCharacter()));
                break;
            default:
                VRLog.w(TAG, "Unknown cable type:" + mType);
                break;
        }

        mSubContent.text = subContent.ToString();

        // Sizing happens while the CanvasGroup alpha is still 0, so intermediate heights are never
        // visible.
        StartCoroutine(AdjustUiHeightCoroutine());
    }


    private IEnumerator AdjustUiHeightCoroutine()
    {
        VRLog.i(TAG, "AdjustUiHeightCoroutine");
        // Preferred heights may not be final on the first frame after the texts change, so sizing
        // repeats for FIXED_FRAMES frames before the panel is shown.
        for (var frame = 0; frame < FIXED_FRAMES; frame++)
        {
            AdjustUiHeight();
            yield return null;
        }
        mCanvasGroup.alpha = 1;
        VRLog.i(TAG, "Adjust ui height coroutine set alpha 1");
        mUpdateSwitch = true;
    }

    void OnDisable()
    {
        VRLog.i(TAG, "OnDisable");
    }

    void OnApplicationPause(bool pauseStatus)
    {
        VRLog.i(TAG, "OnApplicationPause, " + (pauseStatus ? "OnPause" : "OnResume"));
    }

    void OnDestroy()
    {
        VRLog.i(TAG, "OnDestroy");
    }

    public void OnAgreeButtonClicked()
    {
        VRLog.i(TAG, "OnAgreeButtonClicked");
        // Ignores clicks within COOL_DOWN_MAX seconds of the previous one, so a double click
        // starts the upgrade only once.
        if (mCoolDown > 0)//按钮冷却
        {
            VRLog.i(TAG, "OnAgreeButtonClicked cool down");
            return;
        }
        mCoolDown = COOL_DOWN_MAX;

        if (Application.platform == RuntimePlatform.Android)
        {
            //去升级，跳转到升级界面
            ConnectAndroid.StartUpgradeCable();
        }

        mPanel.gameObject.SetActive(false);

    }

    public void OnDisagreeButtonClicked()
    {
        VRLog.i(TAG, "OnDisagreeButtonClicked");
        if (Application.platform == RuntimePlatform.Android)
        {
            //不升级，直接关闭
            ConnectAndroid.CancelUpgradeCable();
        }

        // Disagree has no cooldown; on Android it cancels the upgrade and then hides the panel.
        mPanel.gameObject.SetActive(false);
    }

    private static bool IfDateMoreThanMonth(ServerInfoData serverInfo)
    {
        // Milliseconds are reduced to whole days at 86,400,000 per day, so 172,800,000 gives day
        // 2.
        long time = ConnectAndroid.GetMilliseconds();

        var day = (int)(time / 1000 / 60 / 60 / 24);
        VRLog.i(TAG, "NoticeCableUpgrade day=" + day);
        // Defaults to int.MaxValue, so day minus it is negative and a first showing never counts
        // as expired.
        var firstNoticeTime = PlayerPrefs.GetInt("FirstNoticeTime" + serverInfo.versionID, int.MaxValue);
        VRLog.i(TAG, "NoticeCableUpgrade firstNoticeTime=" + firstNoticeTime);
        // The limit is strictly more than 30 days: if first shown on day 100, day 130 still shows
        // and day 131 stops.
        if (day - firstNoticeTime > 30)
        {
            VRLog.i(TAG, "NoticeCableUpgrade day - firstNoticeTime = " + (day - firstNoticeTime));
            return true;
        }
        var lastNoticeTime = PlayerPrefs.GetInt("LastNoticeTime" + serverInfo.versionID, 0);
        //第一次弹出
        if (lastNoticeTime == 0)
        {
            PlayerPrefs.SetInt("FirstNoticeTime" + serverInfo.versionID, day);
        }
        // Returning false also records the showing: the shared flag is cleared and today is stored
        // as this version's last date.
        WalleXData.GetInstance().NeedUpgradeCable = false;
        PlayerPrefs.SetInt("LastNoticeTime" + serverInfo.versionID, day);
        PlayerPrefs.Save();
        VRLog.i(TAG, "Day = " + day + ", lastNoticeTime = " + lastNoticeTime + ", firstNoticeTime = " + firstNoticeTime);

        return false;
    }

}
