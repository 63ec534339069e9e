/*
 * Gives a title element pointer feedback: entering plays the hover sound and sets the Animator's
 * "isHovered" bool, exiting clears it, and clicking plays the click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 标题组件转向控制器。
/// </summary>
public class TitleHoverController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {

    private Animator mAnimator;

    private readonly int mIsFocusHash = Animator.StringToHash("isHovered");

    private void Awake() {
        // Needs an Animator on this object; each pointer enter and exit goes through it.
        mAnimator = transform.GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData) {
        Controller3Dof.Instance.PlayHoverSound();
        mAnimator.SetBool(mIsFocusHash, true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        mAnimator.SetBool(mIsFocusHash, false);
    }

    public void OnPointerClick(PointerEventData eventData) {
        Controller3Dof.Instance.PlayClickSound();
    }

    public void OnPointerDown(PointerEventData eventData) {

    }

    public void OnPointerUp(PointerEventData eventData) {

    }
}
