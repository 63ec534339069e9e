/*
 * Shows brightness as a radial fill on this object's Image at a finer step, and hides the object
 * while the brightness tile is in the hovered state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class BrightnessCircleControllerWallex: MonoBehaviour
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
        // Each step adds 0.1 fill to a 0.15 base, clamped to 0..1: 0 gives 0.15, 4 gives 0.55, and
        // 9 gives 1.05, which is clamped to 1.
        float amount = (float) (0.15 + 0.1 * brightness);
        if (amount > 1.0f) amount = 1.0f;
        else if (amount < 0) amount = 0.0f;
        mImage.fillAmount = amount;
    }
    
}
