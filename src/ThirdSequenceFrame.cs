using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ThirdSequenceFrame : MonoBehaviour
{
    private const int FINISH_STEP = 122;

    /// <summary>
    /// Name used to start and stop the coroutine; it must match the method below.
    /// </summary>
    private const string SHOW_ANIMATION_METHOD = "ShowAnimationCoroutine";

    private Image giftImage;
    private Transform description;

    [SerializeField]
    private Sprite[] frameAnimation;
    public void Awake()
    {
        giftImage = transform.Find("Image").GetComponent<Image>();
        description = transform.parent.Find("Description").transform;
        // frameAnimation must hold at least one sprite, or this line throws.
        giftImage.sprite = frameAnimation[0];
    }

    /// <summary>
    /// show the the gift animation
    /// <param name="loop">is loop to run animation</param>
    /// </summary>
    public void ShowAnimation(bool loop = true)
    {
        // Stops any running copy so two loops do not both change the sprite.
        StopCoroutine(SHOW_ANIMATION_METHOD);
        StartCoroutine(SHOW_ANIMATION_METHOD, loop);
    }

    /// <summary>
    /// show the the gift animation & loop
    /// </summary>
    private IEnumerator ShowAnimationCoroutine(bool loop = true)
    {
        int currentFrame = 0;
        while (loop || currentFrame < frameAnimation.Length)
        {
            // Wrapping uses its own frame, so there is one extra frame on the last sprite before
            // frame 0.
            if (currentFrame >= frameAnimation.Length)
            {
                currentFrame = 0;
            }
            else
            {
                giftImage.sprite = frameAnimation[currentFrame++];
            }
            yield return null;
        }
    }

    /// <summary>
    /// reset to the first frame in animation and stop animation
    /// </summary>
    public void ResetAniamtion()
    {
        StopCoroutine(SHOW_ANIMATION_METHOD);
        if (giftImage != null)
        {
            giftImage.sprite = frameAnimation[0];
        }
    }

    public void SetStep(int step, bool loop = true)
    {
        // Only step 122 starts the animation; other steps reset it and show the description.
        if (step == FINISH_STEP)
        {
            this.gameObject.SetActive(true);
            ShowAnimation(loop);
        }
        else
        {
            ResetAniamtion();
            // when mini game is finishing show the drection title
            if (description != null)
            {
                description.gameObject.SetActive(true);
            }
        }
    }
}
