/*
 * Keeps one pending launch message and, when asked, launches the app it names through
 * ConnectAndroid after an optional delay. If the launch fails, it returns to the previous page. It
 * also takes the projection availability answer as a string, stores it in WalleXData and asks
 * FeatureCanvasController to redraw the projection entry. Instance is set in Start, so it is null
 * until this component's Start has run.
 */
using System.Collections;
using UnityEngine;

public class AppLauncher : MonoBehaviour
{
    private const string TAG = "AppLauncher ";
    private const string FALSE = "false";
    private HomeAppMessage mAppMessage = null;
    private static AppLauncher instance;
    public static AppLauncher Instance
    {
        get { return instance; }
    }

    void Start()
    {
        instance = this;
    }

    void Update()
    {

    }

    public void SetLaunchAppMessage(HomeAppMessage message)
    {
        this.mAppMessage = message;
    }

    public void LaunchApp(float t)
    {
        // A negative delay such as -2 is logged and clamped to 0, so the coroutine still runs, one
        // wait of zero seconds later.
        if (t < 0)
        {
            Debug.LogWarning("launch app parameter t should greater than 0.");
            t = 0;
        }

        StartCoroutine(LaunchAppCoroutine(t));
    }

    private IEnumerator LaunchAppCoroutine(float t)
    {
        yield return new WaitForSeconds(t);

        // The message is read after the wait, so a SetLaunchAppMessage call during the delay
        // decides what is launched. A null or empty message ends the coroutine with no page
        // change.
        if (mAppMessage == null || string.IsNullOrEmpty(mAppMessage.GetMessage()))
        {
            VRLog.d(TAG, "LaunchApp fail! appMessage IsNullOrEmpty" + mAppMessage, true);
            yield break;
        }

        VRLog.i(TAG, "LaunchApp" + mAppMessage.GetMessage());
        bool isLaunchSuccess = ConnectAndroid.LaunchApp(mAppMessage.GetMessage());
        if (!isLaunchSuccess)
        {
            WalleXSceneManager.Instance.ReturnToPreviousPage(true, false);
        }
    }

    /// <summary>
    /// Receives the projection shelved broadcast asynchronously from the Android side.
    /// </summary>
    /// <param name="toggle"> Show or not show: true/false</param>
    public void CheckProjectionShelvedResponse(string toggle)
    {
        VRLog.i(TAG, "get projection shelved response show or not show: " + toggle);
        // string.Equals is an exact, case-sensitive match, so only null, empty or lowercase
        // "false" mark projection unavailable. Any other text, such as "False" or "true", stores
        // PROJECTION_AVAILABLE_FROM_STORE.
        if (toggle == null || "".Equals(toggle) || FALSE.Equals(toggle))
        {
            WalleXData.GetInstance().PosProjectionAppAvailable = Define.PROJECTION_NOT_AVAILABLE;
            VRLog.i(TAG, "check projection shelved response false");
            RefreshDisplay();
            return;
        }

        WalleXData.GetInstance().PosProjectionAppAvailable = Define.PROJECTION_AVAILABLE_FROM_STORE;
        RefreshDisplay();
    }

    private void RefreshDisplay()
    {
        if (null != FeatureCanvasController.Instance)
        {
            FeatureCanvasController.Instance.RefreshProjectionEntry();
        }
    }
}
