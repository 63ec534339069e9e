/*
 * Base hover behavior for settings buttons. Entering a button sets the Animator's isHovered bool,
 * moves the shared tooltip to 93 units below the button's local position, fills in the stored
 * content, shows the tooltip and plays the hover sound. Leaving hides the tooltip and clears the
 * bool. Subclasses override the pointer methods and call these versions first. SetStringContent
 * needs Start to have run, because it writes straight to the tooltip's Text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsOnHoverHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [SerializeField]
    protected Transform settingsTextTr;
    private static int IS_HOVERED = Animator.StringToHash("isHovered");

    private Animator btnScale;
    /// <summary>
    /// Text shown in the tooltip on hover. SetStringContent updates it together with the live text.
    /// </summary>
    public string content;
    private Text settingsText;
    public virtual void Start()
    {
        // Expects a child named "Text" under settingsTextTr and an Animator on this same object.
        settingsText = settingsTextTr.Find("Text").GetComponent<Text>();
        btnScale = GetComponent<Animator>();
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        btnScale.SetBool(IS_HOVERED, true);
        // The tooltip's local position is derived from the button's local position, so both are in
        // the same local coordinates.
        settingsTextTr.localPosition = transform.localPosition + new Vector3(0, -93, 0);
        settingsText.text = content;
        settingsTextTr.gameObject.SetActive(true);
        Controller3Dof.Instance.PlayHoverSound();
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        btnScale.SetBool(IS_HOVERED, false);
        settingsTextTr.gameObject.SetActive(false);
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
    }

    public void SetStringContent(string content)
    {
        this.content = content;
        settingsText.text = content;
    }
}
