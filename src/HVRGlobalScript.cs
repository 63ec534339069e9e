/*
 * On Start, passes the clip-plane values 0.05 and 6000000 to HVRPluginCore and applies the
 * serialized heightOffset as both the controller offset and the camera offset.
 */
using HVRCORE;
using UnityEngine;

public class HVRGlobalScript : MonoBehaviour
{
    //校正时的高度偏差, 
    //如果需要做垂直方向的位置变化，比如在上面下面，否则不需要做处理
    [SerializeField] Vector3 heightOffset;
    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    {
        HVRPluginCore.HVR_SetClipPlaneParams(0.05f, 6000000f);
        HVRLayoutCore.SetControllerAndCameraOffset(heightOffset, heightOffset, true);
    }
}
