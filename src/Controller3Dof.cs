/*
 * Shares one reachable instance that drives the left and right HVRController components on Android
 * and plays hover and click sounds through one AudioSource. Awake publishes the instance, and
 * Start may recentre the first controller and then hides both. Each LateUpdate pushes the
 * visibility flag that ShowController stores. The controller references are fetched lazily from
 * the two handler transforms, and on the frame a reference is first fetched no call is made on it,
 * so its status applies from the next frame.
 */
using System;
using UnityEngine;
using HVRCORE;
using static HVRCORE.HVRPluginCore;

public class Controller3Dof : MonoBehaviour
{
    private const string TAG = "Controller3Dof";

    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip hoverSound;
    [SerializeField]
    private AudioClip clickSound;
    [SerializeField]
    private Transform rightHandler;
    [SerializeField]
    private Transform leftHandler;


    /// <summary>
    /// Set in Awake; a later instance's Awake replaces it.
    /// </summary>
    private static Controller3Dof sInstance;
    private HVRController mRightController;
    private HVRController mLeftController;

    /// <summary>
    /// Read each LateUpdate; Start turns it off through ShowController(false).
    /// </summary>
    private bool mIsShow = true;

    public static Controller3Dof Instance
    {
        get
        {
            return sInstance;
        }
    }

    private void Awake()
    {
        sInstance = this;
    }

    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // A failure is only logged, so Start still goes on to hide the controllers.
                HVRControllerWrapper.GetFirstController().ResetCenter();
            }
            catch (Exception e)
            {
                VRLog.w(TAG, "Handle init recenter failed:" + e.Message);
            }

        }
        ShowController(false);
    }

    void LateUpdate()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // Visible only if mIsShow is set and, when IsPhoneController() is true, IsScreenOn() is
        // true too.
        bool isShowController = mIsShow && (!IsPhoneController() || IsScreenOn());
        if (mRightController == null)
        {
            mRightController = rightHandler.GetComponent<HVRController>();
        }
        else
        {
            mRightController.SetControllerStatus(isShowController);
        }

        if (mLeftController == null)
        {
            mLeftController = leftHandler.GetComponent<HVRController>();
        }
        else
        {
            mLeftController.SetControllerStatus(isShowController);
        }
    }

    public void ShowController(bool isShow)
    {
        mIsShow = isShow;
        if (mRightController == null)
        {
            mRightController = rightHandler.GetComponent<HVRController>();
        }
        else
        {
            mRightController.ActivateAvailableController();
        }

        if (mLeftController == null)
        {
            mLeftController = leftHandler.GetComponent<HVRController>();
        }
        else
        {
            mLeftController.ActivateAvailableController();
        }

    }

    public void PlayHoverSound()
    {
        audioSource.PlayOneShot(hoverSound);
    }

    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }

}
