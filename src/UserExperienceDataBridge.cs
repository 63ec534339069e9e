/*
 * Singleton that forwards user-behaviour report events to a Java reporter object. Public EVENT_
 * string constants are exposed for callers. Each Request method hands the cached activity plus its
 * own arguments to the Java method of the matching name. None of these methods catch exceptions,
 * so a failed Java call reaches the caller.
 */
using UnityEngine;

public class UserExperienceDataBridge : BaseAndroidBridge
{
    private const string TAG = "UserExperienceDataBridge";
    private const string JAVA_CLASS_TO_CONNECT_SCENE = "com.galvorio.vrlauncherx.datareporter.UnityReportData";
    private static UserExperienceDataBridge sInstance;

    // 以下用于标识用户体验报表事件
    // 报表事件：启动VR
    public const string EVENT_VR_START = "event_vr_start";
    // 手柄电量显示点击报表
    public const string EVENT_SIGNAL_BAR_BATTERY = "event_signal_bar_battery";
    // 时间显示点击报表
    public const string EVENT_SIGNAL_BAR_TIME = "event_signal_bar_time";
    // 设置-更多点击报表
    public const string EVENT_HOVER_SETTING_MORE = "event_setting_more";
    // 手柄连接状态报表
    public const string EVENT_SIGNAL_BAR_HANDLE_CONNECT_STATUS = "event_signal_bar_handle_connected_status";
    // 网络状态报表
    public const string EVENT_SIGNAL_BAR_NETWORK_STATUS = "event_signal_bar_network_status";
    // 最近使用专区
    public const string EVENT_CLICK_RECENTLY_USED_REGION = "event_click_recently_used_region";
    // 内容推荐专区
    public const string EVENT_CLICK_PROMOTION_REGION = "event_click_promotion_region";
    // 桌面翻页
    public const string EVENT_HOME_PAGE_FLIP = "event_home_page_flip";
    // Dock显示点击
    public const string EVENT_CLICK_DOCK_REGION = "event_click_dock_region";
    // 库-标题栏点击
    public const string EVENT_CLICK_LIBRARY_REGION = "event_click_library_region";
    // 库-翻页
    public const string EVENT_LIBRARY_FLIP = "event_library_flip";
    // 控制器类型
    public const string EVENT_CONTROLLER_TYPE = "event_controller_type";
    // OOBE开始
    public const string EVENT_START_OOBE = "event_start_oobe";
    // OOBE结束
    public const string EVENT_EXIT_OOBE = "event_exit_oobe";
    // Phone app开始OOBE
    public const string EVENT_START_PHONE_OOBE = "event_start_phone_oobe";
    // Phone app退出OOBE
    public const string EVENT_EXIT_PHONE_OOBE = "event_exit_phone_oobe";

    /// <summary>
    /// Holds the Java reporter and is set once, in the constructor.
    /// </summary>
    private AndroidJavaObject mAndroidBridge;

    private UserExperienceDataBridge()
    {
        // Constructing the Java reporter can throw, and GetInstance does not catch it, so
        // sInstance stays null and the next call tries again.
        mAndroidBridge = new AndroidJavaObject(JAVA_CLASS_TO_CONNECT_SCENE);
    }
    //获取本类的实例
    public static UserExperienceDataBridge GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new UserExperienceDataBridge();
        }
        return sInstance;
    }

    // 获取 AndroidJavaObject
    private AndroidJavaObject GetAndroidBridge()
    {
        return mAndroidBridge;
    }

    // 用户行为报表
    public void RequestReport(string requestMethod)
    {
        // No try/catch here, so an exception from the Java call reaches the caller.
        GetAndroidBridge().Call("requestReport", GetCurrentActivity(), requestMethod);
    }

    // 用户行为报表
    public void RequestReportData(string requestMethod, int param)
    {
        // Java resolves the method by name and argument types, so param must stay an int to match
        // a Java int parameter.
        GetAndroidBridge().Call("requestReportData", GetCurrentActivity(), requestMethod, param);
    }

    // oobe 下一页报表
    public void RequestReportOobeNext(int page, int step)
    {
        // page and step are forwarded in that order; swapping them would still match the signature
        // but would report the wrong values.
        GetAndroidBridge().Call("requestReportOobeNext", GetCurrentActivity(), page, step);
    }

    //oobe 上一页报表
    public void RequestReportOobePrevious(int page, int step)
    {
        GetAndroidBridge().Call("requestReportOobePrevious", GetCurrentActivity(), page, step);
    }

    //phone app oobe 下一页报表
    public void RequestReportPhoneOobeNext(int page, int step)
    {
        // Same shape as the non-phone OOBE calls, but routed to a separate Java method.
        GetAndroidBridge().Call("requestReportPhoneOobeNext", GetCurrentActivity(), page, step);
    }

    //phone app oobe 上一页报表
    public void RequestReportPhoneOobePrevious(int page, int step)
    {
        GetAndroidBridge().Call("requestReportPhoneOobePrevious", GetCurrentActivity(), page, step);
    }

    // 应用启动报表
    public void RequestReportStringData(string requestMethod, string pkg, int param)
    {
        // The arguments go in this order: method name, package, then the int value.
        GetAndroidBridge().Call("requestReportStringData", GetCurrentActivity(), requestMethod,pkg, param);
    }

    // 亮度条报表
    public void RequestReportBrightnessData(bool addOrReduce, bool block, int brightness)
    {
        // The two flags and the brightness value reach Java as boolean, boolean, int.
        GetAndroidBridge().Call("requestReportBrightnessData", GetCurrentActivity(), addOrReduce, block, brightness);
    }
}
