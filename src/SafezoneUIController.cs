/*
 * Safe zone button that swaps between normal and hovered sprites on pointer enter and exit and
 * only logs on click; the base class's hover handling runs before each sprite swap.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SafezoneUIController : SettingsOnHoverHandler
{
    private bool isFocus;

    [SerializeField]
    private Sprite normalSprite;
    [SerializeField]
    private Sprite hoveredSprite;

    private Image buttonImage;

    public override void Start()
    {
        base.Start();
        // The image is fetched after the base Start and is used by every RefreshUI call.
        buttonImage = GetComponent<Image>();
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("Safezone clicked");
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        isFocus = true;
        RefreshUI();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        isFocus = false;
        RefreshUI();
    }

    /// <summary>
    /// isFocus is true from pointer enter to pointer exit and selects the hovered sprite.
    /// </summary>
    public void RefreshUI()
    {
        buttonImage.sprite = isFocus ? hoveredSprite : normalSprite;
    }
}
