/*
 * Shows installed apps as a paged grid of cards, fifteen per page, using a visible panel set and a
 * hidden panel set that carries the incoming page during a page turn. Entries come from
 * WalleXData's LibItems list. Icons are fetched as byte arrays through ConnectAndroid and turned
 * into sprites, which are kept in CacheSpritesScript's previous, current and next sprite arrays;
 * these must stay in step with the page index. Touchpad swipes in Update start a turn: the hidden
 * panels are filled, a staggered card animation runs in a coroutine, panel data is swapped, and
 * the neighbouring sprite cache is refilled. Uninstalling flags entries in a delete array and
 * slides later cards back one slot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

[System.Serializable]
public class LibItemList
{
    public LibItem[] LibraryContents;
}

[System.Serializable]
public class LibItem
{
    public string packageName;
    public string appName;
    public string lastOpenedTime;
    public string installedTime;
}

/// <summary>
/// Holds a featured-app list next to a count and a return code; no code here keeps count equal to
/// list.Length.
/// </summary>
[System.Serializable]
public class FeaturedPanelAppData
{
    public int count;
    public FeaturedPanelAppItem[] list;
    public int rtnCode;
}

[System.Serializable]
public class FeaturedPanelAppItem
{
    public string logo;
    public string icon;
    public string[] vrImgs;
    public string appId;
    public bool isPay;
    public string package;
    public string appDetailID;
    public string versionCode;
    public string download;
    public string tariffDesc;
    public string version;
    public string size;
    public string currency;
    public string author;
    public string downCountDesc;
    public string releaseDate;
    public string price;
    public string description;
    public float stars;
    public string name;
    public bool isGame;
}

/// <summary>
/// Has no members, so it only serves as a common base type for fixed items such as the derived
/// class below.
/// </summary>
[System.Serializable]
public class FeaturedPanelMoreFixedItem
{

}

[System.Serializable]
public class FeaturedPanelAppsMoreFixedItem : FeaturedPanelMoreFixedItem
{
    public string package;
    public string appDetailID;
}

public class LibraryCanvasController : MonoBehaviour
{
    private const string TAG = "LibraryCanvasController ";

    /// <summary>
    /// Slot i shows library entry currentPage * PANEL_PER_PAGE + i. Start walks this array's length
    /// and indexes mCachedPanels with the same i, so both arrays need at least that many elements,
    /// and the paging code assumes fifteen.
    /// </summary>
    [SerializeField]
    private LibPanelController[] mCurrentPanels;
    /// <summary>
    /// The hidden set is made active only during a page turn, when it shows the page being entered;
    /// afterwards its data is swapped with the visible set and it is hidden again.
    /// </summary>
    [SerializeField]
    private LibPanelController[] mCachedPanels;
    /// <summary>
    /// Placeholder sprite for empty slots, deleted entries and icons that could not be fetched.
    /// </summary>
    [SerializeField]
    private Sprite mEmptySprite;
    [SerializeField]
    private Sprite mOobeSprite;

    private WalleXData mWalleXData;
    /// <summary>
    /// Set in InitLibraryPanels as a rounded-up division of the entry count by PANEL_PER_PAGE; it
    /// stays 0 when the list is empty.
    /// </summary>
    private int mTotalPageNum;

    /// <summary>
    /// Seconds left before another swipe is accepted; Update counts it down each frame.
    /// </summary>
    private float mKeyCooldown;
    /// <summary>
    /// Set to PANEL_PER_PAGE when a turn starts and decremented per slot as AsyncLoadPageSprite
    /// fills the neighbour cache. It is forced to 0 when loading ends or a turn is refused, and
    /// swipes are ignored while it is above zero.
    /// </summary>
    private int mCoroutineFinishCount;

    private const int PANEL_PER_PAGE = 15;
    private const float CARD_ANIMATION_DIFF_TIME = 0.3f;

    /// <summary>
    /// One flag per LibItems entry, true for uninstalled entries and for slots left empty by
    /// shifting. It is created in InitLibraryPanels, so every reader relies on that method having
    /// run with a non-empty list.
    /// </summary>
    private bool[] mDeleteFlag;

    /// <summary>
    /// Records which neighbour page the hidden panels already hold, so a turn in that direction can
    /// skip refilling them.
    /// </summary>
    enum CachedPage
    {
        NONE, LEFT, RIGHT
    }

    /// <summary>
    /// Frames added per grid step in the fade ripple: a card d steps from the origin starts at
    /// frame d * 3.
    /// </summary>
    private const int LIB_CARD_FADE_DIFF_FRAME_COUNT = 3;

    private const int VR_ICON_WIDTH = 224;
    private const int VR_ICON_HEIGHT = 126;
    /// <summary>
    /// Number of leading sprites copied into mFirstSprites, which
    /// FeatureCanvasController.SetLeftPanels is called to show.
    /// </summary>
    private const int RECENT_LIB_COUNT = 6;

    private int mNotUninstalledLibCount;

    /// <summary>
    /// Passed to Utils.GetLimitLengthString together with TITLE_TAIL to build the shown title text.
    /// </summary>
    private const int MAX_TITLE_LEN_BEFOREDELETE = 16;
    private const string TITLE_TAIL = "...";

    private CachedPage mCachedPage = CachedPage.NONE;
    /// <summary>
    /// Zero-based page currently shown in mCurrentPanels.
    /// </summary>
    int currentPage;
    /// <summary>
    /// Assigned in Awake, so the most recently woken instance is the one exposed.
    /// </summary>
    private static LibraryCanvasController instance;

    public static LibraryCanvasController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        currentPage = 0;

        mCachedPage = CachedPage.NONE;
        mWalleXData = WalleXData.GetInstance();

        // Both panel sets get their slot index, visible cards start empty and unavailable, all
        // three sprite caches are reset to the empty sprite, and hidden panels stay inactive until
        // a turn.
        for (int i = 0; i < mCurrentPanels.Length; i++)
        {
            mCurrentPanels[i].Index = i;
            mCachedPanels[i].Index = i;
            mCurrentPanels[i].SetSprite(mEmptySprite, Define.PANEL_UNABAILABLE_COLOR);
            mCurrentPanels[i].SetAvailable(false);

            CacheSpritesScript.Instance.mCurrentSprites[i] = mEmptySprite;
            CacheSpritesScript.Instance.mPreSprites[i] = mEmptySprite;
            CacheSpritesScript.Instance.mPostSprites[i] = mEmptySprite;

            mCachedPanels[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < RECENT_LIB_COUNT; i++)
        {
            CacheSpritesScript.Instance.mFirstSprites[i] = mEmptySprite;
        }

        // Instance is assigned in Awake, which runs before Start, so this passes unless the object
        // was destroyed.
        if (Instance)
        {
            InitLibraryPanels();
        }

        // The fade-in, black background and controller only apply when the home state is the
        // library; otherwise the object deactivates itself on the next line.
        if (WalleXData.GetInstance().mCurrentState.HomeType == WalleXData.CURRENT_STATE_LIBRARY)
        {
            VRLog.i("FadingController", "LibraryCanvasController start");
            FadingController.Instance.FadeIn(0.5f);
            EnviromentController.Instance.SetBlackBg();
            Controller3Dof.Instance.ShowController(true);
        }
        gameObject.SetActive(WalleXData.GetInstance().mCurrentState.HomeType == WalleXData.CURRENT_STATE_LIBRARY);
        WalleXData.GetInstance().CheckPackageFromAndroid();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (mKeyCooldown > 0)
        {
            mKeyCooldown -= Time.deltaTime;
        }

        // A right swipe goes back a page and a left swipe goes forward. Setting the counter before
        // the call blocks further turns until the sprite load finishes or the turn is refused.
        if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeRight() &&
            mKeyCooldown <= 0 && mCoroutineFinishCount <= 0)
        {
            mCoroutineFinishCount = PANEL_PER_PAGE;
            PageTurnLeft();
            mKeyCooldown = 1.05f;
            VRLog.d(TAG, "current page:" + currentPage, true);
        }
        else if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeLeft() &&
            mKeyCooldown <= 0 && mCoroutineFinishCount <= 0)
        {
            mCoroutineFinishCount = PANEL_PER_PAGE;
            PageTurnRight();
            mKeyCooldown = 1.05f;
            VRLog.d(TAG, "current page:" + currentPage, true);
        }
        else if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.SHORT_PRESS
            || Define.SHORT_PRESS.Equals(ButtonUtils.Instance.BackButtonShortOrLongPressed()))
        {
            // A short press of home or back returns home, but a press made while a fade runs is
            // dropped.
            if (FadingController.Instance.IsFading())
            {
                return;
            }
            VRLog.d(TAG, "go back to Home Scene", true);
            FooterController.Instance.OnHomeButtonPressed();
        }
    }

    /// <summary>
    /// Sets page count and delete flags, fills the visible panels with page 0, and preloads page 1
    /// into the hidden panels and mPostSprites. With 20 entries: pages = 19 / 15 + 1 = 2, the first
    /// loop fills 15 slots, the second fills hidden slots 0-4 from entries 15-19, and mCachedPage
    /// becomes RIGHT. With 40 entries there are 3 pages and both loops run 15 times.
    /// </summary>
    public void InitLibraryPanels()
    {
        // With no data it returns before anything is set, leaving mDeleteFlag null and the page
        // count at 0.
        if (mWalleXData == null || mWalleXData.LibItems.Count == 0)
        {
            return;
        }

        // Rounded-up division: 15 entries give 14 / 15 + 1 = 1 page, and 16 give 2.
        mTotalPageNum = (mWalleXData.LibItems.Count - 1) / PANEL_PER_PAGE + 1;
        mDeleteFlag = new bool[mWalleXData.LibItems.Count];
        for (int i = 0; i < mWalleXData.LibItems.Count; i++)
        {
            mDeleteFlag[i] = false;
        }

        LibraryDockBarController.Instance.SetBar(mTotalPageNum, 0);

        // Only one page's worth is loaded, or fewer if the list is shorter.
        int cachedLoopCount = mTotalPageNum > 1 ? PANEL_PER_PAGE : mWalleXData.LibItems.Count;

        for (int i = 0; i < cachedLoopCount; i++)
        {
            byte[] iconStream = null;

            iconStream = ConnectAndroid.GetTexture(mWalleXData.LibItems[i].packageName);

            mCurrentPanels[i].SetAvailable(true);

            mCurrentPanels[i].SetTitle(mWalleXData.LibItems[i].appName);
            // The full name goes to SetTitle while the shown text is the shortened string.
            mCurrentPanels[i].SetTitleText(Utils.GetLimitLengthString(mWalleXData.LibItems[i].appName, MAX_TITLE_LEN_BEFOREDELETE,TITLE_TAIL));
            mCurrentPanels[i].SetPackageName(mWalleXData.LibItems[i].packageName);
            // Entries with this package name use mOobeSprite instead of a fetched icon. A missing
            // icon gives the empty sprite in the unavailable colour, though the panel is still
            // marked available.
            if (mWalleXData.LibItems[i].packageName.Equals("package.fake.oobe"))
            {
                CacheSpritesScript.Instance.mCurrentSprites[i] = mOobeSprite;
                mCurrentPanels[i].SetSprite(CacheSpritesScript.Instance.mCurrentSprites[i], Color.white);
            }
            else if (iconStream != null && iconStream.Length > 0)
            {
                CacheSpritesScript.Instance.mCurrentSprites[i] = Utils.ByteToSprite(VR_ICON_WIDTH, VR_ICON_HEIGHT, iconStream);
                mCurrentPanels[i].SetSprite(CacheSpritesScript.Instance.mCurrentSprites[i], Color.white);
            }
            else
            {
                CacheSpritesScript.Instance.mCurrentSprites[i] = mEmptySprite;
                mCurrentPanels[i].SetSprite(mEmptySprite, Define.PANEL_UNABAILABLE_COLOR);
            }
        }
        // The first RECENT_LIB_COUNT current sprites are copied for the feature canvas; slots past
        // the entry count still hold the empty sprite from Start.
        for (int i = 0; i < RECENT_LIB_COUNT; i++)
        {
            CacheSpritesScript.Instance.mFirstSprites[i] = CacheSpritesScript.Instance.mCurrentSprites[i];
        }

        FeatureCanvasController.Instance.SetLeftPanels();

        // With a single page there is no neighbour, so nothing is preloaded.
        if (mTotalPageNum == 1)
        {
            mCachedPage = CachedPage.NONE;
            return;
        }

        // With exactly two pages only the remainder is loaded, for example 20 - 15 = 5 slots.
        int cachedPanelLoopCount = mTotalPageNum > 2 ? PANEL_PER_PAGE : mWalleXData.LibItems.Count - PANEL_PER_PAGE;
        for (int i = 0; i < cachedPanelLoopCount; i++)
        {
            byte[] iconStream = null;

            // Offset by PANEL_PER_PAGE because the hidden panels hold page 1.
            iconStream = ConnectAndroid.GetTexture(mWalleXData.LibItems[i + PANEL_PER_PAGE].packageName);

            mCachedPanels[i].SetAvailable(true);
            mCachedPanels[i].SetTitle(mWalleXData.LibItems[i + PANEL_PER_PAGE].appName);
            mCachedPanels[i].SetPackageName(mWalleXData.LibItems[i + PANEL_PER_PAGE].packageName);
            if (mWalleXData.LibItems[i + PANEL_PER_PAGE].packageName.Equals("package.fake.oobe"))
            {
                // These go to mPostSprites, from which CardsTurnRight later moves them into the
                // current cache.
                CacheSpritesScript.Instance.mPostSprites[i] = mOobeSprite;
                mCachedPanels[i].SetSprite(CacheSpritesScript.Instance.mPostSprites[i], Color.white);
            }
            else if (iconStream != null && iconStream.Length > 0)
            {
                CacheSpritesScript.Instance.mPostSprites[i] = Utils.ByteToSprite(VR_ICON_WIDTH, VR_ICON_HEIGHT, iconStream);
                mCachedPanels[i].SetSprite(CacheSpritesScript.Instance.mPostSprites[i], Color.white);
            }
            else
            {
                CacheSpritesScript.Instance.mPostSprites[i] = mEmptySprite;
                mCachedPanels[i].SetSprite(mEmptySprite, Define.PANEL_UNABAILABLE_COLOR);
            }
        }

        mCachedPage = CachedPage.RIGHT;
    }

    /// <summary>
    /// Refills mFirstSprites with the first RECENT_LIB_COUNT entries not flagged deleted, then
    /// redraws the feature canvas's left panels. The inner loop resumes from cachedLoopCount, so
    /// each outer slot takes the next surviving entry. With flags [F, T, F, ...], slot 0 takes
    /// entry 0, slot 1 skips entry 1 and takes entry 2, and the resume point becomes 3. If fewer
    /// entries survive, later slots keep their old sprites.
    /// </summary>
    public void UpdateNotUninstalledApp()
    {
        WalleXData.GetInstance().CheckPackageFromAndroid();
        WalleXData.GetInstance().GetProjectionLaunchSource();
        if (null != FeatureCanvasController.Instance)
        {
            FeatureCanvasController.Instance.RefreshProjectionEntry();
        }

        int cachedLoopCount = 0;
        for (int i = 0; i < RECENT_LIB_COUNT; i++)
        {
            for (int j = cachedLoopCount; j < mWalleXData.LibItems.Count; j++)
            {
                if (mDeleteFlag[j])
                {
                    continue;
                }

                byte[] iconStream = null;

                // Icons are only fetched on Android; elsewhere the stream stays null and the slot
                // gets the empty sprite.
                if (Application.platform == RuntimePlatform.Android)
                {
                    iconStream = ConnectAndroid.GetTexture(mWalleXData.LibItems[j].packageName);
                }

                if (mWalleXData.LibItems[j].packageName.Equals("package.fake.oobe"))
                {
                    CacheSpritesScript.Instance.mFirstSprites[i] = mOobeSprite;
                }
                else if (iconStream != null && iconStream.Length > 0)
                {
                    CacheSpritesScript.Instance.mFirstSprites[i] = Utils.ByteToSprite(VR_ICON_WIDTH, VR_ICON_HEIGHT, iconStream);
                }
                else
                {
                    CacheSpritesScript.Instance.mFirstSprites[i] = mEmptySprite;
                }
                // Stores the index after the used entry as the next start, then stops this slot's
                // search.
                cachedLoopCount = ++j;
                break;
            }
        }
        FeatureCanvasController.Instance.SetLeftPanels();
    }
    /// <summary>
    /// Moves to the previous page, filling the hidden panels with it unless they already hold it,
    /// then starts the staggered animation.
    /// </summary>
    public void PageTurnLeft()
    {
        // At page 0 the turn is refused and the counter is cleared so that swipes are not left
        // blocked.
        if (currentPage <= 0)
        {
            mCoroutineFinishCount = 0;
            return;
        }

        // Releases assets with no remaining references, such as sprites replaced in the caches.
        Resources.UnloadUnusedAssets();

        currentPage--;
        LibraryDockBarController.Instance.SetBar(mTotalPageNum, currentPage);

        if (mCachedPage != CachedPage.LEFT)
        {
            // Moving from page 2 to page 1, i runs from 15 to 29 and the slot is i - 15. Pages
            // before the last are always full, so no bounds check is needed here, unlike in
            // PageTurnRight.
            for (int i = currentPage * PANEL_PER_PAGE; i < currentPage * PANEL_PER_PAGE + PANEL_PER_PAGE; i++)
            {
                if (mDeleteFlag[i])
                {
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetAvailable(false);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetTitle(String.Empty);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetPackageName(String.Empty);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetSprite(mEmptySprite, Define.PANEL_UNABAILABLE_COLOR);
                }
                else
                {
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetAvailable(true);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetTitle(mWalleXData.LibItems[i].appName);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetPackageName(mWalleXData.LibItems[i].packageName);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetSprite(CacheSpritesScript.Instance.mPreSprites[i - currentPage * PANEL_PER_PAGE], Color.white);
                }
            }
        }

        // All hidden cards are made transparent and active before any of them animate.
        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            mCachedPanels[i].SetTransparent();
            mCachedPanels[i].gameObject.SetActive(true);
        }

        StartCoroutine(PageTurnLeftCoroutine());
    }

    /// <summary>
    /// The visible card takes the previous page's sprite and the hidden card takes the outgoing
    /// one. The cache then rotates: current moves to post and pre moves to current. Colours follow
    /// each panel's availability at the time of the call. mPreSprites keeps its value until
    /// AsyncLoadPageSprite refills it.
    /// </summary>
    private void CardsTurnLeft(int index)
    {
        mCurrentPanels[index].SetSprite(CacheSpritesScript.Instance.mPreSprites[index],
            mCurrentPanels[index].IsAvailable() ? Color.white : Define.PANEL_UNABAILABLE_COLOR);
        mCachedPanels[index].SetSprite(CacheSpritesScript.Instance.mCurrentSprites[index],
            mCachedPanels[index].IsAvailable() ? Color.white : Define.PANEL_UNABAILABLE_COLOR);
        CacheSpritesScript.Instance.mPostSprites[index] = CacheSpritesScript.Instance.mCurrentSprites[index];
        CacheSpritesScript.Instance.mCurrentSprites[index] = CacheSpritesScript.Instance.mPreSprites[index];
        mCurrentPanels[index].TurnLeft(true);
        mCachedPanels[index].TurnLeft(false);
    }

    /// <summary>
    /// Cards start in diagonals of the 3-by-5 grid, working outward from the top-left: slot 0 (row
    /// 0, column 0), then slots 1 and 5, then 2, 6 and 10, and so on to slot 14. The diagonals are
    /// three frames apart, and the last is followed by two frames before post-processing.
    /// </summary>
    IEnumerator PageTurnLeftCoroutine()
    {
        CardsTurnLeft(0);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnLeft(1);
        CardsTurnLeft(5);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnLeft(2);
        CardsTurnLeft(6);
        CardsTurnLeft(10);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnLeft(3);
        CardsTurnLeft(7);
        CardsTurnLeft(11);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnLeft(4);
        CardsTurnLeft(8);
        CardsTurnLeft(12);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnLeft(9);
        CardsTurnLeft(13);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnLeft(14);
        yield return null;
        yield return null;
        PageTurnLeftPostProcessing();
    }

    /// <summary>
    /// Sprites were already exchanged card by card, so only metadata is swapped here before
    /// animations are reset and the hidden panels hidden. The hidden set now holds the page just
    /// left, which lies to the right, so mCachedPage becomes RIGHT.
    /// </summary>
    private void PageTurnLeftPostProcessing()
    {
        SwapCachedPanel();
        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            mCurrentPanels[i].ResetAnimation();
            mCachedPanels[i].ResetAnimation();
        }

        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            mCachedPanels[i].gameObject.SetActive(false);
        }

        // Page 0 has no previous page to load, so the counter is cleared directly.
        if (currentPage > 0)
        {
            StartCoroutine(AsyncLoadPageSprite(currentPage, true));
        }
        else
        {
            mCoroutineFinishCount = 0;
        }
        mCachedPage = CachedPage.RIGHT;
    }

    /// <summary>
    /// Moves to the next page. It mirrors PageTurnLeft, but uses mPostSprites and treats slots past
    /// the end of the list as empty.
    /// </summary>
    public void PageTurnRight()
    {
        // With 3 pages, turns are allowed from pages 0 and 1 and refused on page 2. An empty
        // library gives -2 here, so it is always refused.
        if (currentPage > mTotalPageNum - 2)
        {
            mCoroutineFinishCount = 0;
            return;
        }

        Resources.UnloadUnusedAssets();

        currentPage++;

        LibraryDockBarController.Instance.SetBar(mTotalPageNum, currentPage);

        if (mCachedPage != CachedPage.RIGHT)
        {
            for (int i = currentPage * PANEL_PER_PAGE; i < currentPage * PANEL_PER_PAGE + PANEL_PER_PAGE; i++)
            {
                // The last page can be partly filled, so indices past the end of the list become
                // empty, unavailable cards, as do the slots freed by an uninstall.
                if (i > mWalleXData.LibItems.Count - 1 || mDeleteFlag[i])
                {
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetAvailable(false);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetSprite(mEmptySprite, Define.PANEL_UNABAILABLE_COLOR);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetTitle(String.Empty);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetPackageName(String.Empty);
                }
                else
                {
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetAvailable(true);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetSprite(CacheSpritesScript.Instance.mPostSprites[i - currentPage * PANEL_PER_PAGE], Color.white);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetTitle(mWalleXData.LibItems[i].appName);
                    mCachedPanels[i - currentPage * PANEL_PER_PAGE].SetPackageName(mWalleXData.LibItems[i].packageName);
                }
            }
        }

        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            mCachedPanels[i].SetTransparent();
            mCachedPanels[i].gameObject.SetActive(true);
        }

        StartCoroutine(PageTurnRightCoroutine());
    }

    /// <summary>
    /// Mirror of CardsTurnLeft: the visible card takes the next page's sprite, current moves to
    /// pre, and post moves to current.
    /// </summary>
    private void CardsTurnRight(int i)
    {
        mCurrentPanels[i].SetSprite(CacheSpritesScript.Instance.mPostSprites[i],
            mCurrentPanels[i].IsAvailable() ? Color.white : Define.PANEL_UNABAILABLE_COLOR);
        mCachedPanels[i].SetSprite(CacheSpritesScript.Instance.mCurrentSprites[i],
            mCachedPanels[i].IsAvailable() ? Color.white : Define.PANEL_UNABAILABLE_COLOR);
        CacheSpritesScript.Instance.mPreSprites[i] = CacheSpritesScript.Instance.mCurrentSprites[i];
        CacheSpritesScript.Instance.mCurrentSprites[i] = CacheSpritesScript.Instance.mPostSprites[i];
        mCurrentPanels[i].TurnRight(true);
        mCachedPanels[i].TurnRight(false);
    }

    /// <summary>
    /// Same diagonal stagger, but starting from the top-right corner: slot 4, then 3 and 9, then 2,
    /// 8 and 14, and so on, ending at slot 10.
    /// </summary>
    IEnumerator PageTurnRightCoroutine()
    {
        CardsTurnRight(4);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnRight(3);
        CardsTurnRight(9);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnRight(2);
        CardsTurnRight(8);
        CardsTurnRight(14);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnRight(1);
        CardsTurnRight(7);
        CardsTurnRight(13);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnRight(0);
        CardsTurnRight(6);
        CardsTurnRight(12);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnRight(5);
        CardsTurnRight(11);
        yield return null;
        yield return null;
        yield return null;

        CardsTurnRight(10);
        yield return null;
        yield return null;
        PageTurnRightPostProcessing();
    }

    /// <summary>
    /// The hidden set now holds the page just left, on the left side, so mCachedPage becomes LEFT.
    /// </summary>
    private void PageTurnRightPostProcessing()
    {
        SwapCachedPanel();
        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            mCurrentPanels[i].ResetAnimation();
            mCachedPanels[i].ResetAnimation();
        }

        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            mCachedPanels[i].gameObject.SetActive(false);
        }

        // After a forward turn currentPage is at least 1, so this branch runs. The coroutine
        // itself skips loading on the last page and clears the counter.
        if (currentPage > 0)
        {
            StartCoroutine(AsyncLoadPageSprite(currentPage, false));
        }
        else
        {
            mCoroutineFinishCount = 0;
        }
        mCachedPage = CachedPage.LEFT;
    }

    /// <summary>
    /// Swaps only availability, title and package name between the two sets; sprites were already
    /// moved in the card turn methods.
    /// </summary>
    private void SwapCachedPanel()
    {
        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            bool tempIsAvailable = mCurrentPanels[i].IsAvailable();
            string tempName = mCurrentPanels[i].GetTitle();
            string tempPackageName = mCurrentPanels[i].GetPackageName();

            mCurrentPanels[i].SetAvailable(mCachedPanels[i].IsAvailable());
            mCurrentPanels[i].SetTitle(mCachedPanels[i].GetTitle());
            mCurrentPanels[i].SetPackageName(mCachedPanels[i].GetPackageName());

            mCachedPanels[i].SetAvailable(tempIsAvailable);
            mCachedPanels[i].SetTitle(tempName);
            mCachedPanels[i].SetPackageName(tempPackageName);
        }
    }

    /// <summary>
    /// Loads the neighbour page's icons into mPreSprites (isLeft) or mPostSprites, yielding a frame
    /// after each fetched icon so the loads spread over frames. The parameter shadows the field of
    /// the same name. Going back to page 2 reads entries 15-29. At page 1 of 40 entries it loads
    /// entries 30-39 and sets slots for 40-44 to empty.
    /// </summary>
    IEnumerator AsyncLoadPageSprite(int currentPage, bool isLeft)
    {
        if (isLeft && currentPage > 0)
        {
            for (int i = 0; i < PANEL_PER_PAGE; i++)
            {
                if (mDeleteFlag[i + (currentPage - 1) * PANEL_PER_PAGE])
                {
                    CacheSpritesScript.Instance.mPreSprites[i] = mEmptySprite;
                    mCoroutineFinishCount -= 1;
                    continue;
                }

                string pn = mWalleXData.LibItems[i + (currentPage - 1) * PANEL_PER_PAGE].packageName;
                if (pn.Equals("package.fake.oobe"))
                {
                    CacheSpritesScript.Instance.mPreSprites[i] = mOobeSprite;
                    continue;
                }

                byte[] iconStream = null;

                iconStream = ConnectAndroid.GetTexture(pn);

                // When the fetch returns nothing, the slot keeps whatever sprite it held.
                if (iconStream != null && iconStream.Length > 0)
                {
                    CacheSpritesScript.Instance.mPreSprites[i] = Utils.ByteToSprite(VR_ICON_WIDTH, VR_ICON_HEIGHT, iconStream);
                }
                mCoroutineFinishCount -= 1;
                VRLog.d(TAG, "" + mCoroutineFinishCount, true);
                yield return null;
            }
        }
        if (!isLeft && currentPage < mTotalPageNum - 1)
        {
            for (int i = 0; i < PANEL_PER_PAGE; i++)
            {
                if (i + (currentPage + 1) * PANEL_PER_PAGE > mWalleXData.LibItems.Count - 1 ||
                    mDeleteFlag[i + (currentPage + 1) * PANEL_PER_PAGE])
                {
                    CacheSpritesScript.Instance.mPostSprites[i] = mEmptySprite;
                    mCoroutineFinishCount -= 1;
                    continue;
                }

                string pn = mWalleXData.LibItems[i + (currentPage + 1) * PANEL_PER_PAGE].packageName;

                if (pn.Equals("package.fake.oobe"))
                {
                    CacheSpritesScript.Instance.mPostSprites[i] = mOobeSprite;
                    mCoroutineFinishCount -= 1;
                    continue;
                }

                byte[] iconStream = null;

                iconStream = ConnectAndroid.GetTexture(pn);

                if (iconStream != null && iconStream.Length > 0)
                {
                    CacheSpritesScript.Instance.mPostSprites[i] = Utils.ByteToSprite(VR_ICON_WIDTH, VR_ICON_HEIGHT, iconStream);
                }
                mCoroutineFinishCount -= 1;
                VRLog.d(TAG, "" + mCoroutineFinishCount, true);
                yield return null;
            }
        }

        // The counter ends at 0 whatever the per-slot decrements reached, which re-enables swipes.
        mCoroutineFinishCount = 0;
        yield return null;
    }

    /// <summary>
    /// Requests the uninstall, flags every entry with this package name (duplicates included), then
    /// runs the slide animation for the visible slot index.
    /// </summary>
    public void Uninstall(string packageName, int index)
    {
        ConnectAndroid.RequestUnInstallApp(packageName);

        for (int i = 0; i < mWalleXData.LibItems.Count; i++)
        {
            if (mWalleXData.LibItems[i].packageName == packageName)
            {
                mDeleteFlag[i] = true;
            }
        }

        StartCoroutine(PostUninstallCoroutine(index));
    }

    /// <summary>
    /// Waits CARD_ANIMATION_DIFF_TIME, clears the sprite, animates later cards toward their
    /// previous slot, then shifts data within the current page. startIndex is the last occupied
    /// slot: 14 on a full page, or (count - 1) % 15 on the last page, for example 4 with 20
    /// entries. Uninstalling slot 3 on a full page: cards 4-14 slide, slots 3-13 copy from 4-14,
    /// and slot 14 is flagged and emptied. LibItems keeps its length.
    /// </summary>
    IEnumerator PostUninstallCoroutine(int index)
    {
        yield return new WaitForSeconds(CARD_ANIMATION_DIFF_TIME);
        CacheSpritesScript.Instance.mCurrentSprites[index] = mEmptySprite;

        int startIndex = 14;
        if (currentPage == mTotalPageNum - 1)
        {
            startIndex = (mWalleXData.LibItems.Count - 1) % PANEL_PER_PAGE;
        }
        for (int i = startIndex; i > index; i--)
        {
            Vector3 thisPanelPosition = mCurrentPanels[i].GetComponent<RectTransform>().anchoredPosition3D;
            Vector3 prevPanelPosition = mCurrentPanels[i - 1].GetComponent<RectTransform>().anchoredPosition3D;
            Vector3 thisPanelForward = mCurrentPanels[i].GetComponent<RectTransform>().forward;
            Vector3 prevPanelForward = mCurrentPanels[i - 1].GetComponent<RectTransform>().forward;
            mCurrentPanels[i].GetComponent<LibPanelController>().PlayDeleteAnimation(thisPanelPosition, prevPanelPosition, thisPanelForward, prevPanelForward, CARD_ANIMATION_DIFF_TIME);
        }

        // Waits out the slide plus one frame before the data moves.
        yield return new WaitForSeconds(CARD_ANIMATION_DIFF_TIME + Time.deltaTime);

        yield return null;

        // Shift the following cards onto the previous ones
        for (int i = index; i < startIndex; i++)
        {
            CloneDataForPreviousCards(i);
            mWalleXData.LibItems[i + currentPage * PANEL_PER_PAGE] = mWalleXData.LibItems[i + currentPage * PANEL_PER_PAGE + 1];
            mDeleteFlag[i + currentPage * PANEL_PER_PAGE] = mDeleteFlag[i + currentPage * PANEL_PER_PAGE + 1];
        }
        mDeleteFlag[startIndex + currentPage * PANEL_PER_PAGE] = true;

        // Cards that slid snap back to their own positions, now showing the shifted data.
        for (int i = startIndex; i >= index; i--)
        {
            mCurrentPanels[i].ResetPosAndForward();
            mCurrentPanels[i].ResetAnimation();
        }

        mCurrentPanels[startIndex].SetAvailable(false);
        mCurrentPanels[startIndex].SetTitle(String.Empty);
        mCurrentPanels[startIndex].SetPackageName(String.Empty);
        CacheSpritesScript.Instance.mCurrentSprites[startIndex] = mEmptySprite;
        mCurrentPanels[startIndex].SetSprite(mEmptySprite, Color.white);

        UpdateNotUninstalledApp();

        yield break;
    }

    /// <summary>
    /// Copies slot i + 1 into slot i, always drawing the sprite in white whatever the panel's
    /// availability.
    /// </summary>
    private void CloneDataForPreviousCards(int i)
    {
        mCurrentPanels[i].SetAvailable(mCurrentPanels[i + 1].IsAvailable());
        mCurrentPanels[i].SetTitle(mCurrentPanels[i + 1].GetTitle());
        mCurrentPanels[i].SetPackageName(mCurrentPanels[i + 1].GetPackageName());
        CacheSpritesScript.Instance.mCurrentSprites[i] = CacheSpritesScript.Instance.mCurrentSprites[i + 1];
        mCurrentPanels[i].SetSprite(CacheSpritesScript.Instance.mCurrentSprites[i], Color.white);
    }

    public void FadeOut(int index)
    {
        // The origin is kept inside the 15-slot grid.
        index = Mathf.Clamp(index, 0, PANEL_PER_PAGE - 1);
        StartCoroutine(FadeOutCoroutine(index));
    }

    IEnumerator FadeOutCoroutine(int index)
    {
        int line = index / 5;
        int row = index % 5;
        int[] startFrame = new int[PANEL_PER_PAGE];
        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            int index2 = mCurrentPanels[i].Index;
            int line2 = index2 / 5;
            int row2 = index2 % 5;
            int diff = Mathf.Abs(line2 - line) + Mathf.Abs(row2 - row);
            startFrame[i] = diff * LIB_CARD_FADE_DIFF_FRAME_COUNT;
        }

        int animeStartedCount = 0;
        while (animeStartedCount < PANEL_PER_PAGE)
        {
            for (int i = 0; i < PANEL_PER_PAGE; i++)
            {
                if (startFrame[i] == 0)
                {
                    mCurrentPanels[i].FadeOut();
                    animeStartedCount++;
                }
                startFrame[i]--;
            }
            yield return null;
        }
        yield break;
    }

    public void FadeIn(int index)
    {
        StartCoroutine(FadeInCoroutine(index));
    }

    /// <summary>
    /// Same ripple as FadeOutCoroutine, calling FadeIn on each card.
    /// </summary>
    IEnumerator FadeInCoroutine(int index)
    {
        int line = index / 5;
        int row = index % 5;
        int[] startFrame = new int[PANEL_PER_PAGE];
        for (int i = 0; i < PANEL_PER_PAGE; i++)
        {
            int index2 = mCurrentPanels[i].Index;
            int line2 = index2 / 5;
            int row2 = index2 % 5;
            int diff = Mathf.Abs(line2 - line) + Mathf.Abs(row2 - row);
            startFrame[i] = diff * LIB_CARD_FADE_DIFF_FRAME_COUNT;
        }

        int animeStartedCount = 0;
        while (animeStartedCount < PANEL_PER_PAGE)
        {
            for (int i = 0; i < PANEL_PER_PAGE; i++)
            {
                if (startFrame[i] == 0)
                {
                    mCurrentPanels[i].FadeIn();
                    animeStartedCount++;
                }
                startFrame[i]--;
            }
            yield return null;
        }
        yield break;
    }
}
