/*
 * Generic button behavior that sets the Animator's isHovered flag while the pointer is over the
 * object. Down and up do nothing, and click is virtual with an empty body, so subclasses supply
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonBaseController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private const string TAG = "ButtonBaseController";

    private Animator mBtnScale;
    private static int IS_HOVERED = Animator.StringToHash("isHovered");

    public void Start()
    {
        // Fetched in Start rather than Awake, so a pointer event before Start, or on an object
        // without an Animator, finds it null and only logs a warning.
        mBtnScale = GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (mBtnScale == null)
        {
            VRLog.w(TAG, "OnPointerEnter can not get mBtnScale Animator");
            return;
        }
        mBtnScale.SetBool(IS_HOVERED, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (mBtnScale == null)
        {
            VRLog.w(TAG, "OnPointerExit can not get mBtnScale Animator");
            return;
        }
        mBtnScale.SetBool(IS_HOVERED, false);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Empty here; click behavior comes from a subclass override.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {

    }
}
