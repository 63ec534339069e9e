/*
 * Shows a permission request dialog, fills its texts and button labels from permission JSON read
 * through ConnectAndroid, and reports the pressed button back. Start picks the content path by
 * platform: fixed strings in the Windows editor, SetContentQ when IsAndroidEqualAboveQ holds, and
 * SetContent otherwise. It then wires the button listeners and schedules the same content setup
 * again, with every button panel hidden first. The keys overload of SetInformationText leaves one
 * of three button panels active. Update recomputes the board height every frame.
 * mIsClickedPermission lets only the first click unload the scene and notify Android.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NoticeBoardManager : BoardManager {

    private const string TAG = "NoticeBoardManager";
    /// <summary>
    /// Fixed padding added to the text heights: 104 when the detail scroll view is hidden and 138
    /// when it is shown.
    /// </summary>
    private static readonly float NOTICEBOARD_SPACE_HEIGHT = 104.0f;
    private static readonly float NOTICEBOARD_INCLUDE_SUBTEXT_SPACE_HEIGHT = 138.0f;
    private static readonly float RECT_DISPLAY_DELAY = 0.1f;
    private static readonly string EMPTY_STRING = "";
    /// <summary>
    /// With fewer than 2 keys SetInformationText aborts. Exactly 2 keys use a two-button layout,
    /// and more than 2 use the three-button vertical panel.
    /// </summary>
    private const int PERMISSION_KEYS_MIN = 2;
    private const int PERMISSION_KEYS_MAX = 3;
    [SerializeField]
    private Text permissionIndexText;

    [SerializeField]
    private Text permissionText;

    [SerializeField]
    private Text permissionSubText;

    [SerializeField]
    private Text cancelText;

    [SerializeField]
    private Text confirmText;
    [SerializeField]
    private RectTransform permissionTwoButtonPanel;

    [SerializeField]
    private RectTransform permissionTwoButtonVerticalPanel;

    [SerializeField]
    private RectTransform permissionThreeButtonVerticalPanel;

    [SerializeField]
    private Text[] permissionTwoButtonPanelText;

    [SerializeField]
    private Text[] permissionTwoButtonVerticalPanelText;

    [SerializeField]
    private Text[] permissionThreeButtonVerticalPanelText;

    [SerializeField]
    private ScrollRect permissionDetailScrollView;

    /// <summary>
    /// A key whose width is at or above 150 switches the two-key layout to vertical. Labels are
    /// clipped to 340 in the vertical panels and to 150 in the horizontal case.
    /// </summary>
    private const int MAX_TITLE_LEN_LIMIT = 340;
    private const int MIN_TITLE_LEN_LIMIT = 150;
    /// <summary>
    /// Detail text taller than 100 is shown in a 100-high view with vertical scrolling on.
    /// </summary>
    private const int MAX_SCROLLVIEW_SHOW_LIMIT = 100;
    /// <summary>
    /// Positions of the labels in each label array. DistinguishingPermissionButtonMethd switches on
    /// these values, and they are passed to OnAgreeClickedQ as the click type.
    /// </summary>
    private const int LABEL_ALLOW_BUTTON = 0;
    private const int LABEL_ALLOW_ALWAYS_BUTTON = 1;
    private const int LABEL_ALLOW_FOREGROUND_BUTTON = 2;
    private const int LABEL_DENY_BUTTON = 3;
    private const int LABEL_DENY_AND_DONT_ASK_AGAIN_BUTTON = 4;

    /// <summary>
    /// Set on the first click and not cleared anywhere in this class, so later clicks in the same
    /// scene are ignored.
    /// </summary>
    private bool mIsClickedPermission = false;
    /// <summary>
    /// The click type reported to Android. The unload callback reads this field only when it runs.
    /// </summary>
    private int permissionClickType = 0;

    private Animator mNoticeBoardAnim;
    private Transform mNoticeBoard;

    private RectTransform mRectNoticeBoard;
    /// <summary>
    /// Set to true once detail text is shown and not set back to false here, so the taller height
    /// formula stays in use after that.
    /// </summary>
    private bool mIsDetailShown = false;

    private void Awake() {
        // A "NoticeBoard" child must exist, or the chained gameObject access fails.
        mRectNoticeBoard = transform.Find("NoticeBoard").gameObject.GetComponent<RectTransform>();
        // Scrolling stays off until AdjustRectOfScrollView finds detail text taller than 100.
        permissionDetailScrollView.vertical = false;
    }

    private void Start() {
        VRLog.w(TAG, "Permission Start");
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            SetContent();
        } else if (ConnectAndroid.IsAndroidEqualAboveQ()) {
            SetContentQ(ConnectAndroid.GetPermissionJsonData());
        } else {
            SetContent(ConnectAndroid.GetPermissionJsonData());
        }
        AddPermissionButtonListener();
        // Invoke calls SetPermissionData by name after RECT_DISPLAY_DELAY (0.1 s), so renaming
        // that method would silently break this call.
        Invoke("SetPermissionData", RECT_DISPLAY_DELAY);
    }

    private void SetPermissionData() {
        // All panels are hidden first so that only the panel chosen by the following setup stays
        // active. If that setup returns early, no panel is shown.
        permissionTwoButtonPanel.gameObject.SetActive(false);
        permissionTwoButtonVerticalPanel.gameObject.SetActive(false);
        permissionThreeButtonVerticalPanel.gameObject.SetActive(false);
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            SetContent();
        } else if (ConnectAndroid.IsAndroidEqualAboveQ()) {
            SetContentQ(ConnectAndroid.GetPermissionJsonData());
        } else {
            SetContent(ConnectAndroid.GetPermissionJsonData());
        }
    }


    private void Update() {
        AdjustRectOfNoticeBoard();
    }

    private void AdjustRectOfNoticeBoard() {
        if (null == mRectNoticeBoard) return;

        // The scroll view is sized first because its rect height feeds the detail-shown formula
        // below.
        AdjustRectOfScrollView();

        // Example: index text 40, guide text 60 and scroll view 100 give 40+60+100+138 = 338.
        // Without detail, the same texts give 40+60+104 = 204.
        if (mIsDetailShown) {
            mRectNoticeBoard.sizeDelta = new Vector2(mRectNoticeBoard.sizeDelta.x,
                  permissionIndexText.preferredHeight + permissionText.preferredHeight + permissionDetailScrollView.gameObject.GetComponent<RectTransform>().rect.height + NOTICEBOARD_INCLUDE_SUBTEXT_SPACE_HEIGHT);
        } else {
            mRectNoticeBoard.sizeDelta = new Vector2(mRectNoticeBoard.sizeDelta.x,
                  permissionIndexText.preferredHeight + permissionText.preferredHeight + NOTICEBOARD_SPACE_HEIGHT);
        }

        // A vertical panel adds the preferred height of every label in its array, including labels
        // hidden for empty keys. The three-button panel adds 10 more per label, so three labels of
        // 30 add 120. The horizontal panel adds nothing.
        if (permissionTwoButtonVerticalPanel.gameObject.activeSelf) {
            for (int i = 0; i < permissionTwoButtonVerticalPanelText.Length; i++) {
                mRectNoticeBoard.sizeDelta += new Vector2(0.0f, permissionTwoButtonVerticalPanelText[i].preferredHeight);
            }
        } else if (permissionThreeButtonVerticalPanel.gameObject.activeSelf) {
            for (int i = 0; i < permissionThreeButtonVerticalPanelText.Length; i++) {
                mRectNoticeBoard.sizeDelta += new Vector2(0.0f, permissionThreeButtonVerticalPanelText[i].preferredHeight +10.0f);
            }
        } else {
            mRectNoticeBoard.sizeDelta += new Vector2(0.0f, 0.0f);
        }
    }

    private void AdjustRectOfScrollView() {
        if (permissionDetailScrollView == null) return;
        // Example: detail text 80 high gives an 80-high view with no scrolling. Text 250 high
        // gives a 100-high scrolling view.
        if (permissionSubText.preferredHeight <= MAX_SCROLLVIEW_SHOW_LIMIT) {
            permissionDetailScrollView.vertical = false;
            permissionDetailScrollView.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(permissionDetailScrollView.gameObject.GetComponent<RectTransform>().sizeDelta.x, permissionSubText.preferredHeight);
        } else {
            permissionDetailScrollView.vertical = true;
            permissionDetailScrollView.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(permissionDetailScrollView.gameObject.GetComponent<RectTransform>().sizeDelta.x, MAX_SCROLLVIEW_SHOW_LIMIT);
        }
        // The content always takes the full text height, so the scroll range covers the whole
        // text.
        permissionDetailScrollView.content.sizeDelta = new Vector2(0, permissionSubText.preferredHeight);
    }

    /// <summary>
    /// Only an exactly empty string is rejected here. The two keys are passed deny first and allow
    /// second, so they land at positions 0 and 1 of the two-button labels.
    /// </summary>
    private void SetContent(String permissionJson) {
        if (permissionJson == string.Empty) {
            VRLog.w(TAG, "SetContentQ permissionJson empty");
            return;
        }
        PermissionDialogData dialogData = JsonUtility.FromJson<PermissionDialogData>(permissionJson);

        SetInformationText(ProcessJsonElements(dialogData.mPermissionIndex),
                           ProcessJsonElements(dialogData.mPermissionGuide),
                           ProcessJsonElements(dialogData.mPermissionDetail),
                           new string[] { ProcessJsonElements(dialogData.mDeny), ProcessJsonElements(dialogData.mAllow) });
    }

    /// <summary>
    /// Null, empty and whitespace-only values become empty; any other value is returned untrimmed.
    /// For example, " Allow " stays " Allow ".
    /// </summary>
    private string ProcessJsonElements(string jsonElement) {
        if(string.IsNullOrEmpty(jsonElement)) {
            VRLog.w(TAG, "ProcessJsonElements param empty, jsonElement is null or empty");
            return string.Empty;
        }
        return string.IsNullOrEmpty(jsonElement.Trim()) ? string.Empty : jsonElement;
    }

    private void SetInformationText(string indexStr, string permissionStr, string permissionSubStr,
                                    string cancelStr, string confirmStr) {
        if(!String.IsNullOrEmpty(permissionSubText.text)) {
            Transform subText = transform.Find("NoticeBoard/PermissionSubtext");
            if (subText != null) {
                var go = subText.gameObject;
                go.SetActive(true);
                mIsDetailShown = go.activeSelf;
            }
        }
        permissionIndexText.text = indexStr;
        permissionText.text = permissionStr;
        permissionSubText.text = permissionSubStr;
        cancelText.text = cancelStr;
        confirmText.text = confirmStr;
        // Recomputes the height at once rather than waiting for the next Update.
        AdjustRectOfNoticeBoard();
    }

    private void SetContentQ(String permissionJson) {
        if (permissionJson == string.Empty) {
            VRLog.w(TAG, "SetContentQ permissionJson empty");
            return;
        }
        PermissionDialogDataQ dialogData = JsonUtility.FromJson<PermissionDialogDataQ>(permissionJson);
        VRLog.w(TAG, "SetContent mPermissionDetail: " + dialogData.mPermissionDetail + "SetContent mPermissionGuide: " + dialogData.mPermissionGuide +
                     "SetContent mPermissionIndex: " + dialogData.mPermissionIndex + "SetContent mPermissionName: " + dialogData.mPermissionName);
        // The keys come straight from the JSON without ProcessJsonElements, so empty entries reach
        // the keys overload, which hides their labels.
        SetInformationText(ProcessJsonElements(dialogData.mPermissionIndex),
                           ProcessJsonElements(dialogData.mPermissionGuide),
                           ProcessJsonElements(dialogData.mPermissionDetail),
                           dialogData.mPermissionKeys);
    }

    /// <summary>
    /// Editor-only fixed content. Its three keys always select the three-button vertical panel.
    /// </summary>
    private void SetContent() {
        SetInformationText("dialogData.mPermissionIndex", "dialogData.mPermissionGuide", "dialogData.mPermissionGuide",
                           new string[] {"allow", "refuse", "abande"});
    }

    private void SetInformationText(string indexStr, string permissionStr, string permissionSubStr,
                                    string[] permissionKeys) {
        permissionIndexText.text = indexStr;
        // Guide and detail are trimmed, but the index is not. Every caller passes non-null
        // strings, because ProcessJsonElements returns empty rather than null.
        permissionText.text = permissionStr.Trim();
        permissionSubText.text = permissionSubStr.Trim();
        bool isLongText = false;
        // mIsDetailShown switches the height calculation to include the scroll view.
        if (!permissionSubText.text.Equals(string.Empty)) {
            permissionDetailScrollView.gameObject.SetActive(true);
            mIsDetailShown = permissionDetailScrollView.gameObject.activeSelf;
        }
        // Returning here skips panel activation and the immediate resize. Update still resizes the
        // board on the next frame.
        if (permissionKeys.Length < PERMISSION_KEYS_MIN) {
            VRLog.e(TAG,"SetInformationText keys keys.Length < PERMISSION_KEYS_MIN, failed");
            return;
        }
        // If any key is at or above MIN_TITLE_LEN_LIMIT, isLongText is set. It matters only in the
        // two-key layout.
        foreach (String item in permissionKeys) {
            if (Utils.GetTextPreferredWidth(item) >= MIN_TITLE_LEN_LIMIT) {
                isLongText = true;
            }
        }

        VRLog.w(TAG, "SetInformationText permissionKeys.Length:  "  + permissionKeys.Length);
        for (int i = 0; i < permissionKeys.Length; i++) {
            VRLog.w(TAG, "SetInformationText keys:  i: " + i + permissionKeys[i]);
            // An empty key hides the label at its position in all three label arrays. Each array
            // must therefore be at least as long as permissionKeys.
            if (string.IsNullOrEmpty(permissionKeys[i])) {
                VRLog.w(TAG, "SetInformationText keys:  i: " + i + " IsNullOrEmpty");
                permissionTwoButtonPanelText[i].transform.gameObject.SetActive(false);
                permissionTwoButtonVerticalPanelText[i].transform.gameObject.SetActive(false);
                permissionThreeButtonVerticalPanelText[i].transform.gameObject.SetActive(false);
            }
            // Example: keys "Deny" and "Allow", both under 150, select the horizontal panel. If
            // either reaches 150, the vertical two-button panel is used with labels clipped to
            // 340. Three keys always use the three-button panel. Panel activation repeats on every
            // iteration with the same outcome.
            if (permissionKeys.Length <= PERMISSION_KEYS_MIN) {
                if (isLongText) {
                    permissionTwoButtonVerticalPanelText[i].text = permissionKeys[i];
                    permissionTwoButtonVerticalPanelText[i].text = Utils.GetLimitWidthClippedStr(permissionKeys[i], MAX_TITLE_LEN_LIMIT);
                    permissionTwoButtonVerticalPanel.gameObject.SetActive(true);
                    permissionTwoButtonPanel.gameObject.SetActive(false);
                    permissionThreeButtonVerticalPanel.gameObject.SetActive(false);
                } else {
                    permissionTwoButtonPanelText[i].text = permissionKeys[i];
                    permissionTwoButtonVerticalPanelText[i].text = Utils.GetLimitWidthClippedStr(permissionKeys[i], MIN_TITLE_LEN_LIMIT);
                    permissionTwoButtonVerticalPanel.gameObject.SetActive(false);
                    permissionTwoButtonPanel.gameObject.SetActive(true);
                    permissionThreeButtonVerticalPanel.gameObject.SetActive(false);
                }
            } else {
                permissionThreeButtonVerticalPanelText[i].text = permissionKeys[i];
                permissionThreeButtonVerticalPanelText[i].text = Utils.GetLimitWidthClippedStr(permissionKeys[i], MAX_TITLE_LEN_LIMIT);
                permissionTwoButtonVerticalPanel.gameObject.SetActive(false);
                permissionTwoButtonPanel.gameObject.SetActive(false);
                permissionThreeButtonVerticalPanel.gameObject.SetActive(true);
            }
        }
        AdjustRectOfNoticeBoard();
    }

    /// <summary>
    /// Runs once from Start. Each call adds listeners without removing earlier ones, so a second
    /// call would fire every handler twice.
    /// </summary>
    private void AddPermissionButtonListener() {
        DistinguishingPermissionButtonMethd(permissionTwoButtonVerticalPanelText);
        DistinguishingPermissionButtonMethd(permissionTwoButtonPanelText);
        DistinguishingPermissionButtonMethd(permissionThreeButtonVerticalPanelText);
    }

    /// <summary>
    /// Each Button is taken from the parent of its label Text, which must carry one. The label's
    /// position i selects the click type through the switch.
    /// </summary>
    private void DistinguishingPermissionButtonMethd(Text[] permissionButtonText) {
        for (int i = 0; i < permissionButtonText.Length; i++) {
            permissionButtonText[i].transform.parent.GetComponent<Button>().onClick.AddListener(delegate {OnAgreeClickedQ(LABEL_ALLOW_ALWAYS_BUTTON); });
            switch (i) {
                case LABEL_ALLOW_BUTTON:
                    permissionButtonText[i].transform.parent.GetComponent<Button>().onClick.AddListener(delegate { OnAgreeClickedQ(LABEL_ALLOW_BUTTON); });
                    break;
                case LABEL_ALLOW_ALWAYS_BUTTON:
                    if (permissionThreeButtonVerticalPanel.gameObject.activeSelf) {
                        permissionButtonText[i].transform.parent.GetComponent<Button>().onClick.AddListener(delegate { OnAgreeClickedQ(LABEL_ALLOW_ALWAYS_BUTTON); });
                    } else {
                        permissionButtonText[i].transform.parent.GetComponent<Button>().onClick.AddListener(delegate { OnAgreeClickedQ(LABEL_ALLOW_ALWAYS_BUTTON); });
                    }
                    break;
                case LABEL_ALLOW_FOREGROUND_BUTTON:
                case LABEL_DENY_BUTTON:
                case LABEL_DENY_AND_DONT_ASK_AGAIN_BUTTON:
                    permissionButtonText[i].transform.parent.GetComponent<Button>().onClick.AddListener(delegate { OnAgreeClickedQ(LABEL_ALLOW_FOREGROUND_BUTTON); });
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The type is stored before the repeat-click check, and the callback reads it only when it
    /// runs. The value sent is therefore whichever click came last before the callback.
    /// </summary>
    private void OnAgreeClickedQ(int type) {
        permissionClickType = type;

        if (mIsClickedPermission) {
            VRLog.i(TAG, "Already clicked in this scene, ignore.");
            return;
        }
        mIsClickedPermission = true;
        // Only the first click reaches here. It unloads the permission scene and reports the
        // stored type once the unload callback runs.
        WalleXSceneManager.Instance.UnloadPermissionScene(() => {
            VRLog.i(TAG, "WalleXSceneManager permissionClickType: " + permissionClickType);
            ConnectAndroid.onPermissionButtonClicked(permissionClickType);
        });
    }
}
