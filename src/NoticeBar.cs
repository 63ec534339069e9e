/*
 * Sizes the notice bar every frame to fit its "Notice" text child. A click marks the panel as
 * switched on and tells NoticeManager to set the animator flag that shows the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NoticeBar : ButtonBaseController
{
    private bool mPanelSwitch;

    private RectTransform rectNoticeBar;
    private RectTransform rectNoticeBarText;
    private float RECT_DISPLAY_DELAY = 0.1f;
    private float RECT_SCALE = 0.5f;
    private float RECT_TRANS = 50;

    // Use this for initialization
    private void Start()
    {
        base.Start();
        rectNoticeBar = gameObject.transform.gameObject.GetComponent<RectTransform>();
        rectNoticeBarText = gameObject.transform.Find("Notice").gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    private void Update()
    {
        AdjustRect();
    }

    private void AdjustRect()
    {
        // Width is half the text width plus RECT_TRANS, and height is RECT_TRANS. Text 300 wide
        // gives a bar of 300 × 0.5 + 50 = 200 by 50.
        rectNoticeBar.sizeDelta = new Vector2(rectNoticeBarText.sizeDelta.x * RECT_SCALE + RECT_TRANS, RECT_TRANS);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // The flag is never cleared in this class. It only records that the bar has been clicked
        // at least once.
        mPanelSwitch = true;
        NoticeManager.Instance.SetBoolToShowPanel();
    }

    public bool GetBoolToShowPanel()
    {
        return mPanelSwitch;
    }
}
