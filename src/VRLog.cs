using UnityEngine;

public class VRLog
{

    /// <summary>
    /// Always true here, so v, d and i always log; w, e and split log whatever this flag is.
    /// </summary>
    private static bool sHwVrDebug = true;
    private const string MODULE_TAG = "HwVrLauncherX_";
    /// <summary>
    /// 获取是否为debug版本
    /// </summary>
    /// <returns>是否为debug版本</returns>
    public static bool isDebuggable()
    {
        return sHwVrDebug;
    }

    /// <summary>
    /// debug日志打印
    /// </summary>
    /// <param name="tag">标签</param>
    /// <param name="log">打印内容</param>
    public static void v(string tag, string log)
    {
        if (sHwVrDebug)
        {
            // v goes to the debug level; d and i both go to info.
            ConnectAndroid.LogDebug(MODULE_TAG + tag, log);
        }
    }

    /// <summary>
    /// debug日志打印
    /// </summary>
    /// <param name="tag">标签</param>
    /// <param name="log">打印内容</param>
    /// <param name="needShow">是否需要打印输出</param>
    public static void d(string tag, string log, bool needShow = true)
    {
        if (sHwVrDebug && needShow)
        {
            ConnectAndroid.LogInfo(MODULE_TAG + tag, log);
        }
    }

    /// <summary>
    /// info日志打印
    /// </summary>
    /// <param name="tag">标签</param>
    /// <param name="log">打印内容</param>
    public static void i(string tag, string log)
    {
        if (sHwVrDebug)
        {
            ConnectAndroid.LogInfo(MODULE_TAG + tag, log);
        }
    }

    /// <summary>
    /// warn日志打印
    /// </summary>
    /// <param name="tag">标签</param>
    /// <param name="log">打印内容</param>
    public static void w(string tag, string log)
    {
        ConnectAndroid.LogWarning(MODULE_TAG + tag, log);
    }

    /// <summary>
    /// error日志打印
    /// </summary>
    /// <param name="tag">标签</param>
    /// <param name="log">打印内容</param>
    public static void e(string tag, string log)
    {
        ConnectAndroid.LogError(MODULE_TAG + tag, log);
    }

    /// <summary>
    /// 优化Log,使手机的log容易读
    /// </summary>
    /// <param name="tag">标签</param>
    /// <param name="log">打印内容</param>
    public static void split(string tag, string log)
    {
        ConnectAndroid.SplitLog(MODULE_TAG + tag, log);
    }
}
