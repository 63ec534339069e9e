/*
 * Runs one featured card. It shows the card's title and a foreground and background poster, and it
 * reacts to the pointer with tilt, parallax and a hover animation. On click it launches the card's
 * app or opens its store page. ResetData takes new card data, picks image URLs from the item,
 * applies cached textures and downloads missing ones in a coroutine that caches them. Each panel
 * owns its two poster materials and its pending requests, and ResetData drops requests started for
 * earlier data. Update eases the background's UV offset toward a target that HandleEvent sets and
 * ResetPanel restores.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class FeaturedPanelControllerV3 : MonoBehaviour
{
    private const string TAG = "FeaturedPanelControllerV3";

    /// <summary>
    /// Positions in vrImgs: index 3 holds the background picture and index 2 the foreground.
    /// </summary>
    private const int FIXED_URL_PROPERTY_BACKGROUND = 3;
    private const int FIXED_URL_PROPERTY_FOREGROUND = 2;
    private const string ANIMATION_STATE_NAME = "Hiding";
    private const string POSTER_TEXTURE = "_PosterTex";
    private const string UV_OFFSET = "_UvOffset";
    private const float UV_OFFSET_INIT = 1f;

    private const float CLICK_LAUNCHER_TIME = 0.5f;// Seconds to wait between clicks.
    /// <summary>
    /// Divisor that turns the panel index into the fade start index passed to FadeOut on click.
    /// </summary>
    private const int CARD_NUMBER_PER_PAGE = 5;
    private const int SPEED = 10;

    /// <summary>
    /// Degrees of tilt per unit of pointer offset, divided by the panel's local scale.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("RotateDelta")]
    private float rotateDelta;
    /// <summary>
    /// UV shift of the background per unit of pointer offset, which gives the parallax effect.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("MainTextureOffsetDelta")]
    private float mainTextureOffsetDelta;

    [SerializeField]
    [FormerlySerializedAs("DefaultSprite")]
    private Sprite defaultSprite;
    /// <summary>
    /// Sent with the click report on Android.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("ReportPosition")]
    private int reportPosition;

    private readonly int mIsFocusHash = Animator.StringToHash("isFocus");
    private readonly int mFadeOutHash = Animator.StringToHash("FadeOutTrigger");
    private readonly int mFadeInHash = Animator.StringToHash("FadeInTrigger");

    private Transform mFailedIcon;
    private Image mPosterImage;
    private Image mPosterBackgroundImage;
    /// <summary>
    /// Rest value of the UV offset vector: w is 1 here and HOVER_SCALE while the pointer moves over
    /// the card.
    /// </summary>
    private readonly Vector4 mInitBackGroundUvOffset = new Vector4(UV_OFFSET_INIT, UV_OFFSET_INIT, 0, UV_OFFSET_INIT);
    private const float HOVER_SCALE_INIT = 1f;
    private const float HOVER_SCALE = 0.85f;
    private Text mTitleText;

    private Animator mAnimator;

    private FeaturedCardData mData;
    private int mIndex = -1;
    /// <summary>
    /// Gates hover, tilt and click. ResetData sets it, and then the canvas controller enables it
    /// only on the current page's three panels when data is present.
    /// </summary>
    private bool mIsAvailable = false;
    /// <summary>
    /// True when the card data has a non-empty appDetailID, or always in the editor; the canvas
    /// controller reads it to decide availability.
    /// </summary>
    private bool mIsDataAvailable = false;
    /// <summary>
    /// Seconds until another click is accepted.
    /// </summary>
    private float mCooldown = 0;

    private bool mIsDownloading;             // is this panel is Downloading.
    private bool mIsDownloadingBackground;
    /// <summary>
    /// The download the panel currently wants for each layer; a coroutine whose request is no
    /// longer held here disposes it and stops.
    /// </summary>
    private WWW mPicWww;
    private WWW mPicWwwBackground;
    /// <summary>
    /// Shader property IDs, shared by all panels and set again in each Awake.
    /// </summary>
    private static int sPosterTex;
    private static int sUvOffset;
    /// <summary>
    /// Target UV offset that the background eases toward in Update.
    /// </summary>
    private Vector4 mOffset;

    private Texture2D defaultForegroundTexture;
    private Texture2D defaultBackgroundTexture;

    private void Awake()
    {
        InitializeComponents();
    }

    private void InitializeComponents()
    {
        defaultForegroundTexture = Resources.Load<Texture2D>("Textures/transparent0");
        defaultBackgroundTexture = Resources.Load<Texture2D>("Textures/card_Recommended_card_empty");
        sPosterTex = Shader.PropertyToID(POSTER_TEXTURE);
        sUvOffset = Shader.PropertyToID(UV_OFFSET);
        mOffset = mInitBackGroundUvOffset;
        mPosterBackgroundImage = transform.Find("PostImage/BackgroundImage").GetComponent<Image>();
        mPosterImage = transform.Find("PostImage/Image").GetComponent<Image>();
        // Each panel gets its own materials, so textures or offsets set on one card do not change
        // the others; OnDestroy destroys them.
        mPosterImage.material = new Material(Shader.Find("Galvorio/Default"));
        mPosterImage.material.SetTexture(sPosterTex, HomeDataManager.GetInstance().EmptyCardTexture);
        mPosterBackgroundImage.material = new Material(Shader.Find("Galvorio/Default"));
        mPosterBackgroundImage.material.SetTexture(sPosterTex, HomeDataManager.GetInstance().EmptyCardTexture);
        mTitleText = transform.Find("InfoBar/Title").GetComponent<Text>();
        mFailedIcon = transform.Find("PostImage/Image/Failed");
        // The failed icon shows until ResetData receives data.
        mFailedIcon.gameObject.SetActive(true);
        mAnimator = transform.GetComponent<Animator>();
    }

    void Update()
    {
        if (mCooldown > 0)
        {
            mCooldown -= Time.deltaTime;
        }

        // Moves deltaTime * 10 of the remaining distance each frame, about one sixth at 60 fps, so
        // the offset settles smoothly.
        var offsetNow = Vector4.Lerp(mPosterBackgroundImage.material.GetVector(sUvOffset), mOffset, Time.deltaTime * SPEED);
        mPosterBackgroundImage.material.SetVector(sUvOffset, offsetNow);
    }

    // set all textures refer to new texture sheet and local index
    public void ResetData(FeaturedCardData data = null)
    {
        VRLog.i(TAG, "┌─────────Individual panel────────" + mIndex);
        // Downloads still running are for the card's previous data: dropped here, each ends
        // without touching this card (see DownloadTexturesCoroutine).
        mPicWww = mPicWwwBackground = null;

        // Null data leaves the panel blank and unclickable; mData keeps the earlier card.
        if (data == null)
        {
            VRLog.i(TAG, "data is empty, maybe first time use vr or no network, the featured data can not be get.");
            // Set up default values
            mPosterImage.sprite = defaultSprite;
            mTitleText.text = string.Empty;
            mIsAvailable = false;
            mIsDataAvailable = false;
            SetAvailable(false);
            SetDataAvailable(false);
            return;
        }

        mFailedIcon.gameObject.SetActive(false);
        mData = data;
        FeaturedPanelAppItem featuredPanelAppItem = data.getFeaturedPanelAppItem();

        // Defaults go on first so an old card's pictures do not linger while new ones load.
        SetTextures(defaultForegroundTexture, mPosterImage);
        SetTextures(defaultBackgroundTexture, mPosterBackgroundImage);

        // In the editor no images are loaded and the title is left as it was.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            SetAvailable(true);
            SetDataAvailable(true);
            return;
        }

        // Clickable only when the item names an app detail page.
        SetAvailable(!string.IsNullOrEmpty(featuredPanelAppItem.appDetailID));
        SetDataAvailable(!string.IsNullOrEmpty(featuredPanelAppItem.appDetailID));

        if (featuredPanelAppItem.vrImgs != null && featuredPanelAppItem.vrImgs.Length > 1)
        {
            foreach (var item in featuredPanelAppItem.vrImgs)
            {
                VRLog.i(TAG, "All the vr images of this app: " + item);
            }
        }

        // Background first, then foreground; each either applies a cached texture or starts its
        // own download.
        GetForeBackTexturesFromCache(featuredPanelAppItem);
        // Passes a limit of 22 and the suffix "..." to Utils.GetLimitLengthString.
        mTitleText.text = Utils.GetLimitLengthString(featuredPanelAppItem.name, 22, "...");
    }

    /*
     * Set textures until get them from cache or the server
     */
    private void GetForeBackTexturesFromCache(FeaturedPanelAppItem featuredPanelAppItem)
    {
        GetTexturesFromUrl(GetUrlFromJson(featuredPanelAppItem, FIXED_URL_PROPERTY_BACKGROUND), mPosterBackgroundImage, false);
        GetTexturesFromUrl(GetUrlFromJson(featuredPanelAppItem, FIXED_URL_PROPERTY_FOREGROUND), mPosterImage, true);
    }

    /*
     * According to FeaturedPanelAppItem.vrImgs configured by op,
     * when it needs foreground picture, index = 2, and background picture, index = 3.
     */
    private string GetUrlFromJson(FeaturedPanelAppItem featuredPanelAppItem, int index)
    {
        if (featuredPanelAppItem == null)
        {
            VRLog.w(TAG, "featuredPanelAppItem param failed");
            return string.Empty;
        }

        string url;
        // Falls back when the index lies outside vrImgs or its slot is null: with three vrImgs,
        // index 2 reads vrImgs[2] but index 3 takes the fallback.
        if (index <= 0 || featuredPanelAppItem.vrImgs == null || index >= featuredPanelAppItem.vrImgs.Length ||
            featuredPanelAppItem.vrImgs[index] == null)
        {
            // No foreground picture gives null, which GetTexturesFromUrl treats as keeping the
            // transparent default.
            if (index == FIXED_URL_PROPERTY_FOREGROUND)
            {
                return null;
            }
            // The background falls back to the icon, then to the logo, which may itself be null.
            if (featuredPanelAppItem.icon != null)
            {
                VRLog.i(TAG, "No vrImgs found, download icon now");
                url = featuredPanelAppItem.icon;
            }
            else
            {
                VRLog.i(TAG, "No vrImgs & icon found, download logo now");
                url = featuredPanelAppItem.logo;
            }
        }
        else
        {
            VRLog.i(TAG, "vrImgs length = " + featuredPanelAppItem.vrImgs.Length + "  index = " + index);
            url = featuredPanelAppItem.vrImgs[index];
        }

        return url;
    }

    /*
     * Get the textures of both the main content and background in seconds
     */
    private void GetTexturesFromUrl(string url, Image image, bool isFront)
    {
        // A null or empty URL keeps whatever texture the image already has.
        if (string.IsNullOrEmpty(url))
        {
            VRLog.w(TAG, "Get textures from url entry param null or empty, url : " + url + ", remain the blank picture, isFront : " + isFront + ", if the front is true then this log is normal as now the foreground pictures are not all ready, usually the ICON is used rather than cross layer pictures.");
            return;
        }

        // A cache hit is applied at once and no download starts.
        Texture2D texture2D = CacheSpritesScript.Instance.GetTextureFromDictionary(url);
        if (texture2D != null)
        {
            VRLog.i(TAG, "GetTexturesFromUrl texture is good, isFront: " + isFront + ", url: " + url + ", texture" + texture2D);
            SetTextures(texture2D, image);
            return;
        }

        // The flags are raised only when no download is marked or held for that layer; the
        // coroutine starts either way.
        if (isFront)
        {
            if (!mIsDownloading && mPicWww == null)
            {
                mIsDownloading = true;
            }
        }
        else
        {
            if (!mIsDownloadingBackground && mPicWwwBackground == null)
            {
                mIsDownloadingBackground = true;
            }
        }

        StartCoroutine(DownloadTexturesCoroutine(url, image, isFront));
    }

    /*
     * Download textures directly when no cache hit
     */
    private IEnumerator DownloadTexturesCoroutine(string url, Image image, bool isFront)
    {
        VRLog.d(TAG, "Begin to download feature pic from " + url + " feature index:" + mIndex + ", isFront : " + isFront, true);

        // Each download keeps its own request: one that ResetData dropped for new card data only
        // releases it.
        WWW picWww = new WWW(url);
        if (isFront)
        {
            mPicWww = picWww;
            yield return mPicWww;
            // Replaced while loading, by ResetData or a later download for this layer, so this
            // result is discarded.
            if (picWww != mPicWww)
            {
                picWww.Dispose();
                yield break;
            }
            // Shows the failed icon; the panel keeps its default texture.
            if (mPicWww.error != null)
            {
                VRLog.d(TAG, "DownloadTexturesCoroutine failed : " + mPicWww.error, true);
                mPicWww.Dispose();
                mPicWww = null;
                mIsDownloading = false;
                mFailedIcon.gameObject.SetActive(true);
                yield break;
            }
        }
        else
        {
            mPicWwwBackground = picWww;
            yield return mPicWwwBackground;
            if (picWww != mPicWwwBackground)
            {
                picWww.Dispose();
                yield break;
            }
            if (mPicWwwBackground.error != null)
            {
                VRLog.d(TAG, "DownloadTexturesCoroutine failed : " + mPicWwwBackground.error, true);
                mPicWwwBackground.Dispose();
                mPicWwwBackground = null;
                mFailedIcon.gameObject.SetActive(true);
                yield break;
            }
        }

        Texture2D texture = isFront ? mPicWww.texture : mPicWwwBackground.texture;
        // Copied into a new texture so that Apply(true) can build mipmaps; the downloaded texture
        // is destroyed afterwards.
        Texture2D mipmapTexture = new Texture2D(texture.width, texture.height);
        mipmapTexture.SetPixels(texture.GetPixels());
        mipmapTexture.wrapMode = TextureWrapMode.Clamp;
        mipmapTexture.Apply(true);
        Destroy(texture);
        // Cached by URL, so other panels, or later resets with the same URL, skip the download.
        CacheSpritesScript.Instance.SetTextureToDictionary(url, mipmapTexture);
        // Re-enters GetTexturesFromUrl with the URL just cached, so the texture is applied through
        // its cache path.
        GetTexturesFromUrl(url, image, true);
        // Hidden again once either layer downloads.
        mFailedIcon.gameObject.SetActive(false);
        if (isFront)
        {
            mPicWww.Dispose();
            mPicWww = null;
            mIsDownloading = false;
        }
        else
        {
            mPicWwwBackground.Dispose();
            mPicWwwBackground = null;
            mIsDownloadingBackground = false;
        }
    }

    private void SetTextures(Texture2D texture, Image image)
    {
        // A null texture falls back to the transparent default.
        if (texture == null)
        {
            VRLog.w(TAG, "Set textures param null or empty");
            texture = defaultForegroundTexture;
        }

        texture.wrapMode = TextureWrapMode.Clamp;
        image.material.SetTexture(sPosterTex, texture);
        // Both the target image and the background are set back to the rest offset, so the eased
        // parallax restarts from rest.
        image.material.SetVector(sUvOffset, mInitBackGroundUvOffset);
        var offset = new Vector4(UV_OFFSET_INIT, UV_OFFSET_INIT, 0, UV_OFFSET_INIT);
        mPosterBackgroundImage.material.SetVector(sUvOffset, offset);
    }

    // 当手柄对应按住了当前卡片时调用这个方法
    public void HandleEvent(PointerEventData data)
    {
        // Only an available panel moves; this runs while the pointer holds the card.
        if (!mIsAvailable || data == null)
        {
            return;
        }

        var currentPointerRaycast = data.pointerCurrentRaycast.worldPosition;
        Transform panel = transform;
        Vector3 localScale = panel.localScale;
        float xAxis = localScale.x;
        float yAxis = localScale.y;
        // Pointer offset from the panel centre, in world units.
        Vector3 currentPointerLocalPosition = currentPointerRaycast - panel.position;
        // Vertical offset tilts about x and horizontal offset about y: a pointer 0.2 above centre
        // with rotateDelta 10 and scale 1 gives 2 degrees about x.
        transform.localRotation =
            Quaternion.Euler(new Vector3(currentPointerLocalPosition.y * rotateDelta / xAxis,
                currentPointerLocalPosition.x * rotateDelta / yAxis, 0));

        var currentOffset = new Vector4
        {
            x = UV_OFFSET_INIT + currentPointerLocalPosition.x * mainTextureOffsetDelta / xAxis,
            y = UV_OFFSET_INIT + currentPointerLocalPosition.y * mainTextureOffsetDelta / yAxis,
            z = 0,
            w = HOVER_SCALE
        };
        // Only the target changes here; Update eases the background toward it.
        mOffset = currentOffset;
    }

    // 指针进入
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!mIsAvailable)
        {
            return;
        }

        Controller3Dof.Instance.PlayHoverSound();
        mAnimator.SetBool(mIsFocusHash, true);
    }

    // 指针退出
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!mIsAvailable)
        {
            return;
        }

        mAnimator.SetBool(mIsFocusHash, false);
        ResetPanel();
    }

    public void ResetPanel()
    {
        transform.localRotation = Quaternion.identity;
        mOffset = mInitBackGroundUvOffset;
        mAnimator.SetBool(mIsFocusHash, false);
        // Jumps straight to the Hiding animator state.
        mAnimator.Play(ANIMATION_STATE_NAME);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored on unavailable panels and within 1.05 s of the last accepted click.
        if (!mIsAvailable || mCooldown > 0f)
        {
            return;
        }

        mCooldown = 1.05f;
        Controller3Dof.Instance.PlayClickSound();
        VRLog.d(TAG, "Clicked feature CardType : " + mData.GetFeaturedCardType, true);

        string packageName = mData.getFeaturedPanelAppItem().package;
        // 启动app
        HomeAppMessage homeAppMessage;
        // When the package cannot be opened, only a toast shows, and no fade or launch happens.
        bool openAppTypeResult = Utils.CanOpenType(packageName);
        if (openAppTypeResult)
        {
            // Starts the canvas fade from this card's place on the page: index 7 gives 7 % 5 = 2.
            FeaturedCanvasControllerV3.Instance.FadeOut(mIndex % CARD_NUMBER_PER_PAGE);
            // Installed apps launch natively and update their last-opened time; other apps open
            // their store page by appDetailID.
            if (ConnectAndroid.IsAppInstalled(mData.getFeaturedPanelAppItem().package))
            {
                WalleXData.GetInstance().UpdateLastOpenedTime(packageName);
                homeAppMessage = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new[] { packageName });
            }
            else
            {
                homeAppMessage = new HomeAppMessage(HomeAppMessage.TYPE_STORE, new[] { mData.getFeaturedPanelAppItem().appDetailID });
            }
            // The scene change waits CLICK_LAUNCHER_TIME, 0.5 s.
            WalleXSceneManager.Instance.ChangeToOtherApp(homeAppMessage, CLICK_LAUNCHER_TIME);
            VrUserExperienceDataReport(packageName);
        }
        else
        {
            Toast.Instance.SetText(
            ConnectAndroid.GetStringByName(TAG, "controller_connect_toast",
                Utils.IsSquareCharacter()));
            Toast.Instance.Show(2f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void SetIndex(int index)
    {
        mIndex = index;
    }

    public void SetAvailable(bool isAvailable)
    {
        mIsAvailable = isAvailable;
    }

    public bool GetAvailable()
    {
        return mIsAvailable;
    }

    /*
     * True if given click card has data
     */
    public bool GetDataAvailable()
    {
        return mIsDataAvailable;
    }

    public void FadeOut()
    {
        mAnimator.SetTrigger(mFadeOutHash);
    }

    public void FadeIn()
    {
        mAnimator.SetTrigger(mFadeInHash);
    }

    public void OnDestroy()
    {
        Destroy(mPosterImage.material);
        Destroy(mPosterBackgroundImage.material);
        // Disposes requests still pending so their loads do not outlive the panel.
        if (mPicWww != null)
        {
            mPicWww.Dispose();
            mPicWww = null;
        }
        if (mPicWwwBackground != null)
        {
            mPicWwwBackground.Dispose();
            mPicWwwBackground = null;
        }
    }

    private void SetDataAvailable(bool isDataAvailable)
    {
        mIsDataAvailable = isDataAvailable;
    }

    private void VrUserExperienceDataReport(string packageName)
    {
        // Reports only on Android, sending the click event name, the package and reportPosition.
        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReportStringData("event_click_promotion_region", packageName, reportPosition);
        }
    }
}
