// Stands in for the headset's VR SDK (HVRCORE): its enums. Several SDK generations are mixed in the
// launcher, so each enum holds every name the launcher uses, from all of them.
namespace HVRCORE
{
    /// <summary>
    /// Controller buttons. Each name is its own button here: pressing one does not press the names the
    /// other SDK generations give the same key.
    /// </summary>
    public enum ButtonType
    {
        CONTROLLER_BUTTON_NONE,
        AppButton,
        BT_HOME,
        Back,
        CONTROLLER_BUTTON_MENU,
        CONTROLLER_BUTTON_TRIGGER,
        Grip,
        HVR_BUTTON_APP,
        HVR_BUTTON_HOME,
        HVR_BUTTON_TOUCHPAD,
        HomeButton,
        RedButton,
        Touchpad,
        Trigger,
        TriggerButton
    }

    /// <summary>
    /// Controller states. The default (0) is NotInitialized, the state of a controller nobody set up.
    /// </summary>
    public enum ControllerStatus
    {
        NotInitialized,
        NotConnected,
        Scanning,
        PairNotSupported,
        Ready,
        CONTROLLER_STATUS_OK,
        HVR_CONTROLLER_STATUS_RUNNING,
        kControllerStatus3Dof
    }

    /// <summary>
    /// Helmet models. The launcher's own log lines read "1 means Walle" for HELMET_WALLE and Walle, and list
    /// HVR_HELMET_FIRST_GEN, HVR_HELMET_SECOND_GEN from 1 on; 0 is no model.
    /// </summary>
    public enum HelmetModel
    {
        HELMET_WALLE = 1,
        Walle = 1,
        HVR_HELMET_SECOND_GEN = 2
    }

    public enum StatusCode
    {
        SUCCESS
    }
}
