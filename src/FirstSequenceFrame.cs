using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
///     First Frame animation of gift(feltbox).
/// </summary>
public class FirstSequenceFrame : MonoBehaviour
{
    /// <summary>
    ///     Red envelope animation should be finished in this step.
    /// </summary>
    private const int FINISH_STEP = 6;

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
    public void ShowAnimation()
    {
        StopCoroutine(SHOW_ANIMATION_METHOD);
        // Stopping by name works only because the coroutine is also started by its name string.
        StartCoroutine(SHOW_ANIMATION_METHOD);
    }

    /// <summary>
    ///     Play frames animation.
    /// </summary>
    private IEnumerator ShowAnimationCoroutine()
    {
        int currentFrame = 0;
        // The shown sprites advance up to index Length - 2, and then mIsFinish is set again on
        // every frame until the coroutine is stopped.
        while (currentFrame <= frameAnimation.Length)
        {
            if (currentFrame >= frameAnimation.Length - 1)
            {
                mIsFinish = true;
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

    public void SetStep(int step)
    {
        // Only step 6 activates the object and plays the animation. Any other step resets it and
        // shows the description.
        if (step == FINISH_STEP)
        {
            gameObject.SetActive(true);
            ShowAnimation();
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
