/*
 * Lazily created singleton that wraps one Java bridge object. Each public query calls a Java
 * method on that object, and any exception is logged and turned into an empty string.
 */
using UnityEngine;

public class FeaturedAndroidBridge : BaseAndroidBridge
{
    private const string TAG = "FeaturedAndroidBridge";
    private const string JAVA_CLASS_TO_CONNECT_SCENE = "com.galvorio.vrlauncherx.androidbridge.FeaturedSceneBridge";
    private static FeaturedAndroidBridge sInstance;
    private AndroidJavaObject mAndroidBridge;

    private FeaturedAndroidBridge()
    {
        // Creating the Java object runs its no-argument constructor, and an exception thrown here
        // escapes through GetInstance.
        mAndroidBridge = new AndroidJavaObject(JAVA_CLASS_TO_CONNECT_SCENE);
    }
    //获取本类的实例
    public static FeaturedAndroidBridge GetInstance()
    {
        // The first call builds the instance and later calls return the same one, so the Java
        // object is created only once.
        if (sInstance == null)
        {
            sInstance = new FeaturedAndroidBridge();
        }
        return sInstance;
    }

    //获取 AndroidJavaObject
    private AndroidJavaObject GetAndroidBridge()
    {
        return mAndroidBridge;
    }

    public string GetStringName(string stringId)
    {
        VRLog.i(TAG, "AndroidBridge GetStringName");
        string getAndroidBridgeResult = string.Empty;
        try
        {
            // The Java side receives the cached activity plus the id; an empty return cannot be
            // told apart from a failure.
            getAndroidBridgeResult = GetAndroidBridge().Call<string>("getStringByName", GetCurrentActivity(), stringId);
            VRLog.i(TAG, "AndroidBridge GetStringName returnString : " + getAndroidBridgeResult);
        }
        catch
        {
            Debug.Log("AndroidBridge GetStringName failed!");
            return string.Empty;
        }

        return getAndroidBridgeResult;
    }

    public string GetVrDeviceMsg(string MsgType)
    {
        VRLog.i(TAG, "AndroidBridge GetVrDeviceMsg");
        string getAndroidBridgeResult = string.Empty;
        try
        {
            // Unlike GetStringName, this call passes no activity, only the message type.
            getAndroidBridgeResult = GetAndroidBridge().Call<string>("getVrDeviceMsg", MsgType);
            VRLog.i(TAG, "AndroidBridge GetVrDeviceMsg returnString : " + getAndroidBridgeResult);
        }
        catch
        {
            Debug.Log("AndroidBridge GetVrDeviceMsg failed!");
            return string.Empty;
        }

        return getAndroidBridgeResult;
    }
}
