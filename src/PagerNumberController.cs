using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 
/// Control any Text follow any Text
/// 
/// </summary>
public class PagerNumberController : MonoBehaviour
{
    /// <summary>
    /// 
    /// Provided by OOBE_Text_Pager
    /// OOBE_Text_Pager内提供
    /// 
    /// </summary>
    [SerializeField]
    private Text mPagerText;

    /// <summary>
    /// 
    /// Reset back to ContentSizeFitter state
    /// 重置回置 ContentSizeFitter状态
    /// 
    /// </summary>
    private Text mPreferencePagerText;

    /// <summary>
    /// 
    /// Any Text
    /// 任意Text
    /// 
    /// </summary>
    [SerializeField]
    private Text FollowedText;

    /// <summary>
    /// 
    /// Instance of Any Text
    /// 任意Text实例化
    /// 
    /// </summary>
    private RectTransform mFollowedTextRectTransform;

    /// <summary>
    /// The gap, in local units, between the right edge of the followed text and this label.
    /// </summary>
    private const int TRANSFORM_MARGIN = 25;

    void Awake()
    {
        mFollowedTextRectTransform = FollowedText.gameObject.GetComponent<RectTransform>();
        mPreferencePagerText = GetComponent<Text>();
    }

    void Update()
    {
        // Copies the page number every frame, so this label always matches mPagerText.
        mPreferencePagerText.text = mPagerText.text;

        float followedTextPreferredWidth = FollowedText.preferredWidth;
        float followedTextFixedWidth = mFollowedTextRectTransform.rect.width;
        // Uses the smaller of the preferred and rect widths, so a short text does not push the
        // label to the rect's full width.
        float followedTextAbosluteWidth = (followedTextPreferredWidth < followedTextFixedWidth) ? followedTextPreferredWidth : followedTextFixedWidth;
        // Assumes a centred pivot. For example, x = 0 with a width of 200 gives 0 + 100 + 25 =
        // 125.
        transform.localPosition = new Vector3(mFollowedTextRectTransform.localPosition.x + followedTextAbosluteWidth / 2 + TRANSFORM_MARGIN , 0, 0);
    }
}
