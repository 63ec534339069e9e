/*
 * Drives a hover highlight on a pointer-targeted object: entering plays the shared hover sound and
 * sets the Animator's "isHovered" bool, and exiting clears it. Click, down and up are received but
 * do nothing here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 选中边框控制器。
/// </summary>
public class HoverController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {

    private Animator mAnimator;

    private readonly int mIsFocusHash = Animator.StringToHash("isHovered");

    private void Awake() {
        // Requires an Animator on this same object, since both enter and exit write to it.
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
        // 在三自由度弹窗类里面执行点击音效
    }

    public void OnPointerDown(PointerEventData eventData) {

    }

    public void OnPointerUp(PointerEventData eventData) {

    }
}
