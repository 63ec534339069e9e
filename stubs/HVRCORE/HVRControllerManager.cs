// Stands in for the headset's VR SDK: its controller manager, in the global namespace as the launcher
// uses it. StandIn.Headset.Reset clears the mode.
public class HVRControllerManager
{
    /// <summary>Whether the controller is held in the left hand; the launcher writes it.</summary>
    public static bool m_IsLeftHandMode;
}
