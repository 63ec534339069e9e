/*
 * Event-system handler interface receiving a hover callback with pointer event data.
 */
using UnityEngine.EventSystems;

public interface IHVRHoverHandle : IEventSystemHandler
{
    void OnHvrPointerHover(PointerEventData eventData);
}
