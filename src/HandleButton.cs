/*
 * Blinks a button image by driving its alpha from a sine of real time, started and stopped through
 * the coroutine name. When the parent is named ImageWrong, a trigger press on the first controller
 * turns the image white.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HandleButton : MonoBehaviour {
    private const float ALPHA_ANIMA_STEP = 5f;
    private const string BLINK_METHOD_NAME = "BlinkCoroutine";
    private const string WRONG_BUTTON_NAME = "ImageWrong";

    private Image buttonImage;
    private bool skipCoroutineFlag;

    private void Awake() {
        buttonImage = GetComponent<Image>();
    }

    private void Update() {
        if (transform.parent.name.Equals(WRONG_BUTTON_NAME)) {
            if (HVRControllerWrapper.GetFirstController().IsButtonPressed(HVRCORE.ButtonType.Trigger)) {
                buttonImage.color = Color.white;
                // The flag makes the blink loop yield one frame before it writes alpha again.
                skipCoroutineFlag = true;
            }
        }
    }

    public void StartBlinking() {
        StartCoroutine(BLINK_METHOD_NAME);
    }

    private IEnumerator BlinkCoroutine() {
        while (true) {
            if (skipCoroutineFlag) {
                skipCoroutineFlag = false;
                yield return null;
            }
            // realtimeSinceStartup ignores Time.timeScale. With a step of 5, one sine cycle lasts
            // about 1.26 seconds.
            float alpha = Mathf.Sin(Time.realtimeSinceStartup * ALPHA_ANIMA_STEP);
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, alpha);
            yield return null;
        }
    }

    public void StopBlinking() {
        buttonImage.color = Color.white;
        StopCoroutine(BLINK_METHOD_NAME);
    }
}
