using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The manager that control the library all manager and data source.
/// 
/// The data progress is:
/// 1. LibraryDataManager read apk info, and cache the information in memory;
/// 2. LibraryDataManager load library card image, and cache in memory and in local directory;
/// 3. LibraryCanvasManager get data from LibraryDataManager, and load it to cache pages and real display pages.
/// 
/// The cache mechanism in library:
/// 1. LibraryCacher cache card textures of the pages around the current page;
/// 2. LibraryDataManager will load needed image material from ImageCenterManager, thus cache library card resource
/// in memory to avoid load data from following three ways:
/// (1) by file system of image bitmap in local storage;
/// (2) by ApkManager of APK app icon inside app
/// (3) by ImageCenterManager of app screenshot preview inside app
/// </summary>
public class LibraryCanvasManager : MonoBehaviour {

    private const string TAG = "Lib_LibraryCanvasManager";

    private const int LIBRARY_SWIPE_FLIP = 2;
	
	// singleton
	private static LibraryCanvasManager sInstance;
	
	// current page manager which display cards in current page
	[SerializeField]
	private LibraryPageManager mCurrentPageManager;

	[SerializeField]
	private LibraryPageManager mLeftCachePageManager;

	[SerializeField]
	private LibraryPageManager mRightCachePageManager;

	// 整体大界面操作器
	[SerializeField]
	private LibraryOperationManager mLibOperationManager;

	[SerializeField]
	private RuntimeInfoManager mRuntimeInfoManager;

	// data manager provide library data
	private LibraryDataManager mLibDataManager;

	// pre-cache provide cache mechanism of card textures
	private LibraryCacher mLibCacher;

	// transparent texture display when there is no image texture provided
	private Texture2D mTransparentTexture;

	// current all shown cards
	private List<CardData> mCardDatas;

	// the global card num
	private int mCardNum;
	
	private int mTotalPageNum;
	
	// global id of current page
	private int mCurrentPageId = 1;

	public static LibraryCanvasManager GetInstance() {
		if(sInstance == null) {
			sInstance = new LibraryCanvasManager();
		}
		return sInstance;
	}

	public LibraryCanvasManager() {
	}

	private void Awake() {
        VRLog.i(TAG, "Awake");
        sInstance = this;
    }
	
	private void Start() {
        VRLog.i(TAG, "Start");
        InitData();
		InitLibraryCards();
		StartCoroutine(LoadLibraryCanvasCoroutine());
	}

	/// <summary>
	/// 左右滑动控制图库翻页
	/// </summary>
	private void Update() {
		// Ignore swipes while a page turn or other operation holds the lock, so a swipe during the
		// slide animation cannot start a second turn.
		if (!mLibOperationManager.IsOperationIdle()) {
			return;
		}
		if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeLeft()) {
            TurnToNextPage();
			// A turn that started holds the operation lock; a refused one leaves it idle and is
			// not reported.
			if (Application.platform == RuntimePlatform.Android && !mLibOperationManager.IsOperationIdle()) {
				// Swipe flips are reported only on Android, tagged with LIBRARY_SWIPE_FLIP so they
				// can be told apart from other flip sources.
				UserExperienceDataBridge.GetInstance().RequestReportData("event_library_flip", LIBRARY_SWIPE_FLIP);
			}
        } else if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeRight()) {
            TurnToPreviousPage();
			if (Application.platform == RuntimePlatform.Android && !mLibOperationManager.IsOperationIdle()) {
				UserExperienceDataBridge.GetInstance().RequestReportData("event_library_flip", LIBRARY_SWIPE_FLIP);
			}
        }
	}

	/// <summary>
	/// 排序后重新加载
	/// </summary>
	public void UpdataSort() {
        // Re-sorting rebuilds everything from the sorted list: all cards are hidden and loading
        // restarts at page 1, whatever page was shown before.
        mCardDatas = LibrarySortPanel.Instance.CurrentCardDatas;
        mCardNum = mCardDatas.Count ;
        InitLibraryCards();
		StartCoroutine(LoadLibraryCanvasCoroutine());
	}
	
	public void InitData() {
		// The singleton is set to this scene instance in Awake and here, so GetInstance returns the
		// placed component even to scripts that start before this one.
		sInstance = this;
		mLibDataManager = LibraryDataManager.GetInstance();
        mLibOperationManager.SetOperationState((WalleXData.GetInstance().mCurrentState.HomeType == WalleXData.CURRENT_STATE_HOME) ? OperationState.DISABLE : OperationState.IDLE);
		mLibCacher = new LibraryCacher();
		mTransparentTexture = Resources.Load<Texture2D>("Textures/transparent0");

		mCardDatas = LibrarySortPanel.Instance.CurrentCardDatas;
		mCardNum = mCardDatas.Count;
	}

	/// <summary>
	/// 第一次进入隐藏显示区域3页面区域下的所有格子
	/// </summary>
	private void InitLibraryCards() {
		// The side cache pages are kept unavailable and every slot on all three pages is hidden,
		// so no stale card shows before the load coroutine fills them.
		mLeftCachePageManager.SetPageAvailable(false);
		mRightCachePageManager.SetPageAvailable(false);
		for (int i = 0; i < LibraryConstants.LIBRARY_CARD_PER_PAGE; i += 1) {
			mCurrentPageManager.HideCard(i);
			mLeftCachePageManager.HideCard(i);
			mRightCachePageManager.HideCard(i);
		}
	}
	
	/// <summary>
	/// 第一次入门加载
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadLibraryCanvasCoroutine() {
		// open the page navigator and back to home navigator at first
		InitNaviPanel();
		// lock operation, so no page turn moves the page id while the pages fill
		mLibOperationManager.SetOperationState(OperationState.DISABLE);
		
		// init first page information
		mTotalPageNum = PageStateCalculator.GetTotalPageNumOfCards(mCardNum);
		// Loading always restarts from page 1, and the first page fills global indices 0 upward.
		mCurrentPageId = 1;
		
		// The current page loads fully before the right cache page starts, so visible cards come
		// first, and the navi bar appears only after both are done.
		yield return InitLoadCurrentPageCoroutine();
		yield return InitPreCachePageCoroutine();
		
		// second round to load navi
		LoadPageNaviBar(mCurrentPageId, mTotalPageNum);
		LoadBackNaviPanel();
		// remove operation lock, kept only while the home page shows
		mLibOperationManager.SetOperationState((WalleXData.GetInstance().mCurrentState.HomeType == WalleXData.CURRENT_STATE_HOME) ? OperationState.DISABLE : OperationState.IDLE);
	}

	/// <summary>
	/// 初始化图库页码操作板,和返回桌面操作板
	/// </summary>
	private void InitNaviPanel() {
		mLibOperationManager.ShowPageNaviPanel(false);
		mLibOperationManager.ShowBackNaviPanel(false);
	}

	/// <summary>
	/// 加载第一页卡片
	/// 
	/// 异步加载卡片图像
	/// </summary>
	/// <returns></returns>
	private IEnumerator InitLoadCurrentPageCoroutine() {
		// first round to load first page
		int loadCardNum = PageStateCalculator.GetCardNumOfPage(mCurrentPageId, mCardNum);
		
		VRLog.i(TAG, "init load page " + mCurrentPageId + ", load " + loadCardNum + " cards from index 0");
		for (int cardIndex = 0; cardIndex < loadCardNum; cardIndex += 1) {
			// get card data and image data
			CardData cardData = mCardDatas[cardIndex];
			string packageName = cardData.packageName;
			// Both textures go through the data manager here because the cacher is still empty on
			// first load.
			Texture2D cardBackgroundImage = mLibDataManager.GetCardImageTexture(packageName, true);
			Texture2D cardForegroundImage = mLibDataManager.GetCardImageTexture(packageName, false);
			
			// set card data and image data
			mCurrentPageManager.PresentCard(cardIndex, cardData, cardBackgroundImage, cardForegroundImage, false);

			// update current page card cache
			mLibCacher.AddCardTextureToCache(packageName, cardBackgroundImage != null ? cardBackgroundImage : mTransparentTexture, true);
			mLibCacher.AddCardTextureToCache(packageName, cardForegroundImage != null ? cardForegroundImage : mTransparentTexture, false);
			
			// show load info
			mRuntimeInfoManager.ShowLoadPageInfo(mCurrentPageId, 1, loadCardNum, true);
			// Yielding after each card spreads the loading over frames, one card per frame, to
			// avoid a single long stall.
			yield return null;
		}

		// load page 1 finish, hide remaining empty cards
		if (loadCardNum < LibraryConstants.LIBRARY_CARD_PER_PAGE) {
			VRLog.i(TAG, "init load page, hide remaining empty cards");
			for (int hideIndex = loadCardNum; hideIndex < LibraryConstants.LIBRARY_CARD_PER_PAGE; hideIndex += 1) {
				mCurrentPageManager.HideCard(hideIndex);
			}
		}
	}

	/// <summary>
	/// 预加载第二页缓存页的卡片图像
	/// 
	/// 第二页的卡片从全局索引 LIBRARY_CARD_PER_PAGE 开始
	/// 故 LIBRARY_CARD_PER_PAGE + cacheCardNum
	/// </summary>
	/// <returns></returns>
	private IEnumerator InitPreCachePageCoroutine() {
		int cachePageId = mCurrentPageId + 1;
		int cacheCardNum = PageStateCalculator.GetCardNumOfPage(cachePageId, mCardNum);
		// With 16 cards per page, page 2 starts at global index 16, so its slots 0..15 map to
		// cards 16..31.
		int cacheCardStartIndex = PageStateCalculator.GetCardGlobalStartIndex(cachePageId);
		VRLog.i(TAG, "init cache page " + cachePageId + ", cache " + cacheCardNum + " cards from index " + cacheCardStartIndex);
		for (int pageIndex = 0; pageIndex < cacheCardNum; pageIndex += 1) {
			int cardIndex = cacheCardStartIndex + pageIndex;
			
			// get card data and image data
			CardData cardData = mCardDatas[cardIndex];
			string packageName = cardData.packageName;
			Texture2D cardBackgroundImage = mLibDataManager.GetCardImageTexture(packageName, true);
			Texture2D cardForegroundImage = mLibDataManager.GetCardImageTexture(packageName, false);
            mRightCachePageManager.PresentCard(pageIndex, cardData, cardBackgroundImage, cardForegroundImage, false);

			// init precache page card cache
			mLibCacher.AddCardTextureToCache(packageName, cardBackgroundImage != null ? cardBackgroundImage : mTransparentTexture, true);
			mLibCacher.AddCardTextureToCache(packageName, cardForegroundImage != null ? cardForegroundImage : mTransparentTexture, false);

			yield return null;
		}
		// The range is shown 1-based. With 16 per page and 5 cards on page 2 it reads "17 ~ 21".
		mRuntimeInfoManager.ShowSimpleInfo("Init pre cache cards, card index : "
                + (LibraryConstants.LIBRARY_CARD_PER_PAGE + 1) + " ~ "
                + (LibraryConstants.LIBRARY_CARD_PER_PAGE + cacheCardNum), false);
    }

	/// <summary>
	/// 显示页码情况 当只有一页时 一直不可见
	/// </summary>
	/// <param name="currentPageId"></param>
	/// <param name="totalPageNum"></param>
	private void LoadPageNaviBar(int currentPageId, int totalPageNum) {
		// This checks the field mTotalPageNum, not the parameter. With a single page the bar stays
		// hidden and the button and page-text updates are skipped.
		if (mTotalPageNum == 1) {
			mLibOperationManager.ShowPageNaviPanel(false);
		} else {
			mLibOperationManager.ShowPageNaviPanel(true);
			// Each button is shown only when a page exists in that direction. On page 3 of 3 only
			// "previous" is shown and the text reads "3/3".
			mLibOperationManager.ShowPreviousPageButton(currentPageId > 1);
			mLibOperationManager.ShowNextPageButton(currentPageId < totalPageNum);
			mLibOperationManager.SetPageDetail(currentPageId + "/" + totalPageNum);
		}
	}
	
	private void LoadBackNaviPanel() {
		mLibOperationManager.ShowBackNaviPanel(true);
	}
	
	/// <summary>
	/// 向前翻页
	/// 
	/// Check whether turn to previous page
	/// </summary>
    public void TurnToPreviousPage() {
    	// 1. check current page style
    	if (!PageStateCalculator.HasPreviousPage(mCurrentPageId)) {
    		mRuntimeInfoManager.ShowSimpleInfo("Current is first page, could not turn page", true);
    		VRLog.w(TAG, "TurnToPreviousPage, now in first page, no previous page exist");
    		return;
    	}
    	// 2. check whether could change page now
    	if (!mLibOperationManager.IsOperationIdle()) {
    		mRuntimeInfoManager.ShowSimpleInfo("Click frequently, wait last operation release", true);
    		VRLog.w(TAG, "TurnToPreviousPage, could not turn page, wait for previous operation finish");
    		return;
    	}
    	// 3. turn page
    	mRuntimeInfoManager.ShowTurnPageInfo(mCurrentPageId, mCurrentPageId - 1, true);
    	StartCoroutine(TurnToPreviousPageCoroutine());
    }

	/// <summary>
	/// 向后翻页
	/// 
	/// Check whether turn to next page
	/// </summary>
	public void TurnToNextPage() {
		// 1. check current page style
		if (!PageStateCalculator.HasNextPage(mCurrentPageId, mTotalPageNum)) {
			mRuntimeInfoManager.ShowSimpleInfo("Current is last page, could not turn page", true);
			VRLog.w(TAG, "TurnToNextPage, now in last page, no next page exist");
			return;
		}
		// 2. check whether could change page now
		if (!mLibOperationManager.IsOperationIdle()) {
			mRuntimeInfoManager.ShowSimpleInfo("Click frequently, wait last operation release", true);
			VRLog.w(TAG, "TurnToNextPage, could not turn page, wait for previous operation finish");
			return;
		}
		// 3. turn page
		mRuntimeInfoManager.ShowTurnPageInfo(mCurrentPageId, mCurrentPageId + 1, true);
		StartCoroutine(TurnToNextPageCoroutine());
	}
	

	/// <summary>
	/// 翻页的具体操作
	/// 
	/// 向前翻页
	/// </summary>
	/// <returns></returns>
	private IEnumerator TurnToPreviousPageCoroutine() {
		// lock operation
		mLibOperationManager.SetOperationState(OperationState.TURNING_PAGE_TO_LEFT);
		
		// update page navi bar
		LoadPageNaviBar(mCurrentPageId - 1, mTotalPageNum);
		
		// first round to move pages
		VRLog.i(TAG, "turn page from " + mCurrentPageId + " to " + (mCurrentPageId - 1));
		// The move gets the page id from before the decrement. MovePostProcess relies on that
		// value to pick which page to load into the left cache.
		StartCoroutine(MovePageCoroutine(mCurrentPageId, false));
		
		// release next page's image cache
		if (PageStateCalculator.HasNextPage(mCurrentPageId, mTotalPageNum)) {
			VRLog.i(TAG, "need release next page's cards texture");
			// After stepping back, the old next page is two pages away, so its textures are
			// dropped from the cacher.
			StartCoroutine(ReleasePageCoroutine(mCurrentPageId + 1));
		}
		// second round to cache second previous page's image
		if (PageStateCalculator.HasPreviousPage(mCurrentPageId - 1)) {
			VRLog.i(TAG, "need precache second previous page's cards texture");
			// The page two before the old current becomes the new left neighbour, so its textures
			// are fetched ahead of time. Fetching runs one card per frame, alongside the slide.
			StartCoroutine(PreCachePageCoroutine(mCurrentPageId - 2));
		}		
		
		// The id changes at once, before the slide ends. Anything reading mCurrentPageId during
		// the animation already sees the target page.
		--mCurrentPageId;
		VRLog.i(TAG, "decrease page id to " + mCurrentPageId);
		yield return null;
	}

	/// <summary>
	/// 翻页的具体操作
	/// 
	/// 向后翻页
	/// </summary>
	/// <returns></returns>
	private IEnumerator TurnToNextPageCoroutine() {
		// lock operation
        mLibOperationManager.SetOperationState(OperationState.TURNING_PAGE_TO_RIGHT);
        
		// update page navi bar
		LoadPageNaviBar(mCurrentPageId + 1, mTotalPageNum);
		
        // first round to move pages
		VRLog.i(TAG, "turn page from " + mCurrentPageId + " to " + (mCurrentPageId + 1));
		// The next-page turn mirrors the previous-page turn: the move gets the old id, the page
		// behind is released, and the page two ahead is precached.
		StartCoroutine(MovePageCoroutine(mCurrentPageId, true));
		
        // release previous page's image cache
		if (PageStateCalculator.HasPreviousPage(mCurrentPageId)) {
			VRLog.i(TAG, "need release previous page's cards texture");
			StartCoroutine(ReleasePageCoroutine(mCurrentPageId - 1));
		}
        // second round to cache next page's image
		if (PageStateCalculator.HasNextPage(mCurrentPageId + 1, mTotalPageNum)) {
			VRLog.i(TAG, "need precache second next page's cards texture");
			StartCoroutine(PreCachePageCoroutine(mCurrentPageId + 2));
		}
		
		// As with the decrement, this runs in the same frame the slide starts.
		++mCurrentPageId;
		VRLog.i(TAG, "increase page id to " + mCurrentPageId);
		yield return null;
	}

	/// <summary>
	/// 翻页的分页面切换
	/// </summary>
	/// <param name="currentPageId"></param>
	/// <param name="isRight"></param>
	/// <returns></returns>
	private IEnumerator MovePageCoroutine(int currentPageId, bool isRight) {
		VRLog.i(TAG, "move to " + (isRight ? "next" : "previous") + " page");
		float currentTime = 0.0f;
		
		Vector3 originCurrentPagePosition = mCurrentPageManager.GetPageInitPosition();
		Vector3 originLeftPagePosition = mLeftCachePageManager.GetPageInitPosition();
		Vector3 originRightPagePosition = mRightCachePageManager.GetPageInitPosition();
		float originCurrentPageAlpha = mCurrentPageManager.GetPageInitAlpha();
		float originLeftPageAlpha = mLeftCachePageManager.GetPageInitAlpha();
		float originRightPageAlpha = mRightCachePageManager.GetPageInitAlpha();
		float pageWidth = mCurrentPageManager.GetPageWidth();
		// Turning to the next page slides all three pages left by one page width. Turning back
		// slides them right.
		float moveDirection = isRight ? -1.0f : 1.0f;
		
		// use animation time to move page
		const float ANIMATION_MOVE_TIME = 1.1f;
		// The last frame can push delta past 1.0, so the final position depends on how the curve
		// handles values above 1.
		while (currentTime < ANIMATION_MOVE_TIME) {
			// 1. calculate current time and delta(0~1.0f)
			currentTime += Time.deltaTime;
			float delta = currentTime / ANIMATION_MOVE_TIME;

			// 2. get gradient by delta position of common animation curve
			float gradient = InterpolatorUtils.getValueOfStandardCurve(delta);
			
			// 3. calculate new position
			float newPositionX = gradient * pageWidth;
			Vector3 distance = new Vector3(newPositionX, 0, 0) * moveDirection;
			
			// 4. fade current page out, fade new page in
			mCurrentPageManager.SetPagePosition(originCurrentPagePosition + distance);
			mLeftCachePageManager.SetPagePosition(originLeftPagePosition + distance);
			mRightCachePageManager.SetPagePosition(originRightPagePosition + distance);
			// The current page fades out while only the incoming cache page fades in. The outgoing
			// side page keeps its alpha.
			mCurrentPageManager.SetPageAlpha(originCurrentPageAlpha - gradient);
			if (isRight) {
				mRightCachePageManager.SetPageAlpha(originRightPageAlpha + gradient);
			} else {
				mLeftCachePageManager.SetPageAlpha(originLeftPageAlpha + gradient);
			}
			
			yield return null;
		}

		VRLog.i(TAG, "move finish, do post process");
		MovePostProcess(currentPageId, isRight);
	}

	/// <summary>
	/// 翻页后处理
	/// </summary>
	/// <param name="currentPageId"></param>
	/// <param name="isRight"></param>
	private void MovePostProcess(int currentPageId, bool isRight) {
		VRLog.i(TAG, "MovePostProcess, swap pages");
		// Order matters. The current page's cards are first copied into the page it moves toward,
		// then the incoming cache page is copied into the current page. Reversed, the current page
		// would be overwritten before it was saved.
		SwapPage(mCurrentPageManager, (isRight ? mLeftCachePageManager : mRightCachePageManager));
		SwapPage(isRight ? mRightCachePageManager : mLeftCachePageManager, mCurrentPageManager);
		
		// recover pages to origin state
		mCurrentPageManager.RecoverPageInitPosition();
		mCurrentPageManager.RecoverPageInitAlpha();
		mLeftCachePageManager.RecoverPageInitPosition();
		mLeftCachePageManager.RecoverPageInitAlpha();
		mRightCachePageManager.RecoverPageInitPosition();
		mRightCachePageManager.RecoverPageInitAlpha();
		
		// last loading to cache pages
		VRLog.i(TAG, "MovePostProcess, load cards into " + (isRight ? "next" : "previous") + " page");
		if (isRight) {
			// currentPageId is the id from before the turn, so old + 2 is the new current + 1, the
			// new right neighbour (pageType 2). Going back, old − 2 is the new left neighbour
			// (pageType 1).
			LoadPage(currentPageId + 2, LibraryPageType.RIGHT_CACHE);
		} else {
			LoadPage(currentPageId - 2, LibraryPageType.LEFT_CACHE);
		}
		VRLog.i(TAG, "MovePostProcess, release operation lock");
		// remove operation lock
		mLibOperationManager.SetOperationState(OperationState.IDLE);
	}

	/// <summary>
	/// 翻页后面板之间状态切换
	/// 
	/// 无论翻向前 or 向后 
	/// 只要卡片状态不为null
	/// 都会把参数切换过来
	/// </summary>
	/// <param name="pageToSwap"></param>
	/// <param name="pageToSwapInto"></param>
    private void SwapPage(LibraryPageManager pageToSwap, LibraryPageManager pageToSwapInto) {
        for (int cardIndex = 0; cardIndex < LibraryConstants.LIBRARY_CARD_PER_PAGE; cardIndex += 1) {
            LibraryCardManager cardManager = pageToSwap.GetCardManager(cardIndex);
            // Slots without a card manager are skipped, which leaves the matching target slot as
            // it was.
            if (cardManager == null) {
                continue;
            }
			
            if (cardManager.IsCardVisible()) {
                pageToSwapInto.PresentCard(cardIndex, cardManager.GetCardData(), cardManager.GetCardBackgroundImage(),
	                cardManager.GetCardForegroundImage(), cardManager.IsCardOperatable());
            } else {
                // Hidden source slots also hide the target slot, so a short last page does not
                // keep cards left over from a fuller page.
                pageToSwapInto.HideCard(cardIndex);
            }
        }

    }

	/// <summary>
	/// 加载卡片
	/// </summary>
	/// <param name="loadPageId"></param>
	/// <param name="pageType"></param>
    private void LoadPage(int loadPageId, int pageType = LibraryPageType.DEFAULT) {
		int loadCardStartIndex = PageStateCalculator.GetCardGlobalStartIndex(loadPageId);
		int loadCardNum = PageStateCalculator.GetCardNumOfPage(loadPageId, mCardNum);
		
		VRLog.i(TAG, "load page " + loadPageId + ", load " + loadCardNum + " cards from index " + loadCardStartIndex);
		for (int pageIndex = 0; pageIndex < loadCardNum; pageIndex += 1) {
			int cardIndex = loadCardStartIndex + pageIndex;
			
			// get card data and image data
			CardData cardData = mCardDatas[cardIndex];
			string packageName = cardData.packageName;
			// The cacher is tried first and the data manager only on a miss. A missing image was
			// cached as the transparent texture, so it shows transparent instead of going back to
			// the data manager.
			Texture2D cardBackgroundImage = mLibCacher.GetCardTextureFromCache(packageName, true);
			Texture2D cardForegroundImage = mLibCacher.GetCardTextureFromCache(packageName, false);
			cardBackgroundImage = cardBackgroundImage != null ? cardBackgroundImage : mLibDataManager.GetCardImageTexture(packageName, true);
			cardForegroundImage = cardForegroundImage != null ? cardForegroundImage : mLibDataManager.GetCardImageTexture(packageName, false);
			// set card data and image data
			if (pageType == LibraryPageType.LEFT_CACHE) {
				mLeftCachePageManager.PresentCard(pageIndex, cardData, cardBackgroundImage, cardForegroundImage, false);
			} else if (pageType == LibraryPageType.RIGHT_CACHE) {
				mRightCachePageManager.PresentCard(pageIndex, cardData, cardBackgroundImage, cardForegroundImage, false);
			} else {
				mCurrentPageManager.PresentCard(pageIndex, cardData, cardBackgroundImage, cardForegroundImage, false);
			}
		}
		mRuntimeInfoManager.ShowPageToLoadInfo(mCardNum, loadPageId, loadCardNum, false);
		
		// Slots past the last card of a short page are hidden. With 20 cards, page 2 loads 4 cards
		// and hides slots 4..15.
		if (loadCardNum < LibraryConstants.LIBRARY_CARD_PER_PAGE) {
			VRLog.i(TAG, "hide remaining empty cards, hide from index " + loadCardNum);
			for (int pageIndex = loadCardNum; pageIndex < LibraryConstants.LIBRARY_CARD_PER_PAGE; pageIndex += 1) {
				if (pageType == LibraryPageType.LEFT_CACHE) {
					mLeftCachePageManager.HideCard(pageIndex);
				} else if (pageType == LibraryPageType.RIGHT_CACHE) {
					mRightCachePageManager.HideCard(pageIndex);
				} else {
				mCurrentPageManager.HideCard(pageIndex);
				}
			}
		}
		// The range is 1-based. With 16 per page, a full page 2 shows 17 ~ 32.
		mRuntimeInfoManager.ShowLoadPageInfo(loadPageId, (loadCardStartIndex + 1), (loadCardStartIndex + loadCardNum), false);
	}

	/// <summary>
	/// 释放cache页面的卡片图像
	/// </summary>
	/// <param name="releasePageId"></param>
	/// <returns></returns>
	private IEnumerator ReleasePageCoroutine(int releasePageId) {
		int releaseCardStartIndex = PageStateCalculator.GetCardGlobalStartIndex(releasePageId);
		int releaseCacheCardNum = PageStateCalculator.GetCardNumOfPage(releasePageId, mCardNum);
		VRLog.i(TAG, "release page " + releasePageId + ", release " + releaseCacheCardNum + " cards from index " + releaseCardStartIndex);
		// release card image texture in LibraryCacher
		for (int pageIndex = 0; pageIndex < releaseCacheCardNum; ++pageIndex) {
			int cardIndex = releaseCardStartIndex + pageIndex;
			// get card data
			CardData cardData = mCardDatas[cardIndex];
			string packageName = cardData.packageName;
			mLibCacher.ReleaseCardTextureFromCache(packageName, true);
			mLibCacher.ReleaseCardTextureFromCache(packageName, false);
		}
		
		// show release info
		mRuntimeInfoManager.ShowReleasePageInfo(releasePageId, (releaseCardStartIndex + 1), (releaseCardStartIndex + releaseCacheCardNum), false);
		yield return null;
	}

	/// <summary>
	/// 预加载页面的卡片图像
	/// </summary>
	/// <param name="cachePageId"></param>
	/// <returns></returns>
	private IEnumerator PreCachePageCoroutine(int cachePageId) {
		int cacheCardStartIndex = PageStateCalculator.GetCardGlobalStartIndex(cachePageId);
		int cacheCardNum = PageStateCalculator.GetCardNumOfPage(cachePageId, mCardNum);
		VRLog.i(TAG, "cache page " + cachePageId + ", cache " + cacheCardNum + " cards from index " + cacheCardStartIndex);
		// cache card image texture in LibraryCacher
		for (int pageIndex = 0; pageIndex < cacheCardNum; ++pageIndex) {
			int cardIndex = cacheCardStartIndex + pageIndex;
			// get card data
			CardData cardData = mCardDatas[cardIndex];
			string packageName = cardData.packageName;
			// cache card texture
			Texture2D cardBackgroundImage = mLibDataManager.GetCardImageTexture(packageName, true);
			Texture2D cardForegroundImage = mLibDataManager.GetCardImageTexture(packageName, false);
			// Missing images are stored as the transparent texture, so LoadPage later finds a
			// cache hit for them.
			mLibCacher.AddCardTextureToCache(packageName, cardBackgroundImage != null ? cardBackgroundImage : mTransparentTexture, true);
			mLibCacher.AddCardTextureToCache(packageName, cardForegroundImage != null ? cardForegroundImage : mTransparentTexture, false);
			
			// cache one image per frame
			yield return null;
		}
		
		// show pre-cache info
		mRuntimeInfoManager.ShowPrecachePageInfo(cachePageId, (cacheCardStartIndex + 1), (cacheCardStartIndex + cacheCardNum), false);
	}
}
