/*
 * Done mark placed just right of a text label and filled in as an animation. Update keeps it
 * beside the visible text width every frame, ShowMark starts the named fill coroutine, and
 * HideMark stops it and empties the mark.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VideoMark : MonoBehaviour
{
    [SerializeField]
    private Text endFollowedText;

    private RectTransform endTextRectTransform;

    private RectTransform mFollowedTextRectTransform;

    private const string TAG = "PlayVideoManager VideoMark";
    private const string SHOW_COROUTINE_METHOD = "ShowDoneMarkCoroutine";
    private Image mDoneMark;
    
    /// <summary>
    /// Fill added each frame, so an empty mark fills in 250 frames.
    /// </summary>
    private const float FILL_ANIMATION_SPEED = 0.004f;
    /// <summary>
    /// Gap in local units between the text's right edge and the mark.
    /// </summary>
    private const int TRANSFORM_MARGIN = 45;

    void Awake()
    {
        endTextRectTransform = this.endFollowedText.gameObject.GetComponent<RectTransform>();
        mDoneMark = this.GetComponent<Image>();
    }

    private void Update()
    {
        float followedTextWidth = endFollowedText.preferredWidth;
        float textBGWidth = endTextRectTransform.rect.width;
        // Uses the smaller of the text's preferred width and its rect width, so overflowing text
        // does not push the mark outside the box.
        float selectedWidth = followedTextWidth < textBGWidth ? followedTextWidth : textBGWidth;
        // Example: text centre x 0 with width 200 in a 300-wide rect puts the mark at 100 + 45 =
        // 145.
        transform.localPosition = new Vector3(endTextRectTransform.localPosition.x + (selectedWidth / 2) + TRANSFORM_MARGIN, 0, 0);
    }

    public void HideMark()
    {
        // Stopping by name matches the string-started coroutine in ShowMark.
        StopCoroutine(SHOW_COROUTINE_METHOD);
        mDoneMark.fillAmount = 0;
    }

    public void ShowMark()
    {
        StartCoroutine(SHOW_COROUTINE_METHOD);
    }

    IEnumerator ShowDoneMarkCoroutine()
    {
        // Runs until the image reports a fill of 1, one step per rendered frame.
        while (mDoneMark.fillAmount < 1)
        {
            float currentAmount = mDoneMark.fillAmount;
            currentAmount += FILL_ANIMATION_SPEED;
            mDoneMark.fillAmount = currentAmount;
            yield return null;
        }

    }
}
