/*
 * Fills one tip page's title, description and two button labels from
 * ResourceUtils.PROJECTION_TIPS_PAGE. The row comes from the manager's current page number, and
 * each key is resolved through ConnectAndroid.GetStringByName. Outside the Windows editor, Start
 * also fetches the first HVR controller handle.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using UnityEngine.EventSystems;

public class ProjectionTipsPage : MonoBehaviour {
    // arguments for the description string format
    private const int STATEMENT_1 = 1;
    private const int STATEMENT_2 = 2;
    private const int STATEMENT_3 = 3;

    // column indexes in the page string table
    private const int TITLE_INDEX = 0;
    private const int DESCRIPTION_INDEX = 1;
    private const int BUTTON_LEFT_INDEX = 2;
    private const int BUTTON_RIGHT_INDEX = 3;

    #region Public Variation
    [SerializeField]
    private Text mTitle;

    [SerializeField]
    private Text mDescription;

    [SerializeField]
    private bool mDescriptionWithNum;
    [SerializeField]
    private Text mButton;
    [SerializeField]
    private Text mButton1;

    private HVRCORE.IController iController;

    // use to check jump time when drag
    //jump distance
    private float mGetTriggerData;

    #region flow control

    // string use to manage flow
    private string TAG = "ProjectionTipsManager ProjectionTipsPage";

    // block when current step played
    private bool mStageSwitchPlayWords = true;

    // block when page flow is too soon
    private bool mWaitToGoNext = true;

    // block when the next page not up (not in use now)
    private bool mStageSwitchNextPage = true;
    #endregion
    #endregion

    void Awake() {
        // In the Windows editor no text is set and the fields keep their scene values.
        if (Application.platform != RuntimePlatform.WindowsEditor) {
            string[,] strings = ResourceUtils.PROJECTION_TIPS_PAGE;
            // Awake of an object that starts inactive runs on its first activation, so such a page
            // reads the number that is current when PageDisplayController first shows it; for
            // example, Page2 selects row 2.
            int pageNumInArray = (int)ProjectionTipsManager.Instance.GetPageNum();

            SetText(strings[pageNumInArray, TITLE_INDEX],
                    strings[pageNumInArray, DESCRIPTION_INDEX],
                    mDescriptionWithNum,
                    strings[pageNumInArray, BUTTON_LEFT_INDEX],
                    strings[pageNumInArray, BUTTON_RIGHT_INDEX]);
        }
    }

    private void Start() {
        VRLog.d(TAG, "Entered ProjectionTips page" + ProjectionTipsManager.Instance.GetPageNum().ToString());

        if (Application.platform != RuntimePlatform.WindowsEditor) {
            iController = HVRControllerWrapper.GetFirstController();
            // A null handle is only logged; Start continues.
            if (iController == null) {
                Debug.LogError("Controller handle is null");
            }
        }
    }
    
    void Update() {
    }

    /// <summary>
    /// Sets the text.
    /// </summary> 
    private void SetText(string title, string text, bool textWithCount, string buttonLeft, string buttonRight) {
        // An empty key gives empty text without a lookup. Otherwise the key is resolved, with a
        // caller label built from TAG and the text being replaced passed as the first argument.
        mTitle.text = string.Empty.Equals(title) ? string.Empty : ConnectAndroid.GetStringByName(TAG + " SetText() " + mTitle.text, title);
        mDescription.text = string.Empty.Equals(text) ? string.Empty :
            ((textWithCount == true)
            ? (ConnectAndroid.GetStringByName(TAG + " SetText() textWithCount " + mDescription.text, text, STATEMENT_1, STATEMENT_2, STATEMENT_3))
            : ConnectAndroid.GetStringByName(TAG + " SetText() " + mDescription.text, text));
        mButton.text = string.Empty.Equals(buttonLeft) ? string.Empty : ConnectAndroid.GetStringByName(TAG + " SetText() " + mButton.text, buttonLeft);
        mButton1.text = string.Empty.Equals(buttonRight) ? string.Empty : ConnectAndroid.GetStringByName(TAG + " SetText() " + mButton1.text, buttonRight);
    }
    
}
