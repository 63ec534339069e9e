using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for settings status icons. Each icon keeps a UIElementState, and RefreshUI maps it to a
/// color on the Image component of the same object. SetElementState stores a new state and repaints
/// straight away.
/// </summary>
public class UIBaseController : MonoBehaviour
{
    protected Image mImage;
    /// <summary>
    /// Icons start hidden, which RefreshUI paints with the transparent color.
    /// </summary>
    protected UIElementState mState = UIElementState.HIDDEN;

    public virtual void Start()
    {
        mImage = GetComponent<Image>();
    }

    public void SetElementState(UIElementState state)
    {
        mState = state;
        RefreshUI();
    }

    public virtual void RefreshUI()
    {
        // States other than the three listed leave the current color unchanged.
        switch (mState)
        {
        case UIElementState.ON:
            mImage.color = Define.SETTINGS_UI_STATUS_BAR_ON_COLOR;
            break;
        case UIElementState.OFF:
            mImage.color = Define.SETTINGS_UI_OFF_COLOR;
            break;
        case UIElementState.HIDDEN:
            mImage.color = Define.SETTINGS_UI_TRANSPARENT_COLOR;
            break;
        }
    }
}
