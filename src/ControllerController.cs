/*
 * Polls the first controller's status at the fixed interval Define.UPDATE_TIME and recolors a
 * status icon to match. While the status is OK, the linked left-hand-mode button stays white and
 * its LeftHandUIController stays enabled. Any other status greys out both the icon and the button
 * and disables that controller script.
 */
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;

public class ControllerController : UIBaseController
{
    private const string TAG = "ControllerController";

    public Transform mLeftHandButton;
    protected ControllerStatus mControllerStatus;

    public override void Start()
    {
        base.Start();
        // Calls UpdateControllerState by name right away and then repeatedly. CancelInvoke in
        // OnDestroy stops this when the object is destroyed.
        InvokeRepeating("UpdateControllerState", 0.0f, Define.UPDATE_TIME);
    }

    public void OnDestroy()
    {
        CancelInvoke();
    }

    public void UpdateControllerState()
    {
        VRLog.d(TAG, "Update controller state", false);
        mControllerStatus = HVRControllerWrapper.GetFirstController().GetControllerStatus();
        VRLog.i(TAG, "Controller state is " + mControllerStatus);
        RefreshUI();
    }

    public override void RefreshUI()
    {
        // This override ignores the inherited mState entirely; only the polled controller status
        // decides the colors.
        switch (mControllerStatus)
        {
        case ControllerStatus.CONTROLLER_STATUS_OK:
            mImage.color = Define.SETTINGS_UI_STATUS_BAR_ON_COLOR;
            mLeftHandButton.GetComponent<Image>().color = Define.SETTINGS_UI_WHITE_COLOR;
            mLeftHandButton.GetComponent<LeftHandUIController>().enabled = true;
            break;
        default:
            mImage.color = Define.SETTINGS_UI_OFF_COLOR;
            mLeftHandButton.GetComponent<Image>().color = Define.SETTINGS_UI_OFF_COLOR;
            mLeftHandButton.GetComponent<LeftHandUIController>().enabled = false;
            break;
        }
    }
}
