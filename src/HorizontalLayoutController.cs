/*
 * Forces an immediate layout rebuild of this RectTransform each time the object is enabled and
 * each time the app resumes from pause. This way, sizes are recomputed at once instead of at the
 * next layout pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalLayoutController : MonoBehaviour
{
    private RectTransform mRectTransform;

    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(mRectTransform);
        }
    }

    private void OnEnable()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(mRectTransform);
    }
}
