// Stands in for the headset's VR SDK (HVRCORE): its enums. Several SDK generations are mixed in the
// launcher, so each enum holds every name the launcher uses, from all of them.
namespace HVRCORE
{
    /// <summary>
    /// Controller buttons. The SDK generations give one key several names: those names share a value here, so
    /// pressing one presses them all.
    /// </summary>
    public enum ButtonType
    {
        CONTROLLER_BUTTON_NONE,
        HomeButton,
        BT_HOME = HomeButton,
        HVR_BUTTON_HOME = HomeButton,
        AppButton,
        Back = AppButton,
        HVR_BUTTON_APP = AppButton,
        CONTROLLER_BUTTON_MENU = AppButton,
        TriggerButton,
        Trigger = TriggerButton,
        CONTROLLER_BUTTON_TRIGGER = TriggerButton,
        Touchpad,
        HVR_BUTTON_TOUCHPAD = Touchpad,
        Grip,
        RedButton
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
