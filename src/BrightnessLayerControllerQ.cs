/*
 * Sets this object's Image sprite to match the brightness tile's state code, with one sprite for
 * each of the three states. An unknown code leaves the sprite unchanged and logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrightnessLayerControllerQ : MonoBehaviour
{
    private const string TAG = "BrightnessLayerControllerQ";

    [SerializeField]
    private Sprite brightnessNormal;
    [SerializeField]
    private Sprite brightnessHovered;
    [SerializeField]
    private Sprite brightnessPressed;
    
    private Image mBrightnessImage;

    private void Awake()
    {
        mBrightnessImage = GetComponent<Image>();
    }

    /// <summary>
    /// Called by the tile after every state change. Awake must already have run so that the Image
    /// is cached.
    /// </summary>
    public void ChangeButtonState(int state)
    {
        switch (state)
        {
            case BrightnessControllerQ.BRIGHTNESS_STATE_NORMAL:
                mBrightnessImage.sprite = brightnessNormal;
                break;
            case BrightnessControllerQ.BRIGHTNESS_STATE_HOVERED:
                mBrightnessImage.sprite = brightnessHovered;
                break;
            case BrightnessControllerQ.BRIGHTNESS_STATE_PRESSED:
                mBrightnessImage.sprite = brightnessPressed;
                break;
            default:
                VRLog.w(TAG, "failed in BrightnessLayerController.SetLayer : not found layer " + state);
                break;
        }
    }
}
