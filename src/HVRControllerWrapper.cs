/*
 * Static wrapper over the HVR controller handle that fetches the first or second controller and
 * reads string settings from the handle to answer yes/no questions about the controller model and
 * its modes. It also writes "true" under one key to activate the Nolo controller. Every method
 * fetches the handle afresh from HvrApi, and when the handle is missing it logs a warning and
 * returns null, false or nothing. A result code of -1 from GetValue or SetValue is treated as
 * failure, and no state is kept between calls.
 */
using HVRCORE;
using UnityEngine;

/// <summary>
/// 已经启动手柄的包装器
/// </summary>
public class HVRControllerWrapper
{

    /// <summary>
    /// TAG
    /// </summary>
    private const string TAG = "HVRControllerWrapper";

    /// <summary>
    /// 手柄型号的键
    /// </summary>
    private const string MODEL_KEY = "prod_model";

    /// <summary>
    /// 转身模式的键
    /// </summary>
    private const string TURN_AROUND_KEY = "turn_around";

    /// <summary>
    /// nolo 手柄的模式
    /// </summary>
    private const string NOLO_MODEL_NAME = "nolo cv1 air";

    /// <summary>
    /// 双击复位模式的键
    /// </summary>
    private const string DOUBLE_CLICK_NOLO_KEY = "init_posture";

    /// <summary>
    /// 提升模式激活的键
    /// </summary>
    private const string HEIGHT_ADJUSTED_NOLO_KEY = "init_position";

    /// <summary>
    /// 激活 nolo 手柄
    /// </summary>
    private const string ACTIVE_NOLO_KEY = "active_6dof_ctrl";

    /// <summary>
    /// Written by ActiveNolo and compared against lowercased reads, so values read back as "TRUE"
    /// or "True" also count as true.
    /// </summary>
    private const string TRUE_STRING = "true";
    /// <summary>
    /// Capacity passed to GetValue for the returned string.
    /// </summary>
    private const int GET_VALUE_SIZE = 50;

    /// <summary>
    /// 获取第一手柄
    /// </summary>
    /// <returns> 第一手柄，句柄为空时返回null</returns>
    public static IController GetFirstController()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();
        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null");
            return null;
        }

        // The returned controller may still be unavailable, which callers such as
        // Utils.CheckControllerConnection test with IsAvailable.
        return controllerHandle.GetControllerByIndex(Define.FIRST_HANDLER_INDEX);
    }

    /// <summary>
    /// 获取第二手柄
    /// </summary>
    /// <returns> 第二手柄，句柄为空时返回null</returns>
    public static IController GetSecondController()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();
        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null");
            return null;
        }

        return controllerHandle.GetControllerByIndex(Define.SECOND_HANDLER_INDEX);
    }

    /// <summary>
    /// 是否为手机手柄
    /// </summary>
    /// <returns> 是手机手柄返回true</returns>
    public static bool IsPhoneController()
    {
        // The && stops before the plugin call on any platform other than Android, so the editor
        // always gets false.
        return Application.platform == RuntimePlatform.Android && HVRPluginCore.IsPhoneController();
    }

    /// <summary>
    /// 是不是诺罗手柄
    /// </summary>
    /// <returns> 成功就返回true, 不成功返回false</returns>
    public static bool IsNolo()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();

        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null");
            return false;
        }

        string result = string.Empty;
        // result is filled through ref, and a code of -1 means the value could not be read, so the
        // method answers false.
        int resultCode = controllerHandle.GetValue(MODEL_KEY, ref result, GET_VALUE_SIZE);

        if (resultCode == -1)
        {
            return false;
        }

        // Unlike the other readers, this match is exact and case sensitive, with no ToLower.
        return result.Equals(NOLO_MODEL_NAME);
    }

    /// <summary>
    /// 是不是转身模式
    /// </summary>
    /// <returns> 成功就返回true, 不成功返回false</returns>
    public static bool IsTurnAround()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();

        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null");
            return false;
        }

        string result = string.Empty;
        int resultCode = controllerHandle.GetValue(TURN_AROUND_KEY, ref result, GET_VALUE_SIZE);

        if (resultCode == -1)
        {
            return false;
        }

        // Any other text, such as "1" or "yes", gives false.
        return result.ToLower().Equals(TRUE_STRING);
    }

    /// <summary>
    /// 是不是提升模式
    /// </summary>
    /// <returns> 成功就返回true, 不成功返回false</returns>
    public static bool IsHeightAdjusted()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();

        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null");
            return false;
        }

        string result = string.Empty;
        int resultCode = controllerHandle.GetValue(HEIGHT_ADJUSTED_NOLO_KEY, ref result, GET_VALUE_SIZE);

        if (resultCode == -1)
        {
            return false;
        }

        return result.ToLower().Equals(TRUE_STRING);
    }

    /// <summary>
    /// 主屏已双击重置 Nolo
    /// </summary>
    /// <returns>成功就返回true, 不成功返回false</returns>
    public static bool IsNoloHomeRecentered()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();

        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null");
            return false;
        }

        string result = string.Empty;
        int resultCode = controllerHandle.GetValue(DOUBLE_CLICK_NOLO_KEY, ref result, GET_VALUE_SIZE);

        if (resultCode == -1)
        {
            return false;
        }

        return result.ToLower().Equals(TRUE_STRING);
    }

    /// <summary>
    /// 激活 Nolo
    /// </summary>
    public static void ActiveNolo()
    {
        IControllerHandle controllerHandle = HvrApi.GetControllerHandle();

        if (controllerHandle == null)
        {
            VRLog.w(TAG, "Controller handle is null when active nolo");
            return;
        }

        // Failure is only logged, and the method returns nothing, so callers cannot tell whether
        // activation took effect.
        int resultCode = controllerHandle.SetValue(ACTIVE_NOLO_KEY, TRUE_STRING);

        if (resultCode == -1)
        {
            VRLog.w(TAG, "Set value failed in active nolo.");
        }
    }
}
