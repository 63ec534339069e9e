/*
 * Bridges Unity C# code to Java methods on the running Android activity. A lazily created
 * singleton reads UnityPlayer.currentActivity once and keeps it, and each static wrapper calls a
 * named Java method on that object through Unity's AndroidJavaObject.Call. Every wrapper catches
 * any exception, logs a warning through VRLog and returns a fallback (false, true, 0, -1, empty
 * string or null, depending on the method), so a failed call never reaches the caller as an
 * exception. Some actions share one generic Java entry point, "request", with an action name as
 * the first argument. The string-resource lookups skip JNI in the Windows editor and can swap
 * spaces for no-break spaces.
 */
using UnityEngine;

public class ConnectAndroid
{
    /// <summary>
    /// Tag for this class's own warning logs. It is separate from the tag that callers pass to the
    /// Log* methods.
    /// </summary>
    private const string TAG = "ConnectAndroid";
    /// <summary>
    /// Cached singleton. It stays null until GetInstance succeeds once, and after that it holds the
    /// activity reference for the rest of the process.
    /// </summary>
    private static ConnectAndroid instance;
    /// <summary>
    /// Handle to the UnityPlayer Java class. It is kept as a field so its reference lives as long
    /// as the singleton.
    /// </summary>
    private AndroidJavaClass androidJavaClass;
    /// <summary>
    /// The Activity object that every wrapper calls into. It is captured once in the constructor
    /// and never refreshed.
    /// </summary>
    private AndroidJavaObject androidJavaObject;

    /// <summary>
    /// Event and settings key strings exposed as public static fields for other code to use. The
    /// wrappers in this class do not read them.
    /// </summary>
    public static string EVT_GET_SIM_EXISTENCE = "evt_get_sim_existence";
    public static string EVT_GET_WIFI = "evt_get_wifi";
    public static string EVT_GET_WIFI_NAME = "evt_get_wifi_name";
    public static string EVT_GET_BLUETOOTH = "evt_get_bluetooth";
    public static string EVT_GET_BATTERY = "evt_get_battery";
    public static string EVT_GET_BATTERY_CHARGE_STATUS = "evt_get_battery_charge_status";
    public static string EVT_GET_BGM = "evt_get_bgm";
    public static string EVT_SET_BGM = "evt_set_bgm";
    public static string EVT_GET_NO_DISTURB = "evt_get_no_disturb";
    public static string EVT_SET_NO_DISTURB = "evt_set_no_disturb";
    public static string EVT_RELOCATE = "evt_relocate";
    public static string EVT_GET_BRIGHTNESS = "evt_get_brightness";
    public static string EVT_SET_BRIGHTNESS = "evt_set_brightness";
    public static string EVT_GET_LEFT_HAND = "evt_get_left_hand";
    public static string EVT_SET_LEFT_HAND = "evt_set_left_hand";
    public static string SET_UPDATE_NOTIFICATION_PROPERTIES = "set_update_notification_properties";
    public static string GET_UPDATE_NOTIFICATION_PROPERTIES = "get_update_notification_properties";
    public static string SET_PROJECTION_PROPERTIES = "set_projection_properties";
    public static string GET_PROJECTION_PROPERTIES = "get_projection_properties";
    public static string SET_AUTH_VERSION_CODE = "set_auth_version_code";
    public static string GET_AUTH_VERSION_CODE = "get_auth_version_code";
    public static string SETTINGS_DB_APK_LIST_UPDATE = "VRApkList_Update_Available";
    public static string EVT_GET_TIME_TWELVE_OR_TWENTY_FOUR = "evt_get_twelve_or_twenty_four_hour_clock";
    public static string EVT_GET_TIME_TWELVE = "evt_get_twelve_hour_clock";
    public static string EVT_GET_TIME_DATE = "evt_get_date_with_format_language";
    public static string EVT_GET_NETWORK_AVAILABILITY = "evt_get_network_availability";

    /// <summary>
    /// Code point U+00A0, the no-break space. The GetStringByName overloads put it in place of
    /// ordinary spaces so that text layout does not break a line at those positions.
    /// </summary>
    private const int NoBreakSpace = 0xa0;
    /// <summary>
    /// Placeholder payload for "request" actions that need no argument, because that Java entry
    /// point always takes two arguments.
    /// </summary>
    private const string EMPTY_STRING = "";
    /// <summary>
    /// Default argument and failure value for the int queries. A caller can tell a failed call from
    /// a result only if the Java side never returns -1 itself.
    /// </summary>
    private const int STATUS_NEGATIVE = -1;

    /// <summary>
    /// Private, so it runs only through GetInstance. If either JNI step throws, the exception
    /// passes out of GetInstance into the calling wrapper's catch block, instance stays null, and
    /// the next call tries the setup again.
    /// </summary>
    private ConnectAndroid()
    {
        androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Reads the static Java field currentActivity through JNI.
        androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// Creates the bridge on the first call and returns the same object afterwards. Every wrapper
    /// below starts with this call.
    /// </summary>
    public static ConnectAndroid GetInstance()
    {
        if (instance == null)
        {
            instance = new ConnectAndroid();
        }
        return instance;
    }

    /// <summary>
    /// Exposes the cached activity so other code can call Java methods that have no wrapper here.
    /// </summary>
    public AndroidJavaObject GetCurrentActivity()
    {
        return androidJavaObject;
    }

    /// <summary>
    /// 返回到之前界面。
    /// </summary>
    public static void ReturnToPreviousApp()
    {
        try
        {
            // Sets the pattern the wrappers below repeat: call the Java method, swallow any
            // exception and log a warning. A void wrapper's caller gets no signal that the call
            // failed.
            GetInstance().GetCurrentActivity().Call("returnToPreviousApp");
        }
        catch
        {
            VRLog.w(TAG, "returnToPreviousApp failed!");
        }
    }

    /// <summary>
    /// 打印 debug 日志。
    /// </summary>
    public static void LogDebug(string tag, string message)
    {
        try
        {
            // Prefixes the tag so that messages from Unity stand out in the Android log. For
            // example, tag "Home" becomes "Unity_Home".
            GetInstance().GetCurrentActivity().Call("logDebug", new object[] { "Unity_" + tag, message });
        }
        catch
        {
            VRLog.w(TAG, "LogDebug failed!");
        }
    }

    /// <summary>
    /// 打印 info 日志。
    /// </summary>
    public static void LogInfo(string tag, string message)
    {
        try
        {
            // Same prefixing as LogDebug, forwarded to the Java method logInfo.
            GetInstance().GetCurrentActivity().Call("logInfo", new object[] { "Unity_" + tag, message });
        }
        catch
        {
            VRLog.w(TAG, "LogInfo failed!");
        }
    }

    /// <summary>
    /// 打印 warning 日志。
    /// </summary>
    public static void LogWarning(string tag, string message)
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("logWarning", new object[] { "Unity_" + tag, message });
        }
        catch
        {
            VRLog.i(TAG, "LogWarning failed!");
        }
    }

    /// <summary>
    /// 打印 error 日志。
    /// </summary>
    public static void LogError(string tag, string message)
    {
        try
        {
            // Same prefixing, forwarded to the Java method logError.
            GetInstance().GetCurrentActivity().Call("logError", new object[] { "Unity_" + tag, message });
        }
        catch
        {
            VRLog.w(TAG, "LogError failed!");
        }
    }

    /// <summary>
    /// 打印 长度超过 4000 dalvikvm的输出日志会自动进行拆分
    /// </summary>
    public static void SplitLog(string tag, string message)
    {
        try
        {
            // Passes the whole message to Java in one call and leaves any splitting to the Java
            // side.
            GetInstance().GetCurrentActivity().Call("splitLog", new object[] { "Unity_" + tag, message });
        }
        catch
        {
            VRLog.w(TAG, "SplitLog failed!");
        }
    }

    /// <summary> 
    /// 获取本机时间距1970年的时间戳，单位ms。
    /// </summary>
    public static long GetMilliseconds()
    {
        // Starts at 0, so a failed call returns 0 (the epoch) instead of throwing. Callers that
        // compare timestamps should treat 0 as missing.
        long time = 0;
        try
        {
            time = GetInstance().GetCurrentActivity().Call<long>("getMilliseconds");
        }
        catch
        {
            VRLog.w(TAG, "Get milliseconds failed!");
        }
        return time;
    }

    /// <summary>
    /// 获取缩略图。
    /// </summary>
    public static byte[] GetTexture(string packageName)
    {
        // Stays null if the call fails, so callers must check for null before building a texture
        // from the bytes.
        byte[] texture = null;
        try
        {
            texture = GetInstance().GetCurrentActivity().Call<byte[]>("getTexture", new object[] { packageName });
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetTexture ");
        }
        return texture;
    }

    /// <summary>
    /// 请求卸载应用。
    /// </summary>
    public static void RequestUnInstallApp(string packageName)
    {
        try
        {
            // Goes through the generic "request" entry point with the action name "UNINSTAL_APP".
            // The bool returned by Java is discarded here.
            GetInstance().GetCurrentActivity().Call<bool>("request", new object[] { "UNINSTAL_APP", packageName });
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestUnInstallApp ");
        }
    }

    public static string GetJumpType()
    {
        // The empty default only covers an exception. Whatever the Java call returns is passed
        // through as is.
        string jumpType = string.Empty;
        try
        {
            jumpType = GetInstance().GetCurrentActivity().Call<string>("getJumpType");
            VRLog.i(TAG, "GetJumpType : " + jumpType);
        }
        catch
        {
            VRLog.w(TAG, "GetJumpType failed");
        }
        return jumpType;
    }

    /// <summary>
    /// 获取跳转来源。
    /// </summary>
    public static string GetJumpTypeWithUseState()
    {
        string jumpType = string.Empty;
        try
        {
            // Same pattern as GetJumpType, but it calls the Java method getJumpTypeWithUseState.
            jumpType = GetInstance().GetCurrentActivity().Call<string>("getJumpTypeWithUseState");
            VRLog.i(TAG, "GetJumpTypeWithUseState : " + jumpType);
        }
        catch
        {
            VRLog.w(TAG, "GetJumpTypeWithUseState failed");
        }
        return jumpType;
    }

    /// <summary>
    /// 获取跳转额外参数
    /// </summary>
    public static string GetJumpExtraParam()
    {
        string param = string.Empty;
        try
        {
            // Logged at info level and returned as is. On failure the result is an empty string.
            param = GetInstance().GetCurrentActivity().Call<string>("getJumpExtraParam");
            VRLog.i(TAG, "GetJumpExtraParam : " + param);
        }
        catch
        {
            VRLog.w(TAG, "GetJumpExtraParam failed");
        }
        return param;
    }

    /// <summary>
    /// 获取请求来源。
    /// </summary>
    public static string GetRequestSource()
    {
        string source = string.Empty;
        try
        {
            // Returns an empty string on failure.
            source = GetInstance().GetCurrentActivity().Call<string>("getRequestSource");
            VRLog.i(TAG, "getRequestSource : " + source);
        }
        catch
        {
            VRLog.w(TAG, "getRequestSource failed");
        }
        return source;
    }

    /// <summary>
    /// 获取保存的引擎栈
    /// </summary>
    public static string GetSaveStack()
    {
        // This getter starts at null, unlike the other string getters here, so a failed call
        // returns null instead of an empty string.
        string saveStack = null;
        try
        {
            saveStack = GetInstance().GetCurrentActivity().Call<string>("getSaveStack");
            VRLog.i(TAG, "getSaveStack : " + saveStack);
        }
        catch
        {
            VRLog.w(TAG, "getSaveStack failed");
        }
        return saveStack;
    }

    /// <summary>
    /// 保存引擎栈
    /// </summary>
    public static void SetSaveStack(string saveStack)
    {
        try
        {
            // The single string is passed as the only argument through Call's params array.
            GetInstance().GetCurrentActivity().Call("saveJumpStack", saveStack);
        }
        catch
        {
            VRLog.w(TAG, "saveJumpStack failed");
        }
    }

    /// <summary>
    /// 外跳。
    /// </summary>
    public static bool LaunchApp(string appMessage)
    {
        bool result = false;
        try
        {
            // Returns the bool from the Java "request" entry point with action "LAUNCH_APP". False
            // covers both a refusal from Java and an exception in the bridge.
            result = GetInstance().GetCurrentActivity().Call<bool>("request", new object[] { "LAUNCH_APP", appMessage });
        }
        catch
        {
            VRLog.w(TAG, "LaunchApp failed!");
        }
        return result;
    }

    /// <summary>
    /// 请求服务器app的存储信息。
    /// </summary>
    public static void CheckPackageInfoFromServer(string packageName)
    {
        try
        {
            // Only triggers the Java method. No result comes back through this wrapper.
            GetInstance().GetCurrentActivity().Call("checkPackageInfoFromServer", packageName);
        }
        catch
        {
            VRLog.w(TAG, "CheckPackageInfoFromServer failed");
        }
    }

    /// <summary>
    /// 获取手机存储中app的存储信息。
    /// </summary>
    public static int GetPackageInfoFromPhone(string packageName)
    {
        // A null or empty name returns 0 at once, without crossing into Java.
        if (string.IsNullOrEmpty(packageName))
        {
            VRLog.w(TAG, "GetPackageInfoFromPhone entry param failed");
            // The bad-input case, the exception case and a real size of 0 all return 0, so callers
            // cannot tell them apart.
            return 0;
        }
        int phoneSize = 0;
        try
        {
            phoneSize = GetInstance().GetCurrentActivity().Call<int>("getPackageInfoFromPhone", packageName);
            return phoneSize;
        }
        catch
        {
            VRLog.w(TAG, "getPackageInfoFromPhone failed");
            return 0;
        }
    }

    /// <summary>
    /// 获取手机存储中app的appName。
    /// </summary>
    public static string GetAppNameFromPhone(string packageName)
    {
        // The empty string is returned for bad input, for an exception, and when Java itself
        // returns empty.
        string appName = string.Empty;
        if (string.IsNullOrEmpty(packageName))
        {
            VRLog.w(TAG, "GetAppNameFromPhone entry param failed");
            return appName;
        }
        try
        {
            appName = GetInstance().GetCurrentActivity().Call<string>("getAppNameFromPhone", packageName);
            return appName;
        }
        catch
        {
            VRLog.w(TAG, "getAppNameFromPhone failed");
            return appName;
        }
    }

    /// <summary>
    /// 判断vr service版本是否有效
    /// </summary>
    public static bool IsVrServiceVersionValid()
    {
        bool isValid = false;
        try
        {
            // The Java result is logged and returned. Any exception turns into false, which reads
            // the same as an invalid version.
            isValid = GetInstance().GetCurrentActivity().Call<bool>("checkVrServiceVersionCode");
            VRLog.i(TAG, "checkVrServiceVersionCode return " + isValid.ToString());
            return isValid;
        }
        catch
        {
            VRLog.w(TAG, "checkVrServiceVersionCode failed");
            return false;
        }
    }

    /// <summary>
    /// 获取列表更新的数量
    /// </summary>
    public static int GetUpdatePackageList()
    {
        int number = 0;
        try
        {
            // The count comes from Java. On failure the result is 0, which reads as an empty
            // update list.
            number = GetInstance().GetCurrentActivity().Call<int>("getUpdatePackageList");

        }
        catch
        {
            VRLog.w(TAG, "GetUpdatePackageList failed");
            return 0;
        }
        return number;
    }

    /// <summary>
    /// 获取某一个更新的包
    /// </summary>
    public static string GetUpdatePackageListItem(int item)
    {
        string pkgName = string.Empty;
        try
        {
            // The int is forwarded to the Java method. On failure the result is an empty string.
            pkgName = GetInstance().GetCurrentActivity().Call<string>("getUpdatePackageListItem", item);

        }
        catch
        {
            VRLog.w(TAG, "GetUpdatePackageListItem failed");
            return string.Empty;
        }
        return pkgName;
    }

    /// <summary>
    /// 判断某个包是否安装
    /// </summary>
    public static bool IsAppInstalled(string packageName)
    {
        bool result = false;
        try
        {
            // Same "request" entry point, with action "IS_APP_INSTALLED". An exception gives
            // false, so a bridge error reads as "not installed".
            result = GetInstance().GetCurrentActivity().Call<bool>("request", new object[] { "IS_APP_INSTALLED", packageName });
        }
        catch
        {
            VRLog.w(TAG, "LaunchApp failed!");
        }
        return result;
    }

    /// <summary>
    /// 获请求获取推荐项json
    /// </summary>
    public static void GetFeaturedAppData()
    {
        // In the Windows editor this returns before GetInstance runs, so this call never tries to
        // set up JNI there.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        VRLog.d(TAG, "GetFeaturedAppData", true);
        try
        {
            GetInstance().GetCurrentActivity().Call("getFeaturedAppData");
        }
        catch
        {
            VRLog.w(TAG, "Failed to getFeaturedAppData");
        }
    }

    /// <summary>
    /// 检查应用是否存在
    /// </summary>
    public static void CheckIfProjectionAppExistInStore(string packageName)
    {
        VRLog.d(TAG, "CheckIfProjectionAppExistInStore", true);
        // Rejects null or empty names before any Java call. Only the warning log marks the
        // rejection, because the method returns nothing.
        if (packageName == null || string.Empty.Equals(packageName))
        {
            VRLog.w(TAG, "CheckIfProjectionAppExistInStore param null failed");
            return;
        }
        try
        {
            GetInstance().GetCurrentActivity().Call("checkIfProjectionAppExistInStore", packageName);
        }
        catch
        {
            VRLog.w(TAG, "Failed to checkIfProjectionAppExistInStore");
        }
    }

    /// <summary>
    /// 获取app的版本名称
    /// </summary>
    public static string GetOtherAppVersionName(string pkgName)
    {
        string versionName = string.Empty;
        try
        {
            // Returns the version name from Java, or an empty string on failure.
            versionName = GetInstance().GetCurrentActivity().Call<string>("getAppVersionName", pkgName);
            VRLog.i(TAG, "getOtherAppVersionCode return " + versionName);
        }
        catch
        {
            VRLog.w(TAG, "getVrServiceVersionCode failed");
        }
        return versionName;
    }

    public static void NotifyInitializeVrParams()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("notifyInitializeVrParams");
        }
        catch
        {
            VRLog.w(TAG, "NotifyInitializeVrParams failed");
        }
    }

    /// <summary>
    /// 获取某个字符串的拼音
    /// </summary>
    public static string GetPinYin(string str)
    {
        string pinyin = string.Empty;
        try
        {
            // The input string is forwarded unchanged. On failure the result is an empty string.
            pinyin = GetInstance().GetCurrentActivity().Call<string>("getPinyin", str);
        }
        catch
        {
            VRLog.w(TAG, "Failed to getPinyin");
        }
        return pinyin;
    }

    public static bool IsAndroidEqualAboveQ()
    {
        bool isEqualAboveAndroidQ = false;
        try
        {
            // False on failure, so a bridge error is treated the same as a device below Android Q.
            isEqualAboveAndroidQ = GetInstance().GetCurrentActivity().Call<bool>("isAndroidEqualAboveQ");
        }
        catch
        {
            VRLog.w(TAG, "Failed to IsAndroidEqualAboveQ ");
        }
        return isEqualAboveAndroidQ;
    }

    /// <summary>
    /// 根据名字获取string.xml的资源。
    /// </summary>
    public static string GetStringByName(string tag, string resName, bool noBreakSpaceToggle = true)
    {
        // The editor shortcut returns the raw resource name without the no-break-space
        // replacement.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return resName;
        }
        string target = string.Empty;
        try
        {
            // A null from Java and an exception both fall back to the resource name, so the UI
            // shows the key instead of blank text.
            target = GetInstance().GetCurrentActivity().Call<string>("getStringByName", resName) ?? resName;
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetStringByName " + resName + " ,tag : " + tag);
            target = resName;
        }

        if (noBreakSpaceToggle)
        {
            // Swaps every ordinary space for U+00A0. For example, "Open app" becomes "Open", a
            // no-break space, then "app". Pass noBreakSpaceToggle as false to keep normal spaces.
            target = target.Replace(' ', (char)NoBreakSpace);
        }

        return target;
    }

    /// <summary>
    /// 根据名字获取string.xml的资源，其中需要格式化参数的资源，先做格式化，最后返回结果。
    /// </summary>
    public static string GetStringByName(string tag, string resName, string param1, bool noBreakSpaceToggle = true)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return resName;
        }
        string target = string.Empty;
        try
        {
            // Unlike the one-argument overload, a null result or an exception here leaves an empty
            // string, not the resource name. The Replace below then has nothing to change.
            target = GetInstance().GetCurrentActivity().Call<string>("getStringByName", resName, param1) ?? string.Empty;
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetStringByName " + resName + " ,tag : " + tag);
        }

        if (noBreakSpaceToggle)
        {
            target = target.Replace(' ', (char)NoBreakSpace);
        }

        return target;
    }

    /// <summary>
    /// 按名字，返回公共资源
    /// </summary>
    public static string GetStringByName(string tag, string resName, int param0, int param1, int param2, bool noBreakSpaceToggle = true)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return resName;
        }
        string target = string.Empty;
        try
        {
            // Sends the name and three ints to the same Java method name. Unity picks the matching
            // Java overload from the argument types.
            target = GetInstance().GetCurrentActivity().Call<string>("getStringByName", resName, param0, param1, param2) ?? string.Empty;
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetStringByName " + resName + " ,tag : " + tag);
        }

        if (noBreakSpaceToggle)
        {
            target = target.Replace(' ', (char)NoBreakSpace);
        }

        return target;
    }

    /// <summary>
    /// 根据名字获取string.xml的资源。
    /// </summary>
    public static string getStringResourcesByName(string tag, string resName, int parameter, bool noBreakSpaceToggle = true)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return resName;
        }
        string target = string.Empty;
        try
        {
            // Calls a different Java method, getStringResourcesByName, with one int argument.
            // Failure falls back to an empty string, as in the formatted GetStringByName
            // overloads.
            target = GetInstance().GetCurrentActivity().Call<string>("getStringResourcesByName", resName, parameter) ?? string.Empty;
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetStringByName " + resName + " ,tag : " + tag);
        }

        if (noBreakSpaceToggle)
        {
            target = target.Replace(' ', (char)NoBreakSpace);
        }

        return target;
    }

    /// <summary>
    /// 请求setting核心的相关int数据。
    /// </summary>
    public static int RequestSettingsScene(string requestMethod, int param = STATUS_NEGATIVE)
    {
        // -1 serves two roles: it is the "no parameter" value passed to Java, and it is the result
        // when the call throws.
        int result = STATUS_NEGATIVE;
        try
        {
            result = GetInstance().GetCurrentActivity().Call<int>("requestSettings", requestMethod, param);
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestSettingsScene");
        }
        return result;
    }

    /// <summary>
    /// 请求setting核心的相关int数据。
    /// </summary>
    public static int RequestSettingsIntHalliday(string requestMethod, int param = STATUS_NEGATIVE)
    {
        int result = STATUS_NEGATIVE;
        try
        {
            // Same contract as RequestSettingsScene, but it calls the Java method
            // requestSettingsHalliday.
            result = GetInstance().GetCurrentActivity().Call<int>("requestSettingsHalliday", requestMethod, param);
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestSettingsScene");
        }
        return result;
    }

    /// <summary>
    /// 请求setting核心的相关bool数据。
    /// </summary>
    public static bool RequestSettingsBoolHalliday(string requestMethod)
    {
        bool result = false;
        try
        {
            // False on failure, which callers cannot tell apart from a real false setting.
            result = GetInstance().GetCurrentActivity().Call<bool>("requestSettingsBooleanHalliday", requestMethod);
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestSettingsIntHalliday bool");
        }
        return result;
    }

    /// <summary>
    /// 请求setting核心的相关string数据。
    /// </summary>
    public static string RequestSettingsSceneString(string requestMethod, int param = STATUS_NEGATIVE)
    {
        string result = string.Empty;
        try
        {
            // Returns the Java string, or an empty string on failure. The param default is -1, as
            // in the int variant.
            result = GetInstance().GetCurrentActivity().Call<string>("requestSettingsString", requestMethod, param);
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestSettingsSceneString");
        }
        return result;
    }

    /// <summary>
    /// 请求读取数据。
    /// </summary>
    public static int RequestSharedPref(string requestMethod, int param = STATUS_NEGATIVE)
    {
        VRLog.d(TAG, "RequestSharedPref", true);
        int result = STATUS_NEGATIVE;
        try
        {
            // The Java method requestDataStorage is called here with a string and an int, and
            // returns an int. RequestSharedPrefString calls the same name with only a string.
            // Unity builds the JNI signature from the arguments and return type, so these reach
            // different Java overloads.
            result = GetInstance().GetCurrentActivity().Call<int>("requestDataStorage", requestMethod, param);
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestSharedPref");
        }
        return result;
    }

    /// <summary>
    /// 请求读取数据。
    /// </summary>
    public static string RequestSharedPrefString(string requestMethod)
    {
        VRLog.d(TAG, "RequestSharedPref", true);
        try
        {
            // One-argument, string-returning call to requestDataStorage. Any exception gives an
            // empty string.
            return GetInstance().GetCurrentActivity().Call<string>("requestDataStorage", requestMethod);
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestSharedPref");
            return string.Empty;
        }
    }

    /// <summary>
    /// 手机系统是否是24小时制。
    /// </summary>
    public static bool Is24HourFormat()
    {
        bool result = false;
        try
        {
            // False on failure, so a failed call reads as 12-hour format.
            result = GetInstance().GetCurrentActivity().Call<bool>("is24HourFormat");
        }
        catch
        {
            VRLog.w(TAG, "Failed to get 24 hour format");
        }
        return result;
    }

    public static string GetPhoneStateListInJsonFormat()
    {
        VRLog.d(TAG, "ConnectAndroid GetPhoneStateListInJsonFormat", true);
        try
        {
            // Returns null on failure, unlike most string getters here, so callers that parse the
            // JSON must handle null.
            return GetInstance().GetCurrentActivity().Call<string>("getPhoneStateListInJsonFormat");
        }
        catch
        {
            VRLog.w(TAG, "getJsonOfPhoneState failed!");
            return null;
        }
    }

    /// <summary>
    /// 接听电话。
    /// </summary>
    public static void AnswerCall(int subId)
    {
        VRLog.i(TAG, "ConnectAndroid AnswerCall ! ");
        try
        {
            // The int subId is forwarded to the Java method answerCall. A failure is only logged.
            GetInstance().GetCurrentActivity().Call("answerCall", subId);
        }
        catch
        {
            VRLog.w(TAG, "answerCall failed!");
        }
    }

    /// <summary>
    /// 拒接电话。
    /// </summary>
    public static void RefuseCall(int subId)
    {
        VRLog.i(TAG, "ConnectAndroid RefuseCall ! ");
        try
        {
            GetInstance().GetCurrentActivity().Call("refuseCall", subId);
        }
        catch
        {
            VRLog.w(TAG, "refuseCall failed!");
        }
    }

    /// <summary>
    /// 请求储存内容
    /// </summary>
    public static void RequestLibrary()
    {
        try
        {
            // Uses the "request" entry point with action "LOAD_LIBRARY" and an empty payload. The
            // returned bool is discarded.
            GetInstance().GetCurrentActivity().Call<bool>("request", new object[] { "LOAD_LIBRARY", EMPTY_STRING });
        }
        catch
        {
            VRLog.w(TAG, "Failed to RequestStoreContents");
        }
    }

    /// <summary>
    /// 是否已经确认开启权限。
    /// </summary>
    public static bool GetPermissionConfirm()
    {
        bool permissionConfirm = false;
        try
        {
            // False on failure, so a failed call reads as "not yet confirmed".
            permissionConfirm = GetInstance().GetCurrentActivity().Call<bool>("getPermissionConfirm");
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetPermissionConfirm ");
        }
        return permissionConfirm;
    }

    /// <summary>
    /// 设置是否确认开启权限，预案：隐私权限确认框确认按钮与运营商权限确认框确定按钮做区分。
    /// </summary>
    public static void SetPermissionConfirm(bool confirm)
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("setPermissionConfirm", confirm);
        }
        catch
        {
            VRLog.w(TAG, "Failed to SetPermissionConfirm ");
        }
    }

    /// <summary>
    /// 核心进程是否已经缓存过强制联网授权弹框是否弹出过
    /// </summary>
    public static bool IsFreeOfCommonPermissionDeclare()
    {
        try
        {
            return GetInstance().GetCurrentActivity().Call<bool>("isFreeOfCommonPermissionDeclare");
        }
        catch
        {
            VRLog.w(TAG, "call isFreeOfCommonPermissionDeclare failed");
            return false;
        }
    }

    /// <summary>
    /// 是否已经确认开启运营商权限。
    /// </summary>
    public static bool GetCarrierPermissionConfirm()
    {
        // Defaults to true, the opposite of GetPermissionConfirm. A failed call therefore reads as
        // "already confirmed".
        bool carrierPermissionConfirm = true;
        try
        {
            carrierPermissionConfirm = GetInstance().GetCurrentActivity().Call<bool>("getCarrierPermissionConfirm");
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetCarrierPermissionConfirm ");
        }
        return carrierPermissionConfirm;
    }

    /// <summary>
    /// 设置是否已经确认开启运营商权限。
    /// </summary>
    public static void SetCarrierPermissionConfirm(bool confirm)
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("setCarrierPermissionConfirm", confirm);
        }
        catch
        {
            VRLog.w(TAG, "Failed to SetCarrierPermissionConfirm ");
        }
    }

    /// <summary>
    /// 是否已经确认开启Nolo权限。
    /// </summary>
    public static bool GetNoloPermissionConfirm()
    {
        // Also defaults to true, so a failed call reads as "confirmed".
        bool noloPermissionConfirm = true;
        try
        {
            noloPermissionConfirm = GetInstance().GetCurrentActivity().Call<bool>("getNoloPermissionConfirm");
        }
        catch
        {
            VRLog.w(TAG, "Failed to GetNoloPermissionConfirm ");
        }
        return noloPermissionConfirm;
    }

    /// <summary>
    /// 设置是否已经确认开启Nolo权限。
    /// </summary>
    public static void SetNoloPermissionConfirm(bool confirm)
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("setNoloPermissionConfirm", confirm);
        }
        catch
        {
            VRLog.w(TAG, "Failed to SetNoloPermissionConfirm ");
        }
    }

    /// <summary>
    /// 确认权限成功。
    /// </summary>
    public static void OnPermissionConfirmClicked()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("onPermissionConfirmClicked");
        }
        catch
        {
            VRLog.w(TAG, "Failed to onPermissionConfirmClicked ");
        }
    }

    /// <summary>
    /// 取消权限。
    /// </summary>
    public static void OnPermissionCancelClicked()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("onPermissionCancelClicked");
        }
        catch
        {
            VRLog.w(TAG, "Failed to onPermissionCancelClicked ");
        }
    }

    /// <summary>
    /// 权限更新。
    /// </summary>
    public static void onPermissionButtonClicked(int grantedResult)
    {
        VRLog.w(TAG, "StartonPermissionButtonClickedType= " + grantedResult);
        try
        {
            // The int result code is forwarded to the Java method onPermissionButtonClicked.
            GetInstance().GetCurrentActivity().Call("onPermissionButtonClicked", grantedResult);
        }
        catch
        {
            VRLog.w(TAG, "Failed to onPermissionCancelClicked ");
        }
    }

    /// <summary>
    /// 保障场景已切换，读取权限资源结束。
    /// </summary>
    public static void OnPermissionSceneChanged()
    {
        try
        {
            // The Java method behind this wrapper is named onSceneChanged, not
            // onPermissionSceneChanged.
            GetInstance().GetCurrentActivity().Call("onSceneChanged");
        }
        catch
        {
            VRLog.w(TAG, "Failed to onSceneChanged ");
        }
    }

    /// <summary>
    /// 获取权限数据Json串。
    /// </summary>
    public static string GetPermissionJsonData()
    {
        string permissionJsonData = string.Empty;
        try
        {
            permissionJsonData = GetInstance().GetCurrentActivity().Call<string>("getPermissionJsonData");
        }
        catch
        {
            VRLog.w(TAG, "Failed to getPermissionJsonData ");
        }

        // Logged after the try block, so an empty result from a failed call is logged as well.
        VRLog.i(TAG, "getPermissionJsonData-----------------------> permissionJsonData : " + permissionJsonData);
        return permissionJsonData;
    }

    public static int GetPermissionRequestType()
    {
        // Returns -1 on failure, which callers can tell apart from a real type as long as Java
        // never returns -1.
        int permissionRequestType = STATUS_NEGATIVE;
        try
        {
            permissionRequestType = GetInstance().GetCurrentActivity().Call<int>("getPermissionRequestType");
            return permissionRequestType;
        }
        catch
        {
            VRLog.w(TAG, "getPermissionRequestType failed");
            return permissionRequestType;
        }
    }

    /// <summary>
    /// 在storage页写入uuid。
    /// </summary>
    public static string StoreUuid()
    {
        string result = string.Empty;
        try
        {
            // Returns whatever string Java gives back, or an empty string on failure.
            result = GetInstance().GetCurrentActivity().Call<string>("storeUuid");
        }
        catch
        {
            VRLog.w(TAG, "Failed to storeUuid");
        }
        return result;
    }

    /// <summary>
    /// 在storage页查询uuid。
    /// </summary>
    public static string QueryUuid()
    {
        string result = string.Empty;
        try
        {
            // Returns an empty string on failure, which looks the same as "no uuid stored".
            result = GetInstance().GetCurrentActivity().Call<string>("queryUuid");
        }
        catch
        {
            VRLog.w(TAG, "Failed to queryUuid");
        }
        return result;
    }

    /// <summary>
    /// 读取手机电量。
    /// </summary>
    public static int GetPhoneBattery()
    {
        // Returns -1 on failure, so it stays distinct from a real reading of 0.
        int batteryLevel = STATUS_NEGATIVE;
        try
        {
            batteryLevel = GetInstance().GetCurrentActivity().Call<int>("getPhoneBattery");
        }
        catch
        {
            VRLog.w(TAG, "GetPhoneBattery failed");
            return STATUS_NEGATIVE;
        }
        return batteryLevel;
    }

    /// <summary>
    /// 手机电池是否充电状态。
    /// </summary>
    public static bool GetPhoneBatteryChargeStatus()
    {
        bool chargestatus = false;
        try
        {
            // False on failure, so a bridge error reads as "not charging".
            chargestatus = GetInstance().GetCurrentActivity().Call<bool>("getBatteryChargeStatus");
        }
        catch
        {
            VRLog.w(TAG, "GetPhoneBatteryChargeStatus failed");
            return false;
        }
        return chargestatus;
    }

    /// <summary>
    /// 播放bgm。
    /// </summary>
    public static void PlayBgm()
    {
        try
        {
            // The Java method called is playBgmByUnity. There is no return value to confirm
            // playback.
            GetInstance().GetCurrentActivity().Call("playBgmByUnity");
        }
        catch
        {
            VRLog.w(TAG, "Failed to play bgm ");
        }
    }

    /// <summary>
    /// 停止播放bgm。
    /// </summary>
    public static void PauseBgm()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("pauseBgm");
        }
        catch
        {
            VRLog.w(TAG, "Failed to pause bgm ");
        }
    }

    /// <summary>
    /// 初始化cmcc上报。
    /// </summary>
    public static void InitChinaMobileReporter()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("initChinaMobileReporter");
        }
        catch
        {
            VRLog.w(TAG, "Failed to init china mobile reporter.");
        }
    }

    /// <summary>
    /// 判断是否是普通设备。
    /// </summary>
    public static bool IsCommonDevice()
    {
        // Starts true, and the catch block sets true again, so any failure reads as a common
        // device.
        bool isCommonDevice = true;
        try
        {
            isCommonDevice = GetInstance().GetCurrentActivity().Call<bool>("isCommonDevice");
        }
        catch
        {
            VRLog.w(TAG, "Failed to get if it is common device.");
            isCommonDevice = true;
        }
        return isCommonDevice;
    }

    /// <summary>
    /// 读数据线升级状态。
    /// </summary>
    public static int CheckCableInfo()
    {
        // Returns 0 on failure. The meaning of the other status values is defined on the Java
        // side.
        int upgradeCableStatus = 0;
        try
        {
            upgradeCableStatus = GetInstance().GetCurrentActivity().Call<int>("checkCableInfo");
        }
        catch
        {
            VRLog.w(TAG, "Failed to check cable information.");
        }
        return upgradeCableStatus;
    }

    /// <summary>
    /// 开始数据线升级。
    /// </summary>
    public static void StartUpgradeCable()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("startUpgradeCable");
        }
        catch
        {
            VRLog.w(TAG, "Failed to upgrade cable.");
        }
    }

    /// <summary>
    /// 取消数据线升级可选弹框。
    /// </summary>
    public static void CancelUpgradeCable()
    {
        try
        {
            GetInstance().GetCurrentActivity().Call("cancelUpgradeCable");
        }
        catch
        {
            VRLog.w(TAG, "Failed to upgrade cable.");
        }
    }

    /// <summary>
    /// 读取运营商信息。
    /// </summary>
    public static string GetDegreeType(string packageName)
    {
        string degreeType = string.Empty;
        try
        {
            // The package name is forwarded unchanged. On failure the result is an empty string.
            degreeType = GetInstance().GetCurrentActivity().Call<string>("getDegreeType", packageName);
        }
        catch
        {
            VRLog.w(TAG, "Failed to get degree type.");
        }
        return degreeType;
    }

    /// <summary>
    /// 是否连接nolo。
    /// </summary>
    public static bool IsNoloConnected()
    {
        bool connected = false;
        try
        {
            connected = GetInstance().GetCurrentActivity().Call<bool>("isNoloConnected");
        }
        catch
        {
            VRLog.w(TAG, "Failed to get IsNoloConnected.");
        }
        // This debug log runs after the try block, so it records false on failure too.
        VRLog.d(TAG, "is nolo connected:" + connected, true);
        return connected;
    }

    /// <summary>
    /// 判断传感器是否可用。
    /// </summary>
    public static bool IsNoloAvailable()
    {
        try
        {
            // Returns the Java bool directly. An exception gives false.
            return GetInstance().GetCurrentActivity().Call<bool>("isNoloAvailable");
        }
        catch
        {
            VRLog.w(TAG, "Failed to call isNoloAvailable");
            return false;
        }
    }

    /// <summary>
    /// 当需要从核心直接拉起三方应用时使用。
    /// </summary>
    public static bool IsNeedStart3rdAppDirectly()
    {
        try
        {
            // False on failure, so a bridge error means "do not start directly".
            return GetInstance().GetCurrentActivity().Call<bool>("isNeedStart3rdAppDirectly");
        }
        catch
        {
            VRLog.w(TAG, "Failed to call isNeedStart3rdAppDirectly");
            return false;
        }
    }

    /// <summary>
    /// 设置相关flag供拉起应用使用。
    /// </summary>
    public static void SetNeedStart3rdAppDirectly(bool needStart3rdAppDirectly)
    {
        try
        {
            // The flag is forwarded to Java, where IsNeedStart3rdAppDirectly reads it back.
            GetInstance().GetCurrentActivity().Call("setNeedStart3rdAppDirectly", needStart3rdAppDirectly);
        }
        catch
        {
            VRLog.w(TAG, "Failed to setNeedStart3rdAppDirectly ");
        }
    }

    /// <summary>
    /// 设置当前权限输入界面。
    /// </summary>
    public static void SetCurrentScene(string sceneName)
    {
        try
        {
            // The scene name is forwarded unchanged to the Java method setCurrentScene.
            GetInstance().GetCurrentActivity().Call("setCurrentScene", sceneName);
        }
        catch
        {
            VRLog.w(TAG, "Failed to get degree type.");
        }
    }

    /// <summary>
    /// 拿到pre包名的方法。
    /// </summary>
    public static string GetPreviousPackageName()
    {
        string pkgName = string.Empty;
        try
        {
            // Returns the name from Java, or an empty string on failure.
            pkgName = GetInstance().GetCurrentActivity().Call<string>("getPrePakcageName");
        }
        catch
        {
            VRLog.w(TAG, "Failed to get degree type.");
        }
        return pkgName;
    }
}
