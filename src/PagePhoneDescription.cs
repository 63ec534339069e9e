/*
 * Shows the localized guide text for the current phone step and keeps it inside its box. SetText
 * picks a string key by step and has ConnectAndroid resolve it, while Update checks every frame
 * whether the text needs the smaller font size.
 */
using UnityEngine;
using UnityEngine.UI;

public class PagePhoneDescription : MonoBehaviour
{
    private const string TAG = "PagePhoneDescription";

    public const string PHONE_MODE_STEP_1 = "oobe_mobile_phone_instead_of_handle";
    public const string PHONE_MODE_STEP_2 = "text_phoneController_oobe_step2";
    public const string PHONE_MODE_STEP_3 = "text_phoneController_oobe_step3";
    public const string PHONE_MODE_STEP_4 = "text_phoneController_oobe_step4";
    public const string PHONE_MODE_STEP_5 = "text_phoneController_oobe_step5";
    public const string PHONE_MODE_STEP_6 = "text_phoneController_oobe_step6";
    public const string PHONE_MODE_STEP_7 = "text_phoneController_oobe_step7";
    public const string PHONE_MODE_EXIT = "operation_guidance_quit";

    private const float LAST_STEP_WIDTH = 1300;

    private const float HEIGHT = 81;

    private Text descriptionText;

    private const float TEXT_WIDTH = 595;

    private const int FONT_SIZE_MAX = 24;

    private const int FONT_SIZE_MIN = 20;

    /// <summary>
    /// Indexed by the step passed to SetText, so valid steps are 0 to 7; index 7 is the exit text.
    /// </summary>
    private string[] textKeys = new string[8] { PHONE_MODE_STEP_1, PHONE_MODE_STEP_2,
        PHONE_MODE_STEP_3, PHONE_MODE_STEP_4, PHONE_MODE_STEP_5, PHONE_MODE_STEP_6,
        PHONE_MODE_STEP_7, PHONE_MODE_EXIT };

    void Awake()
    {
        descriptionText = transform.Find("Text").GetComponent<Text>();
    }

    private void Update()
    {
        UpdateTextDeatil();
    }

    public void SetText(int step)
    {
        // A step of 8 or more leaves the text unchanged.
        if (step >= textKeys.Length)
        {
            return;
        }

        if (descriptionText == null)
        {
            return;
        }

        // the last step width is special
        if (step != textKeys.Length - 1)
        {
            descriptionText.text = ConnectAndroid.GetStringByName(TAG + " SetText() " + descriptionText.text, textKeys[step], true);
        }
        else
        {
            // Only the exit text widens the box to 1300 by 81 and passes false instead of true as
            // the lookup's third argument. The width set here stays for any later step.
            descriptionText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(LAST_STEP_WIDTH, HEIGHT);
            descriptionText.text = ConnectAndroid.GetStringByName(TAG + " SetText() " + descriptionText.text, textKeys[step], false);
        }
    }

    private void UpdateTextDeatil()
    {
        if (descriptionText == null)
        {
            return;
        }

        // Width is always measured at FONT_SIZE_MAX, not at the current size, so the choice cannot
        // flip between frames. Text measuring 640 exceeds 595 and drops to size 20; text measuring
        // 500 stays at 24.
        float width = Utils.GetTextPreferredWidth(descriptionText.text, FONT_SIZE_MAX);
        if (width > TEXT_WIDTH)
        {
            descriptionText.fontSize = FONT_SIZE_MIN;
        }
        else
        {
            descriptionText.fontSize = FONT_SIZE_MAX;
        }
    }

}
