/*
 * Keeps a fill-animated check mark beside a UI text. Each frame Update moves the mark just past
 * the text's drawn width. ShowMark starts a coroutine, named by string, that fills the Image, and
 * HideMark stops it and empties the fill.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DoneMark : MonoBehaviour {
    [SerializeField] private Text FollowedText;

    private RectTransform mFollowedTextRectTransform;

    private const string TAG = "SimpleOobeManager DoneMark";
    private const string SHOW_COROUTINE_METHOD = "ShowDoneMarkCoroutine";

    private Image mDoneMark;
    private const float FILL_ANIMATION_SPEED = 0.03f;
    private const int TRANSFORM_MARGIN = 22;

    private void Awake() {
        mFollowedTextRectTransform = FollowedText.gameObject.GetComponent<RectTransform>();
        mDoneMark = GetComponent<Image>();
    }

    /// <summary>
    /// The drawn width is the smaller of the preferred width and the rect width. For example, a
    /// 120-wide string in a 200-wide rect puts the mark 60 + 22 = 82 units right of the text's
    /// centre.
    /// </summary>
    private void Update() {
        float width = FollowedText.preferredWidth;
        float minWidth = mFollowedTextRectTransform.rect.width;
        float selectedWidth = width < minWidth ? width : minWidth;
        transform.localPosition = new Vector3(mFollowedTextRectTransform.localPosition.x + selectedWidth / 2 + TRANSFORM_MARGIN, 0, 0);
    }

    public void HideMark() {
        StopCoroutine(SHOW_COROUTINE_METHOD);
        if (mDoneMark != null) {
            mDoneMark.fillAmount = 0;
        }
    }

    public void ShowMark() {
        if (mDoneMark != null) {
            StartCoroutine(SHOW_COROUTINE_METHOD);
        }
    }

    /// <summary>
    /// Adds 0.03 per frame, so the fill reaches 1 after 34 frames when it starts from empty. Image
    /// clamps fillAmount to 0..1.
    /// </summary>
    private IEnumerator ShowDoneMarkCoroutine() {
        while (mDoneMark.fillAmount < 1) {
            float currentAmount = mDoneMark.fillAmount;
            currentAmount += FILL_ANIMATION_SPEED;
            mDoneMark.fillAmount = currentAmount;
            yield return null;
        }
    }
}
