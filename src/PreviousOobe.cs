/*
 * Exit button of the simple guide. Hovering drives the animator's isHovered flag and shows a
 * localized label, and clicking ends the guide through the serialized SimpleOobeManager, sending
 * an exit event on Android.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PreviousOobe : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private const string TAG = "Simple OOBE PreviousOobe";
    [SerializeField]
    private SimpleOobeManager simpleOobeManager;
    private Animator mBtnExit;
    private Text mOobeExitText;

    private bool isFocus;

    /// <summary>
    /// The parameter hash is computed once and shared by all instances, so SetBool avoids string
    /// lookups.
    /// </summary>
    private static int IS_HOVERED = Animator.StringToHash("isHovered");
    


    public void Start()
    {
        mOobeExitText = transform.Find("Text").GetComponent<Text>();
        // Replaces the label with the localized "operation_guidance_quit" string; the first
        // argument combines TAG with the current text.
        mOobeExitText.text= ConnectAndroid.GetStringByName(TAG + " Start() "+ mOobeExitText.text, "operation_guidance_quit", true);
        // Hidden until the pointer enters.
        mOobeExitText.gameObject.SetActive(false);
        mBtnExit = GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mBtnExit.SetBool(IS_HOVERED, true);
        mOobeExitText.gameObject.SetActive(true);
        isFocus = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.isFocus = false;
        mBtnExit.SetBool(IS_HOVERED, false);
        mOobeExitText.gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // FinishOOBE ignores repeated calls itself, so a second click changes nothing more there,
        // though the report below is sent again.
        simpleOobeManager.FinishOOBE();
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReport("event_exit_oobe");
        }
    }

    public bool IsFocus()
    {
        return isFocus;
    }
}
