/*
 * Event-system handler interface with one HandleEvent method taking pointer data.
 */
using UnityEngine.EventSystems;

public interface IHallidayHoverEvent : IEventSystemHandler
{
    void HandleEvent(PointerEventData data);
}
