/*
 * On start, sets this object's Text component to five filled stars separated by thin spaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureScoreBtmManager : MonoBehaviour
{
    private Text mText;

    void Start()
    {
        mText = transform.GetComponent<Text>();
        mText.text = "★\u2009★\u2009★\u2009★\u2009★";
    }

    void Update()
    {

    }

}
