/*
 * Handles the agree and cancel buttons of the permission board. Each handler ignores input while a
 * fade is running or after the first accepted click, so only one answer per instance gets through.
 * The chosen answer is then passed on through a callback while the permission scene unloads, or,
 * for a cancel on newer Android, by going straight to the home scene.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour
{
    private const string TAG = "BoardManager";

    /// <summary>
    /// Set by the first accepted click and never cleared here, so both handlers share one chance
    /// per component instance.
    /// </summary>
    private bool mIsClicked;
    
    public void OnAgreeClicked()
    {
        VRLog.i(TAG, "OnAgreeClicked");
        // Clicks during a fade are dropped without setting mIsClicked, so the user can still
        // answer once the fade ends.
        if (FadingController.Instance.IsFading())
        {
            VRLog.i(TAG, "Is in fading, ignore.");
            return;
        }

        if (mIsClicked)
        {
            VRLog.i(TAG, "Already clicked in this scene, ignore.");
            return;
        }

        mIsClicked = true;

        // The confirm handler runs as the unload callback, after the permission scene is gone, not
        // immediately.
        WalleXSceneManager.Instance.UnloadPermissionScene(ConnectAndroid.OnPermissionConfirmClicked);
    }

    public void OnCancelClicked()
    {
        VRLog.i(TAG, "OnCancelClicked");
        if (FadingController.Instance.IsFading())
        {
            VRLog.i(TAG, "Is in fading, ignore.");
            return;
        }

        if (mIsClicked)
        {
            VRLog.i(TAG, "Already clicked in this scene, ignore.");
            return;
        }

        mIsClicked = true;

        // On Android Q or later the cancel is reported at once and the home scene loads; on older
        // versions the cancel is deferred to the unload callback, like agree.
        if(ConnectAndroid.IsAndroidEqualAboveQ()){
            ConnectAndroid.OnPermissionCancelClicked();
            VRLog.i(TAG, "OnCancelClicked android system above Q, ReturnToHomeScene");
            WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene",true);
        }else{
            WalleXSceneManager.Instance.UnloadPermissionScene(ConnectAndroid.OnPermissionCancelClicked);
        }
    }
}
