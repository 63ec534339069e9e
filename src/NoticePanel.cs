/*
 * Resizes the notice board every frame so its height fits the theme, text and list children
 * stacked inside it, plus a fixed margin. The outer board object is then given the same size.
 */
using UnityEngine;

public class NoticePanel : MonoBehaviour
{
    //These rects are transforms of different parts -  in the panel
    private RectTransform rectNotice;
    private RectTransform rectNoticeBoard;
    private RectTransform rectNoticeBoardTheme;
    private RectTransform rectNoticeBoardText;
    private RectTransform rectNoticeBoardList;
    private RectTransform rectNoticeBoardComfirmbar;
    private const float NOTICEBOARD_RECT_WIDTH = 245;
    private const float NOTICEBOARD_RECT_HEIGHT = 170;
    /// <summary>
    /// This constant and the two around it are the fixed sizes of the board layout;
    /// NOTICEBOARD_RECT_HEIGHT is the margin added in the height calculation.
    /// </summary>
    private const float NOTICEBOARDSUBTEXT_RECT_HEIGHT = 196;
    private const float RECT_RATIO = 0.35F;
    private const float RECT_DISPLAY_DELAY = 0.1f;

    private const string TAG_NOTICE_BOARD = "SettingsScene UpdateNotificationNoticeBoardManager.cs: ";

    // Use this for initialization
    void Start()
    {
        VRLog.d("BelleMex_" + TAG_NOTICE_BOARD, "Update Notice Board Start", true);
        // rectNotice is the outer NoticeBoard object and rectNoticeBoard its inner child of the
        // same name. All of these paths must exist under this panel.
        rectNotice = this.transform.Find("NoticeBoard").gameObject.GetComponent<RectTransform>();
        rectNoticeBoard = this.transform.Find("NoticeBoard/NoticeBoard").gameObject.GetComponent<RectTransform>();
        rectNoticeBoardTheme = this.transform.Find("NoticeBoard/NoticeBoardTheme").gameObject.GetComponent<RectTransform>();
        rectNoticeBoardText = this.transform.Find("NoticeBoard/NoticeBoardText").gameObject.GetComponent<RectTransform>();
        rectNoticeBoardList = this.transform.Find("NoticeBoard/NoticeBoardList").gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        AdjustRectOfNoticeBoard();
    }


    private void AdjustRectOfNoticeBoard()
    {
        // The width is kept and the height becomes the sum of the child heights plus
        // NOTICEBOARD_RECT_HEIGHT. Heights of 100, 60 and 40 give 100 + 60 + 40 + 170 = 370.
        rectNoticeBoard.sizeDelta = new Vector2(rectNoticeBoard.sizeDelta.x, rectNoticeBoardList.sizeDelta.y +
            rectNoticeBoardText.sizeDelta.y + rectNoticeBoardTheme.sizeDelta.y + NOTICEBOARD_RECT_HEIGHT);
        // The outer rect copies the inner rect's size, width included, so both stay the same size.
        rectNotice.sizeDelta = rectNoticeBoard.sizeDelta;
    }
}
