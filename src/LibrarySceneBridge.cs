/*
 * Singleton bridge for the library scene. It fetches app icon bytes from the Java bridge object
 * and asks the activity itself to load library data.
 */
using UnityEngine;

public class LibrarySceneBridge : BaseAndroidBridge
{
    private const string TAG = "LibrarySceneBridge";
    private const string JAVA_CLASS_TO_CONNECT_SCENE = "com.galvorio.vrlauncherx.androidbridge.libraryscene.LibrarySceneBridge";
    private static LibrarySceneBridge sInstance;
    private AndroidJavaObject mAndroidBridge;

    private LibrarySceneBridge()
    {
        mAndroidBridge = new AndroidJavaObject(JAVA_CLASS_TO_CONNECT_SCENE);
    }
    //获取本类的实例
    public static LibrarySceneBridge GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new LibrarySceneBridge();
        }
        return sInstance;
    }

    //获取 AndroidJavaObject
    private AndroidJavaObject GetAndroidBridge()
    {
        return mAndroidBridge;
    }

    /// <summary>
    /// isBackgroundIcon is forwarded unchanged to Java.
    /// </summary>
    public byte[] GetAppIconStream(string packageName, bool isBackgroundIcon)
    {
        byte[] image = null;
        try
        {
            // Returns null when the Java call throws, so callers must check for null before using
            // the bytes.
            image = GetInstance().GetAndroidBridge().Call<byte[]>("getAppIconStream", GetCurrentActivity(), packageName, isBackgroundIcon);
        }
        catch
        {
            VRLog.w(TAG, "call getAppIconStream failed");
        }
        return image;
    }

    public void LoadLibraryData()
    {
        try
        {
            // This call goes to the activity, not the bridge object, with a "LOAD_LIBRARY" request
            // and an empty argument; the boolean result is ignored.
            GetInstance().GetCurrentActivity().Call<bool>("request", "LOAD_LIBRARY", string.Empty);
        }
        catch
        {
            VRLog.w(TAG, "call request failed");
        }
    }

}
