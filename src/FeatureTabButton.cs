/*
 * Gives a tab button hover and click feedback. Entering plays the shared hover sound and sets the
 * Animator's isHovered flag, leaving clears the flag, and a click plays the click sound. Down and
 * up events are accepted but do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FeatureTabButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private Animator mAnimator;
    /// <summary>
    /// Hashed once and shared by every instance, so SetBool never rehashes the parameter name.
    /// </summary>
    private static int IS_HOVERED = Animator.StringToHash("isHovered");
    public void Start()
    {
        mAnimator = GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Controller3Dof.Instance.PlayHoverSound();
        mAnimator.SetBool(IS_HOVERED, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mAnimator.SetBool(IS_HOVERED, false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Controller3Dof.Instance.PlayClickSound();
    }
}
