/*
 * Plus or minus button beside the brightness bar: a click raises a parameterless event whose
 * listeners are added through RegisterActions, and pointer enter and exit set the Animator's
 * isHovered flag. The color methods set its Image to the on or white color. The event, Image and
 * Animator come from Awake, so registration must follow it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/*****
 * Brightness change btn
 * *****/
public class BrightnessChangeController : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    private UnityEvent mPointerEvent;

    protected Image mImage;

    private Animator btnScale;
    private static int IS_HOVERED = Animator.StringToHash("isHovered");

    void Awake()
    {
        mPointerEvent = new UnityEvent();
        mImage = GetComponent<Image>();
        btnScale = GetComponent<Animator>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Listeners accumulate, so each registration adds one more callback per click.
    /// </summary>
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
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        btnScale.SetBool(IS_HOVERED, false);
    }
}
