/*
 * Round fill image that shows the brightness level and is visible only while the brightness button
 * is hovered; its fill grows linearly with the level.
 */
using UnityEngine;
using UnityEngine.UI;

/*****
 * Brightness circle image
 * *****/
public class BrightnessCircleController : MonoBehaviour
{
    private Image mImage;

    void Awake()
    {
        mImage = GetComponent<Image>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Normal, pressed and any unknown state all hide the circle.
    /// </summary>
    public void ChangeButtonState(int state)
    {
        switch (state)
        {
            case BrightnessController.BRIGHTNESS_STATE_NORMAL:
                this.transform.gameObject.SetActive(false);
                break;
            case BrightnessController.BRIGHTNESS_STATE_HOVERED:
                this.transform.gameObject.SetActive(true);
                break;
            default:
                this.transform.gameObject.SetActive(false);
                break;
        }
    }

    public void ChangeBrightness(int brightness)
    {
        // Level 0 gives 0.1 + 0.08 = 0.18 and level 9 gives 0.1 + 0.8 = 0.9, so across the valid
        // range the circle is never empty or full.
        mImage.fillAmount = 0.1f + 0.08f * (1 + brightness);
    }
}
