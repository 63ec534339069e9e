using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
///     First Frame animation of gift(feltbox).
/// </summary>
public class FifthSequenceFrame : MonoBehaviour
{
    /// <summary>
    ///     Red envelope animation should be finished in this step.
    /// </summary>
    private const int FINISH_STEP = 16;

    /// <summary>
    ///     Name of ShowAnimation Coroutine
    /// </summary>
    private const string SHOW_ANIMATION_METHOD = "ShowAnimationCoroutine";

    /// <summary>
    ///     Gift image.
    /// </summary>
    private Image giftImage;

    /// <summary>
    ///     Description of gift
    /// </summary>
    private Transform description;

    /// <summary>
    ///     Sequence frames.
    /// </summary>
    [SerializeField] private Sprite[] frameAnimation;

    private bool mIsFinish;

    public bool IsFinish
    {
        get { return mIsFinish; }
        set { mIsFinish = value; }
    }

    public void Awake()
    {
        giftImage = transform.Find("Image").GetComponent<Image>();
        description = transform.parent.Find("Description").transform;
        // Awake reads frameAnimation[0], so the array must hold at least one sprite.
        giftImage.sprite = frameAnimation[0];
    }

    /// <summary>
    ///     Play frames animation.
    /// </summary>
    public void ShowAnimation(bool loop = true)
    {
        // Stopping by name works only because the coroutine is also started by its name string.
        StopCoroutine(SHOW_ANIMATION_METHOD);
        StartCoroutine(SHOW_ANIMATION_METHOD, loop);
    }

    /// <summary>
    ///     Play frames animation.
    /// </summary>
    private IEnumerator ShowAnimationCoroutine(bool loop = true)
    {
        int currentFrame = 0;
        // One sprite per rendered frame. After the last sprite, one frame passes with no change
        // before the loop wraps to 0. With loop false the sprites are shown once.
        while (loop || currentFrame < frameAnimation.Length)
        {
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
    ///     before first showing,reset animation.
    /// </summary>
    public void ResetAniamtion()
    {
        StopCoroutine(SHOW_ANIMATION_METHOD);
        if (giftImage != null)
        {
            giftImage.sprite = frameAnimation[0];
        }
    }

    public void SetStep(int step,bool loop = true)
    {
        // Only step 16 plays the animation. Any other step resets it to the first sprite and shows
        // the description.
        if (step == FINISH_STEP)
        {
            gameObject.SetActive(true);
            ShowAnimation(loop);
        }
        else
        {
            ResetAniamtion();
            if (description != null)
            {
                description.gameObject.SetActive(true);
            }
        }
    }
}
