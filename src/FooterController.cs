/*
 * Switches the launcher between footer docks: the home and library canvases are swapped in place,
 * while settings, store and video are handed to the scene manager. Every button goes through
 * OnFooterButtonPressed, which checks the cooldown and the current dock, stores the target in
 * mNextDock and starts SwitchMenuCoroutine. The coroutine fades out and hides the current canvas,
 * then makes the target current and shows it or changes scene. mCoolDown is shared state: Update
 * counts it down, each accepted press resets it to 1.05 seconds, and SetFooterClickCoolDown lets
 * other scripts overwrite it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FooterController : MonoBehaviour
{
    [SerializeField]
    private Transform mHomeCanvas;

    [SerializeField]
    private Transform mLibCanvas;

    /// <summary>
    /// Dock whose content is shown now; Start sets it to HOME, and the coroutine moves it to the
    /// target only after the old canvas has been hidden.
    /// </summary>
    private DockType mCurrentSelectedDock;

    [SerializeField]
    private FooterDockController[] mDockControllers;

    /// <summary>
    /// Target of the latest accepted press; the dock highlights follow this value rather than
    /// mCurrentSelectedDock.
    /// </summary>
    private DockType mNextDock;

    /// <summary>
    /// Seconds left before another press is accepted; starting at 1.05 also blocks presses in the
    /// first second after load unless forceUpdate is set. At 60 fps Update subtracts about 0.0167
    /// per frame, so roughly 63 frames pass before it reaches zero.
    /// </summary>
    private float mCoolDown = 1.05f;
    private const float FADE_OUT_WAIT_TIME = 0.3f;
    /// <summary>
    /// Index argument passed to the featured canvas FadeOut and FadeIn calls.
    /// </summary>
    private const int DEFAULT_FADE_INDEX_FEATURED_CANVAS = 2;
    private const int DEFAULT_FADE_INDEX_LIBRARY_CANVAS = 7;

    private static FooterController mFooterController;

    public static FooterController Instance
    {
        get
        {
            return mFooterController;
        }
    }
    void Awake()
    {
        // Instance returns the last component to run Awake and is null before any has.
        mFooterController = this;
    }

    // Use this for initialization
    void Start()
    {
        mCurrentSelectedDock = DockType.HOME;
        UpdateDockControllerUI();
    }

    // Update is called once per frame
    void Update()
    {
        if (mCoolDown > 0)
        {
            mCoolDown -= Time.deltaTime;
        }
    }

    public void OnHomeButtonPressed()
    {
        Debug.Log("Home");
        OnFooterButtonPressed(DockType.HOME);
    }

    public void OnLibraryButtonPressed()
    {
        Debug.Log("Lib");
        OnFooterButtonPressed(DockType.LIBRARY);
    }

    public void OnStoreButtonPressed()
    {
        Debug.Log("Store");
        OnFooterButtonPressed(DockType.STORE);
    }

    public void OnCinemaButtonPressed()
    {
        Debug.Log("Cinema");
        OnFooterButtonPressed(DockType.VIDEO);
    }

    public void OnSettingsButtonPressed()
    {
        Debug.Log("Settings");
        OnFooterButtonPressed(DockType.SETTINGS);
    }

    public DockType CurrentSelectedDock
    {
        get
        {
            return mCurrentSelectedDock;
        }
        set
        {
            mCurrentSelectedDock = value;
        }
    }

    /// <summary>
    /// Pushes mNextDock to every dock, so the matching dock animates as selected and the rest
    /// clear; the coroutine calls this before the canvas swap, so the highlight moves at once.
    /// </summary>
    public void UpdateDockControllerUI()
    {
        for (int i = 0; i < mDockControllers.Length; i++)
        {
            mDockControllers[i].UpdateSelectedDockType(mNextDock);
        }
    }

    /// <summary>
    /// A press is dropped while the cooldown runs or when its dock is already shown, unless
    /// forceUpdate is true. A press on the shown dock still goes through when the last accepted
    /// target was SETTINGS, for example after a settings switch stopped early because a fade was
    /// running.
    /// </summary>
    public void OnFooterButtonPressed(DockType target, bool forceUpdate = false)
    {
        if (mCoolDown > 0 && !forceUpdate) return;
        if (target == mCurrentSelectedDock && !forceUpdate && mNextDock != DockType.SETTINGS) return;
        mNextDock = target;
        // Resetting the cooldown before the coroutine starts makes a second press in the same
        // frame fail the check above.
        mCoolDown = 1.05f;
        StartCoroutine(SwitchMenuCoroutine());
    }

    IEnumerator SwitchMenuCoroutine()
    {
        // A scene-changing dock is skipped while a fade runs, before the click sound, dock
        // highlight and home canvas change.
        if ((mNextDock == DockType.SETTINGS || mNextDock == DockType.STORE || mNextDock == DockType.VIDEO) && FadingController.Instance.IsFading()) {
            yield break;
        }
        Controller3Dof.Instance.PlayClickSound();
        UpdateDockControllerUI();
        Debug.Log(mCurrentSelectedDock + "->" + mNextDock);

        // Takes down the current dock's canvas: home fades out and is hidden 0.3 s later, library
        // is hidden after the same wait, and scene-changing docks have nothing to hide.
        switch (mCurrentSelectedDock)
        {
            case DockType.HOME:
                FeatureCanvasController.Instance.FadeOut(DEFAULT_FADE_INDEX_FEATURED_CANVAS);
                yield return new WaitForSeconds(FADE_OUT_WAIT_TIME);
                mHomeCanvas.gameObject.SetActive(false);
                break;
            case DockType.LIBRARY:
                yield return new WaitForSeconds(FADE_OUT_WAIT_TIME);
                mLibCanvas.gameObject.SetActive(false);
                break;
        }
        // The target becomes current before the scene-changing cases run, so it stays current even
        // when one of them exits early below.
        mCurrentSelectedDock = mNextDock;
        switch (mNextDock)
        {
            case DockType.HOME:
                mHomeCanvas.gameObject.SetActive(true);
                FeatureCanvasController.Instance.FadeIn(DEFAULT_FADE_INDEX_FEATURED_CANVAS);
                WalleXData.GetInstance().mCurrentState.HomeType = WalleXData.CURRENT_STATE_HOME;
                FeatureCanvasController.Instance.SetMidAndRightPanels();
                break;
            case DockType.LIBRARY:
                mLibCanvas.gameObject.SetActive(true);
                WalleXData.GetInstance().mCurrentState.HomeType = WalleXData.CURRENT_STATE_LIBRARY;
                break;
            case DockType.SETTINGS:
                // The fade check is repeated because a fade can start during the 0.3 s wait.
                // Leaving here keeps the target as the current dock without changing scene.
                if (FadingController.Instance.IsFading()) {
                    yield break;
                }
                mCurrentSelectedDock = DockType.SETTINGS;
                WalleXSceneManager.Instance.ChangeSceneBySceneName("SettingsSceneQ",false);
                break;
            case DockType.STORE:
                if (FadingController.Instance.IsFading()) {
                    yield break;
                }
                mCurrentSelectedDock = DockType.STORE;
                WalleXSceneManager.Instance.ChangeToStoreHome();
                break;
            case DockType.VIDEO:
                if (FadingController.Instance.IsFading()) {
                    yield break;
                }
                mCurrentSelectedDock = DockType.VIDEO;
                WalleXSceneManager.Instance.ChangeToVideo();
                break;
        }
    }


    /// <summary>
    /// Runs only on resume: unused assets are freed and data is fetched again from Android, while
    /// pausing does nothing.
    /// </summary>
    void OnApplicationPause(bool pauseState)
    {
        if (pauseState)
        {
            return;
        }
        Resources.UnloadUnusedAssets();
        WalleXData.GetInstance().GetDataFromAndroid();

    }

    /// <summary>
    /// Overwrites the remaining cooldown; zero or a negative value lets the next press through at
    /// once.
    /// </summary>
    public void SetFooterClickCoolDown(float coolDown)
    {
        mCoolDown = coolDown;
    }
}
