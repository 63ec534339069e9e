using UnityEngine;

/// <summary>
/// onStartAnimation Controller
///</summary>
public class OnStartAnimationController : MonoBehaviour
{
    /// <summary>
    /// Class tag.
    /// </summary>
    private const string TAG = "OnStartAnimationController";

    /// <summary>
    /// carousel poster panels.
    /// </summary>
    [SerializeField] private Transform[] carouselPanels;

    /// <summary>
    /// signalBar panel.
    /// </summary>
    [SerializeField] private Transform signalBarPanelCanvas;

    /// <summary>
    /// Last opened app panels Canvas.
    /// </summary>
    [SerializeField] private Transform lastOpenedAppsCanvas;

    /// <summary>
    /// footer panel.
    /// </summary>
    [SerializeField] private Transform footerCanvas;

    /// <summary>
    /// The animator is only fetched here. Nothing in this class drives it, and the serialized
    /// transforms are not read.
    /// </summary>
    private Animator mAnimator;

    private void Start()
    {
        mAnimator = transform.GetComponent<Animator>();
    }

    void Update()
    {
    }
}
