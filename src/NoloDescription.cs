using UnityEngine;
using UnityEngine.UI;

public class NoloDescription : MonoBehaviour {
    [SerializeField] private Text descriptionText;

    private const string TAG = "NoloDescription";

    /// <summary>
    /// Maps a step to its page number, with steps 1 and 2 sharing page 1.
    /// </summary>
    private readonly int[] STEP_PAGE_MAPPING = new int[] {
        0,
        1,
        1,
        2,
        3,
        4
    };

    private const int MAX_PAGE = 4;
    private const string SLASH = "/";
    private const string BLANK = " ";
    private const string OOBE_DISTANCE = "1.5";

    public void SetText(int step) {
        bool legacyFont = Utils.IsSquareCharacter();

        string peopleDescription = string.Empty;
        switch (step) {
            case 0:
                peopleDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step0", legacyFont);
                break;
            case 1:
                peopleDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step1", legacyFont);
                break;
            case 2:
                peopleDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step2", legacyFont);
                break;
            case 3:
                // Step 3 passes the distance as an argument for the localized string.
                peopleDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step3", OOBE_DISTANCE, legacyFont);
                break;
            case 4:
                peopleDescription = ConnectAndroid.GetStringByName(TAG, "operation_controller_recenter_view", legacyFont);
                break;
            case 5:
                peopleDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step5", legacyFont);
                break;
            default:
                break;
        }

        string page = string.Empty;
        // Step 0 gets no page suffix. Step 3 gives " 2/4". Steps above 5 give empty text.
        if (step > 0 && step < STEP_PAGE_MAPPING.Length) {
            page = BLANK + STEP_PAGE_MAPPING[step] + SLASH + MAX_PAGE;
        }

        descriptionText.text = peopleDescription + page;
    }
}
