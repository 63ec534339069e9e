/*
 * A brightness-change button that passes clicks to the listeners added through RegisterActions and
 * switches its own Image between a filled color and a blank color. On hover it sets the Animator's
 * isHovered flag and tints a separate front image. Awake creates the event and caches the
 * components, so registration has to come after Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class BrightnessChangeControllerQ : MonoBehaviour,
    IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    const string TAG = "BrightnessChangeControllerQ";

    /// <summary>
    /// Front image that takes the on color while hovered and goes back to white on exit. It must be
    /// assigned in the inspector.
    /// </summary>
    [SerializeField]
    private Image mFrontImage;
    
    private UnityEvent mPointerEvent;
    
    private static int IS_HOVERED = Animator.StringToHash("isHovered");
    private Animator btnScale;
    
    protected Image mImage;

    private void Awake()
    {
        mPointerEvent = new UnityEvent();
        mImage = GetComponent<Image>();
        btnScale = GetComponent<Animator>();
    }

    private void Start()
    {
        
    }

    public void RegisterActions(UnityAction action)
    {
        mPointerEvent.AddListener(action);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        mPointerEvent.Invoke();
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
        mFrontImage.color = Define.SETTINGS_UI_ON_COLOR;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        btnScale.SetBool(IS_HOVERED, false);
        mFrontImage.color = Color.white;
    }
}
