/*
 * Static helpers that forward controller visibility and background music switches to their
 * singletons, logging each call, plus checks for an available SDK controller and for a Chinese
 * environment.
 */
using UnityEngine;
using HVRCORE;

public class HomeUtils
{
    private const string TAG = "HomeUtils";

    private static HVRCORE.IController 	sController;

    private HomeUtils(){}

    public static void SetControllerDisplay(bool ifShowController)
    {
        VRLog.d(TAG, "Show or hide the controller here : " + ifShowController, true);
        Controller3Dof.Instance.ShowController(ifShowController);
    }

    public static void SetBackgroundMusicCondition(bool ifPlayMusic)
    {
        VRLog.d(TAG, "Play or stop the bgm here : " + ifPlayMusic, true);
        EnviromentController.Instance.SetBackgroundMusicCondition(ifPlayMusic);
    }

    public static bool IsSdkControllerValid () {
        if (Application.platform != RuntimePlatform.Android) {
           return false;
        }

        // Reached only on Android; the first controller is re-fetched into sController on every
        // call.
        sController = HVRControllerWrapper.GetFirstController();

        if (sController == null || !sController.IsAvailable()) {
            VRLog.w(TAG, "SDK controller is null or not available.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 判断当前环境是否为中文
    /// </summary>
    /// <returns>true 为中文， false 为英文</returns>
	public static bool IsChineseEnvironment() {
        // Returns false on every call, whatever the system language.
        return false;
    }
}
