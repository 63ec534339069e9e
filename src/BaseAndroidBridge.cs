/*
 * Looks up the Unity player's current Android activity once, at construction, and gives it to
 * subclasses, which pass it into their Java bridge calls.
 */
using UnityEngine;

public class BaseAndroidBridge
{
    private const string TAG = "BaseAndroidBridge";
    private const string CLASS_UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
    private const string ACTIVITY_UNITY_PLAYER = "currentActivity";

    private AndroidJavaObject mAndroidJavaObject;

    protected BaseAndroidBridge()
    {
        AndroidJavaClass clazz = new AndroidJavaClass(CLASS_UNITY_PLAYER);
        // Cached here and never refreshed later.
        mAndroidJavaObject = clazz.GetStatic<AndroidJavaObject>(ACTIVITY_UNITY_PLAYER);
    }

    protected AndroidJavaObject GetCurrentActivity()
    {
        return mAndroidJavaObject;
    }
}
