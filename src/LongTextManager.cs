/*
 * Records a text RectTransform's local position and width once in Awake, so callers can move the
 * text with SetTextPosition and still read where it started. The getters return those Awake
 * values, not the current position or size.
 */
using UnityEngine;

public class LongTextManager : MonoBehaviour
{
    private RectTransform mTextTransform;
    private Vector3 mTextInitPosition;
    private float mTextWidth;

    void Awake()
    {
        mTextTransform = transform.GetComponent<RectTransform>();
        mTextInitPosition = mTextTransform.localPosition;
        mTextWidth = mTextTransform.sizeDelta.x;
    }
    public Vector3 GetTextInitPosition()
    {
        return mTextInitPosition;
    }

    public float GetTextWidth()
    {
        return mTextWidth;
    }


    public void SetTextPosition(Vector3 positionToSet)
    {
        mTextTransform.localPosition = positionToSet;
    }
}
