using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SecondSequenceFrame : MonoBehaviour
{
    // the stpe finishing this mini game
    private const int FINISH_STEP = 16;
    /// <summary>
    /// The coroutine is started and stopped by name, so this must match the method name exactly.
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
        // Needs at least one sprite; an empty frameAnimation throws here and in ResetAniamtion.
        giftImage.sprite = frameAnimation[0];
    }

    /// <summary>
    /// show the the gift animation
    /// <param name="loop">is loop to run animation</param>
    /// </summary>
    public void ShowAnimation(bool loop = true)
    {
        // Stopping first keeps only one animation coroutine running.
        StopCoroutine(SHOW_ANIMATION_METHOD);
        StartCoroutine(SHOW_ANIMATION_METHOD, loop);
    }

    /// <summary>
    /// show the the gift animation & loop
    /// </summary>
    private IEnumerator ShowAnimationCoroutine(bool loop = true)
    {
        int currentFrame = 0;
        while(loop || currentFrame < frameAnimation.Length)
        {
            // At the end of the array, one frame is spent only on the reset, so the sequence
            // pauses one frame before starting again.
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
        if(giftImage != null)
        {
            giftImage.sprite = frameAnimation[0];
        }
    }

    public void SetStep(int step, bool loop = true)
    {
        // Only step 16 starts the animation; any other step resets it to the first frame and shows
        // the description.
        if (step == FINISH_STEP)
        {
            this.gameObject.SetActive(true);
            ShowAnimation(loop);
        }
        else
        {
            ResetAniamtion();
            // when mini game is finishing show the drection title
            if(description != null)
            {
                description.gameObject.SetActive(true);
            }
        }
    }

}
