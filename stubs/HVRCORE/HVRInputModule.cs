// Stands in for the headset's VR SDK: its gaze input module, in the global namespace as the launcher uses
// it. The engine stand-in's host drives the gaze pointer, so this only hands out its data.
using StandIn;
using UnityEngine.EventSystems;

public class HVRInputModule : BaseInputModule
{
    /// <summary>The gaze pointer's current event data (StandIn.EngineHost.Pointer).</summary>
    public PointerEventData GetLookData()
    {
        return EngineHost.Pointer;
    }
}
