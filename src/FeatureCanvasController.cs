/*
 * Drives the home screen's feature area: ten poster panels form a top page (slots 0–4) and a
 * bottom page (slots 5–9), with recently opened apps and videos on either side. A tab index from 0
 * to 2 (videos, games, apps per the inline notes) picks which list fills a page.
 * SetLogicTabToVisualFeatureTopOrBottomPage writes card data into the shared
 * WalleXData.FeaturedCards array, and SetFeaturedPanels then pushes those slots to the panel
 * controllers. A page turn first loads the target tab into the bottom page and then starts turn
 * animations spaced three frames apart. A cooldown of 1.05 s, counted down in Update, blocks
 * swipes and tab buttons in between, while platform and HTTP callbacks store data in WalleXData
 * and refresh the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FeatureCanvasController : MonoBehaviour
{
    private const string TAG = "FeatureCanvasController";
    [SerializeField]
    Transform[] mFeaturedPanels;

    [SerializeField]
    Transform[] mLastOpenedVideosPanels;

    [SerializeField]
    Transform[] mLastOpenedAppsPanels;

    [SerializeField]
    FeatureDotBarController mDotBarController;

    
    Text mRecentApp;
    Text mRecentVideo;
    Transform mProjectionEntryTr;
    int mTargetTab;

    WalleXData mWalleXData;

    int mCurrentPage;

    float mCooldown;

    /// <summary>
    /// Five posters per visual page, so slots 0–4 are the top page and slots 5–9 the bottom page of
    /// the ten in mFeaturedPanels.
    /// </summary>
    private const int CARD_NUM_PER_PAGE = 5;
    private const int CARD_NUM_TOTAL = 10;
    /// <summary>
    /// Lower clamp bound for FadeIn/FadeOut; an index of -1 makes the left panels start first and
    /// the cards follow from slot 0 outward.
    /// </summary>
    private const int FADE_RANGE_MIN = -1;
    /// <summary>
    /// Frames between each step of the staggered fade.
    /// </summary>
    private const int FADE_FRAME_COUNT = 3;
    private const float CLICK_LAUNCHER_TIME = 1.0f;
    private const int MIN_LOGIC_TAB_PAGE_NUM = 0;
    private const int MAX_LOGIC_TAB_PAGE_NUM = 2;
    //0:top fearture page  1:bottom feature page
    private const int CARD_NUM_0 = 0;
    private const int VISUAL_FEATURE_PAGE_NUM_0 = 0;
    private const int VISUAL_FEATURE_PAGE_NUM_1 = 1;
    //0:video 1:game 2:apps
    private const int LOGIC_TAB_PAGE_NUM_0 = 0;
    private const int LOGIC_TAB_PAGE_NUM_1 = 1;
    private const int LOGIC_TAB_PAGE_NUM_2 = 2;
    private const float PAGE_TURNING_RAYCAST_RESPONE_DELAY = 0.7f;

    private const int PAGE_PLUS = 1;
    private const int PAGE_MINUS = -1;
    private const float RECENT_VIDEO_DELAY = 0.2f;
    
    private const int FIRST_LOGIC_TAB_PAGE = 0;
    private const int SECOND_LOGIC_TAB_PAGE = 1;
    private const int THIRD_LOGIC_TAB_PAGE = 2;
    private const int FIRST_VISUAL_FEATURE_PAGE = 0;

    private const int POSTER_PER_PAGE = 5;
    /// <summary>
    /// Fixed JSON payloads that JsonUtility parses into the "more" card placed in the fifth slot of
    /// each tab's page.
    /// </summary>
    private const string JSON_APPDETAIL_ID_VIDEOS = "{\"appDetailID\":\"vrhomeVideoList\"}";
    private const string JSON_APPDETAIL_ID_GAMES = "{\"appDetailID\":\"vrhomeGameList\"}";
    private const string JSON_APPDETAIL_ID_APPS = "{\"appDetailID\":\"vrhomeAppList\"}";
    private const string TRUE_STR = "true";
    private const int PACKAGE_INFO_FROM_PHONE_RTNCODE_ERROR = 0;

    /// <summary>
    /// Scratch reference reused inside SetEachFeaturePanelRaycast; it holds no state between calls.
    /// </summary>
    Image eachFeaturePanelImages;

    /// <summary>
    /// Set in Awake to the most recently awakened instance; SetDataBasisTargetTab goes through it
    /// to refresh panels.
    /// </summary>
    static FeatureCanvasController instance;

    public static FeatureCanvasController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Assigned before any Start runs, so other objects' Start methods can reach Instance.
        instance = this;
        mWalleXData = WalleXData.GetInstance();
        mRecentApp = transform.Find("RecentAppText").GetComponent<Text>();
        // Localized label lookup: the current text is folded into the first argument and
        // "recent_app" is the key.
        mRecentApp.text = ConnectAndroid.GetStringByName("FeatureCanvasController " + mRecentApp.text, "recent_app");
        mRecentVideo = transform.Find("RecentVideoText").GetComponent<Text>();
        mRecentVideo.text = ConnectAndroid.GetStringByName("FeatureCanvasController " + mRecentVideo.text, "recent_video");
        mProjectionEntryTr = transform.Find("DockBar/ProjectionEntryButton");
    }

    void Start( )
    {
        Resources.UnloadUnusedAssets();
        // mCurrentPage is 0 here, so the dock first highlights the videos tab.
        mDotBarController.SetPage(mCurrentPage);

        // Starts the featured-app, recent-video and projection-entry requests; their results
        // arrive later through callbacks.
        RequestDataFromHttp();

        EnviromentController.Instance.SetDynamicSky();

        Controller3Dof.Instance.ShowController(true);
        VRLog.i("FadingController", "FeatureCanvasController Start");

        FadingController.Instance.FadeIn(0.5f);

        // Runs the one-shot VR parameter notification; its flag keeps it from repeating on later
        // loads.
        NotifyInitializeVrParams();
    }

    /// <summary>
    /// Lets other components tell whether a page turn is still in progress (value above 0).
    /// </summary>
    public float GetCooldown()
    {
        return mCooldown;
    }
    

    void Update()
    {
        // Counts down in real frame time; it may go slightly negative, which every check treats as
        // ready (<= 0).
        if (mCooldown > 0)
        {
            mCooldown -= Time.deltaTime;
        }

        // A right swipe goes to the previous tab and a left swipe to the next. If both fire in one
        // frame, the cooldown set by the first blocks the second.
        if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeRight())
        {
            PageNumberPlusOrMinus1Process(PAGE_MINUS);
        }

        if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeLeft())
        {
            PageNumberPlusOrMinus1Process(PAGE_PLUS);
        }
    }

    /// <summary>
    /// Loads videos into the top page and refreshes only slots 0–4. Fading and activation depend on
    /// the home state, and the bottom page is then filled twice: first apps, then games, so games
    /// is what remains in slots 5–9.
    /// </summary>
    public void OnStartShowing()
    {
        VRLog.i(TAG, "set first page at the beginning data and refresh");        
        SetDataBasisTargetTab(0, LOGIC_TAB_PAGE_NUM_0, false, true);

        if (WalleXData.GetInstance().mCurrentState.HomeType == WalleXData.CURRENT_STATE_HOME)
        {
            // FadeIn does nothing while the object is inactive, so this fade runs only if the
            // object is already active before the SetActive below.
            FadeIn(4);
            FadingController.Instance.FadeIn(0.5f);
        }
        gameObject.SetActive(WalleXData.GetInstance().mCurrentState.HomeType == WalleXData.CURRENT_STATE_HOME);

        SetDataBasisTargetTab(1, LOGIC_TAB_PAGE_NUM_2, true, false);
        SetDataBasisTargetTab(1, LOGIC_TAB_PAGE_NUM_1, true, false);
    }
    
    /// <summary>
    /// In the editor the entry flag is forced to 1 with no view refresh. On Android the source is
    /// queried and the entry is refreshed. On other platforms nothing changes.
    /// </summary>
    public void ProjectionButtonInit()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                WalleXData.GetInstance().PosProjectionAppAvailable = 1;
                break;
            case RuntimePlatform.Android:
                WalleXData.GetInstance().GetProjectionLaunchSource();
                RefreshProjectionEntry();
                break;
        }
    }

    public void RefreshProjectionEntry()
    {
        // Any nonzero availability value shows the projection entry; 0 hides it.
        mProjectionEntryTr.gameObject.SetActive(WalleXData.GetInstance().PosProjectionAppAvailable != 0);
    }

    //通过轨迹球操作page数的+1 -1 操作   判断 如果是”-1“，当前page数-1>=0是可以进行操作的，如果是"+1"，当前page数+1<=2是可以进行操作的
    void PageNumberPlusOrMinus1Process(int PlusOrMinus)
    {
        // Range check on the logic tab (0–2) plus the cooldown. For example, on tab 2 a PAGE_PLUS
        // gives 3 > 2 and is ignored, and on tab 0 a PAGE_MINUS gives -1 < 0 and is ignored.
        if (((PlusOrMinus == PAGE_MINUS && mCurrentPage - 1 >= MIN_LOGIC_TAB_PAGE_NUM) || (PlusOrMinus == PAGE_PLUS && mCurrentPage + 1 <= MAX_LOGIC_TAB_PAGE_NUM)) && mCooldown <= 0)
        {
            // Must run before mCurrentPage is updated, because it compares the old tab with the
            // target to choose the turn direction.
            MakeChangingPageTransformation(mCurrentPage, mCurrentPage + PlusOrMinus);
            mCurrentPage = mCurrentPage + PlusOrMinus;
            mDotBarController.SetPage(mCurrentPage);

            // About one second of lockout, covering the five-step turn animation.
            mCooldown = 1.05f;
            VRLog.d(TAG, "current page : " + mCurrentPage);
        }
    }

    public void GetTheTargetPageVideosFromButtonClicking()
    {
        GetTheButtonTriggerToTurnPage(FIRST_LOGIC_TAB_PAGE);
    }

    public void GetTheTargetPageGamesFromButtonClicking()
    {
        GetTheButtonTriggerToTurnPage(SECOND_LOGIC_TAB_PAGE);
    }

    public void GetTheTargetPageAppsFromButtonClicking()
    {
        GetTheButtonTriggerToTurnPage(THIRD_LOGIC_TAB_PAGE);
    }

    public void GetIMAXButtonClicking()
    {        
        // Hands off to another native app through the scene manager after CLICK_LAUNCHER_TIME (1
        // s).
        WalleXSceneManager.Instance.ChangeToOtherApp(new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { "com.galvorio.himovie.vr" }), CLICK_LAUNCHER_TIME);
    }

    public void SetProjectionButtonClicking()
    {
        WalleXSceneManager.Instance.ProjectionButtonJump();
    }


    /// <summary>
    /// Unlike the swipe path there is no range check, since the callers pass fixed tabs 0–2.
    /// Choosing the current tab still reloads the bottom page and restarts the cooldown without
    /// animating.
    /// </summary>
    private void GetTheButtonTriggerToTurnPage(int targetPageFromButtonClicking)
    {
        if (mCooldown <= 0)
        {
            MakeChangingPageTransformation(mCurrentPage, targetPageFromButtonClicking);
            mCurrentPage = targetPageFromButtonClicking;
            mDotBarController.SetPage(mCurrentPage);

            mCooldown = 1.05f;
        }
    }


    private void MakeChangingPageTransformation(int currentTab, int targetTab)
    {
        // Kept for ReturnTargetTab so panel controllers can see which tab the turn is heading to.
        mTargetTab = targetTab;
        VRLog.d(TAG, "visualFeaturePage 0 shows current TAB : " + currentTab + "  visualFeaturePage 1 shows target TAB : " + targetTab);

        // The target tab always goes into the bottom visual page (slots 5–9), and only those
        // panels are refreshed, so the top page keeps showing the current tab while the turn runs.
        SetDataBasisTargetTab(VISUAL_FEATURE_PAGE_NUM_1, targetTab, true, false);

        // Equal tabs start no coroutine, so the data is loaded but nothing turns.
        if (currentTab < targetTab)
        {   //turn pages left and call coroutine
            StartCoroutine(TurnLeftNewCoroutine());                  
        }
        else if (currentTab > targetTab)
        {   //turn pages right and call coroutine
            StartCoroutine(TurnRightNewCoroutine());   
        }
    }

    /// <summary>
    /// Re-enables clicks on all ten poster images once a turn ends; SetRaycastTimeCoroutine holds
    /// the matching disable step.
    /// </summary>
    public void OnPageTurningFinished()
    {
        SetEachFeaturePanelRaycast(true);
    }

    IEnumerator SetRaycastTimeCoroutine()
    {
        SetEachFeaturePanelRaycast(false);
        yield return new WaitForSeconds(PAGE_TURNING_RAYCAST_RESPONE_DELAY);
        SetEachFeaturePanelRaycast(true);
    }

    private void SetEachFeaturePanelRaycast(bool toggle)
    {
        // Assumes mFeaturedPanels holds at least CARD_NUM_TOTAL (10) entries, each with a
        // "PostImage/Image" child.
        for (int i = 0; i < CARD_NUM_TOTAL; i++)
        {
            eachFeaturePanelImages = mFeaturedPanels[i].Find("PostImage/Image").GetComponent<Image>();
            eachFeaturePanelImages.raycastTarget = toggle;
        }
    }

    /// <summary>
    /// Returns the tab passed to the last page-turn request, or 0 if none has happened yet.
    /// </summary>
    public int ReturnTargetTab()
    {
        return mTargetTab;
    }

    
    /// <summary>
    /// Two-step refresh: fill FeaturedCards for the chosen visual page, then push slots to the
    /// panels. justBtmFeaturePage limits the refresh to slots 5 to the end, justTopFeaturePage to
    /// 0–4, neither means all, and both means an empty range.
    /// </summary>
    public void SetDataBasisTargetTab(int visualFeaturePageNum, int logicTabPageNum, bool justBtmFeaturePage, bool justTopFeaturePage)
    {
        SetLogicTabToVisualFeatureTopOrBottomPage(visualFeaturePageNum, logicTabPageNum);
        if (Instance)
            Instance.SetFeaturedPanels(justBtmFeaturePage, justTopFeaturePage);
    }

    //Set the top feature panel turn right   choose ten children panels respectively
    IEnumerator TurnRightNewCoroutine()
    {
        //If target is smaller than current, top turn right
        for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
        {
            mFeaturedPanels[i].GetComponent<FeaturedPanelController>().TopTurnTargetLessThanCurrent();
            mFeaturedPanels[i + CARD_NUM_PER_PAGE].GetComponent<FeaturedPanelController>().BtmTurnTargetLessThanCurrent();
            yield return null;
            yield return null;
            yield return null;
        }
    }

    //Set the top feature panel turn left   choose ten children panels respectively
    IEnumerator TurnLeftNewCoroutine()
    {
        //If target is bigger than current, top turn left
        for (int i = CARD_NUM_PER_PAGE - 1; i >= 0; i--)
        {
            mFeaturedPanels[i].GetComponent<FeaturedPanelController>().TopTurnTargetMoreThanCurrent();
            mFeaturedPanels[i + CARD_NUM_PER_PAGE].GetComponent<FeaturedPanelController>().BtmTurnTargetMoreThanCurrent();
            yield return null;
            yield return null;
            yield return null;
        }
    }
    

    /// <summary>
    /// Each panel gets its slot index and the card in the same slot of FeaturedCards, which may be
    /// null for empty slots. FeaturedCards must be at least as long as the range walked.
    /// </summary>
    public void SetFeaturedPanels(bool justBtmFeaturePage = false, bool justTopFeaturePage = false)
    {
        for (int i = justBtmFeaturePage ? CARD_NUM_PER_PAGE : CARD_NUM_0; i < (justTopFeaturePage ? CARD_NUM_PER_PAGE : mFeaturedPanels.Length); i++)
        {
            mFeaturedPanels[i].GetComponent<FeaturedPanelController>().SetIndex(i);
            mFeaturedPanels[i].GetComponent<FeaturedPanelController>().ResetData(mWalleXData.FeaturedCards[i]);
        }
    }

    //According to the logic tab page, set the visual feature pages
    public void SetLogicTabToVisualFeatureTopOrBottomPage(int visualFeaturePage, int logicTabPage)
    {      
        VRLog.d(TAG, "enter the setting the  logicTabPage: " + logicTabPage + " to  visualFeaturePage: " + visualFeaturePage);        
        // A slot past the tab's list holds no card, so no card of another tab stays in the page.
        for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
        {
            mWalleXData.FeaturedCards[(visualFeaturePage == VISUAL_FEATURE_PAGE_NUM_0) ? i : (i + CARD_NUM_PER_PAGE)] = null;
        }
        switch (logicTabPage)
        {
            case LOGIC_TAB_PAGE_NUM_0:
                //videos page
                for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
                {
                    // For example, with 2 videos on the top page, slots 0 and 1 get videos, slots
                    // 2 and 3 stay null from the clearing loop, and slot 4 gets the "more" card.
                    // With 7 videos, only the first 4 are shown.
                    if (i < Mathf.Min(mWalleXData.GetVideosPageList().Count, CARD_NUM_PER_PAGE - 1))
                    {
                        VRLog.d(TAG, "because the logicTabPage is " + LOGIC_TAB_PAGE_NUM_0 + ", the feature page: " + visualFeaturePage
                            + " would be set to bind logicTABPage " + LOGIC_TAB_PAGE_NUM_0, false);
                        int panelIndex = (visualFeaturePage == VISUAL_FEATURE_PAGE_NUM_0) ? i : (i + CARD_NUM_PER_PAGE) ;
                        mWalleXData.FeaturedCards[panelIndex] = new FeaturedCardData(FeaturedCardData.FeaturedCardDataType.Videos);
                        mWalleXData.FeaturedCards[panelIndex].SetFeaturedPanelVideosItem(mWalleXData.GetVideosPageList()[i]);
                    }
                    else if (i == CARD_NUM_PER_PAGE - 1)
                    {
                        SetFeaturePageFifthFixedSprite(i, FeaturedCardData.FeaturedCardDataType.VideosMoreFixedSprite, visualFeaturePage, logicTabPage);
                    }
                }
                break;

            case LOGIC_TAB_PAGE_NUM_1:
                //games
                for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
                {
                    if (i < Mathf.Min(mWalleXData.GetGamesPageList().Count, CARD_NUM_PER_PAGE - 1))
                    {
                        VRLog.d(TAG, "because the logicTabPage is 1, the feature page: " + visualFeaturePage + " would be set to bind logicTABPage 1", false);
                        int panelIndex = (visualFeaturePage == VISUAL_FEATURE_PAGE_NUM_0) ? i : (i + CARD_NUM_PER_PAGE);
                        // Game entries reuse the Apps card type and the apps item setter; only the
                        // "more" card type differs from the apps tab.
                        mWalleXData.FeaturedCards[panelIndex] = new FeaturedCardData(FeaturedCardData.FeaturedCardDataType.Apps);
                        mWalleXData.FeaturedCards[panelIndex].SetFeaturedPanelAppsItem(mWalleXData.GetGamesPageList()[i]);
                    }
                    else if (i == CARD_NUM_PER_PAGE - 1)
                    {
                        SetFeaturePageFifthFixedSprite(i, FeaturedCardData.FeaturedCardDataType.GamesMoreFixedSprite, visualFeaturePage, logicTabPage);
                    }
                }
                break;

            case LOGIC_TAB_PAGE_NUM_2:
                //apps
                for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
                {
                    if (i < Mathf.Min(mWalleXData.GetAppsPageList().Count, CARD_NUM_PER_PAGE - 1))
                    {
                        VRLog.d(TAG, "because the logicTabPage is 2, the feature page: " + visualFeaturePage + " would be set to bind logicTABPage 2", false);
                        int panelIndex = (visualFeaturePage == VISUAL_FEATURE_PAGE_NUM_0) ? i : (i + CARD_NUM_PER_PAGE);
                        mWalleXData.FeaturedCards[panelIndex] = new FeaturedCardData(FeaturedCardData.FeaturedCardDataType.Apps);
                        mWalleXData.FeaturedCards[panelIndex].SetFeaturedPanelAppsItem(mWalleXData.GetAppsPageList()[i]);
                    }
                    else if (i == CARD_NUM_PER_PAGE - 1)
                    {
                        SetFeaturePageFifthFixedSprite(i, FeaturedCardData.FeaturedCardDataType.AppsMoreFixedSprite, visualFeaturePage, logicTabPage);
                    }
                }
                break;
        }       
    }

    /// <summary>
    /// Creates the "more" card in the last slot of the page. Its card type comes from tabType, and
    /// its item is parsed from the JSON constant that matches logicTabPage.
    /// </summary>
    private void SetFeaturePageFifthFixedSprite(int i, FeaturedCardData.FeaturedCardDataType tabType, int visualFeaturePage, int logicTabPage)
    {
        VRLog.d(TAG, "enter the fifth setting function, the feature page: FeaturedCardDataType: " + tabType + " visualFeaturePage: " + visualFeaturePage + " logicTabPage : " + logicTabPage);

        // The same top/bottom offset as the list cards; with i = 4 this gives slot 4 for the top
        // page and 9 for the bottom page.
        var panelIndex = (visualFeaturePage == VISUAL_FEATURE_PAGE_NUM_0) ? i : (i + CARD_NUM_PER_PAGE);
        mWalleXData.FeaturedCards[panelIndex] = new FeaturedCardData(tabType);

        switch (logicTabPage)
        {
            case LOGIC_TAB_PAGE_NUM_0:
                FeaturedPanelVideosMoreFixedItem JsonVideosMore = JsonUtility.FromJson<FeaturedPanelVideosMoreFixedItem>(JSON_APPDETAIL_ID_VIDEOS);
                mWalleXData.FeaturedCards[panelIndex].SetFeaturedPanelVideosMoreFixedItem(JsonVideosMore);
                break;
            case LOGIC_TAB_PAGE_NUM_1:
                FeaturedPanelGamesMoreFixedItem JsonGamesMore = JsonUtility.FromJson<FeaturedPanelGamesMoreFixedItem>(JSON_APPDETAIL_ID_GAMES);
                mWalleXData.FeaturedCards[panelIndex].SetFeaturedPanelGamesMoreFixedItem(JsonGamesMore);
                break;
            case LOGIC_TAB_PAGE_NUM_2:
                FeaturedPanelAppsMoreFixedItem JsonAppsMore = JsonUtility.FromJson<FeaturedPanelAppsMoreFixedItem>(JSON_APPDETAIL_ID_APPS);
                mWalleXData.FeaturedCards[panelIndex].SetFeaturedPanelAppsMoreFixedItem(JsonAppsMore);
                break;
            // Reached only for a tab outside 0–2. The card created above then keeps its type but
            // gets no item.
            default:
                VRLog.w(TAG, "Failed in setting featurePage fifth fixed sprite");
                break;
        }
    }


    public void SetRightPanels()
    {
        VRLog.d(TAG, "SetRightPanels");
        StartCoroutine(SetRecentVideoDataCoroutine());
    }

    /// <summary>
    /// Fills video panels one at a time, pausing RECENT_VIDEO_DELAY (0.2 s) after each. Panels
    /// beyond the number of recent videos are left as they were.
    /// </summary>
    IEnumerator SetRecentVideoDataCoroutine()
    {
        VRLog.d(TAG, "SetRecentVideoDataCoroutine");
        for (int i = 0; i < mLastOpenedVideosPanels.Length; i++)
        {
            if (i < mWalleXData.LastOpenedVideos.Count)
            {
                mLastOpenedVideosPanels[i].GetComponent<LastOpenedVideoPanelController>().ResetData(mWalleXData.LastOpenedVideos[i]);
                yield return new WaitForSeconds(RECENT_VIDEO_DELAY); // Wait recent panel1 done and continue
            }
        }
    }

    public void SetLeftPanels()
    {
        // Each app panel reloads itself from the library; no data is passed in from here.
        for (int i = 0; i < mLastOpenedAppsPanels.Length; i++)
        {
            mLastOpenedAppsPanels[i].GetComponent<LastOpenedAppPanelController>().ResetDataFromLibrary();
        }
    }

    /// <summary>
    /// Fades out.
    /// </summary>
    /// <param name="index">Index: use '-1' to hide completely.</param>
    public void FadeOut(int index)
    {
        if (!transform.gameObject.activeSelf)
        {
            return;
        }

        // The index is the slot the fade starts from; values outside -1..5 are clamped.
        index = Mathf.Clamp(index, FADE_RANGE_MIN, CARD_NUM_PER_PAGE);

        StartCoroutine(FadeOutCoroutine(index));
    }

    /// <summary>
    /// Staggers fades outward from index, three frames per slot of distance. With index 4 the cards
    /// start at frames 12, 9, 6, 3, 0, the right-hand video panels at frame 3 and the left-hand app
    /// panels at frame 15. The loop ends after seven triggers: five cards plus two side groups.
    /// </summary>
    IEnumerator FadeOutCoroutine(int index)
    {
        // The tab is captured at the start, so a turn during the fade does not switch which visual
        // page fades.
        int pageIndex = mCurrentPage;
        int leftStartFrame = (index + 1) * FADE_FRAME_COUNT;
        int rightStartFrame = (CARD_NUM_PER_PAGE - index) * FADE_FRAME_COUNT;
        int[] startFrame = new int[CARD_NUM_PER_PAGE];
        for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
        {
            startFrame[i] = Mathf.Abs(i - index) * FADE_FRAME_COUNT;
        }
        int animeCount = CARD_NUM_PER_PAGE + 2;
        while (animeCount > 0)
        {
            if (leftStartFrame == 0)
            {
                for (int i = 0; i < mLastOpenedAppsPanels.Length; i++)
                {
                    mLastOpenedAppsPanels[i].GetComponent<LastOpenedAppPanelController>().FadeOut();
                }
                animeCount--;
            }
            leftStartFrame--;
            
            if (rightStartFrame == 0)
            {
                for (int i = 0; i < mLastOpenedVideosPanels.Length; i++)
                {
                    mLastOpenedVideosPanels[i].GetComponent<LastOpenedVideoPanelController>().FadeOut();
                }
                animeCount--;
            }
            rightStartFrame--;

            for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
            {
                if (startFrame[i] == 0)
                {
                    // Tab 0 fades the top-page slots and any other tab fades the bottom-page
                    // slots.
                    if (pageIndex == FIRST_LOGIC_TAB_PAGE)
                    {
                        mFeaturedPanels[i].GetComponent<FeaturedPanelController>().FadeOut();
                    }
                    else
                    {
                        mFeaturedPanels[i + CARD_NUM_PER_PAGE].GetComponent<FeaturedPanelController>().FadeOut();
                    }
                    animeCount--;
                }
                // Counters keep going below zero after their trigger frame, so each group fades
                // exactly once.
                startFrame[i]--;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Fades In.
    /// </summary>
    /// <param name="index">Index: use '-1' to hide completely.</param>
    public void FadeIn(int index)
    {
        if (!transform.gameObject.activeSelf)
        {
            return;
        }

        index = Mathf.Clamp(index, FADE_RANGE_MIN, CARD_NUM_PER_PAGE);
        StartCoroutine(FadeInCoroutine(index));
    }

    /// <summary>
    /// Same timing as FadeOutCoroutine, but each card step fades in both the top and the bottom
    /// slot of that column, whatever the current tab.
    /// </summary>
    IEnumerator FadeInCoroutine(int index)
    {
        int pageIndex = mCurrentPage;
        int leftStartFrame = (index + 1) * FADE_FRAME_COUNT;
        int rightStartFrame = (CARD_NUM_PER_PAGE - index) * FADE_FRAME_COUNT;
        int[] startFrame = new int[CARD_NUM_PER_PAGE];
        for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
        {
            startFrame[i] = Mathf.Abs(i - index) * FADE_FRAME_COUNT;
        }
        int animeCount = CARD_NUM_PER_PAGE + 2;
        while (animeCount > 0)
        {
            if (leftStartFrame == 0)
            {
                for (int i = 0; i < mLastOpenedAppsPanels.Length; i++)
                {
                    mLastOpenedAppsPanels[i].GetComponent<LastOpenedAppPanelController>().FadeIn();
                }
                animeCount--;
            }
            leftStartFrame--;

            if (rightStartFrame == 0)
            {
                for (int i = 0; i < mLastOpenedVideosPanels.Length; i++)
                {
                    mLastOpenedVideosPanels[i].GetComponent<LastOpenedVideoPanelController>().FadeIn();
                }
                animeCount--;
            }
            rightStartFrame--;

            for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
            {
                if (startFrame[i] == 0)
                {
                    mFeaturedPanels[i].GetComponent<FeaturedPanelController>().FadeIn();
                    // Always true for i < 5 with ten panels. The count drops only here, once per
                    // column, so the loop still ends after seven triggers.
                    if (i + CARD_NUM_PER_PAGE < CARD_NUM_TOTAL)
                    {
                        mFeaturedPanels[i + CARD_NUM_PER_PAGE].GetComponent<FeaturedPanelController>().FadeIn();
                        animeCount--;
                    }
                }
                startFrame[i]--;
            }
            yield return null;
        }
    }

    public void RequestDataFromHttp()
    {
        VRLog.d(TAG, "RequestDataFromServer");
        StartCoroutine(RequestDataFromHttpCoroutine());
    }

    /// <summary>
    /// All three requests are issued in the same frame before the single yield; their results come
    /// back through callbacks and coroutines.
    /// </summary>
    IEnumerator RequestDataFromHttpCoroutine()
    {
        VRLog.d(TAG, "RequestDataFromHttpCoroutine");

        //equest the "中间的官方应用" from SendMessage
        RequestFeaturedPanelAppData();
        // Request Recently played from VideoURL
        RequestRecentVideoData();

        ProjectionButtonInit();

        yield return null;
    }

    /// <summary>
    /// Refreshes all ten featured slots from the current FeaturedCards, then starts the staggered
    /// recent-video fill.
    /// </summary>
    public void SetMidAndRightPanels()
    {
        VRLog.d(TAG, "SetMidAndRightPanels");
        SetFeaturedPanels();
        SetRightPanels();
    }

    IEnumerator SendFeaturedPost(string url, WWWForm wForm, FeaturedCardData.FeaturedCardDataType type)
    {
        // The legacy WWW object posts the form; yielding on it resumes the coroutine once the
        // request completes.
        WWW postData = new WWW(url, wForm);
        yield return postData;
        // On success the body is stored and every featured slot is refreshed. On error only a
        // warning is logged.
        if (postData.error == null)
        {
            SetResponseToVideos(postData.text, type);
        }
        else
        {
            VRLog.w(TAG, "SendFeaturedPost result:" + postData.error);
        }
    }

    void SetResponseToVideos(string data, FeaturedCardData.FeaturedCardDataType type)
    {
        VRLog.i(TAG, "SendFeaturedPost result:" + data);
        WalleXData.GetInstance().SaveDataToWallexData(data);
        SetFeaturedPanels();
    }

    /// <summary>
    /// On error nothing is logged and the right-hand panels are not refreshed.
    /// </summary>
    IEnumerator SendRecentVideoPost(string url, WWWForm wForm)
    {
        VRLog.d(TAG, "SendRecentVideoPost : url:" + url);
        WWW postData = new WWW(url, wForm);
        yield return postData;
        if (postData.error == null)
        {
            WalleXData.GetInstance().SetRecentVideoHttpResponse(postData.text);
            SetRightPanels();
        }
    }

    /// <summary>
    /// The request goes through the Android bridge; the data comes back through
    /// OnFeaturedAppDataReceived.
    /// </summary>
    public void RequestFeaturedPanelAppData()
    {
        VRLog.d(TAG, "RequestFeaturedPanelAppData");
        ConnectAndroid.GetFeaturedAppData();
    }

    public void RequestFeaturedPanelYoukuData()
    {
        // The signed fields are pid, count and timestamp, added to the list in the same order as
        // to the form, and sig is computed from that list.
        string timeStamp = Utils.ConvertDateTimeInt(System.DateTime.Now).ToString();
        const string pid = "YOUR_YOUKU_PID";
        const int count = 4;
        WWWForm wForm = new WWWForm();
        List<string> list = new List<string>();
        const string SIG_PID = "pid";
        const string SIG_COUNT = "count";
        const string SIG_TIMESTAMP = "timestamp";
        const string SIG_SIG = "sig";
        wForm.AddField(SIG_PID, pid);
        list.Add(pid);
        wForm.AddField(SIG_COUNT, count);
        list.Add(count.ToString());
        wForm.AddField(SIG_TIMESTAMP, timeStamp);
        list.Add(timeStamp);
        wForm.AddField(SIG_SIG, Utils.GetYoukuSig(list));
        VRLog.i(TAG, "?pid=" + pid + "&count=" + count + "&timestamp=" + timeStamp + "&sig=" + Utils.GetYoukuSig(list));
        // The response goes to SendFeaturedPost, which stores it and refreshes the featured
        // panels.
        StartCoroutine(SendFeaturedPost(string.Empty, wForm, FeaturedCardData.FeaturedCardDataType.Videos));
    }

    public void RequestRecentVideoData()
    {
        string timeStamp = Utils.ConvertDateTimeInt(System.DateTime.Now).ToString();
        const string pid = "YOUR_YOUKU_PID";
        const int count = 6;
        // The guid stored in WalleXData is signed together with pid, count and timestamp, in that
        // order.
        string guid = WalleXData.GetInstance().mYoukuGuid;
        WWWForm wForm = new WWWForm();
        List<string> list = new List<string>();
        const string SIG_PID = "pid";
        const string SIG_GUID = "guid";
        const string SIG_COUNT = "count";
        const string SIG_TIMESTAMP = "timestamp";
        const string SIG_SIG = "sig";
        wForm.AddField(SIG_PID, pid);
        list.Add(pid);
        wForm.AddField(SIG_GUID, guid);
        list.Add(guid);
        wForm.AddField(SIG_COUNT, count);
        list.Add(count.ToString());
        wForm.AddField(SIG_TIMESTAMP, timeStamp);
        list.Add(timeStamp);
        wForm.AddField(SIG_SIG, Utils.GetYoukuSig(list));
        Debug.Log("?pid=" + pid + "&guid=" + guid + "&count=" + count + "&timestamp=" + timeStamp + "&sig=" + Utils.GetYoukuSig(list));
        StartCoroutine(SendRecentVideoPost(string.Empty, wForm));
    }

    /// <summary>
    /// Only stores the data; the panels are not refreshed here.
    /// </summary>
    public void OnFeaturedAppDataReceived(string data)
    {
        VRLog.i(TAG, "FeaturedAppCallback success:" + data);
        WalleXData.GetInstance().SaveDataToWallexData(data);
    }

    public void OnFeaturedVideoDataReceived(string data)
    {
        VRLog.i(TAG, "FeaturedVideoCallback success:" + data);
        // A payload that is empty or only whitespace is ignored, and WalleXData keeps its previous
        // data.
        if (string.IsNullOrEmpty(data.Trim()))
        {
            VRLog.i(TAG, "FeaturedVideoCallback data is null or empty or json is failed");
            return;
        }
        WalleXData.GetInstance().SaveDataToWallexData(data);
    }

    /// <summary>
    /// MID resets a featured poster and RIGHT resets a recent-video panel by index; other panel
    /// types are ignored.
    /// </summary>
    public void ResetSprites(PanelType type, int index)
    {
        if (type == PanelType.MID)
        {
            mFeaturedPanels[index].GetComponent<FeaturedPanelController>().ResetSprite();
        }
        else if (type == PanelType.RIGHT)
        {
            mLastOpenedVideosPanels[index].GetComponent<LastOpenedVideoPanelController>().ResetSprite();
        }
    }

    void NotifyInitializeVrParams()
    {
        // The flag in WalleXData makes this a one-shot: it is cleared after the first
        // notification, so later Start calls skip it.
        if (!mWalleXData.NeedNotifyInitializeVrParams)
        {
            return;
        }
        VRLog.i(TAG, "notify initialize vr params");
        mWalleXData.NotifyInitializeVrParams();
        mWalleXData.NeedNotifyInitializeVrParams = false;
    }
}
