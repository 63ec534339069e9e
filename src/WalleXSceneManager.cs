/*
 * Manages which Unity scenes are loaded additively next to the persistent manager scene. It keeps
 * two stacks: mSceneStack holds the scenes actually loaded, and mJumpStack holds the navigation
 * history, which is saved to Android as a space-separated string after changes so it survives
 * leaving and returning. Requests arrive through ChangeSceneBySceneName, the jump-type dispatch in
 * JumpSceneByJumpType, ReturnToPreviousPage and the app-launch methods; most check
 * CheckChangeSceneConditions and a cooldown, fade out, push the jump stack and enqueue a scene
 * name. Update then dequeues one name at a time while no change is running, and ChangeSceneAsync
 * unloads every loaded scene before loading the new one. UpdateProgress holds scene activation
 * until a stepped counter reaches 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WalleXSceneManager : MonoBehaviour {
    /**
     * Defines the scene names
     */
    private static string sOobeSceneName = "PhoneOobeSimpleScene";
    /// <summary>
    /// Bottom entry of the jump stack; GetCurrentScene reports it whenever the jump stack is empty.
    /// </summary>
    public const string MANAGER_SCENE = "ManagerScene";
    public const string TITLE_SCENE = "TitleScene";
    public const string HOME_SCENE = "HomeScene";
    public const string SETTINGS_SCENE = "SettingsSceneQ";
    public const string PHONE_SCENE = "PhoneScene";
    public const string PERMISSION_SCENE = "PermissionScene";
    public const string PROJECTION_SCENE = "ProjectionTipsScene";
    /// <summary>
    /// Pushed onto the jump stack when control passes to another app; when it is the previous
    /// entry, ReturnToPreviousPageCoroutine relaunches an app instead of loading a scene.
    /// </summary>
    public const string OTHER_APP_SCENE = "OtherScene";
    /// <summary>
    /// The three OOBE variants are chosen by UpdateOobeType from the controller type and exposed
    /// through OobeSceneName.
    /// </summary>
    private const string OOBE_SCENE = "OOBESimpleScene";
    private const string PHONE_OOBE_SCENE = "PhoneOobeSimpleScene";
    private const string NOLO_OOBE_SCENE = "NoloOobeSimpleScene";

    /// <summary>
    /// Unity creates this component itself; all setup happens in Awake and Start, not here.
    /// </summary>
    public WalleXSceneManager()
    {
    }

    /**
     * Defines the home types
     */
    private const int FEATURED_PAGE_TYPE = 0;
    /// <summary>
    /// Passed as extraParam to TryToChangeScene, which stores it as HomeType; ChangeSceneAsync
    /// checks it after the home scene loads.
    /// </summary>
    private const int LIBRARY_PAGE_TYPE = 1;

    /**
     * Defines the Handle Status
     */
    private const int HANDLE_DISCONNECTED = 0;
    /// <summary>
    /// ReportBigDataInfo reports this value when the first controller is in 3Dof status, and
    /// HANDLE_DISCONNECTED otherwise.
    /// </summary>
    private const int HANDLE_CONNECTED = 1;

    /**
     * Tag for log tag
     */
    private const string TAG = "WalleXSceneManager";

    /**
     * Defines the fade time
     */
    private const float FADE_TIME = 0.5f;
    
    /**
     * Defines the max count of stack
     */
    private const int MAX_STACK_COUNT = 10;

    #region Variables  
    /// <summary>
    /// True from the moment CheckChangeSceneQueue starts a ChangeSceneAsync until that coroutine
    /// ends, so only one change runs at a time; OnApplicationPause(true) also clears it, which
    /// releases the queue even if a change was still running.
    /// </summary>
    private bool mIsChangeScene = false;

    /// <summary>
    /// Set by OnNoloServiceStart; CheckNoloStatus needs it before it restarts recenter.
    /// </summary>
    private bool mIsNoloStarted = false;
    private bool mNeedShowNoloPermission = false;

    /// <summary>
    /// Scene names waiting to load, consumed by CheckChangeSceneQueue at most one per frame.
    /// </summary>
    private Queue<string> mChangeSceneQueue = new Queue<string>();
    /// <summary>
    /// While true, CheckChangeSceneConditions refuses to leave the title scene and
    /// CanRestartRecenter excludes it; UnlockTitleScene is the only place that clears it.
    /// </summary>
    private bool mLockTitleScene = true;
    /// <summary>
    /// Filled once in InitSceneManagerData and read only by GetTargetSceneByJumpType for the
    /// precondition check; the switch in JumpSceneByJumpType chooses the actual action. Types such
    /// as "nolo" or "jumpTypeUsed" have no entry, so their target is null.
    /// </summary>
    private Dictionary<string, string> mJumpTypeToSceneName = new Dictionary<string, string>();
    /// <summary>
    /// Lets CheckNoloStatus restart recenter a single time; nothing in this class sets it back to
    /// true.
    /// </summary>
    private bool mCouldRestartRecenterForNolo = true;

    /**
     * Defines the animation time
     */
    private const float ANIMATION_TIME = 5.6f;

    /// <summary>
    /// Names of the scenes loaded additively, most recent on top; ChangeSceneAsync and
    /// UnloadAllScene pop it to unload. The manager scene is never pushed here, so unloading never
    /// removes it.
    /// </summary>
    Stack<string> mSceneStack = new Stack<string>();
    /// <summary>
    /// Navigation history with the logical current scene on top, which may be the OTHER_APP_SCENE
    /// marker. PushJumpStackWithDifferentValue keeps equal entries from sitting next to each other,
    /// and SaveJumpStackToAndroid persists it.
    /// </summary>
    Stack<string> mJumpStack = new Stack<string>();
    #endregion

    /*after unload scene, run a method*/
    public delegate void MethodAfterUnload();

    /**
     * Defines the time for click launcher
     */
    const float CLICK_LAUNCHER_TIME = 1.0f;

    /**
     * Defines an instance of WalleXSceneManager.
     */
    static WalleXSceneManager mInstance;

    /**
     * Defines the cooldown for button click.
     */
    float mCooldown = 0.0f;


    /// <summary>
    /// The latest load or unload operation, shared by UpdateProgress, ChangeSceneAsync,
    /// UnloadAllScene and ShowRecenterPanel; null until the first one starts.
    /// </summary>
    AsyncOperation mAsync = null;

    /**
     * Defines the current progress
     */
    int mProgress = 0;
    static Dictionary<string, int> ep;

    /**
     * Get the instance reference.
     */
    public static WalleXSceneManager Instance
    {
        // Null until InitSceneManagerData runs in Start; after that the first instance to start
        // stays registered.
        get
        {
            return mInstance;
        }
    }

    /**
     * Get the OOBE scene name for the current controller type.
     */
    public static string OobeSceneName
    {
        // Re-evaluates the controller type on every read, so comparisons against this name follow
        // the controller currently in use.
        get
        {
            UpdateOobeType();
            return sOobeSceneName;
        }
    }

    /// <summary>
    /// Runs before Start, so the fading panel is active before any fade is requested. It needs a
    /// child named "Fading", because transform.Find returns null when the child is absent and
    /// reading .gameObject would then throw.
    /// </summary>
    private void Awake()
    {
        SetTheFadingPanelActive();
    }

    private void SetTheFadingPanelActive()
    {
        GameObject fadingPanel = transform.Find("Fading").gameObject;
        // Only switches the panel on; it is never deactivated here.
        if (!fadingPanel.activeSelf)
        {
            fadingPanel.SetActive(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The order matters: InitSceneManagerData sets mInstance and restores the jump stack from
        // Android, and JumpSceneByJumpType reads that stack through GetCurrentScene to decide
        // where to go.
        VRLog.i(TAG, "WalleXSceneManager Start -----------------");
        UpdateOobeType();
        mChangeSceneQueue.Clear();
        InitSceneManagerData();
        ReportBigDataInfo();
        StartCoroutine(JumpSceneByJumpType());
    }

    /// <summary>
    /// On pause it releases the change gate. On resume it clears the home cache, reloads library
    /// data and re-runs the jump-type dispatch, so a request made while the app was in the
    /// background is served.
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        VRLog.i(TAG, "OnApplicationPause " + pauseState + " -----------------");
        if (pauseState)
        {
            mIsChangeScene = false;
        }
        // Skips the resume work until Start has set mInstance, because Start runs the same
        // dispatch itself.
        if (pauseState || mInstance == null)
        {
            return;
        }

        CacheSpritesScript.Instance.ClearHomeCache();
        LibraryDataManager.GetInstance().LoadLibraryData();
        StartCoroutine(JumpSceneByJumpType());
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down in real frame time; changes set it to CLICK_LAUNCHER_TIME + 0.05 = 1.05 s,
        // so non-forced changes are refused for about that long.
        if (mCooldown > 0.0f) { mCooldown -= Time.deltaTime; }
        // Runs before the queue check, so a load started this frame gets its first progress step
        // on the next frame.
        UpdateProgress();
        CheckChangeSceneQueue();
        CheckButtonEvents();
        CheckNoloStatus();
    }

    /** Center Button Events **/
    void CheckButtonEvents()
    {
        // A short home press goes home only when no fade is running, the start-cut animation
        // object is gone, and the ready canvas is missing or hidden. The request is not forced, so
        // cooldown and scene locks still apply.
        if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.SHORT_PRESS
            && !FadingController.Instance.IsFading()
            && StartCutController.Instance == null
            && (ReadyCanvasController.Instance == null || !ReadyCanvasController.Instance.gameObject.activeSelf))
        {
            Debug.Log("go back to Home Scene");
            ChangeSceneBySceneName(HOME_SCENE, false);
        }
    }

    private void CheckChangeSceneQueue()
    {
        // Waits for the running change to finish; the Android side is told the new scene as
        // loading starts, before it completes.
        if (mChangeSceneQueue.Count > 0 &&
            !mIsChangeScene)
        {
            string sceneName = mChangeSceneQueue.Dequeue();
            StartCoroutine(ChangeSceneAsync(sceneName));
            ConnectAndroid.SetCurrentScene(sceneName);
            mIsChangeScene = true;
        }
    }

    /**
     * Go to phone scene from any scene.
     * Call by unity GameObject.
     **/
    public void ChangeToPhone()
    {
        // Not forced: CheckChangeSceneConditions exempts a phone target from the cooldown, but it
        // still refuses when the current scene is Manager, locked Title, Phone, Permission or
        // Projection.
        VRLog.i(TAG, "ChangeToPhone.");
        ChangeSceneBySceneName(PHONE_SCENE, false);
    }

    /**
     * Mark current scene is handling phone event inside Launcher scene.
     * should be called only by phone inside launcher module.
     * */
    public void StartPhoneInsideLauncher()
    {
        VRLog.i(TAG, "Now is handling phone inside launcher.");
        // Only sets the shared flag; nothing in this class reads it.
        WalleXData.GetInstance().IsHandlingPhoneInLauncher = true;
    }

    /**
     * Mark current scene is not handling phone event inside Launcher scene.
     * should be called only by phone inside launcher module.
     * */
    public void FinishPhoneInsideLauncher()
    {
        VRLog.i(TAG, "Handling phone inside launcher is finished.");
        WalleXData.GetInstance().IsHandlingPhoneInLauncher = false;
    }

    /**
     * Go to phone scene from any scene without care of cooldown.
     * Call by android framework directly.
     **/
    public void ChangeToPhoneForce()
    {
        VRLog.i(TAG, "ChangeToPhoneForce");
        // Forced, so CheckChangeSceneConditions is skipped entirely; the fade and the 1.05 s
        // cooldown still happen.
        ChangeSceneBySceneName(PHONE_SCENE, true);
    }


    /**
     * Change to other app scene with video 
     */
    public void ChangeToVideo()
    {
        // The marker is pushed and saved before leaving, so the persisted stack records that the
        // launcher handed off to another app. Scenes are unloaded at once, and the fade and the
        // launch share FADE_TIME.
        VRLog.i(TAG, "ChangeToVideo -----------------");
        PushJumpStackWithDifferentValue(OTHER_APP_SCENE);
        SaveJumpStackToAndroid();
        UnloadAllScene();
        // A native launch message carrying a single fixed package name.
        HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { "com.galvorio.himovie.vr" });
        AppLauncher.Instance.SetLaunchAppMessage(message);
        VRLog.i(TAG, "set message " + message.GetMessage());
        VRLog.i("FadingController", "ChangeToVideo");
        FadingController.Instance.FadeOut(FADE_TIME);
        AppLauncher.Instance.LaunchApp(FADE_TIME);
    }

    /**
     * Change to other app scene with store 
     */
    public void ChangeToStoreHome()
    {
        VRLog.i(TAG, "ChangeToStoreHome -----------------");
        PushJumpStackWithDifferentValue(OTHER_APP_SCENE);
        SaveJumpStackToAndroid();
        UnloadAllScene();
        // A store launch with no arguments.
        HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_STORE, null);
        AppLauncher.Instance.SetLaunchAppMessage(message);
        VRLog.i(TAG, "set message " + message.GetMessage());
        VRLog.i("FadingController", "ChangeToStoreHome");
        FadingController.Instance.FadeOut(FADE_TIME);
        AppLauncher.Instance.LaunchApp(FADE_TIME);
    }

    /**
     * Change to other app scene with determined installed package name 
     */
    public void ChangeToOtherApp(HomeAppMessage message, float delay)
    {
        // Same sequence as ChangeToVideo, but the caller supplies the message and the delay used
        // for both the fade and the launch; ProjectionButtonJump passes 1 second.
        VRLog.i(TAG, "ChangeToOtherApp -----------------");
        PushJumpStackWithDifferentValue(OTHER_APP_SCENE);
        SaveJumpStackToAndroid();
        UnloadAllScene();
        AppLauncher.Instance.SetLaunchAppMessage(message);
        VRLog.i(TAG, "set message " + message.GetMessage());
        VRLog.i("FadingController", "ChangeToOtherApp");
        FadingController.Instance.FadeOut(delay);
        AppLauncher.Instance.LaunchApp(delay);
    }

    /**
     * Back from other scene when press button. 
     */
    public void ReturnToPreviousPage(bool isForceChange, bool isForceInsideLauncher = false)
    {
        // Runs as a coroutine because the return waits for the fade-out before acting.
        StartCoroutine(ReturnToPreviousPageCoroutine(isForceChange, isForceInsideLauncher));
    }

    /**
     * Unload permission scene. 
     */
    public void UnloadPermissionScene(MethodAfterUnload method)
    {
        StartCoroutine(UnloadPermissionSceneCoroutine(method));
    }

    public void ChangeSceneBySceneName(string sceneName, bool forceChange = false)
    {
        // Fire-and-forget: a refused request is only logged, and the caller gets no result.
        StartCoroutine(ChangeSceneBySceneNameCoroutine(sceneName, forceChange));
    }

    /*  ---- Common method(Start)----   */
    private IEnumerator ReturnToPreviousPageCoroutine(bool forceChange, bool isForceInsideLauncher = false)
    {
        VRLog.i(TAG, "ReturnToPreviousPage -----------------");
        // forceChange bypasses only the cooldown. CheckChangeSceneConditions is never consulted
        // here, so scene locks do not block a return.
        if (!forceChange && mCooldown > 0.0f)
        {
            VRLog.i(TAG, "ReturnToPreviousPage fail change scene cd not over.");
            yield break;
        }
        string previousScene = string.Empty;
        // The inside-launcher variant skips OTHER_APP_SCENE entries. For a stack of Settings,
        // OtherScene, Home, Manager (top first), GetPreScene gives OtherScene while
        // GetPreSceneInsideLauncher gives Home.
        if (isForceInsideLauncher)
        {
            previousScene = GetPreSceneInsideLauncher();
        }else
        {
            previousScene = GetPreScene();
        }
        VRLog.i(TAG, "Return to " + previousScene + "   WalleXData.GetInstance ().RequestSource:" + WalleXData.GetInstance().RequestSource);
        // Drops the current entry so the history moves back one step; for Settings, Home, Manager
        // the stack becomes Home, Manager, and the enqueue below loads Home without pushing it
        // again.
        if (mJumpStack.Count > 0)
        {
            mJumpStack.Pop();
        }
        SaveJumpStackToAndroid();
        Controller3Dof.Instance.ShowController(false);
        VRLog.i("FadingController", "ReturnToPreviousPageCoroutine");
        FadingController.Instance.FadeOut(FADE_TIME);
        // Waits out the fade before unloading or launching, so the switch is hidden behind the
        // black screen.
        yield return new WaitForSeconds(FADE_TIME);
        // Relaunches the app recorded in RequestSource. Three fixed package names map to the
        // store, HIMOVIE and VIDEO message types, an empty source asks Android to return to the
        // previous app, and any other value becomes a native launch of that package.
        if (OTHER_APP_SCENE.Equals(previousScene))
        {
            VRLog.i(TAG, "Return to other app");
            UnloadAllScene();
            if ("com.galvorio.appmarket.vr".Equals(WalleXData.GetInstance().RequestSource))
            {
                HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_STORE, null);
                AppLauncher.Instance.SetLaunchAppMessage(message);
                AppLauncher.Instance.LaunchApp(0);
            }
            else if ("com.galvorio.himovie.vr".Equals(WalleXData.GetInstance().RequestSource))
            {
                HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_HIMOVIE, null);
                AppLauncher.Instance.SetLaunchAppMessage(message);
                AppLauncher.Instance.LaunchApp(0);
            }
            else if ("com.youku.vr".Equals(WalleXData.GetInstance().RequestSource))
            {
                HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_VIDEO, null);
                AppLauncher.Instance.SetLaunchAppMessage(message);
                AppLauncher.Instance.LaunchApp(0);
            }
            else if (string.Empty.Equals(WalleXData.GetInstance().RequestSource))
            {
                ConnectAndroid.ReturnToPreviousApp();
            }
            else
            {
                HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { WalleXData.GetInstance().RequestSource });
                AppLauncher.Instance.SetLaunchAppMessage(message);
                AppLauncher.Instance.LaunchApp(0);
            }
        }
        else if (MANAGER_SCENE.Equals(previousScene))
        {
            // Returning to the manager scene repeats the first-launch decision: warning, OOBE,
            // return to a nolo app, or home.
            FirstEnterLauncherChangeScene();
        }
        else if (TITLE_SCENE.Equals(previousScene))
        {
            // Forced, so the title lock and the cooldown cannot refuse it; this path fades again
            // and pushes HOME_SCENE through TryToChangeScene.
            ChangeSceneBySceneName(HOME_SCENE, true);
        }
        else
        {
            // Any other scene is enqueued directly; it is already on top of the jump stack after
            // the pop, so TryToChangeScene's push and music choice are skipped.
            EnqueueSceneToChange(previousScene);
        }
    }


    /**
     * Unload scene by scene name.
     **/
    private IEnumerator ChangeSceneBySceneNameCoroutine(string sceneName, bool forceChange)
    {
        VRLog.i(TAG, "JumpSceneBySceneName with " + sceneName + ", is forced? " + forceChange + " -----------------");
        PrintJumpStack();
        // A successful check also sets the cooldown, so an identical request made right after is
        // refused.
        if (!forceChange && !CheckChangeSceneConditions(sceneName))
        {
            VRLog.i(TAG, "now can't change target scene.");
            yield break;
        }
        // Set for forced changes too, giving every change a 1.05 s window in which non-forced
        // requests fail.
        mCooldown = CLICK_LAUNCHER_TIME + 0.05f;
        // In OOBE mode, a fade is added only once the OOBE page has reached
        // JoystickTouchpadSlideTutorial; earlier pages switch without a fade. OOBE mode is
        // cancelled either way.
        if (FadingController.Instance.GetModeOOBE())
        {
            if (OOBEManager.Instance.GetPageNumber() >= OOBEManager.PageStep.JoystickTouchpadSlideTutorial)
            {
                VRLog.i("FadingController", "ChangeSceneBySceneNameCoroutine 1 ");
                FadingController.Instance.FadeOut(FADE_TIME);
                yield return new WaitForSeconds(FADE_TIME);
            }
            FadingController.Instance.CancelModeOOBE();
        }
        else if (!GetCurrentScene().Equals(TITLE_SCENE))
        {
            // Leaving any other non-title scene fades out and waits FADE_TIME (0.5 s); leaving the
            // title scene has no fade.
            VRLog.i("FadingController", "ChangeSceneBySceneNameCoroutine 2 ");
            FadingController.Instance.FadeOut(FADE_TIME);
            yield return new WaitForSeconds(FADE_TIME);
        }

        Controller3Dof.Instance.ShowController(false);
        EnviromentController.Instance.SetBlackBg();
        // Pushes, saves and enqueues only; the load itself starts on a later Update through
        // CheckChangeSceneQueue.
        TryToChangeScene(sceneName);
    }

    /// <summary>
    /// Unity reports load progress up to 0.9 while allowSceneActivation is false, so 0.9 or more
    /// counts as 100. mProgress rises by one per frame toward the target: if a load reaches 0.9
    /// with mProgress at 5, activation waits about 95 more frames. Nothing here resets mProgress,
    /// so once it reaches 100, later loads are activated on the first Update after they start.
    /// </summary>
    private void UpdateProgress()
    {
        if (mAsync == null)
        {
            return;
        }
        int target = 0;
        if (mAsync.progress < 0.9f)
        {
            target = (int)(mAsync.progress * 100);
        }
        else
        {
            target = 100;
        }
        if (mProgress < target)
        {
            mProgress++;
        }
        if (mProgress >= 100 && !mAsync.allowSceneActivation)
        {
            mAsync.allowSceneActivation = true;
            VRLog.i(TAG, "Scene load finished");
        }
    }

    /// <summary>
    /// Needs a non-empty scene stack, because Stack.Peek throws on an empty stack, and a non-null
    /// callback. A mismatch at the top is only logged: the permission scene is unloaded by name,
    /// and then the top of each stack is popped whatever it holds.
    /// </summary>
    private IEnumerator UnloadPermissionSceneCoroutine(MethodAfterUnload method)
    {
        VRLog.i("FadingController", "UnloadPermissionSceneCoroutine");
        FadingController.Instance.FadeOut(FADE_TIME);
        yield return new WaitForSeconds(FADE_TIME);

        VRLog.i(TAG, "UnloadPermissionScene fading out finish.");

        string topScene = mSceneStack.Peek();
        if (!PERMISSION_SCENE.Equals(topScene))
        {
            VRLog.i(TAG, "Warning, top scene is not permission scene");
        }

        AsyncOperation ao = SceneManager.UnloadSceneAsync(PERMISSION_SCENE);
        yield return new WaitUntil(() => ao.isDone);
        VRLog.i(TAG, "UnloadPermissionScene finish.");
        mSceneStack.Pop();
        mJumpStack.Pop();
        SaveJumpStackToAndroid();
        // The callback runs only after the unload finishes and the jump stack has been saved.
        method();
    }

    /// <summary>
    /// Clears the logo flag so a later first-enter does not replay the animation. It goes through
    /// TryToChangeScene, so no condition check or fade applies.
    /// </summary>
    private void ChangeToTitle()
    {
        VRLog.i(TAG, "ChangeToTitle");
        WalleXData.GetInstance().NeedShowLogoAnimation = false;
        TryToChangeScene(TITLE_SCENE);
    }

    private void FirstEnterLauncher()
    {
        StartCoroutine(FirstEnterLauncherCoroutine());
    }

    /// <summary>
    /// When the logo is owed, it resets and plays the start cut, waits ANIMATION_TIME (5.6 s),
    /// destroys the cut object and clears the flag. Then, if a ready canvas exists, it fades in,
    /// shows the canvas and switches to the dynamic sky. It does not change scenes itself.
    /// </summary>
    private IEnumerator FirstEnterLauncherCoroutine()
    {
        if (WalleXData.GetInstance().NeedShowLogoAnimation)
        {
            StartCutController.Instance.Reset();
            StartCutController.Instance.Play();
            yield return new WaitForSeconds(ANIMATION_TIME);
            // Checked again after the wait, because the object can be gone by the time the 5.6 s
            // are over.
            if (StartCutController.Instance != null)
            {
                if (StartCutController.Instance.gameObject.activeSelf ||
                    StartCutController.Instance.gameObject != null)
                {
                    Destroy(StartCutController.Instance.gameObject);
                }
            }
            WalleXData.GetInstance().NeedShowLogoAnimation = false;
        }
        {
            if (ReadyCanvasController.Instance)
            {
                VRLog.i("FadingController", "FirstEnterLauncherCoroutine");
                FadingController.Instance.FadeIn(FADE_TIME);
                yield return new WaitForSeconds(FADE_TIME);
                // Checked again after the fade-in wait for the same reason.
                if (ReadyCanvasController.Instance)
                {
                    ReadyCanvasController.Instance.gameObject.SetActive(true);
                }
                EnviromentController.Instance.SetDynamicSky();
            }
        }
    }

    /**
     * To judge whether it comes from vrlauncher or other android request
     * if it comes from other android request, we should change to android's target app
     **/
    public void FirstEnterLauncherChangeScene()
    {
        VRLog.i(TAG, "FirstEnterLauncherChangeScene");
        StartCoroutine(FirstEnterLauncherChangeSceneCoroutine());
    }

    /// <summary>
    /// Proceeds when the warning is owed or the phone is not ringing; if the phone rings and no
    /// warning is owed, it forces the phone scene instead.
    /// </summary>
    private IEnumerator FirstEnterLauncherChangeSceneCoroutine()
    {
        if (WalleXData.GetInstance().NeedShowWarningInfo || !Utils.IsPhoneRinging())
        {
            // An empty or nolo jump type means a normal launch, which goes through the title scene
            // while the warning is owed. Any other type goes through the title scene to the target app.
            if ("".Equals(WalleXData.GetInstance().JumpType) || "nolo".Equals(WalleXData.GetInstance().JumpType))
            {
                // ready for OOBE and big data
                if (!WalleXData.GetInstance().NeedShowWarningInfo)
                {
                    // Only non-common devices start the extra reporter, and only on the path where
                    // the warning has already been handled.
                    if (!ConnectAndroid.IsCommonDevice())
                    {
                        VRLog.i(TAG, "This is not a common device, init china mobile sdk.");
                        ConnectAndroid.InitChinaMobileReporter();
                    }

                    // The order sets the priority: an owed OOBE comes first, then returning to a
                    // previously used nolo app, and home otherwise.
                    if (NeedShowOobe())
                    {
                        VRLog.i(TAG, "NeedShowOobe");
                        UpdateOobeType();
                        TryToChangeScene(OobeSceneName);
                    }
                    else if (NeedReturnToNolo())
                    {
                        VRLog.i(TAG, "needReturnToNolo:" + ConnectAndroid.GetPreviousPackageName());
                        ReturnToNoloApp(ConnectAndroid.GetPreviousPackageName());
                    }
                    else
                    {
                        TryToChangeScene(HOME_SCENE);
                    }
                }
                else
                {
                    // The warning is still owed, so the title scene comes first.
                    TryToChangeScene(TITLE_SCENE);
                }
            }
            else
            { // change to the targetApp
                VRLog.i(TAG, "enter title scene");
                TryToChangeScene(TITLE_SCENE);
            }
        }
        else
        {
            VRLog.i(TAG, "End logo animation but phone is ringing.");
            ChangeToPhoneForce();
        }
        // Yields one frame after scheduling the change so this can run as a coroutine.
        yield return 0;
    }

    /**
     * Jump to target activity. 
     **/
    public void ReturnToNoloApp(string packageName)
    {
        StartCoroutine(ReturnToNoloAppCoroutine(packageName));
    }

    /// <summary>
    /// Pushes and saves the marker, fades out, waits FADE_TIME, then unloads every scene before
    /// launching. Two fixed package names map to the store and HIMOVIE types, and any other
    /// non-empty name becomes a native launch. With an empty name no launch branch runs, so only
    /// the push, fade and unload take effect.
    /// </summary>
    public IEnumerator ReturnToNoloAppCoroutine(string packageName)
    {
        PushJumpStackWithDifferentValue(OTHER_APP_SCENE);
        SaveJumpStackToAndroid();
        VRLog.i(TAG, "Try to change to other scene:" + packageName);
        FadingController.Instance.FadeOut(FADE_TIME);
        yield return new WaitForSeconds(FADE_TIME);
        UnloadAllScene();
        if ("com.galvorio.appmarket.vr".Equals(packageName))
        {
            HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_STORE, null);
            AppLauncher.Instance.SetLaunchAppMessage(message);
            AppLauncher.Instance.LaunchApp(0);
        }
        else if ("com.galvorio.himovie.vr".Equals(packageName))
        {
            HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_HIMOVIE, null);
            AppLauncher.Instance.SetLaunchAppMessage(message);
            AppLauncher.Instance.LaunchApp(0);
        } else if (packageName.Length > 0)
        {
            HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { packageName });
            AppLauncher.Instance.SetLaunchAppMessage(message);
            AppLauncher.Instance.LaunchApp(0);
        }
    }


    /// <summary>
    /// Checks the phone controller before nolo, so a phone controller wins even if both checks
    /// would pass. Off Android nothing changes.
    /// </summary>
    private static void UpdateOobeType()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (HVRCORE.HVRPluginCore.IsPhoneController())
            {
                sOobeSceneName = PHONE_OOBE_SCENE;
            }
            else if (HVRControllerWrapper.IsNolo())
            {
                sOobeSceneName = NOLO_OOBE_SCENE;
            }
            else
            {
                sOobeSceneName = OOBE_SCENE;
            }
        }
    }

    /// <summary>
    /// Each controller type has its own preference; the generic one counts only when the controller
    /// is neither a phone nor nolo. A phone controller with only NeedShowOobePreference set gives
    /// false.
    /// </summary>
    public bool NeedShowOobe()
    {
        if ((WalleXData.GetInstance().NeedShowOobePreference
                && !HVRCORE.HVRPluginCore.IsPhoneController() && !HVRControllerWrapper.IsNolo())
            || (WalleXData.GetInstance().NeedShowPhoneOobePreference && HVRCORE.HVRPluginCore.IsPhoneController())
            || (WalleXData.GetInstance().NeedShowNoloOobePreference && HVRControllerWrapper.IsNolo()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Skips CheckChangeSceneConditions and the cooldown, so callers must do their own checks.
    /// Every home request stores extraParam as HomeType, so the default 0 selects the featured
    /// page.
    /// </summary>
    private void TryToChangeScene(string sceneName, int extraParam = 0)
    {
        VRLog.i(TAG, "TryToChangeScene:" + sceneName);
        // Background music stops for phone, permission and projection and starts for every other
        // target, title included.
        if (sceneName.Equals(PHONE_SCENE) || sceneName.Equals(PERMISSION_SCENE) || sceneName.Equals(PROJECTION_SCENE))
        {
            VRLog.d(TAG, "TryToChangeScene Do not play sounds!! ", true);
            EnviromentController.Instance.StopStarBgm();
        }
        else
        {
            VRLog.d(TAG, "TryToChangeScene Needs play sounds!! ", true);
            EnviromentController.Instance.StartStarBgm();
        }
        if (sceneName.Equals(HOME_SCENE))
        {
            WalleXData.GetInstance().mCurrentState.HomeType = extraParam;
        }
        // Pushed before the load starts, so GetCurrentScene already reports the target while the
        // load is queued; a repeat of the top entry is not pushed again.
        PushJumpStackWithDifferentValue(sceneName);
        SaveJumpStackToAndroid();
        EnqueueSceneToChange(sceneName);
    }

    /// <summary>
    /// Returns false when nolo permission is not confirmed, when there is no previous package, or
    /// when the previous package equals a fixed name that the log treats as the launcher itself.
    /// </summary>
    public static bool NeedReturnToNolo()
    {
        string previousPackageName = ConnectAndroid.GetPreviousPackageName();
        VRLog.i(TAG, "Need return to nolo? : packagename=" + previousPackageName);
        if (!ConnectAndroid.GetNoloPermissionConfirm()
                || previousPackageName.Length == 0 || "com.galvorio.vrlauncherx".Equals(previousPackageName))
        {
            VRLog.i(TAG, "Now it is in the vrlauncher, dont need return.");
            return false;
        }
        return true;
    }

    /**
     * unload all scene except title scene
     **/
    private void UnloadAllScene()
    {
        // Starts an asynchronous unload for each entry on the scene stack and empties it; mAsync
        // ends up holding the last unload, which ShowRecenterPanel waits for.
        int sceneNumberNeedUnload = mSceneStack.Count;
        VRLog.d(TAG, "UnloadAllScene Do not play sounds!! ", true);
        EnviromentController.Instance.StopStarBgm();
        for (; sceneNumberNeedUnload > 0; sceneNumberNeedUnload--)
        {
            string nameUnload = mSceneStack.Pop();
            mAsync = SceneManager.UnloadSceneAsync(nameUnload);
            new WaitUntil(() => mAsync.isDone);
            VRLog.i(TAG, "Unload scene " + nameUnload + " finish.");
        }

        // Afterwards the controller is hidden, the background goes black and any toast is
        // dismissed, ready for the next scene or app.
        Controller3Dof.Instance.ShowController(false);
        EnviromentController.Instance.SetBlackBg();
        ConfirmableToast.Instance.Dismiss();
    }

    private IEnumerator ChangeSceneAsync(string sceneName)
    {
        VRLog.i(TAG, "ChangeSceneAsync with " + sceneName);
        // Only logs; a forced change started during the cooldown still goes ahead.
        if (mCooldown > 0.0f)
        {
            VRLog.i(TAG, "Warning, force to change scene with cooldown not over.");
        }

        int sceneNumberNeedUnload = mSceneStack.Count;
        VRLog.i(TAG, "unload scene,stackCount =  " + sceneNumberNeedUnload);
        // Each unload is awaited in turn, so the new scene never loads alongside an old one.
        while (sceneNumberNeedUnload > 0)
        {
            VRLog.i(TAG, "while unload,stop play,stackCount =  " + sceneNumberNeedUnload);
            mAsync = SceneManager.UnloadSceneAsync(mSceneStack.Pop());
            yield return new WaitUntil(() => mAsync.isDone);
            sceneNumberNeedUnload--;
        }
        // Read before the load, so the home type chosen by the request that queued this scene is
        // the one applied after it loads.
        int waitLoadSceneHomeType = WalleXData.GetInstance().mCurrentState.HomeType;
        int waitLoadSceneOobe = WalleXData.GetInstance().mCurrentState.OobePage;
        // Home, OOBE and settings start the music; phone, permission, projection and other-app
        // stop it; title and manager leave it as it is.
        if (sceneName.Equals(HOME_SCENE) || sceneName.Equals(OobeSceneName) || sceneName.Equals(SETTINGS_SCENE))
        {
            VRLog.i(TAG, "ChangeSceneAsync Needs play sounds!! ");
            EnviromentController.Instance.StartStarBgm();
        }
        else if (sceneName.Equals(PHONE_SCENE) || sceneName.Equals(PERMISSION_SCENE) || sceneName.Equals(PROJECTION_SCENE)
            || sceneName.Equals(OTHER_APP_SCENE))
        {
            VRLog.i(TAG, "ChangeSceneAsync Do not play sounds!! ");
            EnviromentController.Instance.StopStarBgm();
        }

        // Additive, so the manager scene that holds this object stays loaded.
        mAsync = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        VRLog.i(TAG, "Start load scene with sceneName :" + sceneName);
        // Pushed when loading begins, so the next change's unload pass includes it even if it is
        // still loading.
        mSceneStack.Push(sceneName);
        // isDone stays false until UpdateProgress sets allowSceneActivation, so the wait below
        // depends on Update running each frame.
        mAsync.allowSceneActivation = false;

        yield return new WaitUntil(() => mAsync.isDone);
        // For the library home type, the footer cooldown is reset and
        // SetHomeOrLibraryImmediateShow(false) is called on the freshly loaded home scene.
        if (sceneName.Equals(HOME_SCENE) && (waitLoadSceneHomeType == LIBRARY_PAGE_TYPE))
        {
            VRLog.i(TAG, "Start load scene with sceneName :" + sceneName + "  homeType : " + waitLoadSceneHomeType);
            FooterControllerV3.Instance.SetFooterClickCoolDown(0);
            HomeSceneManager.GetInstance().SetHomeOrLibraryImmediateShow(false);
        }
        // Releases the queue so CheckChangeSceneQueue can start the next name.
        mIsChangeScene = false;
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once per instance, as Start
    /// does. The jump stack starts as just the manager scene and is replaced by the stack saved on
    /// Android whenever one comes back.
    /// </summary>
    private void InitSceneManagerData()
    {
        VRLog.i(TAG, "initSceneManagerData");
        if (mInstance == null)
        {
            mInstance = this;
        }
        mJumpTypeToSceneName.Add("jumpHomeScene", HOME_SCENE);
        mJumpTypeToSceneName.Add("jumpLibraryScene", HOME_SCENE);
        mJumpTypeToSceneName.Add("jumpSettingScene", SETTINGS_SCENE);
        mJumpTypeToSceneName.Add("jumpPhoneScene", PHONE_SCENE);
        mJumpTypeToSceneName.Add("jumpPermissionScene", PERMISSION_SCENE);
        mJumpTypeToSceneName.Add("jumpProjectionScene", PROJECTION_SCENE);
        mJumpTypeToSceneName.Add("jumpOtherApp", TITLE_SCENE);
        // get data from jump stack
        mJumpStack.Clear();
        PushJumpStackWithDifferentValue(MANAGER_SCENE);
        //the first scene Manager, so need initialize data.
        mSceneStack.Clear();
        // An empty saved string gives an empty, non-null stack, which replaces the manager-only
        // stack; GetCurrentScene still falls back to MANAGER_SCENE.
        Stack<string> jumpStack = GetJumpStackFromAndroid();
        if (null != jumpStack)
        {
            mJumpStack = jumpStack;
        }
    }

    /// <summary>
    /// Returns null for unmapped types, and CheckChangeSceneConditions(null) then fails only on the
    /// lock, current-scene and cooldown rules, because no current scene equals null.
    /// </summary>
    private string GetTargetSceneByJumpType()
    {
        string sceneName = null;
        string jumpTypeState = WalleXData.GetInstance().JumpTypeWithUseState;
        if (mJumpTypeToSceneName.ContainsKey(jumpTypeState))
        {
            sceneName = mJumpTypeToSceneName[jumpTypeState];
        }

        return sceneName;
    }

    /// <summary>
    /// Refreshes data from Android first, so the jump type reflects the latest request. A
    /// "jumpTypeUsed" state is acted on only when the current entry is the other-app marker, which
    /// means the user came back from another app.
    /// </summary>
    private IEnumerator JumpSceneByJumpType()
    {
        VRLog.i(TAG, "JumpSceneByJumpType");
        WalleXData.GetInstance().GetDataFromAndroid();
        WalleXData.GetInstance().UpdateJumpTypeWithUseState();
        VRLog.i(TAG, "Jump type " + WalleXData.GetInstance().JumpTypeWithUseState);
        PrintJumpStack();
        string currentScene = GetCurrentScene();
        if ("jumpTypeUsed".Equals(WalleXData.GetInstance().JumpTypeWithUseState)
            && !OTHER_APP_SCENE.Equals(currentScene))
        {
            VRLog.i(TAG, "is not return to launcher, ignore.");
            yield break;
        }

        // Passing this check already sets the cooldown; it is set again just below.
        if (!CheckChangeSceneConditions(GetTargetSceneByJumpType()))
        {
            VRLog.i(TAG, "now can't jump target scene " + GetTargetSceneByJumpType());
            yield break;
        }
        
        mCooldown = CLICK_LAUNCHER_TIME + 0.05f;
        Controller3Dof.Instance.ShowController(false);
        EnviromentController.Instance.SetBlackBg();
        // Library reuses the home scene with LIBRARY_PAGE_TYPE. For nolo, an unconfirmed
        // permission goes to title with the permission marked unhandled, and a confirmed one goes
        // home and starts the nolo service. Recover runs first-enter from the manager scene, or
        // else a forced return. Unknown types, the empty one included, take the first-enter path.
        switch (WalleXData.GetInstance().JumpTypeWithUseState)
        {
            case "jumpHomeScene":
                TryToChangeScene(HOME_SCENE);
                break;
            case "jumpLibraryScene":
                TryToChangeScene(HOME_SCENE, LIBRARY_PAGE_TYPE);
                break;
            case "jumpSettingScene":
                TryToChangeScene(SETTINGS_SCENE);
                break;
            case "jumpPhoneScene":
                TryToChangeScene(PHONE_SCENE);
                break;
            case "jumpPermissionScene":
                TryToChangeScene(PERMISSION_SCENE);
                break;
            case "jumpProjectionScene":
                TryToChangeScene(PROJECTION_SCENE);
                break;
            case "jumpOtherApp":
                ChangeToTitle();
                break;
            case "nolo":
                if (!ConnectAndroid.GetNoloPermissionConfirm())
                {
                    //not granted, change to title scene
                    WalleXData.GetInstance().NoloPermissionHandled = false;
                    ChangeToTitle();
                }
                else
                {
                    //granted, jump to home scene
                    TryToChangeScene(HOME_SCENE);
                    OnNoloServiceStart();
                }
                break;
            case "jumpTypeRecover":
                if (GetCurrentScene().Equals(MANAGER_SCENE))
                {
                    WalleXData.GetInstance().NeedShowLogoAnimation = false;
                    FirstEnterLauncher();
                }
                else
                {
                    ReturnToPreviousPage(true);
                }
                break;
            case "jumpTypeUsed":
                ReturnToPreviousPage(true);
                break;
            default:
                VRLog.i(TAG, " First enter launcher.");
                FirstEnterLauncher();
                break;
        }
    }

    private string GetCurrentScene()
    {
        // The top of the jump stack is the logical current scene, which can be the other-app
        // marker rather than a loaded scene.
        string currentScene = mJumpStack.Count == 0 ? null : mJumpStack.Peek();
        if (currentScene == null)
        {
            VRLog.i(TAG, "Now, currentScene is null. Set current scene to ManagerScene.");
            currentScene = MANAGER_SCENE;
        }

        return currentScene;
    }

    /// <summary>
    /// Returns the entry below the top, skipping one phone entry, and leaves the stack as it was.
    /// For Settings, Phone, Home, Manager (top first) it pops Settings and Phone, reads Home,
    /// pushes both back and returns Home. With fewer than two entries it returns HOME_SCENE.
    /// </summary>
    private string GetPreScene()
    {
        VRLog.i(TAG, "GetPreScene");
        if (mJumpStack.Count < 2)
        {
            VRLog.i(TAG, "now stack is empty, return previous scene HOME_SCENE");
            return HOME_SCENE;
        }

        string curScene = mJumpStack.Pop();
        string preScene = mJumpStack.Peek();
        if (preScene.Equals(PHONE_SCENE))
        {
            string tmpScene = mJumpStack.Pop();
            preScene = mJumpStack.Peek();
            VRLog.i(TAG, "looking for the scene before phone scene:" + preScene);
            // Restoring through PushJumpStackWithDifferentValue rebuilds the stack exactly,
            // because adjacent entries are never equal.
            PushJumpStackWithDifferentValue(tmpScene);
        }
        PushJumpStackWithDifferentValue(curScene);
        VRLog.i(TAG, "return previous scene is " + preScene);
        return preScene;
    }

    private string GetPreSceneInsideLauncher()
    {
        VRLog.i(TAG, "GetPreSceneInsideLauncher");
        if (mJumpStack.Count < 2)
        {
            VRLog.i(TAG, "now stack is empty, return previous scene HOME_SCENE");
            return HOME_SCENE;
        }

        string curScene = mJumpStack.Pop();
        string preScene = HOME_SCENE;
        // Stack enumeration runs from top to bottom, so this finds the nearest non-marker entry
        // below the current one, or keeps HOME_SCENE if none exists.
        foreach (string sceneName in mJumpStack)
        {
            if (sceneName != OTHER_APP_SCENE)
            {
                preScene = sceneName;
                break;
            }
        }
        PushJumpStackWithDifferentValue(curScene);
        VRLog.i(TAG, "return previous scene is " + preScene);
        return preScene;
    }

    /// <summary>
    /// A successful check sets the cooldown as a side effect, so it must be called only once per
    /// real change attempt.
    /// </summary>
    private bool CheckChangeSceneConditions(string targetScene)
    {
        string currentScene = GetCurrentScene();
        if (currentScene.Equals(targetScene))
        {
            VRLog.i(TAG, "CheckChangeSceneConditions fail currentScene equals targetScene. Scene is " + currentScene);
            return false;
        }

        if (MANAGER_SCENE.Equals(currentScene))
        {
            // From the manager scene only phone and settings targets are refused; home and title
            // pass.
            if (PHONE_SCENE.Equals(targetScene) || SETTINGS_SCENE.Equals(targetScene))
            {
                VRLog.i(TAG, "CheckChangeSceneConditions fail Manager scene can't change to any scene.");
                return false;
            }
        }

        if (TITLE_SCENE.Equals(currentScene) && mLockTitleScene)
        {
            VRLog.i(TAG, "CheckChangeSceneConditions fail Title scene can't change to any scene.");
            return false;
        }

        if (PHONE_SCENE.Equals(currentScene))
        {
            VRLog.i(TAG, "CheckChangeSceneConditions fail Phone scene can't change to any scene.");
            return false;
        }

        if (PERMISSION_SCENE.Equals(currentScene))
        {
            VRLog.i(TAG, "CheckChangeSceneConditions fail Permission scene can't change to any scene.");
            return false;
        }

        if (PROJECTION_SCENE.Equals(currentScene))
        {
            VRLog.i(TAG, "CheckChangeSceneConditions fail ProjectionTips scene can't change to any scene.");
            return false;
        }

        // From an OOBE scene, home and settings are refused until OOBE leaves by another route.
        if (OobeSceneName.Equals(currentScene))
        {
            if (HOME_SCENE.Equals(targetScene) || SETTINGS_SCENE.Equals(targetScene))
            {
                VRLog.i(TAG, "CheckChangeSceneConditions fail OOBE scene can't jump to HOME.");
                return false;
            }
        }
        // A phone target ignores the cooldown; every other target waits for it to expire.
        if (mCooldown > 0.0f && !PHONE_SCENE.Equals(targetScene))
        {
            VRLog.i(TAG, "CheckChangeSceneConditions fail change scene cd not over.");
            return false;
        }

        mCooldown = CLICK_LAUNCHER_TIME + 0.05f;

        return true;
    }

    private void PrintJumpStack()
    {
        VRLog.i(TAG, "PrintCurrentJumpStack");
        // Logs from top to bottom.
        foreach (string str in mJumpStack)
        {
            VRLog.i(TAG, " | " + str);
        }
        VRLog.i(TAG, "  _____________ ");
    }

    private void SaveJumpStackToAndroid()
    {
        // Trims to the newest MAX_STACK_COUNT (10) entries before saving.
        if (mJumpStack.Count > MAX_STACK_COUNT)
        {
            SimplifyStack();
        }

        // Serialized top first, each entry preceded by a space: Home over Manager becomes "
        // HomeScene ManagerScene". Scene names must therefore contain no spaces.
        string stack = string.Empty;
        foreach (string str in mJumpStack)
        {
            stack += ' ' + str;
        }
        ConnectAndroid.SetSaveStack(stack);
    }

    /// <summary>
    /// Popping 10 entries into tempStack reverses them, and popping tempStack back reverses them
    /// again, so the newest 10 keep their order and older entries are dropped; a 12-entry stack
    /// loses its 2 bottom entries.
    /// </summary>
    private void SimplifyStack()
    {
        if (mJumpStack == null || mJumpStack.Count <= MAX_STACK_COUNT)
        {
            return;
        }
        Stack<string> tempStack = new Stack<string>();
        for (int i = 0; i < MAX_STACK_COUNT; i++)
        {
            tempStack.Push(mJumpStack.Pop());
        }

        mJumpStack.Clear();
        for (int i = 0; i < MAX_STACK_COUNT; i++)
        {
            PushJumpStackWithDifferentValue(tempStack.Pop());
        }
    }

    private Stack<string> GetJumpStackFromAndroid()
    {
        return GetStackFromFormatStr(ConnectAndroid.GetSaveStack());
    }

    /// <summary>
    /// Splits on spaces and pushes from the last token backwards, so the first token ends on top. "
    /// HomeScene ManagerScene" gives tokens "", HomeScene and ManagerScene; ManagerScene goes in
    /// first, then HomeScene, and the blank token is skipped. A null input returns null.
    /// </summary>
    private Stack<string> GetStackFromFormatStr(string stack)
    {
        if (stack == null)
        {
            Debug.Log("GetJumpStackFromAndroid get null");
            return null;
        }
        string[] stackList = stack.Split(' ');
        Stack<string> realStack = new Stack<string>();
        for (int i = stackList.Length - 1; i >= 0; i--)
        {
            if (stackList[i] != null && stackList[i].Trim().Length > 0)
            {
                realStack.Push(stackList[i]);
            }
        }
        return realStack;
    }

    private void PrintLog(string print)
    {
        Debug.Log("WalleXSceneManager: " + print);
    }

    /// <summary>
    /// Passes the same data first to WalleXData and then to LibraryDataManager.
    /// </summary>
    public void OnLibraryResponse(string data)
    {
        WalleXData.GetInstance().OnLibraryResponse(data);
        LibraryDataManager.GetInstance().OnLibraryDataLoaded(data);
    }

    private void EnqueueSceneToChange(string name)
    {
        // Only queues the name; CheckChangeSceneQueue starts the load on a later Update.
        mChangeSceneQueue.Enqueue(name);
    }

    /** jump stack **/
    private void PushJumpStackWithDifferentValue(string value)
    {
        // Pushing the value already on top does nothing: pushing Home onto Home, Manager leaves
        // the stack unchanged.
        if (mJumpStack.Count > 0 && mJumpStack.Peek().Equals(value))
        {
            return;
        }
        mJumpStack.Push(value);
    }

    public void ProjectionButtonJump()
    {
        VRLog.d(TAG, "set projection button clicked", true);
        // A local app gets a native launch, while a store-only app gets a store launch whose
        // argument is the package name with a "package|" prefix; both use a 1 s fade and launch
        // delay.
        switch (WalleXData.GetInstance().PosProjectionAppAvailable)
        {
            case Define.PROJECTION_NOT_AVAILABLE:
                VRLog.e(TAG, "no found projection app both from store and local, but the button shows, the user clicked");
                break;
            case Define.PROJECTION_AVAILABLE_FROM_LOCAL:
                {
                    HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { "com.galvorio.vrvirtualscreen" });
                    ChangeToOtherApp(message, 1f);
                    break;
                }
            case Define.PROJECTION_AVAILABLE_FROM_STORE:
                {
                    HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_STORE, new string[] { "package|com.galvorio.vrvirtualscreen" });
                    VRLog.d(TAG, "projection app launch from store by \"package |\" " + message.GetMessage(), true);
                    ChangeToOtherApp(message, 1f);
                    break;
                }
            default:
                VRLog.e(TAG, "error in set projection button clicking");
                break;
        }
    }

    private void ReportBigDataInfo()
    {
        // Reported only on Android. A phone controller always counts as disconnected; otherwise
        // connected means the first controller reports 3Dof status.
        if (Application.platform == RuntimePlatform.Android)
        {
            int isControllerConnected;
            bool isTrackingMode;
            if (HVRControllerWrapper.IsPhoneController())
            {
                isTrackingMode = false;
            }
            else
            {
                isTrackingMode =
                    HVRControllerWrapper.GetFirstController().GetControllerStatus()
                        == HVRCORE.ControllerStatus.kControllerStatus3Dof;
            }
            isControllerConnected = isTrackingMode ? HANDLE_CONNECTED : HANDLE_DISCONNECTED;
            UserExperienceDataBridge.GetInstance().RequestReportData(
                    "event_vr_start", isControllerConnected);
        }
    }

    /// <summary>
    /// Activates nolo in the wrapper and sets the flag that lets CheckNoloStatus restart recenter
    /// once.
    /// </summary>
    public void OnNoloServiceStart()
    {
        VRLog.i(TAG, "OnNoloServiceStart");
        HVRControllerWrapper.ActiveNolo();
        mIsNoloStarted = true;
    }
    private void CheckNoloStatus()
    {
        // Waits until no scene change is running, so the recenter reset does not cut into a load.
        if (mIsNoloStarted && HVRControllerWrapper.IsNolo() && !mIsChangeScene && mCouldRestartRecenterForNolo)
        {
            RestartRencenter();
            mCouldRestartRecenterForNolo = false;
            VRLog.i(TAG, "CheckNoloStatus, finish restart recenter for nolo");
        }
    }

    /// <summary>
    /// Only in the scenes CanRestartRecenter allows: it asks the ready canvas to show recenter
    /// info, disables the logo, unloads everything, resets the jump stack to just the manager scene
    /// and shows the recenter panel once the last unload ends.
    /// </summary>
    private void RestartRencenter()
    {
        VRLog.i(TAG, "RestartRencenter. Current is " + GetCurrentScene());
        if (CanRestartRecenter())
        {
            ReadyCanvasController.Instance.SetNeedShowRecenterInfo(true);
            WalleXData.GetInstance().NeedShowLogoAnimation = false;
            UnloadAllScene();
            mJumpStack.Clear();
            PushJumpStackWithDifferentValue(MANAGER_SCENE);
            mSceneStack.Clear();
            StartCoroutine(ShowRecenterPanel());
        }
    }

    private bool CanRestartRecenter()
    {
        string currentScene = GetCurrentScene();
        // The list names the generic and phone OOBE scenes only; the title scene counts only after
        // UnlockTitleScene.
        return (currentScene.Equals(HOME_SCENE) || currentScene.Equals(SETTINGS_SCENE)
            || currentScene.Equals(OOBE_SCENE) || currentScene.Equals(PHONE_OOBE_SCENE) || currentScene.Equals(OTHER_APP_SCENE))
            || (currentScene.Equals(TITLE_SCENE) && !mLockTitleScene);
    }

    private IEnumerator ShowRecenterPanel()
    {
        // Waits for the last unload started by UnloadAllScene before instantiating the ReadyCanvas
        // prefab from Resources.
        yield return new WaitUntil(() => mAsync.isDone);
        GameObject readyCanvas = Instantiate(Resources.Load<GameObject>("Prefabs/ReadyCanvas"));
        readyCanvas.SetActive(true);
    }

    public void OnNoloInInvalidScene()
    {
        string currentScene = GetCurrentScene();
        // Shows a confirmable toast only in the phone and permission scenes; every other scene
        // gets nothing.
        if (currentScene.Equals(PHONE_SCENE))
        {
            ConfirmableToast.Instance.SetText(
                ConnectAndroid.GetStringByName(TAG, "toast_end_call_reinsert_marker", Utils.IsSquareCharacter()));
            ConfirmableToast.Instance.Show(0);
        }
        else if (currentScene.Equals(PERMISSION_SCENE))
        {
            ConfirmableToast.Instance.SetText(
                ConnectAndroid.GetStringByName(TAG, "toast_Authorization_reinssert_marker", Utils.IsSquareCharacter()));
            ConfirmableToast.Instance.Show(0);
        }
    }

    public void RequireNoloPermission()
    {
        // Always marks the permission as unhandled, but moves to the title scene only from a scene
        // where recenter is allowed.
        WalleXData.GetInstance().NoloPermissionHandled = false;
        if (CanRestartRecenter())
        {
            ChangeToTitle();
        }
    }
    public void UnlockTitleScene()
    {
        // One-way: nothing in this class locks the title scene again.
        mLockTitleScene = false;
    }
}
