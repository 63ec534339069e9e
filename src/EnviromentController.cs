/*
 * Switches the left and right eye cameras between a solid black background and a skybox, and
 * starts or pauses background music. Awake publishes the component through the static Instance
 * property. Start applies the black background at once, so the HVRLayoutCore eye-camera transforms
 * must already be set by then. The background methods reach the cameras through those transforms,
 * while the skybox-material path finds them by hierarchy path and loads materials from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景控制器，主要（黑背景，动态背景，背景音乐）
/// </summary>
public class EnviromentController : MonoBehaviour
{
    #region Constants

    private const string TAG = "EnviromentController";

    /// <summary>
    /// Hierarchy paths for GameObject.Find. The slash form names a child under a parent object, and
    /// only active objects are found.
    /// </summary>
    private const string COMPONENT_L = "HVRCamera/Left Camera";
    private const string COMPONENT_R = "HVRCamera/Right Camera";

    /// <summary>
    /// Resources paths without an extension, each loaded as the skybox material for the camera at
    /// the matching path above.
    /// </summary>
    private const string SKYBOX_L = "Skybox/L";
    private const string SKYBOX_R = "Skybox/R";

    #endregion

    #region Fields

    private static EnviromentController instance = null;
    #endregion

    #region properties

    public static EnviromentController Instance
    {
        get { return instance; }
    }
    #endregion

    #region Mono

    /// <summary>
    /// 在Start调用前执行
    /// </summary>
    void Awake()
    {
        // Each Awake overwrites the shared reference, so with several controllers Instance points
        // to the last one woken.
        instance = this;
    }

    /// <summary>
    /// 脚本初始化执行update前执行
    /// </summary>
    void Start()
    {
        SetBlackBg();
    }
    #endregion

    #region private methods

    /// <summary>
    /// 查找环境相机，并复制天空盒背景
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetLeftRightCameraCoroutine()
    {
        // Left is handled before right. A camera that cannot be found only logs a warning, so the
        // other camera is still set.
        FindCameraAndSetSkybox(COMPONENT_L, SKYBOX_L);
        FindCameraAndSetSkybox(COMPONENT_R, SKYBOX_R);

        yield return null;
    }
    #endregion

    #region Public Methods


    /// <summary>
    /// 动态沙漠背景
    /// </summary>
    public void SetDynamicSky()
    {
        Debug.Log("EnviromentControllerSetDynamicSky");
        // Only the clear mode changes, so the culling mask from SetBlackBg stays. Unity draws the
        // camera's own Skybox material if it has one, else the scene skybox.
        SetTexturedSkyBoxByTr(HVRCORE.HVRLayoutCore.m_LeftCamObj);
        SetTexturedSkyBoxByTr(HVRCORE.HVRLayoutCore.m_RightCamObj);        
    }

    /// <summary>
    /// 纯黑背景
    /// </summary>
    public void SetBlackBg()
    {
        Debug.Log("EnviromentControllerSetBlackBg");
        InitCameraProperties(HVRCORE.HVRLayoutCore.m_LeftCamObj);
        InitCameraProperties(HVRCORE.HVRLayoutCore.m_RightCamObj);
    }

    private void InitCameraProperties(Transform tr)
    {
        Camera cam = tr.GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.black;
        // -1 sets every bit, so all layers render. The next two lines clear one bit each; for
        // example, a layer numbered 8 removes bit value 256.
        cam.cullingMask = -1;
        cam.cullingMask &= ~(1 << LayerMask.NameToLayer("HVRUILayer"));
        cam.cullingMask &= ~(1 << LayerMask.NameToLayer("HVRVolumeUILayer"));
    }

    private void SetTexturedSkyBoxByTr(Transform tr)
    {
        Camera cam = tr.GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.Skybox;
    }

    /// <summary>
    /// 背景音乐播放
    /// </summary>
    public void StartStarBgm()
    {
        VRLog.d(TAG, "Play BGM",true);
        ConnectAndroid.PlayBgm();
    }

    /// <summary>
    /// 背景音乐暂停
    /// </summary>
    public void StopStarBgm()
    {
        VRLog.d(TAG, "Stop BGM",true);
        ConnectAndroid.PauseBgm();
    }
    /// <summary>
    /// 查找并复制天空盒背景
    /// </summary>
    /// <param name="hierarchyPath">相机路径</param>
    /// <param name="projectPath">Resources路径，注意无后缀名</param>
    private void FindCameraAndSetSkybox(string hierarchyPath, string projectPath)
    {
        GameObject cameraObj = GameObject.Find(hierarchyPath);
        if (cameraObj == null)
        {
            VRLog.w(TAG, "FindCameraAndSetSkybox failed");
            return;
        }

        Skybox skybox = cameraObj.GetComponent<Skybox>();
        if (skybox != null)
        {
            skybox.material = Resources.Load<Material>(projectPath);
        }
        else
        {
            // When no Skybox is present, one is added, so the material applies to this camera
            // alone rather than to the whole scene.
            skybox = cameraObj.AddComponent(typeof(Skybox)) as Skybox;
            if (skybox != null)
            {
                skybox.material = Resources.Load<Material>(projectPath);
            }
        }
    }

    /// <summary>
    /// OOBE 适配
    /// 背景音乐播放
    /// </summary>
    /// <param name="ifPlayMusic"></param>
    public void SetBackgroundMusicCondition(bool ifPlayMusic)
    {
        VRLog.d(TAG, "Play or stop BGM : " + ifPlayMusic, true);
        if (ifPlayMusic == true)
        {
            ConnectAndroid.PlayBgm();
        }
        else
        {
            ConnectAndroid.PauseBgm();
        }
    }
    #endregion

}
