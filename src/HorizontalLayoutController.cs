using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forces an immediate layout rebuild on enable and when the app resumes, so child positions are
/// correct without waiting a frame.
/// </summary>
public class HorizontalLayoutController : MonoBehaviour
{
    private RectTransform RectTransform;

    private void Awake()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only on resume; pausing does nothing.
        if (!pauseStatus)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTransform);
        }
    }

    private void OnEnable()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(RectTransform);
    }
}
