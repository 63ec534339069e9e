/*
 * Singleton bridge that asks Java for a contact's image by number, passing the cached activity.
 */
using UnityEngine;

public class PhoneSceneBridge : BaseAndroidBridge
{
    private const string TAG = "PhoneSceneManager";
    private const string JAVA_CLASS_TO_CONNECT_SCENE = "com.galvorio.vrlauncherx.androidbridge.PhoneSceneBridge";
    private static PhoneSceneBridge sInstance;
    private AndroidJavaObject mAndroidBridge;

    private PhoneSceneBridge()
    {
        mAndroidBridge = new AndroidJavaObject(JAVA_CLASS_TO_CONNECT_SCENE);
    }
    //获取本类的实例
    public static PhoneSceneBridge GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new PhoneSceneBridge();
        }
        return sInstance;
    }

    //获取 AndroidJavaObject
    private AndroidJavaObject GetAndroidBridge()
    {
        return mAndroidBridge;
    }

    public byte[] GetContactImage(string number)
    {
        // Starts as null, so a failed call returns null rather than an empty array.
        byte[] image = null;
        try
        {
            // Goes through GetInstance(), which yields this same object because the constructor is
            // private.
            image = GetInstance().GetAndroidBridge().Call<byte[]>("getContactImage", GetCurrentActivity(), number);
        }
        catch
        {
            // Exceptions are logged as warnings and not rethrown.
            VRLog.w(TAG, "call GetContactImage failed");
        }
        return image;
    }
}
