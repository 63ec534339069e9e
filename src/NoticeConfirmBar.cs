/*
 * Confirm button of the notice board. A click clears its flag and asks NoticeManager to reset the
 * animator flag, which closes the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NoticeConfirmBar : ButtonBaseController
{
    public bool mPanelSwitch;

    public override void OnPointerClick(PointerEventData eventData)
    {
        mPanelSwitch = false;
        NoticeManager.Instance.SetBoolToClosePanel();
    }
}
