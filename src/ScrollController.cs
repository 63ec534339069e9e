/*
 * Scrolls a ScrollRect vertically to one end on touchpad swipes made while the pointer is over it.
 * A swipe only sets targetPos; Update then moves the normalized position 0.025 per frame until it
 * snaps onto the target. IsAvailable reports whether that motion has finished.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{
    private bool mIsFocus = false;

    private ScrollRect mScrollRect;

    /// <summary>
    /// Bottom target; in a ScrollRect a normalized value of 1 is the top and 0 the bottom.
    /// </summary>
    private const float MIN_SCROLL_POSITION = 0.0001f;
    private const float MAX_SCROLL_POSITION = 1.0f;
    private const float SCROLL_SPEED = 0.025f;
    /// <summary>
    /// Starts at the top, so a new list shows its first rows.
    /// </summary>
    private float targetPos = MAX_SCROLL_POSITION;
    private bool isAvalable = true;

    // Use this for initialization
    void Start()
    {
        mScrollRect = GetComponent<ScrollRect>();
    }

    // Update is called once per frame
    void Update()
    { 
        // Swipes are read only while focused, but movement toward the target goes on after the
        // pointer leaves.
        if (mIsFocus)
        {
            
            if(HVRControllerWrapper.GetFirstController().IsTouchpadSwipeUp()){
                targetPos = MIN_SCROLL_POSITION;
            }else if(HVRControllerWrapper.GetFirstController().IsTouchpadSwipeDown()){
                targetPos = MAX_SCROLL_POSITION;
            }
        }

        // The step is per frame, not per second: from 1 to 0.0001 takes 40 frames, and the last
        // step overshoots to 0 and snaps back to the target.
        if (mScrollRect.verticalNormalizedPosition > targetPos) {
      
            mScrollRect.verticalNormalizedPosition -= SCROLL_SPEED;
            if (mScrollRect.verticalNormalizedPosition <= targetPos) {
                mScrollRect.verticalNormalizedPosition = targetPos;
                isAvalable = true;
            } else {
                isAvalable = false;            
            } 
        } else if (mScrollRect.verticalNormalizedPosition < targetPos) {
            mScrollRect.verticalNormalizedPosition += SCROLL_SPEED;
            if (mScrollRect.verticalNormalizedPosition >= targetPos) {
                mScrollRect.verticalNormalizedPosition = targetPos;
                isAvalable = true;
            } else {
                isAvalable = false;            
            } 
        }
	    
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mIsFocus= true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mIsFocus = false;
    }

    /// <summary>
    /// True once the position has reached the target, and also before any scroll starts.
    /// </summary>
    public bool IsAvailable() {
        return isAvalable;
    }
}
