/*
 * One card in a sliding row of posters. Each frame it fades the card by its horizontal distance
 * from the row's centre, and it reports its index to the parent Posters as the selected card. A
 * card is selected when it is clicked, or when the trigger is released while the pointer is over
 * it, and only while it lies within MAX_DISTANCE of the centre.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Poster : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private int index;

    /// <summary>
    /// Same spacing value Posters uses between cards, so only the centred card and its immediate
    /// neighbours count as in range.
    /// </summary>
    private const float MAX_DISTANCE = 264f;

    private Image postImage;
    private Posters posters;

    /// <summary>
    /// True between pointer enter and exit; required for trigger and click selection.
    /// </summary>
    private bool isFocus;

    private Color newColor = Color.white;

    private void Start()
    {
        postImage = transform.Find("Image").GetComponent<Image>();
        posters = transform.parent.GetComponent<Posters>();
        newColor = postImage.color;
        isFocus = false;

        UpdateColor();
    }

    private void Update()
    {
        UpdateColor();

        if (isFocus)
        {
            // Polls the controller trigger directly, so a selection can happen through either this
            // release or OnPointerClick.
            if (HVRControllerWrapper.GetFirstController().IsButtonUp(HVRCORE.ButtonType.Trigger)) {
                if (!isOutOfRange())
                {
                    posters.UpdateSelectedCard(index);
                }
            }
        }
    }

    public void UpdateColor()
    {
        // The card's offset is measured in the parent's space by adding the row's slide offset to
        // the card's own position.
        float distance = Mathf.Abs(transform.parent.localPosition.x + transform.localPosition.x) - MAX_DISTANCE;
        float alpha = Mathf.Clamp01(distance / MAX_DISTANCE);
        // Cards within range stay opaque; beyond it alpha falls linearly, e.g. offset 396 gives
        // distance 132, alpha 0.5 and opacity 0.5, and from offset 528 on the card is fully
        // transparent.
        newColor.a = distance > 0 ? 1 - alpha : 1;
        postImage.color = newColor;
    }

    public void OnPointerUp(PointerEventData eventData)
    {}
    
    public void OnPointerDown(PointerEventData eventData)
    {}

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isOutOfRange())
            return;

        if (isFocus)
        {
            posters.UpdateSelectedCard(index);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.isFocus = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Focus is set even out of range, but the hover sound only plays for cards in range.
        this.isFocus = true;
        if (isOutOfRange())
            return;

        Controller3Dof.Instance.PlayHoverSound();
    }

    private bool isOutOfRange()
    {
        return (Mathf.Abs(transform.parent.localPosition.x + transform.localPosition.x) > MAX_DISTANCE);
    }
}
