// Stands in for the headset's VR SDK (HVRCORE): a helper built around one controller. The launcher only
// builds it, so it only holds the controller.
namespace HVRCORE
{
    public class HVRControllerUtils
    {
        private readonly IController mController;

        public HVRControllerUtils(IController controller)
        {
            mController = controller;
        }
    }
}
