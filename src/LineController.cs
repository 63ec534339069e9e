/*
 * Each frame, takes the current look pointer data from the assigned input module. When the raycast
 * hit object has an IHallidayHoverEvent component, it passes that data to the component's
 * HandleEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class LineController : MonoBehaviour
{
    [SerializeField]
    private HVRInputModule inputModule;

    // Use this for initialization
    void Start()
    {

    }

    private void Update()
    {
        // With no module assigned in the inspector, Update does nothing.
        if (inputModule == null)
            return;
        PointerEventData pointerData = inputModule.GetLookData();
        if (pointerData != null)
        {
            if (pointerData.pointerCurrentRaycast.gameObject != null)
            {
                if (pointerData.pointerCurrentRaycast.gameObject.GetComponent<IHallidayHoverEvent>() != null)
                {
                    pointerData.pointerCurrentRaycast.gameObject.GetComponent<IHallidayHoverEvent>().HandleEvent(pointerData);
                }
            }
        }
    }
}
