
/*
 * Relays pointer enter, exit and hover events to the LastOpenedAppPanel on its first child,
 * fetched once in Start. A click becomes a call to the panel's OnClick, and the event data is
 * dropped.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class LastOpenedCrossLayerPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IHallidayHoverEvent
{
    private const string TAG = "LastOpenedCrossLayerPanelController";

    private LastOpenedAppPanel mLastOpenedPanel;

    private void Start()
    {
        mLastOpenedPanel = transform.GetChild(0).GetComponent<LastOpenedAppPanel>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mLastOpenedPanel.OnPointerEnter(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mLastOpenedPanel.OnPointerExit(eventData);
    }

    public void HandleEvent(PointerEventData data)
    {
        mLastOpenedPanel.HandleEvent(data);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        mLastOpenedPanel.OnClick();
    }
}
