// Stands in for the headset's VR SDK: the component, in the global namespace as the launcher uses it, that
// hands the gaze pointer's enter, exit and click on its GameObject to delegates.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class HVREventListener : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Action<GameObject> onEnter;
    public Action<GameObject> onExit;
    public Action<GameObject> onClick;

    /// <summary>The listener on go, added the first time it is asked for.</summary>
    public static HVREventListener Get(GameObject go)
    {
        HVREventListener listener = go.GetComponent<HVREventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<HVREventListener>();
        }
        return listener;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(gameObject);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
