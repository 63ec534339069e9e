// Stands in for the headset's VR SDK (HVRCORE): the plugin's static calls. Answers come from
// StandIn.Headset; what the launcher sets is kept there.
using StandIn;

namespace HVRCORE
{
    public static class HVRPluginCore
    {
        /// <summary>Whether a phone serves as the controller, as the start or a test set (Headset.PhoneController).</summary>
        public static bool IsPhoneController()
        {
            HVRLayoutCore.EnsureCameras();
            return Headset.PhoneController;
        }

        /// <summary>Whether the phone's screen is on, as the start or a test set (Headset.ScreenOn).</summary>
        public static bool IsScreenOn()
        {
            HVRLayoutCore.EnsureCameras();
            return Headset.ScreenOn;
        }

        /// <summary>Zeroes the head's yaw, keeping its pitch and roll.</summary>
        public static void HVR_ResetSensorYaw()
        {
            HVRLayoutCore.EnsureCameras();
            Headset.ResetHeadYaw();
        }

        /// <summary>Keeps the clip planes in Headset.ClipNear and Headset.ClipFar.</summary>
        public static void HVR_SetClipPlaneParams(float near, float far)
        {
            HVRLayoutCore.EnsureCameras();
            Headset.ClipNear = near;
            Headset.ClipFar = far;
        }
    }
}
