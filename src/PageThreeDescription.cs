/*
 * Sets the swipe-page hint text from a table of localization keys indexed by step, with each key
 * covering two steps. Every frame it measures the text at font size 24 and drops to size 20 if
 * that would exceed 595 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageThreeDescription : MonoBehaviour
{
    private const string TAG = "PageThreeDescription";

    private const string SWIPE_LEFT_DESC_KEY = "oobe_step3_swipeleft";
    private const string SWIPE_RIGHT_DESC_KEY = "oobe_step3_swiperight";
    private const string SELECT_DESC_KEY = "oobe_step4_selectcard";
    private const string RECENTER_DESC_KEY = "oobe_step5";
    private const string DONE_DESC_KEY = "oobe_step6";
    private const float LAST_STEP_WIDTH = 750.0f;
    private const float HEIGHT = 81.0f;
    private const int DESCRIPTION_STEP_COUNT = 9;

    private Text descriptionText;
    [SerializeField]
    private GameObject paper;
    /// <summary>
    /// The index is the step: 0–1 swipe left, 2–3 swipe right, 4–5 select, 6–7 recenter, 8 done.
    /// There are nine entries, so SetText ignores step 9 and above.
    /// </summary>
    private string[] textKeys = {
        SWIPE_LEFT_DESC_KEY,SWIPE_LEFT_DESC_KEY,
        SWIPE_RIGHT_DESC_KEY,SWIPE_RIGHT_DESC_KEY,
        SELECT_DESC_KEY,SELECT_DESC_KEY,
        RECENTER_DESC_KEY,RECENTER_DESC_KEY,
        DONE_DESC_KEY
    };

    private const float TEXT_WIDTH = 595.0f;
    private const int FONT_SIZE_MAX = 24;
    private const int FONT_SIZE_MIN = 20;

    void Awake()
    {
        descriptionText = transform.Find("Text").GetComponent<Text>();
    }

    private void Update()
    {
        UpdateTextDeatil();
    }

    /// <summary>
    /// 根据步数更新说明文字
    /// </summary>
    /// <param name="step"></param>
    public void SetText(int step)
    {
        if (step >= textKeys.Length)
        {
            return;
        }
        // descriptionText is assigned in Awake, so a call that arrives before Awake returns here
        // without changing anything.
        if (descriptionText == null)
        {
            return;
        }

        // Only the last entry, step 8, widens the box to LAST_STEP_WIDTH and passes false as the
        // third argument.
        if (step != textKeys.Length - 1)
        {
            descriptionText.text = ConnectAndroid.GetStringByName("PageThreeDescription SetText() " + descriptionText.text, textKeys[step], true);
        }
        else
        {
            descriptionText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(LAST_STEP_WIDTH, HEIGHT);
            descriptionText.text = ConnectAndroid.GetStringByName("PageThreeDescription SetText() " + descriptionText.text, textKeys[step], false);
        }
    }

    /// <summary>
    /// 更新文字宽度状态，是否根据文字长度更改文字大小
    /// </summary>
    private void UpdateTextDeatil()
    {
        if (descriptionText == null)
        {
            return;
        }

        // The width is always measured at FONT_SIZE_MAX, whatever size is currently set, so for
        // the same text the chosen size stays the same from frame to frame.
        float preferredWidth = Utils.GetTextPreferredWidth(descriptionText.text, FONT_SIZE_MAX);

        if (preferredWidth > TEXT_WIDTH)
        {
            descriptionText.fontSize = FONT_SIZE_MIN;
        }
        else
        {
            descriptionText.fontSize = FONT_SIZE_MAX;
        }
    }
}
