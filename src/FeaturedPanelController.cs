/*
 * Drives one card on the featured page, filling its poster, title and star score from a
 * FeaturedCardData whose type picks the item accessor, availability key and poster source. Posters
 * come from the shared CacheSpritesScript dictionary. A miss either starts a WWW download for
 * remote posters or a Resources load for the fixed "more" sprites, and both store their result
 * back in that dictionary. mIsAvailable gates hover, focus and click; a click builds a
 * HomeAppMessage from the card type, fades the page and hands off to the scene manager. Bottom
 * page turns start a 1.05 s cooldown, counted down in Update, that blocks further turns and
 * clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;

public class FeaturedPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private const string TAG = "FeaturedPanelController";

    /// <summary>
    /// These UI parts are resolved by child path in Awake.
    /// </summary>
    private Transform mFailedIcon;
    private Image mPosterImage;
    private Transform mInfobarTr;
    private Text mTitleText;
    private Text mScoreText;

    private Animator mAnimator;
    /// <summary>
    /// Set by SetIndex; used in log lines, as the mCenterSprites slot in ResetSprite and, modulo
    /// CARD_NUMBER_PER_PAGE, as the slot passed to FadeOut.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// Animator parameter and state hashes computed once per instance; isFocus follows hover, and
    /// the two triggers back FadeIn and FadeOut.
    /// </summary>
    private int mIsFocusHash = Animator.StringToHash("isFocus");
    private int mTopTurnTargetMoreThanCurrentHash = Animator.StringToHash("TopTurnTargetMoreThanCurrent");
    private int mTopTurnTargetLessThanCurrentHash = Animator.StringToHash("TopTurnTargetLessThanCurrent");
    private int mBtmTurnTargetMoreThanCurrentHash = Animator.StringToHash("BtmTurnTargetMoreThanCurrent");
    private int mBtmTurnTargetLessThanCurrentHash = Animator.StringToHash("BtmTurnTargetLessThanCurrent");
    private int mFadeOutHash = Animator.StringToHash("FadeOutTrigger");
    private int mFadeInHash = Animator.StringToHash("FadeInTrigger");
    /// <summary>
    /// The bottom state SetAsBottom plays by hash.
    /// </summary>
    private int mBtmTurnRightStateHash = Animator.StringToHash("BtmTurnRight");
    /// <summary>
    /// Delay in seconds passed to ChangeToOtherApp when a card launches something.
    /// </summary>
    private static float CLICK_LAUNCHER_TIME = 0.5f;
    /// <summary>
    /// Turns a global card index into its slot on the page, e.g. mIndex 7 gives 7 % 5 = 2.
    /// </summary>
    private static int CARD_NUMBER_PER_PAGE = 5;

    /// <summary>
    /// Eleven score strings for half-star steps 0 to 10. Index n shows n / 2 filled stars (rounded
    /// down), plus a hollow star when n is odd, with thin spaces between the five slots. For
    /// example, index 7 shows three filled stars and one hollow star.
    /// </summary>
    private static readonly string[] STAR_STR = {
        " \u2009 \u2009 \u2009 \u2009 ",
        "☆\u2009 \u2009 \u2009 \u2009 ",
        "★\u2009 \u2009 \u2009 \u2009 ",
        "★\u2009☆\u2009 \u2009 \u2009 ",
        "★\u2009★\u2009 \u2009 \u2009 ",
        "★\u2009★\u2009☆\u2009 \u2009 ",
        "★\u2009★\u2009★\u2009 \u2009 ",
        "★\u2009★\u2009★\u2009☆\u2009 ",
        "★\u2009★\u2009★\u2009★\u2009 ",
        "★\u2009★\u2009★\u2009★\u2009☆",
        "★\u2009★\u2009★\u2009★\u2009★"
    };

    /// <summary>
    /// Poster used when ResetData gets null data; ResetSprite never restores this sprite.
    /// </summary>
    [SerializeField]
    private Sprite mDefaultSprite;

    /// <summary>
    /// Scores outside these ranges (0–5 for app stars, 0–10 for video scores) leave the score text
    /// as it was.
    /// </summary>
    private const float STAR_SCORE_MIN = 0f;
    private const float STAR_SCORE_MAX_APPSTORE = 5f;
    private const float STAR_SCORE_MAX_YOUKU = 10f;

    /// <summary>
    /// Transform.Find returns null for a missing child, so a prefab without any of these paths
    /// fails here when GetComponent or gameObject is called on it. The failed icon starts hidden.
    /// </summary>
    void Awake()
    {
        mPosterImage = transform.Find("PostImage/Image").GetComponent<Image>();
        mInfobarTr = transform.Find("InfoBar");
        mTitleText = transform.Find("InfoBar/Title").GetComponent<Text>();
        mScoreText = transform.Find("InfoBar/Score").GetComponent<Text>();
        mFailedIcon = transform.Find("PostImage/Image/Failed");
        mFailedIcon.gameObject.SetActive(false);
        mAnimator = transform.GetComponent<Animator>();
    }

    /// <summary>
    /// Seconds left before turns and clicks are accepted again. Update subtracts frame time, so it
    /// can end slightly below zero, which counts as expired.
    /// </summary>
    private float mCooldown;
    void Update()
    {
        if (mCooldown > 0)
        {
            mCooldown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Binds the card to new data, or clears it for null. mData, title and availability change only
    /// in a matching case, so a type with no case leaves them as they were.
    /// </summary>
    public void ResetData(FeaturedCardData data = null)
    {
        // A poster download still running is for the card's previous data: it is dropped, so its
        // poster stays off this data and this data's poster is downloaded.
        if (mPicWWW != null)
        {
            mPicWWW.Dispose();
            mPicWWW = null;
            mIsDownloading = false;
        }
        // Null data shows the default sprite, blanks both texts and marks the card unavailable, so
        // hover, focus and click do nothing.
        if (data == null)
        {
            VRLog.w("FeaturedPanelController single panel", "data == null");
            mPosterImage.sprite = mDefaultSprite;
            mFailedIcon.gameObject.SetActive(false);
            mTitleText.text = string.Empty;
            mScoreText.text = string.Empty;
            mIsAvailable = false;
            SetAvailable(false);
            return;
        }

        switch (data.GetFeaturedCardType)
        {
            case FeaturedCardData.FeaturedCardDataType.Apps:
                mData = data;
                FeaturedPanelAppItem appItem = data.getFeaturedPanelAppItem();
                // A card without a detail ID is still drawn but ignores hover and click.
                SetAvailable(appItem.appDetailID != null && appItem.appDetailID.Length > 0);
                GetSpritesFromCache(appItem.logo);
                mTitleText.text = appItem.name;
                // App stars run 0–5, so they are doubled to index STAR_STR: 3.25 gives 6.5, which
                // rounds away from zero to 7 (three filled, one hollow). Converting to decimal
                // first keeps midpoints like 6.5 exact for Math.Round.
                if (appItem.stars >= STAR_SCORE_MIN && appItem.stars <= STAR_SCORE_MAX_APPSTORE)
                {
                    mScoreText.text = STAR_STR[(int)Math.Round((decimal)(appItem.stars * 2), 0, MidpointRounding.AwayFromZero)] + string.Empty;
                }
                break;
            case FeaturedCardData.FeaturedCardDataType.Himovie:
            case FeaturedCardData.FeaturedCardDataType.Videos:
                // Himovie and Videos share this path; Himovie only adds an extra log line.
                if (data.GetFeaturedCardType == FeaturedCardData.FeaturedCardDataType.Himovie)
                {
                    VRLog.i(TAG, " ResetData      FeaturedCardData.FeaturedCardDataType.Himovie   ");
                }
                VRLog.i(TAG, " single panel,  data == null");
                mData = data;
                FeaturedPanelVideoItem videoItem = data.getFeaturedPanelVideoItem();
                SetAvailable(videoItem.objId != null && videoItem.objId.Length > 0);
                GetSpritesFromCache(videoItem.poster);
                mTitleText.text = videoItem.title;
                // Video scores already run 0–10 and index STAR_STR directly: 8.5 rounds away from
                // zero to 9, which is four filled stars and one hollow star.
                if (videoItem.score >= STAR_SCORE_MIN && videoItem.score <= STAR_SCORE_MAX_YOUKU)
                {
                    mScoreText.text = STAR_STR[(int)Math.Round((decimal)videoItem.score, 0, MidpointRounding.AwayFromZero)] + string.Empty;
                }
                break;
            case FeaturedCardData.FeaturedCardDataType.VideosMoreFixedSprite:
                mData = data;
                FeaturedPanelVideosMoreFixedItem videosMore = data.getFeaturedPanelVideosMoreFixedItem();
                SetAvailable(videosMore.appDetailID != null && videosMore.appDetailID.Length > 0);
                // Fixed "more" cards use a bundled sprite by resource name, take their title from
                // an Android string resource, and show no score.
                GetMoreSpriteFromCache("img_more_video");
                mTitleText.text = ConnectAndroid.GetStringByName("FeaturedPanelController VideosMoreFixedSprite", "feature_more_videos", true);
                mScoreText.text = string.Empty;
                break;
            case FeaturedCardData.FeaturedCardDataType.GamesMoreFixedSprite:
                mData = data;
                FeaturedPanelGamesMoreFixedItem gamesMore = data.getFeaturedPanelGamesMoreFixedItem();
                SetAvailable(gamesMore.appDetailID != null && gamesMore.appDetailID.Length > 0);
                GetMoreSpriteFromCache("img_more_game");
                mTitleText.text = ConnectAndroid.GetStringByName("FeaturedPanelController GamesMoreFixedSprite", "feature_more_games", true);
                mScoreText.text = string.Empty;
                break;
            case FeaturedCardData.FeaturedCardDataType.AppsMoreFixedSprite:
                mData = data;
                FeaturedPanelAppsMoreFixedItem appsMore = data.getFeaturedPanelAppsMoreFixedItem();
                SetAvailable(appsMore.appDetailID != null && appsMore.appDetailID.Length > 0);
                GetMoreSpriteFromCache("img_more_app");
                mTitleText.text = ConnectAndroid.GetStringByName("FeaturedPanelController AppsMoreFixedSprite", "feature_more_apps", true);
                mScoreText.text = string.Empty;
                break;
        }

    }

    /// <summary>
    /// Only one download runs per card at a time; ResetData drops one still pending for the card's
    /// previous data.
    /// </summary>
    public void GetSpritesFromCache(string url)
    {
        // A cache hit sets the poster at once and hides the failed icon. On a miss the poster
        // keeps its current sprite until the download completes.
        Sprite sprite = CacheSpritesScript.Instance.GetSpriteFromDict(url);
        if (sprite != null)
        {
            mPosterImage.sprite = sprite;
            mFailedIcon.gameObject.SetActive(false);
        }
        else
        {
            if (!mIsDownloading && mPicWWW == null)
            {
                // StartCoroutine runs the coroutine up to its first yield right away, so mPicWWW
                // is already set when the flag is raised.
                StartCoroutine(DownloadPicCoroutine(url));
                mIsDownloading = true;
            }
        }
    }

    /// <summary>
    /// Looks up bundled "more" sprites. A miss loads from Resources, with no failed icon and no
    /// in-flight guard.
    /// </summary>
    public void GetMoreSpriteFromCache(string url)
    {
        Sprite sprite = CacheSpritesScript.Instance.GetSpriteFromDict(url);
        if (sprite != null)
        {
            mPosterImage.sprite = sprite;
        }
        else
        {
            StartCoroutine(LoadResourcesCoroutine(url));
        }
    }

    /// <summary>
    /// Resources.Load is synchronous, so the sprite is cached and shown before the single yield.
    /// </summary>
    private IEnumerator LoadResourcesCoroutine(string url)
    {
        CacheSpritesScript.Instance.AddToDictionary(url, Resources.Load<Sprite>(url));
        mPosterImage.sprite = CacheSpritesScript.Instance.GetSpriteFromDict(url);
        yield return null;
    }

    /// <summary>
    /// Downloads a poster, builds a mipmapped copy, caches a sprite of it under the URL and shows
    /// it, then releases the WWW and the downloaded texture.
    /// </summary>
    private IEnumerator DownloadPicCoroutine(string url)
    {
        Debug.Log("begin to download feature pic from " + url + " " + "feature index:" + mIndex);
        mPicWWW = new WWW(url);
        // Keeps this download's own reference, because ResetData can replace the field while the
        // yield is pending.
        WWW picWWW = mPicWWW;
        yield return mPicWWW;
        // ResetData dropped (and disposed) this download when the card got new data.
        if (picWWW != mPicWWW)
        {
            yield break;
        }
        // On error the poster keeps its current sprite and the failed icon shows. mIsDownloading
        // stays set, so later cache misses start no download until ResetSprite clears it.
        if (mPicWWW.error != null)
        {
            Debug.Log(mPicWWW.error);
            mPicWWW.Dispose();
            mPicWWW = null;
            mFailedIcon.gameObject.SetActive(true);
            yield break;
        }
        Debug.Log("download done " + "feature index:" + mIndex);

        Texture2D texture = mPicWWW.texture;

        Debug.Log("begin to apply mipmap " + "feature index:" + mIndex);
        // Copies the pixels into a new texture so that Apply(true) builds mip levels for it.
        // Mirror wrap applies at the texture's edges.
        Texture2D mipmapTexture = new Texture2D(texture.width, texture.height);
        mipmapTexture.SetPixels(texture.GetPixels());
        mipmapTexture.wrapMode = TextureWrapMode.Mirror;
        mipmapTexture.Apply(true);
        Debug.Log("apply mipmap done " + "feature index:" + mIndex);

        // The sprite covers the whole texture, is pivoted at its centre and uses 100 pixels per
        // unit. Caching it under the URL lets later lookups of the same poster skip the download.
        CacheSpritesScript.Instance.AddToDictionary(url, 
                                                    Sprite.Create(mipmapTexture, 
                                                                  new Rect(0, 0, 
                                                                           texture.width,
                                                                           texture.height), 
                                                                  new Vector2(0.5f, 0.5f), 100));
        mPosterImage.sprite = CacheSpritesScript.Instance.GetSpriteFromDict(url);

        mFailedIcon.gameObject.SetActive(false);

        mPicWWW.Dispose();
        // Only the downloaded texture is destroyed; the mipmapped copy stays alive inside the
        // cached sprite.
        Destroy(texture);
        texture = null;
        mipmapTexture = null;
        mPicWWW = null;
        mIsDownloading = false;
        Debug.Log("texture refrence set to null and www released " + "feature index:" + mIndex);
    }

    /// <summary>
    /// Asks FeatureCanvasController to set its data for the tab ReturnTargetTab reports, so the
    /// page shows that tab once the turn finishes.
    /// </summary>
    public void OnPageTurningAnimationCompleted()
    {
        FeatureCanvasController.Instance.SetDataBasisTargetTab(0, FeatureCanvasController.Instance.ReturnTargetTab(), false, true);
    }

    /// <summary>
    /// Unavailable cards give no hover sound and no focus.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!mIsAvailable)
        {
            return;
        }
        Controller3Dof.Instance.PlayHoverSound();
        mAnimator.SetBool(mIsFocusHash, true);
    }

    /// <summary>
    /// Exit is gated too, so a card made unavailable while focused keeps isFocus set until it is
    /// available again.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!mIsAvailable)
        {
            return;
        }

        mAnimator.SetBool(mIsFocusHash, false);
    }

    /// <summary>
    /// Top turns respect the cooldown but do not start one; only bottom turns set it. CrossFade
    /// with zero duration switches straight to the named state.
    /// </summary>
    public void TopTurnTargetMoreThanCurrent()
    {
        if (mCooldown > 0)
        {
            return;
        }
        mAnimator.CrossFade("TopTurnTargetMoreThanCurrent", 0);
    }

    public void BtmTurnTargetMoreThanCurrent()
    {
        if (mCooldown > 0)
        {
            return;
        }
        // For 1.05 s after this, every turn and every click on this card is ignored.
        mCooldown = 1.05f;
        mAnimator.CrossFade("BtmTurnTargetMoreThanCurrent", 0);
    }

    public void TopTurnTargetLessThanCurrent()
    {
        if (mCooldown > 0)
        {
            return;
        }
        mAnimator.CrossFade("TopTurnTargetLessThanCurrent", 0);
    }

    public void BtmTurnTargetLessThanCurrent()
    {
        if (mCooldown > 0)
        {
            return;
        }
        mCooldown = 1.05f;
        mAnimator.CrossFade("BtmTurnTargetLessThanCurrent", 0);
    }

    /// <summary>
    /// Jumps to the bottom state without a cooldown, for placing a card rather than animating a
    /// turn.
    /// </summary>
    public void SetAsBottom()
    {
        mAnimator.Play(mBtmTurnTargetMoreThanCurrentHash);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks need an available card and an expired cooldown.
        if (!mIsAvailable || mCooldown > 0)
        {
            return;
        }
        Controller3Dof.Instance.PlayClickSound();
        VRLog.d(TAG, "Clicked feature CardType : " + mData.GetFeaturedCardType, true);
        HomeAppMessage msg;
        switch (mData.GetFeaturedCardType)
        {
            case FeaturedCardData.FeaturedCardDataType.VideosMoreFixedSprite:
                // The more-videos card opens a fixed native package; its detail ID only decides
                // availability.
                msg = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[]{ "com.galvorio.himovie.vr" });
                break;
            case FeaturedCardData.FeaturedCardDataType.AppsMoreFixedSprite:
                // The more-apps and more-games cards open their store detail page.
                string appsDetailId = mData.getFeaturedPanelAppsMoreFixedItem().appDetailID;
                msg = new HomeAppMessage(HomeAppMessage.TYPE_STORE, new string[]{ appsDetailId });
                break;
            case FeaturedCardData.FeaturedCardDataType.GamesMoreFixedSprite:
                string gamesDetailId = mData.getFeaturedPanelGamesMoreFixedItem().appDetailID;
                msg = new HomeAppMessage(HomeAppMessage.TYPE_STORE, new string[]{ gamesDetailId });
                break;
            case FeaturedCardData.FeaturedCardDataType.Apps:
                string pkgName = mData.getFeaturedPanelAppItem().package;
                // A package that cannot be opened shows the controller toast for 2 s and returns
                // before any fade or launch.
                bool canOpen = Utils.CanOpenType(pkgName);
                if (!canOpen)
                {
                    Toast.Instance.SetText(ConnectAndroid.GetStringByName(TAG, "controller_connect_toast",
                         Utils.IsSquareCharacter()));
                    Toast.Instance.Show(2.0f);
                    return;
                }
                // An installed app launches natively and has its last-opened time recorded;
                // otherwise its store page opens.
                if (ConnectAndroid.IsAppInstalled(mData.getFeaturedPanelAppItem().package))
                {
                    WalleXData.GetInstance().UpdateLastOpenedTime(pkgName);
                    msg = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[]{ pkgName });
                }
                else
                {
                    msg = new HomeAppMessage(HomeAppMessage.TYPE_STORE, new string[]{ mData.getFeaturedPanelAppItem().appDetailID });
                }
                break;
            // Videos, Himovie and any other type send objType, objId, title and a fixed "0".
            default:
                VRLog.i(TAG, "featured panel controller OnPointerClick himovie");
                FeaturedPanelVideoItem videoItem = mData.getFeaturedPanelVideoItem();
                msg = new HomeAppMessage(HomeAppMessage.TYPE_HIMOVIE, new string[]{ videoItem.objType.ToString(),
                                                     videoItem.objId,
                                                     videoItem.title, "0" });
                break;
        }
        // Fades the page, naming this card's slot, then launches after CLICK_LAUNCHER_TIME.
        FeatureCanvasController.Instance.FadeOut(mIndex % CARD_NUMBER_PER_PAGE);
        WalleXSceneManager.Instance.ChangeToOtherApp(msg, CLICK_LAUNCHER_TIME);
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }

    /// <summary>
    /// The index is expected to be set by the page before ResetSprite or a click uses it.
    /// </summary>
    public void SetIndex(int index)
    {
        mIndex = index;
    }

    private FeaturedCardData mData;
    private bool mIsAvailable;
    /// <summary>
    /// Public, so callers can change availability apart from ResetData.
    /// </summary>
    public void SetAvailable(bool isAvailable)
    {
        mIsAvailable = isAvailable;
    }

    /// <summary>
    /// The flag and WWW are non-null/true while a poster download is in flight. ResetData, the
    /// download coroutine and OnDestroy clear them.
    /// </summary>
    private bool mIsDownloading;
    private WWW mPicWWW;

    /// <summary>
    /// Fires the fade-out trigger on this card's Animator.
    /// </summary>
    public void FadeOut()
    {
        mAnimator.SetTrigger(mFadeOutHash);
    }

    public void FadeIn()
    {
        mAnimator.SetTrigger(mFadeInHash);
    }

    /// <summary>
    /// Restores the poster from this card's mCenterSprites slot, unless the index is past the array
    /// or the slot is empty or the default sprite. It always clears mIsDownloading so the next
    /// cache miss can download again.
    /// </summary>
    public void ResetSprite()
    {
        if (mIndex < CacheSpritesScript.Instance.mCenterSprites.Length &&
            CacheSpritesScript.Instance.mCenterSprites[mIndex] != null &&
            CacheSpritesScript.Instance.mCenterSprites[mIndex] != mDefaultSprite)
        {
            mPosterImage.sprite = CacheSpritesScript.Instance.mCenterSprites[mIndex];
        }
        mIsDownloading = false;
    }

    /// <summary>
    /// Disposes a download still pending when the card is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (mPicWWW != null)
        {
            mPicWWW.Dispose();
            mPicWWW = null;
        }
    }
}
