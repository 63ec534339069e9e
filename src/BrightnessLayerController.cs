/*
 * Icon of the brightness button that swaps among three sprites by button state. Its layer codes 1,
 * 2 and 3 equal BrightnessController's normal, hovered and pressed, so that controller passes its
 * state straight in.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrightnessLayerController : MonoBehaviour
{
    [SerializeField]
    private Sprite brightnessNormal = default;

    [SerializeField]
    private Sprite brightnessHovered = default;

    [SerializeField]
    private Sprite brightnessPressed = default;

    [SerializeField]
    private Transform backCircle = default;

    /// <summary>
    /// Taken from the same object in Awake.
    /// </summary>
    private Image mBrightnessImage;

    public const int LAYER_NORMAL = 1;
    public const int LAYER_HOVERED = 2;
    public const int LAYER_PRESSED = 3;

    void Awake()
    {
        mBrightnessImage = GetComponent<Image>();
    }

    public void ChangeButtonState(int state)
    {
        switch (state)
        {
            case LAYER_NORMAL:
                mBrightnessImage.sprite = brightnessNormal;
                break;
            case LAYER_HOVERED:
                mBrightnessImage.sprite = brightnessHovered;
                break;
            case LAYER_PRESSED:
                mBrightnessImage.sprite = brightnessPressed;
                break;
            // Any other value only logs and keeps the current sprite.
            default:
                Debug.Log("failed in BrightnessLayerController.SetLayer : not found layer " + state);
                break;
        }
    }

}
