/*
 * From Start it polls the first controller's status every Define.UPDATE_TIME seconds and sets the
 * colors of its own image and the left-hand button to match. When the controller is not running,
 * the left-hand button is grayed out and its LeftHandUIControllerQ component is disabled;
 * OnDestroy cancels the polling.
 */
using HVRCORE;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControllerControllerQ : UIBaseController
{
    public Transform mLeftHandButton;
    private ControllerStatus mControllerStatus;
    
    public override void Start()
    {
        base.Start();
        InvokeRepeating("UpdateControllerState", 0f, Define.UPDATE_TIME);
    }

    public void OnDestroy()
    {
        CancelInvoke();
    }

    public void UpdateControllerState()
    {
        Debug.Log("Update controller state");
        mControllerStatus = HVRControllerWrapper.GetFirstController().GetControllerStatus();
        Debug.Log("Controller state is " + mControllerStatus);
        RefreshUI();
    }

    /// <summary>
    /// Only the running status counts as available, and every other status uses the off colors.
    /// mImage is inherited from UIBaseController.
    /// </summary>
    public override void RefreshUI()
    {
        switch (mControllerStatus)
        {   //手柄可用状态
            case ControllerStatus.HVR_CONTROLLER_STATUS_RUNNING:
                mImage.color = Define.SETTINGS_UI_STATUS_BAR_ON_COLOR;
                mLeftHandButton.GetComponent<Image>().color = Define.SETTINGS_UI_WHITE_COLOR;
                mLeftHandButton.GetComponent<LeftHandUIControllerQ>().enabled = true;
                break;
            default:
                mImage.color = Define.SETTINGS_UI_OFF_COLOR;
                mLeftHandButton.GetComponent<Image>().color = Define.SETTINGS_UI_OFF_COLOR;
                mLeftHandButton.GetComponent<LeftHandUIControllerQ>().enabled = false;
                break;
        }
    }
}
