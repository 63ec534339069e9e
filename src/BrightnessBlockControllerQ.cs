/*
 * One selectable brightness block: when clicked it passes its own index to every registered
 * listener. On request it switches its Image color between a filled color and a blank color, and
 * it sets the Animator's isHovered flag while the pointer is over it. Awake creates the event and
 * caches the Image and Animator, so RegisterActions and the color methods have to run after Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.UI;

public class BrightnessBlockControllerQ : MonoBehaviour,
    IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Concrete int event type that Awake instantiates for mPointerEvent.
    /// </summary>
    private class IntUnityEvent : UnityEvent<int>
    {
    }

    const string TAG = "BrightnessBlockControllerQ";
    
    private UnityEvent<int> mPointerEvent;
    private int mBlockIndex;

    protected Image mImage;
    private static int IS_HOVERED = Animator.StringToHash("isHovered");
    private Animator btnScale;

    private void Awake()
    {
        mPointerEvent = new IntUnityEvent();
        mImage = GetComponent<Image>();
        btnScale = GetComponent<Animator>();
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Each call adds one more listener but overwrites the index, so every listener receives the
    /// index from the last registration.
    /// </summary>
    public void RegisterActions(int index, UnityAction<int> action)
    {
        mPointerEvent.AddListener(action);
        mBlockIndex = index;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        VRLog.d(TAG, "Click brightness block " + mBlockIndex);
        mPointerEvent.Invoke(mBlockIndex);
    }

    public void ChangeToFilledState()
    {
        mImage.color = Define.SETTINGS_UI_ON_COLOR;
    }

    public void ChangeToBlankState()
    {
        mImage.color = Define.SETTINGS_UI_WHITE_COLOR_NEW;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        btnScale.SetBool(IS_HOVERED, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        btnScale.SetBool(IS_HOVERED, false);
    }
}
