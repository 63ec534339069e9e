/*
 * Implements Unity's ICanvasRaycastFilter so that this UI element rejects raycasts unless
 * mIsRaycastLocationValid is true. The screen point and camera are ignored.
 */
using UnityEngine;

public class DUIRayIgnore : MonoBehaviour, ICanvasRaycastFilter
{

    public bool mIsRaycastLocationValid = false;
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return mIsRaycastLocationValid;
    }

    public void setRaycastLocationValid(bool valid)
    {
        mIsRaycastLocationValid = valid;
    }
}
