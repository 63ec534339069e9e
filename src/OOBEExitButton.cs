/*
 * Exit control for the pages run by OOBEManager. On start it swaps its child label's text for a
 * localized string. While pointed at, it shows the label and sets the animator's hover flag. On
 * click it ends the sequence through OOBEManager.Instance.FinishOOBE.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class OOBEExitButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private const string TAG = "OOBEExitButton";

    private Animator mBtnExit;
    private Text mOobeExitText;

    /// <summary>
    /// Hashed once, so each hover change avoids a string lookup in the animator.
    /// </summary>
    static int IS_HOVERED = Animator.StringToHash("isHovered");

    public void Start()
    {
        mOobeExitText = transform.Find("Text").GetComponent<Text>();
        mOobeExitText.text = ConnectAndroid.GetStringByName("OOBEExitButton Start() " + mOobeExitText.text, "operation_guidance_quit");
        mBtnExit = GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mBtnExit.SetBool(IS_HOVERED, true);
        mOobeExitText.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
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
        OOBEManager.Instance.FinishOOBE();
    }
}
