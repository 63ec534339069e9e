using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Hot last opened APPs panel. Including icon image, title text.
/// </summary>
public class LastOpenedAppPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IHallidayHoverEvent
{
    private const string TAG = "LastOpenedAppPanel";

    /// <summary>
    /// App image width.
    /// </summary>
    private const int APP_IMAGE_WIDTH = 210;

    /// <summary>
    /// App image height.
    /// </summary>
    private const int APP_IMAGE_HEIGHT = 118;

    /// <summary>
    /// Card description max length.
    /// </summary>
    private const int CARD_DESCRIPTION_MAX_LENGTH = 16;

    /// <summary>
    /// appItems rotate speed.
    /// </summary>
    private const int SPEED = 10;

    /// <summary>
    /// Background image cache key suffix, ex : com.galvorio.browser_back
    /// </summary>
    private const string BACK_CACHE_SUFFIX = "_back";

    /// <summary>
    /// Foreground image cache key suffix, ex : com.galvorio.browser_fore
    /// </summary>
    private const string FORE_CACHE_SUFFIX = "_fore";

    /// <summary>
    /// image poster "_PosterTex" shader textureKey.
    /// </summary>
    private const string POSTER_TEXTURE_KEY = "_PosterTex";

    /// <summary>
    /// image poster "_UvOffset" uv offset key.
    /// </summary>
    private const string POSTER_UV_KEY = "_UvOffset";

    /// <summary>
    /// Last opened app panel index
    /// </summary>
    private const int LAST_OPENED_APP_PANEL_INDEX = -1;

    /// <summary>
    /// Click to launcher app time delay.
    /// </summary>
    private const float CLICK_LAUNCHER_TIME = 0.5f;

    /// <summary>
    /// Hover to show poster scale factor.
    /// </summary>
    private const float HOVER_SCALE = 0.9f;

    [SerializeField] private int index;

    [SerializeField] private float rotateDelta;

    [SerializeField] private float mainTextureOffsetDelta;

    [SerializeField]
    [FormerlySerializedAsAttribute("packageName")]
    private string mPackageName;

    private Image posterBackgroundImage;

    private Image posterForegroundImage;

    private Texture2D transparentTexture;

    private Text titleText;

    private Animator animator;

    private bool isAvailable = false;

    // cool down for avoid multi click.
    private float coolDown = 0f;

    // Poster background image request. used for builtIn poster.
    private ResourceRequest backgroundImageRequest;

    // Poster foreground image request, used for builtIn poster.
    private ResourceRequest foregroundImageRequest;

    // store the initial center picture state
    private Quaternion initRotation;

    // Initial background uv value.
    private Vector4 initBackGroundUvOffset = new Vector4(1, 1, 0, 1);

    // target to interpolated
    private Vector4 mOffset;

    private int isFocusHash = Animator.StringToHash("isFocus");
    private int fadeOutHash = Animator.StringToHash("FadeOutTrigger");
    private int fadeInHash = Animator.StringToHash("FadeInTrigger");

    private static Dictionary<string, string> builtInBackImageMap =
        new Dictionary<string, string>()
        {
            {"package.fake.oobe", "back_oobe"},
            {"package.fake.localvideo", "back_local"}
        };

    private static Dictionary<string, string> builtInForeImageMap;

    private void Awake()
    {
        InitializeBuiltInForeImageMap();

        animator = transform.GetComponent<Animator>();
        posterBackgroundImage = transform.Find("PostImage/BackgroundImage").GetComponent<Image>();
        posterForegroundImage = transform.Find("PostImage/ForegroundImage").GetComponent<Image>();
        // Each panel gets its own material instances so that setting the poster texture or UV
        // offset on one card never changes the other cards.
        posterBackgroundImage.material = new Material(Shader.Find("Galvorio/Default"));
        posterForegroundImage.material = new Material(Shader.Find("Galvorio/Default"));
        Transform ownTransform = transform;
        titleText = ownTransform.Find("InfoBar/Title").GetComponent<Text>();
        initRotation = ownTransform.localRotation;
        transparentTexture = Resources.Load<Texture2D>("Textures/transparent0");
        // Both layers start on the transparent texture so nothing shows until SetPanelData or an
        // async load supplies a real image.
        posterForegroundImage.material.SetTexture(POSTER_TEXTURE_KEY, transparentTexture);
        posterBackgroundImage.material.SetTexture(POSTER_TEXTURE_KEY, transparentTexture);
        mOffset = initBackGroundUvOffset;
    }

    /// <summary>
    /// Initialize the built-in foreground image map according to the environment language.
    /// </summary>
    private void InitializeBuiltInForeImageMap()
    {
        // The foreground names depend on the language, so the map is rebuilt in every Awake and
        // the last panel to wake sets the shared static.
        builtInForeImageMap = new Dictionary<string, string>
        {
            { "package.fake.oobe", HomeUtils.IsChineseEnvironment() ? "img_user wizard" : "fore_oobe" },
            { "package.fake.localvideo", HomeUtils.IsChineseEnvironment() ? "img_local video" : "fore_local" }
        };
    }

    // The materials Awake made for this panel go with it.
    private void OnDestroy()
    {
        Destroy(posterBackgroundImage.material);
        Destroy(posterForegroundImage.material);
    }

    private void Update()
    {
        if (coolDown > 0)
        {
            // This can go slightly below zero, which OnClick still treats as off cooldown.
            coolDown -= Time.deltaTime;
        }

        // Async loads are polled each frame, because ResourceRequest completion is only read here.
        CheckRequests();

        // do Lerp in background texture coordinate scale
        Vector4 offsetNow = Vector4.Lerp(posterBackgroundImage.material.GetVector(POSTER_UV_KEY), mOffset, Time.deltaTime * SPEED);
        posterBackgroundImage.material.SetVector(POSTER_UV_KEY, offsetNow);
    }

    /// <summary>
    /// Set app panel data
    /// </summary>
    /// <param name="itemData">Lib item data</param>
    public void SetPanelData(LibItem itemData)
    {
        // Built-in image loads still pending are for the previous package: they are dropped, so
        // that package's image is neither cached under nor shown for this one.
        if (itemData.packageName != mPackageName)
        {
            backgroundImageRequest = null;
            foregroundImageRequest = null;
        }
        // as for last open App, should be not null
        mPackageName = itemData.packageName;

        titleText.text = Utils.GetLimitLengthString(itemData.appName, CARD_DESCRIPTION_MAX_LENGTH, "...");

        // A card uses the built-in art only when both maps list its package. Otherwise both layers
        // come from the Android icon bytes.
        if (builtInBackImageMap.ContainsKey(mPackageName) && builtInForeImageMap.ContainsKey(mPackageName))
        {
            SetBuiltInImage(builtInBackImageMap[mPackageName], true);
            SetBuiltInImage(builtInForeImageMap[mPackageName], false);
        }
        else
        {
            SetImageFromAndroid(mPackageName, true);
            SetImageFromAndroid(mPackageName, false);
        }

        // A card counts as available once it has data, so hover and click respond from then on.
        isAvailable = true;
    }

    private void SetImageFromAndroid(string packageName, bool isBackgroundIcon)
    {
        Texture2D tex = GetImageTexture(packageName, isBackgroundIcon);
        // Clamp stops the poster from tiling when the hover offset moves the UVs outside 0 to 1.
        tex.wrapMode = TextureWrapMode.Clamp;
        if (isBackgroundIcon)
        {
            posterBackgroundImage.material.SetTexture(POSTER_TEXTURE_KEY, tex);
            // Resetting the offset here snaps the new image to the resting pose instead of easing
            // from the previous card's hover offset.
            posterBackgroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
        }
        else
        {
            posterForegroundImage.material.SetTexture(POSTER_TEXTURE_KEY, tex);
            posterForegroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
        }
    }

    private void SetForegroundIconForVirtualScreen()
    {
        // Only one foreground load runs at a time. A second call while one is pending is dropped,
        // not queued.
        if (foregroundImageRequest != null)
        {
            VRLog.w(TAG, "set built in foreground image busy. Ignore");
            return;
        }

        Texture2D foreTex = CacheSpritesScript.Instance.GetCachedTexture(mPackageName + FORE_CACHE_SUFFIX);
        if (foreTex == null)
        {
            foregroundImageRequest = Resources.LoadAsync("img_vr virtual screen");
        }
        else
        {
            posterForegroundImage.material.SetTexture(POSTER_TEXTURE_KEY, foreTex);
            posterForegroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
        }
    }

    private Texture2D GetImageTexture(string packageName, bool isBackgroundIcon)
    {
        byte[] bytes = LibrarySceneBridge.GetInstance().GetAppIconStream(packageName, isBackgroundIcon);
        // When there are no bytes the shared transparent texture is returned. The caller then sets
        // Clamp on that shared object as well.
        if (bytes != null && bytes.Length > 0)
        {
            // The size is only a starting point. LoadImage resizes the texture to match the
            // decoded image.
            Texture2D texture2D = new Texture2D(APP_IMAGE_WIDTH, APP_IMAGE_HEIGHT);
            texture2D.LoadImage(bytes);
            return texture2D;
        }

        return transparentTexture;
    }

    /// <summary>
    /// Trigger when hover on this panel.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isAvailable) return;
        Controller3Dof.Instance.PlayHoverSound();
        animator.SetBool(isFocusHash, true);
    }

    /// <summary>
    /// Trigger when hover off this panel.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isAvailable) return;
        animator.SetBool(isFocusHash, false);
        RecoverInitState();
    }

    /// <summary>
    /// Handle the click event, open the App.
    /// </summary>
    public void OnClick()
    {
        VRLog.i(TAG, "OnClick");
        if (coolDown > 0f || !isAvailable)
        {
            VRLog.i(TAG, $"OnClick in cool down coolDown={coolDown} isAvailable={isAvailable}");
            return;
        }

        Controller3Dof.Instance.PlayClickSound();

        // This blocks repeat clicks for just over a second. The delay starts before the open-type
        // check, so a refused click also counts.
        coolDown = 1.05f;

        bool isOpenTypeValid = Utils.CanOpenType(mPackageName);
        if (!isOpenTypeValid)
        {
            Toast.Instance.SetText(ConnectAndroid.GetStringByName(TAG, "controller_connect_toast", Utils.IsSquareCharacter()));
            Toast.Instance.Show(2f);
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Report positions are 1-based, so index 0 is reported as 1.
            UserExperienceDataBridge.GetInstance().RequestReportStringData("event_click_recently_used_region", mPackageName, index + 1);
        }

        switch (mPackageName)
        {
            case "package.fake.oobe":
                // Built-in entries return here, so they skip the generic fade-out and native
                // launch below.
                OpenOobe();
                return;
            case "com.galvorio.vrvirtualscreen":
                // For the virtual screen package, the click goes no further unless the service
                // version check passes.
                if (!ValidateProjection()) return;
                break;
            case "package.fake.localvideo":
                OpenLocalVideo();
                return;
            default:
                break;
        }

        // The fade-out and the last-opened time update come before the scene change, so the launch
        // delay lets the fade play.
        FeaturedCanvasControllerV3.Instance.FadeOut(LAST_OPENED_APP_PANEL_INDEX);
        // update last opened time before change to other app
        WalleXData.GetInstance().UpdateLastOpenedTime(mPackageName);
        // change to other app
        HomeAppMessage homeAppMessage = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { mPackageName });
        WalleXSceneManager.Instance.ChangeToOtherApp(homeAppMessage, CLICK_LAUNCHER_TIME);
    }

    private void OpenOobe()
    {
        VRLog.i(TAG, "OpenOobe");
        FeaturedCanvasControllerV3.Instance.gameObject.SetActive(false);

        // update last opened time before change to other app
        WalleXData.GetInstance().UpdateLastOpenedTime("package.fake.oobe");
        WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName, false);
    }

    private void OpenLocalVideo()
    {
        VRLog.i(TAG, "OpenLocalVideo");
        FeaturedCanvasControllerV3.Instance.FadeOut(LAST_OPENED_APP_PANEL_INDEX);

        WalleXData.GetInstance().UpdateLastOpenedTime("package.fake.localvideo");
        HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_LOCAL_VIDEO, new string[] { string.Empty });
        WalleXSceneManager.Instance.ChangeToOtherApp(message, CLICK_LAUNCHER_TIME);
    }

    private bool ValidateProjection()
    {
        VRLog.d(TAG, "lib panel card on click, package name is projection", true);
        if (!ConnectAndroid.IsVrServiceVersionValid()) return false;
        return true;
    }

    private bool OpenOobe(string packageName)
    {
        if (packageName.Equals("package.fake.oobe"))
        {
            FeaturedCanvasControllerV3.Instance.gameObject.SetActive(false);
            WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName, false);
            return true;
        }

        return false;
    }

    public void FadeOut()
    {
        animator.SetTrigger(fadeOutHash);
    }

    public void FadeIn()
    {
        animator.SetTrigger(fadeInHash);
    }

    private void SetBuiltInImage(string resourceName, bool isBackgroundImage)
    {
        if (isBackgroundImage)
        {
            if (backgroundImageRequest != null)
            {
                VRLog.w(TAG, "Set builtIn background image busy. Ignore");
                return;
            }
            // Cached textures are keyed by package plus suffix, so a built-in image loads from
            // Resources only once per package across panels.
            Texture2D backTex = CacheSpritesScript.Instance.GetCachedTexture(mPackageName + BACK_CACHE_SUFFIX);
            if (backTex == null)
            {
                backgroundImageRequest = Resources.LoadAsync(resourceName);
            }
            else
            {
                // set the poster facing the user
                posterBackgroundImage.material.SetTexture(POSTER_TEXTURE_KEY, backTex);
                posterBackgroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
            }
        }
        else
        {
            if (foregroundImageRequest != null)
            {
                VRLog.w(TAG, "set built in foreground image busy. Ignore");
                return;
            }
            Texture2D foreTex = CacheSpritesScript.Instance.GetCachedTexture(mPackageName + FORE_CACHE_SUFFIX);
            if (foreTex == null)
            {
                foregroundImageRequest = Resources.LoadAsync(resourceName);
            }
            else
            {
                posterForegroundImage.material.SetTexture(POSTER_TEXTURE_KEY, foreTex);
                posterForegroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
            }
        }
    }

    private void CheckRequests()
    {
        if (backgroundImageRequest != null)
        {
            if (backgroundImageRequest.isDone)
            {
                // The "as" cast gives null when the asset is missing or is not a Texture2D. The
                // next line reads it without a check.
                Texture2D tex = backgroundImageRequest.asset as Texture2D;
                tex.wrapMode = TextureWrapMode.Clamp;

                // The result is cached under the current mPackageName, the package it was loaded
                // for (SetPanelData drops the load when the package changes).
                CacheSpritesScript.Instance.CacheTexture(mPackageName + BACK_CACHE_SUFFIX, tex);
                posterBackgroundImage.material.SetTexture(POSTER_TEXTURE_KEY, tex);
                posterBackgroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
                // Clearing the request lets the next SetBuiltInImage start a new load.
                backgroundImageRequest = null;
            }
        }

        if (foregroundImageRequest != null)
        {
            if (foregroundImageRequest.isDone)
            {
                Texture2D tex = foregroundImageRequest.asset as Texture2D;
                tex.wrapMode = TextureWrapMode.Clamp;
                CacheSpritesScript.Instance.CacheTexture(mPackageName + FORE_CACHE_SUFFIX, tex);

                posterForegroundImage.material.SetTexture(POSTER_TEXTURE_KEY, tex);
                posterForegroundImage.material.SetVector(POSTER_UV_KEY, initBackGroundUvOffset);
                foregroundImageRequest = null;
            }
        }
    }

    /// <summary>
    /// Do the hover interpolatedwith position.
    /// 
    /// <para>Because of using the poster, so detemine the hover effect in base of the panel background poster.</para>
    /// </summary>
    /// <param name="data"> event data.</param>
    public void HandleEvent(PointerEventData data)
    {
        if (data == null)
        {
            return;
        }

        Vector3 worldPosition = data.pointerCurrentRaycast.worldPosition;
        // The rotation divides pointer y by the x scale and pointer x by the y scale; the offset
        // below divides each pointer axis by its own scale.
        var scaleX = transform.localScale.x;
        var scaleY = transform.localScale.y;

        Vector3 pos = worldPosition - transform.position;
        // Tilt grows linearly with the pointer's distance from the panel centre. Pointer y drives
        // the X rotation and pointer x drives the Y rotation.
        transform.localRotation = Quaternion.Euler(new Vector3(pos.y * rotateDelta / scaleX, pos.x * rotateDelta / scaleY, 0));

        // only scale the  main texture
        Vector4 tempOffset = 
            new Vector4(1 + pos.x * mainTextureOffsetDelta / scaleX, 1 + pos.y * mainTextureOffsetDelta / scaleY, 0, HOVER_SCALE);
        mOffset = tempOffset;
    }

    // recover the center panel to the initial state
    private void RecoverInitState()
    {
        // Rotation snaps back at once, while the UV offset eases back through Update.
        transform.localRotation = initRotation;
        mOffset = initBackGroundUvOffset;
    }
}
