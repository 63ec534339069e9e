/*
 * Replaces a UI Text's content with a localized string fetched through ConnectAndroid. This
 * happens on Awake and again whenever the app resumes from pause. On any platform other than
 * Android the text set in the scene is left as it is.
 */
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;

public class IndividualTextController : MonoBehaviour
{
    private const string TAG = "IndividualTextController";
    [SerializeField]
    private ResourceUtils.StringResourceEnum ResourceUtilsStringId;
    private Text mTextOfThisTransform;

    void Awake()
    {
        mTextOfThisTransform = GetComponent<Text>();
        SetMultiLanguageText();
    }

    private void OnApplicationPause(bool pauseState)
    {
        if (pauseState == false)
        {
            SetMultiLanguageText();
        }
    }

    private void SetMultiLanguageText()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The enum member's name, from ToString, is passed as the lookup string, so renaming a
            // member changes which string is requested.
            mTextOfThisTransform.text = ConnectAndroid.GetStringByName("IndividualTextController " + ResourceUtilsStringId, ResourceUtilsStringId.ToString(), true);
        }
    }
}
