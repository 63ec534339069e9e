/*
 * Resizes its RectTransform every frame to the summed glyph width of its Text, keeping the height
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreferredWidthController : MonoBehaviour
{
    private RectTransform mRectTransform;
    private Text mText;

    private void Start()
    {
        mRectTransform = gameObject.GetComponent<RectTransform>();
        mText = gameObject.GetComponent<Text>();
    }

    private void Update()
    {
        ComputeText(CalculateLengthOfMessage());
    }

    private void ComputeText(float width)
    {
        mRectTransform.sizeDelta = new Vector2(width, mRectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Adds each character's advance at the Text's font size. For example, advances of 10, 12 and
    /// 10 give a width of 32.
    /// </summary>
    private float CalculateLengthOfMessage()
    {
        int totalLength = 0; 
        Font font = mText.font;
        char[] characterArray = mText.text.ToCharArray();
        foreach (char c in characterArray)
        {
            CharacterInfo characterInfo;
            font.GetCharacterInfo(c, out characterInfo, mText.fontSize);
            totalLength += characterInfo.advance;
        }
        return totalLength;
    }
}
