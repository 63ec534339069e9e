/*
 * Chooses the still picture for a guide step. Step 0 gets the welcome sprite, steps 1 and 2 the
 * menu button sprite and step 5 the finish sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoloOobeImage : MonoBehaviour {
    [SerializeField] private Sprite[] oobeSprites;
    [SerializeField] private Image currentImage;

    private const int WELCOME_SPRITE = 0;
    private const int MENU_BUTTON_SPRITE = 1;
    private const int FINISH_SPRITE = 2;

    public void SetImage(int step) {
        switch (step) {
            case 0:
                currentImage.sprite = oobeSprites[WELCOME_SPRITE];
                currentImage.enabled = true;
                break;
            case 1:
            case 2:
                currentImage.sprite = oobeSprites[MENU_BUTTON_SPRITE];
                currentImage.enabled = true;
                break;
            case 5:
                currentImage.sprite = oobeSprites[FINISH_SPRITE];
                currentImage.enabled = true;
                break;
            // Every other step hides the image, including steps 3 and 4, where the video is shown
            // instead.
            default:
                currentImage.enabled = false;
                break;
        }
    }
}
