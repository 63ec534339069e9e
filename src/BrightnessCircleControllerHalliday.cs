/*
 * Shows brightness as a radial fill on this object's Image, and hides the object while the
 * brightness tile is in the hovered state.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrightnessCircleControllerHalliday : MonoBehaviour
{
    private Image mImage;

    private void Awake()
    {
        mImage = GetComponent<Image>();
    }

    public void ChangeButtonState(int state)
    {
        switch (state)
        {
            case BrightnessControllerQ.BRIGHTNESS_STATE_HOVERED:
                transform.gameObject.SetActive(false);
                break;
            default:
                transform.gameObject.SetActive(true);
                break;
        }
    }
    
    public void ChangeBrightness(int brightness)
    {
        // Each brightness step adds 0.2 fill to a 0.15 base, clamped to 0..1: 0 gives 0.15, 2
        // gives 0.55, and 5 or more give 1.
        float amount = (float) (0.15 + 0.1 * brightness * 2);
        if (amount > 1.0f) amount = 1.0f;
        else if (amount < 0) amount = 0.0f;
        mImage.fillAmount = amount;
    }
}
