/*
 * Shows a permission review board listing an app's unreviewed and reviewed permission groups,
 * parsed from ConnectAndroid's JSON. Awake caches the board rect and its starting width. Start
 * fills the title, the stop-request text and the group list, then sizes the board once from the
 * texts' preferred heights. It places the three texts relative to the board's centre.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public class PermissionReviewBoardManager : BoardManager {

    private static readonly string TAG = "PermissionReviewBoardManager";
    /// <summary>
    /// Padding added to the summed text heights. The other three values are vertical offsets from
    /// the board's half height, used when placing the title, the group list and the stop-request
    /// text.
    /// </summary>
    private const float REVIEW_BOARD_SPACE_HEIGHT = 138.0f;
    private const float TITLE_SPACE_HEIGHT = 24.0f;
    private const float PERMISSION_SPACE_HEIGHT = 90.0f;
    private const float SUBTITLE_SPACE_HEIGHT = 82.0f;
    private const float HALF = 0.5f;
    private static readonly string EMPTY_STRING = "";

    [SerializeField]
    private Text AppName;

    [SerializeField]
    private Text ReviewedAndUnReviewedGroup;

    [SerializeField]
    private Text SetStopRequest;

    private float mNoticeboardRectWidthInit;
    private RectTransform mRectNoticeBoard;

    /// <summary>
    /// Prefixed to groups at even running positions.
    /// </summary>
    private static readonly string sSpacer = "·";
    private static readonly string sQuotationMark = "\"";

    private void SetContentReview(String permissionJson) {
        // An empty string leaves the texts and the list as they were before this call.
        if (permissionJson == string.Empty) {
            return;
        }

        VRLog.w(TAG, "permissionJson original is : " + permissionJson);
        PermissionDialogDataReview dialogData = JsonUtility.FromJson<PermissionDialogDataReview>(permissionJson);
        VRLog.w(TAG,

         "permissionJson dialogData.PackageName : " + dialogData.REVIEW_PERMISSIONS_KEY_PACKAGE_NAME +
         "\npermissionJson dialogData.AppName : " + dialogData.REVIEW_PERMISSIONS_KEY_APP_NAME +
         "\npermissionJson dialogData.GuideMessage : " + dialogData.REVIEW_PERMISSIONS_KEY_GUIDE_MSG +
         "\npermissionJson dialogData.UnReviewPermissionGroup : " + dialogData.REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS +
         "\npermissionJson dialogData.ReviewPermissionGroup : " + dialogData.REVIEW_PERMISSIONS_KEY_REVIEWED_PERMISSION_GROUPS +
         "\npermissionJson dialogData.UnReviewPermissionGroup.Length : " + dialogData.REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS.Length);

        StringBuilder stringBuilder = new StringBuilder(string.Empty);
        // The running position continues across both arrays. It counts every unreviewed entry,
        // including blank ones, but blank reviewed entries are skipped before counting. Example:
        // unreviewed "A","B","C" yields "A\n·B\nC\n", while "A","B" yields "A·B\n", because
        // position 1 equals length minus one and gets no newline.
        int indexCount = 0;
        foreach (string item in dialogData.REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS) {
            VRLog.w(TAG, "SetContentReview UnReviewedPermissionGroup: " + item);
            indexCount++;
            if (!string.IsNullOrEmpty(item.Trim())) {
                if (indexCount % 2 == 1) {
                    if (indexCount == dialogData.REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS.Length - 1) {
                        stringBuilder.Append(item);
                    } else {
                        stringBuilder.Append(item + "\n");
                    }
                } else {
                    stringBuilder.Append(sSpacer + item + "\n");
                }
            }
        }
        foreach (string item in dialogData.REVIEW_PERMISSIONS_KEY_REVIEWED_PERMISSION_GROUPS) {
            VRLog.w(TAG, "SetContentReview ReviewedPermissionGroup: " + item);
            if (string.IsNullOrEmpty(item.Trim())) {
                continue;
            }
            indexCount++;
            if (!string.IsNullOrEmpty(item.Trim())) {
                if (indexCount % 2 == 1) {
                    // The no-newline case compares against the combined length of both arrays
                    // minus one.
                    if (indexCount == dialogData.REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS.Length + dialogData.REVIEW_PERMISSIONS_KEY_REVIEWED_PERMISSION_GROUPS.Length - 1) {
                        stringBuilder.Append(item);
                    } else {
                        stringBuilder.Append(item + "\n");
                    }
                } else {
                    stringBuilder.Append(sSpacer + item + "\n");
                }
            }
        }
        SetInformationText(ProcessJsonElements(dialogData.REVIEW_PERMISSIONS_KEY_APP_NAME),
                           ProcessJsonElements(dialogData.REVIEW_PERMISSIONS_KEY_GUIDE_MSG),
                           stringBuilder);
        }

    private void SetInformationText(string appNameText, string guideMessageText, StringBuilder stringBuilder) {
        // Both labels come from ConnectAndroid.GetStringByName using named string resources. The
        // app name is passed in wrapped in double quotes.
        AppName.text = ConnectAndroid.GetStringByName(TAG + " SetInformationText() " + AppName.text, "application_toast_title",sQuotationMark + appNameText + sQuotationMark, Utils.IsSquareCharacter());
        SetStopRequest.text = ConnectAndroid.GetStringByName(TAG + " SetInformationText() " + SetStopRequest.text, "application_toast_subtitle", Utils.IsSquareCharacter());
        ReviewedAndUnReviewedGroup.text = stringBuilder.ToString();
    }

    private void Awake() {
        mRectNoticeBoard = transform.Find("NoticeBoard").gameObject.GetComponent<RectTransform>();
        // The width is captured once so that later resizing changes only the height.
        mNoticeboardRectWidthInit = mRectNoticeBoard.sizeDelta.x;
    }

    private void Start() {
        VRLog.w(TAG, "Permission review Start");
        SetContentReview(ConnectAndroid.GetPermissionJsonData());
        // Sizing runs once, after the content is set. There is no Update here, so later text
        // changes do not resize the board.
        AdjustRectOfNoticeBoard();
    }

    private void AdjustRectOfNoticeBoard() {
        if (null == mRectNoticeBoard) return;
        // Example: app name 40, group list 120 and stop text 30 give a height of 328 and a half
        // height of 164. The title goes to y 140, the list to y -(164-90-30) = -44, and the stop
        // text to y -82.
        mRectNoticeBoard.sizeDelta = new Vector2(mNoticeboardRectWidthInit, AppName.preferredHeight +
                  ReviewedAndUnReviewedGroup.preferredHeight + SetStopRequest.preferredHeight + REVIEW_BOARD_SPACE_HEIGHT);
        AppName.rectTransform.localPosition = new Vector3(0.0f, mRectNoticeBoard.sizeDelta.y * HALF - TITLE_SPACE_HEIGHT, 0.0f);
        ReviewedAndUnReviewedGroup.rectTransform.localPosition = new Vector3(0.0f, -(mRectNoticeBoard.sizeDelta.y * HALF - PERMISSION_SPACE_HEIGHT - SetStopRequest.preferredHeight), 0.0f);
        SetStopRequest.rectTransform.localPosition = new Vector3(0.0f, -(mRectNoticeBoard.sizeDelta.y * HALF - SUBTITLE_SPACE_HEIGHT), 0.0f);
    }

    private string ProcessJsonElements(string jsonElement) {
        // Whitespace-only values become empty; any other value passes through untrimmed.
        return string.IsNullOrEmpty(jsonElement.Trim()) ? string.Empty : jsonElement;
    }
}
