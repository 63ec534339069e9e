/*
 * One clickable block of the brightness bar: it keeps the index given at registration and passes
 * it to its listeners on click, switches its Image between the on and white colors when asked, and
 * sets an Animator hover flag on pointer enter and exit. The event, Image and Animator are all set
 * up in Awake, so registration and the color methods depend on Awake having run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/*****
 * Brightness block up
 * *****/
public class BrightnessBlockController : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    private int mBlockIndex;

    private class IntUnityEvent : UnityEvent<int>
    {
    }

    private UnityEvent<int> mPointerEvent;

    protected Image mImage;

    private Animator btnScale;
    /// <summary>
    /// Hashing the parameter name once avoids a string lookup on every SetBool.
    /// </summary>
    private static int IS_HOVERED = Animator.StringToHash("isHovered");

    void Awake()
    {
        mPointerEvent = new IntUnityEvent();
        mImage = GetComponent<Image>();
        btnScale = GetComponent<Animator>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Each call adds another listener and overwrites the index, so registering twice makes one
    /// click invoke the action twice with the latest index.
    /// </summary>
    public void RegisterActions(int index, UnityAction<int> action)
    {
        mPointerEvent.AddListener(action);
        mBlockIndex = index;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("Click brightness block " + mBlockIndex);
        mPointerEvent.Invoke(mBlockIndex);
    }

    public void ChangeToFilledState()
    {
        mImage.color = Define.SETTINGS_UI_ON_COLOR;
    }

    public void ChangeToBlankState()
    {
        mImage.color = Define.SETTINGS_UI_WHITE_COLOR;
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
