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
    /// Controller states. The default (0) is NotInitialized, the state of a controller nobody set up. The SDK
    /// generations' names for a working controller (Ready, CONTROLLER_STATUS_OK, HVR_CONTROLLER_STATUS_RUNNING)
    /// share a value, as the button names do.
    /// </summary>
    public enum ControllerStatus
    {
        NotInitialized,
        NotConnected,
        Scanning,
        PairNotSupported,
        Ready,
        CONTROLLER_STATUS_OK = Ready,
        HVR_CONTROLLER_STATUS_RUNNING = Ready,
        kControllerStatus3Dof
    }

    /// <summary>
    /// Helmet models; 0 is no model. The launcher's own log lines read "1 means Walle, 2 means WalleX" for
    /// HELMET_WALLE and Walle, and list the older SDK's models as HVR_HELMET_FIRST_GEN, HVR_HELMET_SECOND_GEN,
    /// HVR_HELMET_NOT_FOUND, HVR_HELMET_UNKNOWN, an enum from 0: the second generation is 1, Walle (the Vr2
    /// helmet). Model 2, WalleX, is Halliday and has no name the launcher uses.
    /// </summary>
    public enum HelmetModel
    {
        HELMET_WALLE = 1,
        Walle = 1,
        HVR_HELMET_SECOND_GEN = Walle
    }

    public enum StatusCode
    {
        SUCCESS
    }
}
