/*
 * Shows a gift icon to the left of a sibling Description text and plays a sprite flip-book for the
 * finishing step. Awake finds the child Image and the sibling Description and its Text by path.
 * Update keeps the icon beside the visible text each frame. SetStep switches between the animated
 * finish state and a reset state that shows the description.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Gift : MonoBehaviour {
    private const int FINISH_STEP = 8;
    private const string SHOW_ANIMATION_METHOD = "ShowAnimationCoroutine";
    private const int FRAME_LIMIT = 3;
    private const int TRANSFORM_MARGIN = 44;
    private Image giftImage;
    private Transform description;
    private RectTransform mTextRectTransform;
    private Text mText;

    [SerializeField] private Sprite[] frameAnimation;

    public void Awake() {
        giftImage = transform.Find("Image").GetComponent<Image>();
        description = transform.parent.Find("Description").transform;
        mTextRectTransform = transform.parent.Find("Description/Text").GetComponent<RectTransform>();
        mText = transform.parent.Find("Description/Text").GetComponent<Text>();
        giftImage.sprite = frameAnimation[0];
    }

    /// <summary>
    /// The icon sits left of the text centre, at the description's y and z. A preferred width of
    /// 100 in a 300-wide rect gives x = -(50 + 44) = -94.
    /// </summary>
    public void Update() {
        Vector3 descriptionPosition = description.localPosition;
        float width = mText.preferredWidth;
        float minWidth = mTextRectTransform.rect.width;
        float selectedWidth = width < minWidth ? width : minWidth;
        transform.localPosition = new Vector3(-(selectedWidth / 2 + TRANSFORM_MARGIN), descriptionPosition.y, descriptionPosition.z);
    }

    public void ShowAnimation() {
        // Stopping first keeps only one flip-book running, and each call restarts it from frame 0.
        StopCoroutine(SHOW_ANIMATION_METHOD);
        StartCoroutine(SHOW_ANIMATION_METHOD);
    }

    /// <summary>
    /// Shows one sprite per frame. The post-increment makes currentFrame count the frames shown, so
    /// with nine frames the description appears after the third.
    /// </summary>
    private IEnumerator ShowAnimationCoroutine() {
        int currentFrame = 0;
        while (currentFrame < frameAnimation.Length) {
            giftImage.sprite = frameAnimation[currentFrame++];
            if (currentFrame == frameAnimation.Length / FRAME_LIMIT) {
                description.gameObject.SetActive(true);
            }
            yield return null;
        }
    }

    public void ResetAniamtion() {
        StopCoroutine(SHOW_ANIMATION_METHOD);
        if (giftImage != null) {
            giftImage.sprite = frameAnimation[0];
        }
    }

    /// <summary>
    /// Step 8 hides the description and lets the animation reveal it partway through. Any other
    /// step rewinds to the first sprite and shows the description at once.
    /// </summary>
    public void SetStep(int step) {
        if (step == FINISH_STEP) {
            description.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            ShowAnimation();
        } else {
            ResetAniamtion();
            if (description != null) {
                description.gameObject.SetActive(true);
            }
        }
    }
}
