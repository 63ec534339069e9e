/*
 * Builds the instruction line for each step of the Nolo guide. It looks up a localized string
 * through ConnectAndroid and adds a page counter for every step after the welcome.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoloDescription : MonoBehaviour {
    [SerializeField] private Text descriptionText;

    private const string TAG = "NoloDescription";

    /// <summary>
    /// The index is the step and the value is the page shown. Steps 1 and 2 share page 1, so the
    /// guide reads as four pages after the welcome.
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
        bool isSquareCharacter = Utils.IsSquareCharacter();

        string stepDescription = string.Empty;
        switch (step) {
            case 0:
                stepDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step0", isSquareCharacter);
                break;
            case 1:
                stepDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step1", isSquareCharacter);
                break;
            case 2:
                stepDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step2", isSquareCharacter);
                break;
            case 3:
                // Only this step passes an extra argument, the distance value, to the string
                // lookup.
                stepDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step3", OOBE_DISTANCE, isSquareCharacter);
                break;
            case 4:
                stepDescription = ConnectAndroid.GetStringByName(TAG, "operation_controller_recenter_view", isSquareCharacter);
                break;
            case 5:
                stepDescription = ConnectAndroid.GetStringByName(TAG, "text_oobe_nolo_step5", isSquareCharacter);
                break;
            default:
                break;
        }

        string page = string.Empty;
        // Step 0 and steps outside the mapping get no counter; step 3, for example, gives " 2/4".
        // An unlisted step also leaves the description empty.
        if (step > 0 && step < STEP_PAGE_MAPPING.Length) {
            page = BLANK + STEP_PAGE_MAPPING[step] + SLASH + MAX_PAGE;
        }

        descriptionText.text = stepDescription + page;
    }
}
