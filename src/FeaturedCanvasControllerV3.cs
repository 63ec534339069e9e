/*
 * Drives the featured-card carousel on the home screen. Start loads card data: in the editor it
 * reads the local store, and on Android it asks the Android side, whose reply arrives in
 * OnFeaturedAppDataReceived. RequestDataFromWallexData then builds cards in
 * WalleXData.FeaturedCards, hands each card to its panel and enables only the three panels of the
 * current page. Update counts down two cooldowns and re-sorts panel draw order by depth while the
 * sibling cooldown runs. It also turns A/D keys or touchpad swipes into page changes through
 * FeaturedPageManager. FadeOut plays a ripple of per-panel fade triggers that spreads out from one
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;

public class FeaturedCanvasControllerV3 : MonoBehaviour
{
    private const string TAG = "FeaturedCanvasControllerV3";
    /// <summary>
    /// Parsed in the editor into the fixed item given to every card, so panels have data without a
    /// server reply.
    /// </summary>
    private const string JSON_APP_DETAIL_ID_APPS = "{\"appDetailID\":\"vrhomeAppList\"}";

    // Fade In/Out parameters
    private const int FADE_RANGE_MIN = -1;
    /// <summary>
    /// Frames between neighbouring panels in the fade ripple: a panel two steps from the start
    /// index fires on frame 6.
    /// </summary>
    private const int FADE_FRAME_COUNT = 3;

    /// <summary>
    /// Panels are indexed 0 to FEATURED_CARD_MAX_HALLIDAY - 1, and each needs a
    /// FeaturedPanelControllerV3 and a PostImage/Image child.
    /// </summary>
    [SerializeField]
    private Transform[] mFeaturedPanels;

    /// <summary>
    /// Carousel pieces passed to FeaturedPageManager on each swipe and re-ordered by depth; its
    /// first FEATURED_CARD_MAX_HALLIDAY entries are expected to hold a CarouselController.
    /// </summary>
    [SerializeField]
    private Transform[] mSiblingPanels;

    private FeaturedPageManager mFeaturedPageManager;

    private WalleXData mWalleXData;
    private HomeDataManager mHomeDataManager;
    private Image mEachFeaturePanelImages;

    // For 3dof
    private IController mController;
    /// <summary>
    /// Seconds left before another swipe is accepted; swipes are read only when it is zero or
    /// below.
    /// </summary>
    private float mPagingCoolDown = 0f;

    // For sibling ordering
    private Dictionary<int, float> mSiblingDictionary = new Dictionary<int, float>();
    /// <summary>
    /// Seconds left during which draw order is re-sorted every frame; it starts at 2 so the first
    /// seconds after load are sorted too.
    /// </summary>
    private float mSiblingCoolDown = 2f;

    public static FeaturedCanvasControllerV3 Instance
    {
        get;
        private set;
    }

    private void Awake()
    {
        // Set to the latest instance; panels reach FadeOut through it.
        Instance = this;
        mWalleXData = WalleXData.GetInstance();
        mHomeDataManager = HomeDataManager.GetInstance();
        mFeaturedPageManager = FeaturedPageManager.GetInstance();
    }

    // Use this for initialization
    private void Start()
    {
        Resources.UnloadUnusedAssets();

        // 初始化数据 和 视图
        RequestFeaturedCanvasData();

        HomeUtils.SetControllerDisplay(true);

        // Set fading effect
        SetFadingEffect();

        // Init page number
        mFeaturedPageManager.ResetPageNumber();
        // Runs after the page reset; the VR-parameter notice goes out once, guarded by a flag in
        // WalleXData.
        NotifyInitializeVrParams();
    }

    private void RequestFeaturedCanvasData()
    {
        // Other platforms load nothing, leaving the panels as they are.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                RequestDataFromWallexData();
                break;
            case RuntimePlatform.Android:
                // Only looks up the controller; data loading goes ahead even if none is found.
                SdkHandlerInit();
                RequestDataFromServer();
                break;
            default:
                break;
        }
    }

    private void SetFadingEffect()
    {
        VRLog.i("FadingController", "FeaturedCanvasControllerV3 start");
        FadingController.Instance.FadeIn(0.5f);
    }

    private void SdkHandlerInit()
    {
        mController = HVRControllerWrapper.GetFirstController();
        if (mController == null)
        {
            VRLog.w(TAG, "Initialize sdk failed");
            return;
        }

        if (!mController.IsAvailable())
        {
            Debug.LogError("Controller handle is null");
        }
    }

    /*
     * Receive featured card data from server
     */
    public void RequestDataFromServer()
    {
        VRLog.d(TAG, "RequestDataFromServer", true);
        StartCoroutine(RequestDataFromHttpCoroutine());
    }

    private IEnumerator RequestDataFromHttpCoroutine()
    {
        // The data is not returned here: it comes back later through OnFeaturedAppDataReceived.
        ConnectAndroid.GetFeaturedAppData();
        yield return null;
    }

    /**
     * This is call back method, for receiving data
     */
    public void OnFeaturedAppDataReceived(string data)
    {
        VRLog.split(TAG, "FeaturedAppCallback success:" + data);

        // Stored first so that RequestDataFromWallexData reads the fresh list.
        mWalleXData.SaveDataToWallexData(data);
        RequestDataFromWallexData();
    }

    /*
     * Request cache data from WalleData
     */
    public void RequestDataFromWallexData()
    {
        SetTexturesData();
        SetTexturesView();

        // Must follow SetTexturesView, because availability depends on the data flag each panel
        // sets in ResetData.
        SetOnlyMiddleThreeAvailable();
    }

    private void SetTexturesData()
    {
        // On Android, slots at or beyond the apps list length are not written, so they keep
        // whatever card they held before; if such a slot is null, that panel gets its empty
        // default in ResetData.
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                    mWalleXData.FeaturedCards[i] = new FeaturedCardData(FeaturedCardData.FeaturedCardDataType.Apps);
                    mWalleXData.FeaturedCards[i].SetFeaturedPanelAppsMoreFixedItem(JsonUtility.FromJson<FeaturedPanelAppsMoreFixedItem>(JSON_APP_DETAIL_ID_APPS));
                    break;
                case RuntimePlatform.Android:
                    if (i < Mathf.Min(mWalleXData.GetAppsPageList().Count, HomeConstants.FEATURED_CARD_MAX_HALLIDAY))
                    {
                        mWalleXData.FeaturedCards[i] = new FeaturedCardData(FeaturedCardData.FeaturedCardDataType.Apps);
                        mWalleXData.FeaturedCards[i].SetFeaturedPanelAppsItem(mWalleXData.GetAppsPageList()[i]);
                    }
                    break;
            }
        }
    }

    private void SetTexturesView()
    {
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            // The index is set before ResetData, which logs it.
            mFeaturedPanels[i].GetComponent<FeaturedPanelControllerV3>().SetIndex(i);
            mFeaturedPanels[i].GetComponent<FeaturedPanelControllerV3>().ResetData(mWalleXData.FeaturedCards[i]);
        }
    }

    void Update()
    {
        SetSwipe();
    }

    private void SetSwipe()
    {
        // Cooldown decreasing
        if (mPagingCoolDown > 0)
        {
            mPagingCoolDown -= Time.deltaTime;
        }

        // Sibling cooldown decreasing
        if (mSiblingCoolDown > 0)
        {
            // Sorted every frame while the cooldown runs, so draw order follows the panels' depth
            // as they move.
            SortCarouselSibling();
            mSiblingCoolDown -= Time.deltaTime;
        }

        // Cooldowns keep counting down in any state, but swipes are read only on the home screen.
        if (WalleXData.GetInstance().mCurrentState.HomeType != WalleXData.CURRENT_STATE_HOME)
        {
            return;
        }
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                // D acts as a right swipe and A as a left one; right is checked first, so both
                // keys on one frame count as right.
                if (Input.GetKeyDown(KeyCode.D) && mPagingCoolDown <= 0f)
                {
                    SwipeProcess(true);
                }
                else if (Input.GetKeyDown(KeyCode.A) && mPagingCoolDown <= 0f)
                {
                    SwipeProcess(false);
                }
                break;
            case RuntimePlatform.Android:
                if (!HomeUtils.IsSdkControllerValid())
                {
                    return;
                }

                if (BothController.IsTouchpadSwipeRight() && mPagingCoolDown <= 0f)
                {
                    SwipeProcess(true);
                }
                else if (BothController.IsTouchpadSwipeLeft() && mPagingCoolDown <= 0f)
                {
                    SwipeProcess(false);
                }
                break;
            default:
                break;
        }
    }

    private void SwipeProcess(bool isSwipeRight)
    {
        // Both cooldowns restart together: new swipes wait, and draw order is re-sorted while the
        // carousel moves.
        mSiblingCoolDown = HomeConstants.PAGE_TURNING_COOL_DOWN;
        mPagingCoolDown = HomeConstants.PAGE_TURNING_COOL_DOWN;
        mFeaturedPageManager.SetPageNumberBySwipe(isSwipeRight, mSiblingPanels);
        SetOnlyMiddleThreeAvailable();
    }

    private void SetOnlyMiddleThreeAvailable()
    {
        int currentPagingNumber = mFeaturedPageManager.GetPageNumber();
        // Page p maps to panels 3p, 3p+1 and 3p+2: the starting page 1 enables 3, 4 and 5, and
        // page 2 enables 6, 7 and 8.
        int[] effectivePanels = new int[] { (currentPagingNumber + 1) * 3 - 3, (currentPagingNumber + 1) * 3 - 2, (currentPagingNumber + 1) * 3 - 1 };
        VRLog.i(TAG, "Current page number : " + currentPagingNumber + ", Middle three panels' index are : " + effectivePanels[0] + effectivePanels[1] + effectivePanels[2]);
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            FeaturedPanelControllerV3 featuredPanelControllerV3 = mFeaturedPanels[i].GetComponent<FeaturedPanelControllerV3>();
            // Every panel is first reset to its rest pose, so a panel leaving the page loses any
            // hover tilt.
            featuredPanelControllerV3.ResetPanel();
            // A panel is clickable only when it holds data and lies on the current page.
            featuredPanelControllerV3.SetAvailable(featuredPanelControllerV3.GetDataAvailable() && (i == effectivePanels[0] || i == effectivePanels[1] || i == effectivePanels[2]));
        }
    }

    /// <summary>
    /// Lets other code hold off swipes for a chosen number of seconds.
    /// </summary>
    public void SetCooldownValue(float cooldown)
    {
        VRLog.i(TAG, "Set cool down value : " + cooldown);
        mPagingCoolDown = cooldown;
    }

    private void SortCarouselSibling()
    {
        mSiblingDictionary.Clear();
        for (int i = 0; i < mSiblingPanels.Length; i++)
        {
            // Keyed by position in mSiblingPanels so the sort can map back to each transform.
            mSiblingDictionary.Add(i, mSiblingPanels[i].localPosition.z);
        }

        //降序
        DictionarySort(mSiblingDictionary);
    }

    private void DictionarySort(Dictionary<int, float> dic)
    {
        // Sorted by local z from highest down: for z values 0.5, -0.2 and 1.0 at keys 0, 1 and 2,
        // key 2 gets sibling 0, key 0 gets 1 and key 1 gets 2, so the lowest z is drawn last, on
        // top.
        var dicSort = from objDic in dic orderby objDic.Value descending select objDic;
        int i = 0;
        foreach (KeyValuePair<int, float> kvp in dicSort)
        {
            mSiblingPanels[kvp.Key].SetSiblingIndex(i++);
        }
        mSiblingDictionary.Clear();
    }

    public void SetCooldownSibling(float cooldownTime)
    {
        mSiblingCoolDown = cooldownTime;
    }

    public void OnTurningFinished()
    {
        SetEachFeaturePanelRaycast(true);
    }

    // Fade in by index
    private void FadeIn(int index)
    {
        // Unity cannot start a coroutine on an inactive object, so the request is dropped.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }

        // Clamped to -1 up to FEATURED_CARD_MAX_HALLIDAY, so the ripple starts at a real panel or
        // just beyond either edge.
        index = Mathf.Clamp(index, FADE_RANGE_MIN, HomeConstants.FEATURED_CARD_MAX_HALLIDAY);
        StartCoroutine(FadeInCoroutine(index));
    }

    // Fadeout by index
    public void FadeOut(int index)
    {
        // Panels call this on click with their index modulo CARD_NUMBER_PER_PAGE; on an inactive
        // object no coroutine can start, so the call is dropped.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }

        index = Mathf.Clamp(index, FADE_RANGE_MIN, HomeConstants.FEATURED_CARD_MAX_HALLIDAY);
        StartCoroutine(FadeOutCoroutine(index));
    }

    //-1:no fading
    // 0~8:fade from someone. for two sides begin from zero.
    private IEnumerator FadeOutCoroutine(int index)
    {
        // Frames until the ripple passes the left edge; with index 2 that is (2 + 1) * 3 = 9.
        int leftStartFrame = (index + 1) * FADE_FRAME_COUNT;
        // Frames until the ripple passes the right edge, counted from index up to the panel count.
        int rightStartFrame = (HomeConstants.FEATURED_CARD_MAX_HALLIDAY - index) * FADE_FRAME_COUNT;
        int[] startFrame = new int[HomeConstants.FEATURED_CARD_MAX_HALLIDAY];
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            // A panel fires |i - index| * 3 frames after the start: with index 4, panel 4 fires on
            // frame 0, panels 3 and 5 on frame 3, and panels 2 and 6 on frame 6.
            startFrame[i] = Mathf.Abs(i - index) * FADE_FRAME_COUNT;
        }

        //complete when all of the panels are finished
        int animeCount = 11;
        // Each pass is one frame. animeCount drops once when each edge counter hits zero and once
        // for each panel faded, and the loop ends when it reaches zero.
        while (animeCount > 0)
        {
            if (leftStartFrame == 0) { animeCount--; }
            leftStartFrame--;

            if (rightStartFrame == 0) { animeCount--; }
            rightStartFrame--;

            for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
            {
                if (startFrame[i] == 0)
                {
                    mFeaturedPanels[i].GetComponent<FeaturedPanelControllerV3>().FadeOut();
                    animeCount--;
                }
                // Counters keep falling below zero after firing, so each panel and edge is counted
                // only once.
                startFrame[i]--;
            }
            yield return null;
        }
    }

    //0~8:fade to someone. for two sides begin from zero.
    private IEnumerator FadeInCoroutine(int index)
    {
        int leftStartFrame = (index + 1) * FADE_FRAME_COUNT;
        int rightStartFrame = (HomeConstants.FEATURED_CARD_MAX_HALLIDAY - index) * FADE_FRAME_COUNT;
        int[] startFrame = new int[HomeConstants.FEATURED_CARD_MAX_HALLIDAY];
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            // Same timing as FadeOutCoroutine: each panel gets FadeIn |i - index| * 3 frames after
            // the start.
            startFrame[i] = Mathf.Abs(i - index) * FADE_FRAME_COUNT;
        }

        //complete when all of them are finished
        int animeCount = 11;
        while (animeCount > 0)
        {
            if (leftStartFrame == 0) { animeCount--; }
            leftStartFrame--;

            if (rightStartFrame == 0) { animeCount--; }
            rightStartFrame--;

            for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
            {
                if (startFrame[i] == 0)
                {
                    mFeaturedPanels[i].GetComponent<FeaturedPanelControllerV3>().FadeIn();
                }
                startFrame[i]--;
            }
            yield return null;
        }
    }

    // Toggle raycast target of each featured panels
    private void SetEachFeaturePanelRaycast(bool toggle)
    {
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            // Looked up by child path on each call; the field just holds the last image touched.
            mEachFeaturePanelImages = mFeaturedPanels[i].Find("PostImage/Image").GetComponent<Image>();
            mEachFeaturePanelImages.raycastTarget = toggle;
        }
    }

    // for test
    private void SetDataFromWalleData()
    {
        // Fills cards as the Android branch of SetTexturesData does, without updating any panel.
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; i++)
        {
            if (i < Mathf.Min(mWalleXData.GetAppsPageList().Count, HomeConstants.FEATURED_CARD_MAX_HALLIDAY))
            {
                mWalleXData.FeaturedCards[i] = new FeaturedCardData(FeaturedCardData.FeaturedCardDataType.Apps);
                mWalleXData.FeaturedCards[i].SetFeaturedPanelAppsItem(mWalleXData.GetAppsPageList()[i]);
            }
        }
    }

    private void NotifyInitializeVrParams()
    {
        // One-shot: the flag is cleared after the notice, so later starts skip it.
        if (!mWalleXData.NeedNotifyInitializeVrParams)
        {
            return;
        }

        VRLog.i(TAG, "notify initialize vr params");
        mWalleXData.NotifyInitializeVrParams();
        mWalleXData.NeedNotifyInitializeVrParams = false;
    }
}
