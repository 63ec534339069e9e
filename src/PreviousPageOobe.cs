/*
 * Exit button of the phone guide. It starts hidden with an empty label, and ShowReplayVideoButton
 * fills in the localized text. Hovering drives the animator and shows the label; a click asks the
 * IFinishOobe component on the grandparent to finish, sends an exit event on Android, and hides
 * the button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PreviousPageOobe : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private const string TAG = "PreviousPageOobe";

    /// <summary>
    /// Animator parameter hash computed once per instance.
    /// </summary>
    private readonly int IS_HOVERED = Animator.StringToHash("isHovered");
    private IFinishOobe iFinishOobe;

    private Animator btnExit;

    private Text oobeExitText;
    private Image exitImage;

    private bool isFocus;
    private bool isClickPrevious = false;
    private int videoPosition;

    private void Start()
    {
        oobeExitText = transform.Find("Text").GetComponent<Text>();
        oobeExitText.gameObject.SetActive(false);
        // Empty until ShowReplayVideoButton sets the localized text.
        oobeExitText.text = string.Empty;
        btnExit = GetComponent<Animator>();
        exitImage = transform.Find("Exit_Hover").GetComponent<Image>();
        // The button hides itself after wiring up its references, so it stays invisible until
        // other code activates it.
        gameObject.SetActive(false);
        // The finishing component is expected two levels up; Start keeps no fallback if it is
        // absent.
        iFinishOobe = transform.parent.parent.GetComponent<IFinishOobe>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Passes true to FinishOobe.
        iFinishOobe.FinishOobe(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReport("event_exit_phone_oobe");
        }

        isClickPrevious = true;
        // Hiding the button after the click means it cannot be pressed again until it is
        // reactivated.
        gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        btnExit.SetBool(IS_HOVERED, true);
        oobeExitText.gameObject.SetActive(true);
        isFocus = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isFocus = false;
        btnExit.SetBool(IS_HOVERED, false);

        oobeExitText.gameObject.SetActive(false);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public bool IsFocus()
    {
        return isFocus;
    }

    public void ShowReplayVideoButton()
    {
        oobeExitText.text = ConnectAndroid.GetStringByName(TAG, "operation_guidance_quit", true);
    }
}
