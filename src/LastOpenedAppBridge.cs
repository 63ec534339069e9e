/*
 * Singleton bridge that reads and writes a first-entry flag through Java. It passes the cached
 * activity with each call and swallows exceptions with a warning log.
 */
using UnityEngine;

public class LastOpenedAppBridge : BaseAndroidBridge
{
    private const string TAG = "LastOpenedAppBridge";
    private const string JAVA_CLASS_TO_CONNECT_SCENE = "com.galvorio.vrlauncherx.androidbridge.LastOpenedAppBridge";
    private static LastOpenedAppBridge sInstance;
    private AndroidJavaObject mAndroidBridge;

    private LastOpenedAppBridge()
    {
        mAndroidBridge = new AndroidJavaObject(JAVA_CLASS_TO_CONNECT_SCENE);
    }
    //获取本类的实例
    public static LastOpenedAppBridge GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new LastOpenedAppBridge();
        }
        return sInstance;
    }

    //获取 AndroidJavaObject
    private AndroidJavaObject GetAndroidBridge()
    {
        return mAndroidBridge;
    }

    public bool IsFirstTimeEnterLastOpenApp()
    {
        try
        {
            // GetInstance() returns this same object, since the private constructor is only
            // reached through it.
            return GetInstance().GetAndroidBridge().Call<bool>("isFirstTimeEnterLastOpenApp", GetCurrentActivity());
        }
        catch
        {
            VRLog.w(TAG, "call isFirstTimeEnterLastOpenApp failed");
        }
        // On failure the flag reads as false, so callers treat it as not being the first entry.
        return false;
    }

    public void SetFirstTimeEnterLastOpenApp(bool firstEnter)
    {
        try
        {
            // A failed write is only logged, and the caller gets no signal.
            GetInstance().GetAndroidBridge().Call("setFirstTimeEnterLastOpenApp", GetCurrentActivity(), firstEnter);
        }
        catch
        {
            VRLog.w(TAG, "call setFirstTimeEnterLastOpenApp failed");
        }
    }
}
