
/*
 * Forwards every pointer event it receives, plus HandleEvent from IHallidayHoverEvent, to the
 * FeaturedPanelControllerV3 on its first child, so input hitting this cross-layer panel reaches
 * that panel controller. Start must have run, and child 0 must carry the component, before any
 * event arrives.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// This script is for crosslayer featured panel.

public class FeaturedCrossLayerPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IHallidayHoverEvent
{
    private const string TAG = "FeaturedCrossLayerPanelController";
    private FeaturedPanelControllerV3 mFeaturedPanel;

    private void Start()
    {
        // Only the first child itself is searched, not its descendants.
        mFeaturedPanel = transform.GetChild(0).GetComponent<FeaturedPanelControllerV3>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        mFeaturedPanel.OnPointerClick(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mFeaturedPanel.OnPointerEnter(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mFeaturedPanel.OnPointerExit(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mFeaturedPanel.OnPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mFeaturedPanel.OnPointerUp(eventData);
    }

    public void HandleEvent(PointerEventData data)
    {
        mFeaturedPanel.HandleEvent(data);
    }

}
