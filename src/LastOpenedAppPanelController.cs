/*
 * Drives a library card showing the WalleXData LibItems entry at the serialized mIndex.
 * ResetDataFromLibrary takes its poster from CacheSpritesScript.mFirstSprites and its title from
 * the entry, and marks the card available only when the list reaches that index. Hover and focus
 * are gated by availability. OnClick starts a 1.05 s cooldown, then switches to the setup scene
 * for a placeholder package, checks the VR service for the virtual-screen package, or fades the
 * page and launches the package natively.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LastOpenedAppPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{

    private const string TAG = "LastOpenedAppPanelController";

    /// <summary>
    /// Slot this card passes to FeatureCanvasController.FadeOut, outside the 0–4 range featured
    /// cards pass.
    /// </summary>
    private const int LAST_OPENED_APP_PANEL_INDEX = -1;
    private const float CLICK_LAUNCHER_TIME = 0.5f;

    /// <summary>
    /// Set in the inspector; indexes both mFirstSprites and LibItems.
    /// </summary>
    [SerializeField]
    private int mIndex;

    private Image mPosterImage;
    private Transform mTypeIcon;
    private Text mTitleText;
    private Text mScoreText;

    private Animator mAnimator;
    /// <summary>
    /// Seconds before another click is accepted, counted down in Update.
    /// </summary>
    private float mCoolDown;

    private int mIsFocusHash = Animator.StringToHash("isFocus");
    private int mFadeOutHash = Animator.StringToHash("FadeOutTrigger");
    private int mFadeInHash = Animator.StringToHash("FadeInTrigger");
    private bool mIsAvailable;

    void Awake()
    {
        mAnimator = transform.GetComponent<Animator>();
        mPosterImage = transform.Find("PostImage/Image").GetComponent<Image>();
        mTitleText = transform.Find("InfoBar/Title").GetComponent<Text>();
    }

    void Update()
    {
        if (mCoolDown > 0)
        {
            mCoolDown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// The poster is set before the count check, so mFirstSprites needs an entry at mIndex even
    /// when the library is shorter. For example, with two items and mIndex 3, the title is blank
    /// and the card is unavailable, but the poster still comes from mFirstSprites[3].
    /// </summary>
    public void ResetDataFromLibrary()
    {
        VRLog.d(TAG, "ResetDataFromLibrary", true);
        mPosterImage.sprite = CacheSpritesScript.Instance.mFirstSprites[mIndex];
        if (WalleXData.GetInstance().LibItems.Count > mIndex)
        {
            mTitleText.text = WalleXData.GetInstance().LibItems[mIndex].appName;
            mIsAvailable = true;
        }
        else
        {
            mTitleText.text = string.Empty;
            mIsAvailable = false;
        }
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
    /// Exit is gated too, so focus set before the card became unavailable stays set.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!mIsAvailable)
        {
            return;
        }
        mAnimator.SetBool(mIsFocusHash, false);
    }

    public void OnClick()
    {
        if (mCoolDown > 0 || !mIsAvailable)
        {
            return;
        }
        Controller3Dof.Instance.PlayClickSound();
        // The cooldown starts before the checks below, so a click rejected by them still blocks
        // clicks for 1.05 s.
        mCoolDown = 1.05f;
        // Availability was set only when LibItems had more than mIndex entries at the last reset.
        string packageName = WalleXData.GetInstance().LibItems[mIndex].packageName;
        bool canOpen = Utils.CanOpenType(packageName);
        if(!canOpen)
        {
            Toast.Instance.SetText(ConnectAndroid.GetStringByName(TAG, "controller_connect_toast",
                        Utils.IsSquareCharacter()));
            Toast.Instance.Show(2.0f);
            return;
        }
        // This placeholder entry hides the feature, library and footer canvases, then changes to
        // the setup scene instead of launching an app.
        if (packageName.Equals("package.fake.oobe"))
        {
            FeatureCanvasController.Instance.gameObject.SetActive(false);
            LibraryCanvasController.Instance.gameObject.SetActive(false);
            FooterController.Instance.gameObject.SetActive(false);
            WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName);
            return; 
        }
        if (packageName.Equals("com.galvorio.vrvirtualscreen"))
        {    
            VRLog.d(TAG, "lib panel card on click, package name is projection", true);
            // The virtual-screen package launches only when the VR service version is valid;
            // otherwise the click ends silently.
            if(!ConnectAndroid.IsVrServiceVersionValid())
            {
                return;
            }
        }
        // Fades the page, records the launch time, then opens the package after
        // CLICK_LAUNCHER_TIME.
        FeatureCanvasController.Instance.FadeOut(LAST_OPENED_APP_PANEL_INDEX);
        WalleXData.GetInstance().UpdateLastOpenedTime(packageName);
        HomeAppMessage msg = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[]{ packageName });
        WalleXSceneManager.Instance.ChangeToOtherApp(msg, CLICK_LAUNCHER_TIME);
    }

    public void FadeOut()
    {
        mAnimator.SetTrigger(mFadeOutHash);
    }

    public void FadeIn()
    {
        mAnimator.SetTrigger(mFadeInHash);
    }
}
