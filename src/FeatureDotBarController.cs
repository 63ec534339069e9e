/*
 * Highlights the current tab in the feature dock bar. Six dock elements are paired so that element
 * i and element i+3 belong to tab i, and the three localized tab labels use alpha to mark the
 * active one. SetPage is the entry point and reloads the label references before use.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureDotBarController : MonoBehaviour {

    [SerializeField]
    LibraryDockController[] mDotAndTablines;
    Text VideoTabPageText;
    Text GameTabPageText;
    Text AppTabPageText;
    
    const string TAG = "FeatureDotBarController";
    /// <summary>
    /// mDotAndTablines must hold these six elements, indices 0–2 and 3–5 in matching tab order.
    /// </summary>
    const int TOTAL_NUM = 6;
    const int EVERY_PAGE_NUM = 3;
    const int INDEX_ONE = 0;
    const int INDEX_TWO = 1;
    const int INDEX_THREE = 2;
    
    void Start()
    {
        GetComponents();
    }

    void GetComponents()
    {
        VideoTabPageText = transform.Find("VideoTabPage/Text").GetComponent<Text>();
        VideoTabPageText.text = ConnectAndroid.GetStringByName("FeatureDotBarController " + VideoTabPageText.text, "dock_video");
        GameTabPageText = transform.Find("GameTabPage/Text").GetComponent<Text>();
        GameTabPageText.text = ConnectAndroid.GetStringByName("FeatureDotBarController " + GameTabPageText.text, "feature_games");
        AppTabPageText = transform.Find("AppTabPage/Text").GetComponent<Text>();
        AppTabPageText.text = ConnectAndroid.GetStringByName("FeatureDotBarController " + AppTabPageText.text, "feature_apps");
    }
    
    void Update () {
    }

    public void SetPage(int index)
    {
        // Looks the labels up again on every call, so SetPage works even when it is called before
        // this object's Start.
        GetComponents();

        for (int i = 0; i < TOTAL_NUM; i++)   
        {
            // For example, SetPage(1) highlights elements 1 and 4 and resets the other four to
            // normal.
            if (i == index || i == (index + EVERY_PAGE_NUM))
            {  
                mDotAndTablines[i].SetHighlightColor();
            }
            else
            {
                mDotAndTablines[i].SetNormal();
            }
        }
        // The active tab's label is fully opaque and the other two are at 0.6 alpha. An index
        // outside 0–2 leaves all three labels at 0.6.
        SetTabTextAlpha(index == 0 ? 1.0f : 0.6f, index == 1 ? 1.0f : 0.6f, index == 2 ? 1.0f : 0.6f);
    }

    /// <summary>
    /// Only alpha changes; each label keeps its existing RGB.
    /// </summary>
    void SetTabTextAlpha(float alpha1, float alpha2, float alpha3)
    {
        VideoTabPageText.color = new Color(VideoTabPageText.color.r, VideoTabPageText.color.g, VideoTabPageText.color.b, alpha1);
        GameTabPageText.color = new Color(GameTabPageText.color.r, GameTabPageText.color.g, GameTabPageText.color.b, alpha2);
        AppTabPageText.color = new Color(AppTabPageText.color.r, AppTabPageText.color.g, AppTabPageText.color.b, alpha3);
    }
}
