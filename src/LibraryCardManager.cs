using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Manager logic of library card
/// </summary>
public class LibraryCardManager : MonoBehaviour,
    IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IHallidayHoverEvent
{
    /// <summary>
    /// Log tag; it is also passed as the context when looking up localized strings.
    /// </summary>
    private const string TAG = "Lib_LibraryCardManager";

    /// <summary>
    /// Card texture attribute of material
    /// </summary>
    private const string CARD_TEXTURE_NAME = "_PosterTex";

    /// <summary>
    /// Card texture vector attribute of material
    /// </summary>
    private const string CARD_TEXTURE_VECTOR_NAME = "_UvOffset";

    /// <summary>
    /// Method name that SendMessageUpwards calls on parent objects when a delete is confirmed.
    /// </summary>
    private const string BROADCAST_METHOD_OF_DELETE_CARD = "DeleteCard";

    /// <summary>
    /// The max length of card description
    /// </summary>
    private const int CARD_DESCRIPTION_MAX_LENGTH = 16;

    /// <summary>
    /// Speed which the card background texture moves follow to card background texture uv offset
    /// </summary>
    private const int SPEED = 10;

    /// <summary>
    /// Time which library card starts delay from click to launch app
    /// </summary>
    private const float CLICK_LAUNCHER_TIME = 0.5f;

    /// <summary>
    /// The hover scale
    /// </summary>
    private const float HOVER_SCALE = 0.9f;

    /// <summary>
    /// The delta of rotating the card
    /// </summary>
    private const float ROTATE_DELTA = 15.0f;

    /// <summary>
    /// The delta of card texture offset
    /// </summary>
    private const float TEXTURE_OFFSET_DELTA = 0.14f;

    /// <summary>
    /// The init Uv offset value of library card texture
    /// </summary>
    private Vector4 mInitBackGroundUvOffset = new Vector4(1, 1, 0, 1);

    /// <summary>
    /// Cards start available; hover and click are ignored only after this is set to false.
    /// </summary>
    private bool mIsCardAvailable = true;

    /// <summary>
    /// Transform for libraryCardOperatePanel
    /// </summary>
    private Transform mCardOperatePanel;

    /// <summary>
    /// Transform for FunctionPanel
    /// </summary>
    private Transform mFunctionPanel;

    /// <summary>
    /// Transform for DeleteOptionPanel
    /// </summary>
    private Transform mDeleteOptionPanel;

    /// <summary>
    /// Transform of button to place card top
    /// </summary>
    private Transform mPlaceTopButton;

    /// <summary>
    /// Transform of button to delete card
    /// </summary>
    private Transform mDeleteButton;

    /// <summary>
    /// Transform of button to confirm delete card
    /// </summary>
    private Transform mDeleteConfirmButton;

    /// <summary>
    /// Transform of button to cancel delete card
    /// </summary>
    private Transform mDeleteCancelButton;

    /// <summary>
    /// Transform for CardDescriptionPanel
    /// </summary>
    private Transform mCardDescriptionPanel;

    private Image mCardForegroundImage;

    private Image mCardBackgroundImage;

    private Text mCardDescription;

    private Animator mAnimator;

    private Quaternion mInitRotation;

    private Vector4 mOffset;

    private Texture2D mTransparentTexture;

    private int mIsFocusHash = Animator.StringToHash("isFocus");

    private int mFadeInHash = Animator.StringToHash("FadeInTrigger");

    private int mFadeOutHash = Animator.StringToHash("FadeOutTrigger");

    private CardData mCardData;

    private bool mIsCardVisible;

    private bool mIsOperatable;

    /// <summary>
    /// The awake, init logic is here, to be safe
    /// </summary>
    private void Awake()
    {
        mCardForegroundImage = transform.Find("CardImagePanel/CardForegroundImage").GetComponent<Image>();
        mCardBackgroundImage = transform.Find("CardImagePanel/CardBackgroundImage").GetComponent<Image>();

        // Each image gets its own material instance, so the UV offset set on one card does not
        // move the others.
        mCardForegroundImage.material = new Material(Shader.Find("Galvorio/Default"));
        mCardBackgroundImage.material = new Material(Shader.Find("Galvorio/Default"));

        mCardOperatePanel = transform.Find("CardOperatePanel");
        mFunctionPanel = transform.Find("CardOperatePanel/IconPanel/FunctionPanel");
        mDeleteOptionPanel = transform.Find("CardOperatePanel/IconPanel/DeleteOptionPanel");

        mPlaceTopButton = transform.Find("CardOperatePanel/IconPanel/FunctionPanel/PlaceTop");
        mDeleteButton = transform.Find("CardOperatePanel/IconPanel/FunctionPanel/Delete");
        mDeleteConfirmButton = transform.Find("CardOperatePanel/IconPanel/DeleteOptionPanel/Yes");
        mDeleteCancelButton = transform.Find("CardOperatePanel/IconPanel/DeleteOptionPanel/No");
        mCardDescriptionPanel = transform.Find("CardDescriptionPanel");
        mCardDescription = transform.Find("CardDescriptionPanel/CardDescription").GetComponent<Text>();
        mAnimator = transform.GetComponent<Animator>();
        mInitRotation = transform.localRotation;
        mTransparentTexture = Resources.Load<Texture2D>("Textures/transparent0");

        ShowCardDescription(false);
        ShowFunctionPanel(false);
        ShowDeleteOptionPanel(false);

        // Start from the rest offset so Update has a defined target before any hover.
        mOffset = mInitBackGroundUvOffset;
    }

    private void Update()
    {
        // use lerp to make card texture moves smooth and natural
        // Lerps the shader UV offset toward mOffset each frame, so the background drifts after the
        // pointer instead of jumping. At 60 fps the factor is about 0.0167 * 10 = 0.167 of the
        // remaining gap per frame; below 10 fps the factor passes 1 and the value lands straight
        // on the target.
        Vector4 target = Vector4.Lerp(mCardBackgroundImage.material.GetVector(CARD_TEXTURE_VECTOR_NAME), mOffset, Time.deltaTime * SPEED);
        mCardBackgroundImage.material.SetVector(CARD_TEXTURE_VECTOR_NAME, target);
    }

    /// <summary>
    /// Present card with corresponding card data
    /// </summary>
    /// <param name="cardData">card data</param>
    /// <param name="backgroundImage">card data corresponding background texture</param>
    /// <param name="foregroundImage">card data corresponding foreground texture</param>
    /// <param name="isOperatable">the flag to indicating if it could be operated</param>
    public void PresentCard(CardData cardData, Texture backgroundImage, Texture foregroundImage, bool isOperatable)
    {
        SetCardData(cardData);
        SetCardDescription(cardData != null ? Utils.GetLimitLengthString(cardData.appName, CARD_DESCRIPTION_MAX_LENGTH, "...") : string.Empty);
        if (backgroundImage != null)
        {
            SetCardBackgroundImage(backgroundImage, Color.white);
        }
        else
        {
            // A missing image shows the transparent texture tinted fully transparent, so the slot
            // looks empty.
            SetCardBackgroundImage(mTransparentTexture, LibraryConstants.COLOR_CARD_UNABAILABLE);
        }
        if (foregroundImage != null)
        {
            SetCardForegroundImage(foregroundImage, Color.white);
        }
        else
        {
            SetCardForegroundImage(mTransparentTexture, LibraryConstants.COLOR_CARD_UNABAILABLE);
        }
        SetCardOperatable(isOperatable);
    }

    /// <summary>
    /// Gets the card data corresponding to this card
    /// </summary>
    /// <returns> card data </returns>
    public CardData GetCardData()
    {
        return mCardData;
    }

    /// <summary>
    /// Set the card data
    /// </summary>
    /// <param name="cardData"> card data </param>
    public void SetCardData(CardData cardData)
    {
        // A null value clears the card data along with the label PresentCard clears, so an
        // emptied slot keeps no app to launch or delete.
        if (cardData == null)
        {
            mCardData = null;
            return;
        }

        mCardData = cardData;
        ShowDeleteButton(cardData.couldDelete);
    }

    /// <summary>
    /// Gets the card background image texture
    /// </summary>
    /// <returns> the card background image</returns>
    public Texture GetCardBackgroundImage()
    {
        return mCardBackgroundImage.material.GetTexture(CARD_TEXTURE_NAME);
    }

    /// <summary>
    /// Gets the card foreground image texture
    /// </summary>
    /// <returns> the card foreground image </returns>
    public Texture GetCardForegroundImage()
    {
        return mCardForegroundImage.material.GetTexture(CARD_TEXTURE_NAME);
    }

    /// <summary>
    /// Sets the card background image of library card
    /// </summary>
    /// <param name="texture">card background image texture</param>
    /// <param name="color">the target color to tint</param>
    public void SetCardBackgroundImage(Texture texture, Color color)
    {
        if (texture != null)
        {
            // Clamping stops the shifted UVs from wrapping the image around its edges.
            texture.wrapMode = TextureWrapMode.Clamp;
        }
        mCardBackgroundImage.material.SetTexture(CARD_TEXTURE_NAME, texture != null ? texture : mTransparentTexture);
        // Resets the offset right away so a reused card does not lerp over from where the previous
        // texture was left.
        mCardBackgroundImage.material.SetVector(CARD_TEXTURE_VECTOR_NAME, mInitBackGroundUvOffset);
        mCardBackgroundImage.color = color;
    }

    /// <summary>
    /// Sets the card foreground image of library card
    /// </summary>
    /// <param name="texture">card foreground image texture</param>
    /// <param name="color">the target color to tint</param>
    public void SetCardForegroundImage(Texture texture, Color color)
    {
        if (texture != null)
        {
            texture.wrapMode = TextureWrapMode.Clamp;
        }
        mCardForegroundImage.material.SetTexture(CARD_TEXTURE_NAME, texture != null ? texture : mTransparentTexture);
        mCardForegroundImage.material.SetVector(CARD_TEXTURE_VECTOR_NAME, mInitBackGroundUvOffset);
        mCardForegroundImage.color = color;
    }

    /// <summary>
    /// Sets the card description of library card
    /// </summary>
    /// <param name="description">card description</param>
    public void SetCardDescription(string description)
    {
        mCardDescription.text = description;
    }

    /// <summary>
    /// Check if card is visible
    /// </summary>
    /// <returns>true for card visible, false for card invisible</returns>
    public bool IsCardVisible()
    {
        return mIsCardVisible;
    }

    /// <summary>
    /// Sets the card visible of library card
    /// </summary>
    /// <param name="isVisible">the flag to indicating if card should be visible</param>
    public void SetCardVisible(bool isVisible)
    {
        mIsCardVisible = isVisible;
    }

    /// <summary>
    /// Check if card is available
    /// </summary>
    /// <returns> true for card available, false for card unavailable </returns>
    public bool IsCardAvailable()
    {
        return mIsCardAvailable;
    }

    /// <summary>
    /// Sets the card available of library card
    /// </summary>
    /// <param name="isAvailable"> the flag to indicating if card should be available </param>
    public void SetCardAvailable(bool isAvailable)
    {
        mIsCardAvailable = isAvailable;
    }

    /// <summary>
    /// Checks if card could be operated
    /// </summary>
    /// <returns> true for card could be operated, false for card couldn't be operated </returns>
    public bool IsCardOperatable()
    {
        return mIsOperatable;
    }

    /// <summary>
    /// Sets the card operatable of library card
    /// </summary>
    /// <param name="couldOperate"> the flag to indicating if card could be operated </param>
    public void SetCardOperatable(bool couldOperate)
    {
        mIsOperatable = couldOperate;
        // Showing the operate panel also resets it to the function view with the delete
        // confirmation closed.
        mCardOperatePanel.gameObject.SetActive(couldOperate);
        ShowFunctionPanel(couldOperate);
        ShowDeleteOptionPanel(false);
    }

    /// <summary>
    /// Shows the card description
    /// </summary>
    /// <param name="isShow">true to show card description, false to hide card description</param>
    public void ShowCardDescription(bool isShow)
    {
        mCardDescriptionPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Shows the function panel for operating this card
    /// </summary>
    /// <param name="isShow">true to show function panel, false to hide function panel</param>
    public void ShowFunctionPanel(bool isShow)
    {
        mFunctionPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Shows the delete button for card
    /// </summary>
    /// <param name="couldDelete">true to show delete button, false to hide delete button</param>
    public void ShowDeleteButton(bool couldDelete)
    {
        mDeleteButton.gameObject.SetActive(couldDelete);
    }

    /// <summary>
    /// Shows the delete option panel
    /// </summary>
    /// <param name="isShow">true to show delete option panel, false to hide delete option panel</param>
    public void ShowDeleteOptionPanel(bool isShow)
    {
        mDeleteOptionPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Recovers the init state of focus and defocus
    /// </summary>
    public void RecoverInitState()
    {
        transform.localRotation = mInitRotation;
        mOffset = mInitBackGroundUvOffset;
    }

    /// <summary>
    /// on enter process for launcher
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hidden or unavailable cards ignore enter, exit, click and hover, so pages that are
        // turning or empty react to nothing.
        if (!IsCardAvailable() || !IsCardVisible())
        {
            return;
        }

        Controller3Dof.Instance.PlayHoverSound();
        ShowCardDescription(true);
        mAnimator.SetBool(mIsFocusHash, true);
    }

    /// <summary>
    /// on exit process for launcher
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!IsCardAvailable() || !IsCardVisible())
        {
            return;
        }

        mAnimator.SetBool(mIsFocusHash, false);
        ShowCardDescription(false);
        // Restores the rest rotation and UV target; Update then eases the background back rather
        // than snapping it.
        RecoverInitState();
    }

    /// <summary>
    /// on click process for launcher
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsCardAvailable() || !IsCardVisible())
        {
            return;
        }

        // Both the card data and its package name are needed to build the launch message; without
        // either, the click is ignored and no sound plays.
        if (mCardData == null || mCardData.packageName == null)
        {
            return;
        }
        Controller3Dof.Instance.PlayClickSound();
        string packageName = mCardData.packageName;

        VRLog.d(TAG, "click card, package name = " + packageName, true);
        // When this returns false the user gets a toast shown for 2 seconds and nothing launches.
        if (!Utils.CanOpenType(packageName))
        {
            Toast.Instance.SetText(ConnectAndroid.GetStringByName(TAG, "controller_connect_toast", Utils.IsSquareCharacter()));
            Toast.Instance.Show(2.0f);
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // 匹配机型下4X4区域对应的app序号
            int number = mCardData.index % LibraryConstants.LIBRARY_CARD_PER_PAGE + 1;
            UserExperienceDataBridge.GetInstance().RequestReportStringData("event_click_library_region", packageName, number);
        }

        // The setup card is a placeholder package name, so it opens a scene directly and skips the
        // app-launch message below.
        if ("package.fake.oobe".Equals(packageName))
        {
            // no need to handle launching, oobe scene will prepare itself
            VRLog.d(TAG, "jump to oobe", true);
            WalleXData.GetInstance().UpdateLastOpenedTime(packageName);
            WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName, false);
            return;
        }
        else if ("com.galvorio.vrvirtualscreen".Equals(packageName))
        {
            // check service plugin whether can playing game
            VRLog.d(TAG, "jump to vr virtual screen", true);
            // When the service check fails the click does nothing further, so no launch message is
            // sent and no last-opened time is recorded.
            if (!ConnectAndroid.IsVrServiceVersionValid())
            {
                return;
            }
        }

        HomeAppMessage data;

        if ("package.fake.localvideo".Equals(packageName))
        {
            // Local video is launched by message type with one empty argument rather than by
            // package name.
            data = new HomeAppMessage(HomeAppMessage.TYPE_LOCAL_VIDEO, new string[] { string.Empty });
        }
        else 
        {
            data = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new string[] { packageName });
        }
        VRLog.d(TAG, "set message " + data.GetMessage(), true);
        WalleXData.GetInstance().UpdateLastOpenedTime(packageName);
        // Records the open before the delayed scene change so the last-opened order already
        // includes this app.
        WalleXSceneManager.Instance.ChangeToOtherApp(data, CLICK_LAUNCHER_TIME);
    }

    /// <summary>
    /// Empty on purpose: the interfaces require these handlers, and click handling is done in
    /// OnPointerClick.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 接收halliday的射线的事件处理
    /// </summary>
    public void HandleEvent(PointerEventData data)
    {
        if (!IsCardAvailable() || !IsCardVisible())
        {
            return;
        }

        // The event system may pass a null event; without this guard the raycast read below would
        // throw.
        if (data == null)
        {
            return;
        }
        Vector3 cursorPos = data.pointerCurrentRaycast.worldPosition;

        // 横向旋转的角度和偏移量
        float scaleX = transform.localScale.x;
        float scaleY = transform.localScale.y;
        Vector3 delta = cursorPos - transform.position;
        // The pointer's vertical distance turns the card about X and its horizontal distance turns
        // it about Y, so the card tilts toward the cursor. Dividing by scale keeps the tilt the
        // same for scaled cards. Example: delta.y = 0.2 at scale 1 gives 0.2 * 15 = 3 degrees
        // about X.
        transform.localRotation = Quaternion.Euler(new Vector3(delta.y * ROTATE_DELTA / scaleY, delta.x * ROTATE_DELTA / scaleX, 0f));
        // The UV offset starts at 1 and shifts by 0.14 per unit of pointer distance; w is set to
        // HOVER_SCALE (0.9), while the resting offset keeps w at 1. Example: delta.x = 0.5 at
        // scale 1 gives x = 1 + 0.07 = 1.07.
        mOffset = new Vector4(1f + delta.x * TEXTURE_OFFSET_DELTA / scaleX, 1f + delta.y * TEXTURE_OFFSET_DELTA / scaleY, 0, HOVER_SCALE);
    }

    /// <summary>
    /// Called when place card to top button is clicked
    /// </summary>
    public void OnPlaceCardToTopClicked()
    {
        VRLog.i(TAG, "OnPlaceCardToTopClicked");
    }

    /// <summary>
    /// Called when delete card button is clicked
    /// </summary>
    public void OnDeleteCardClicked()
    {
        VRLog.i(TAG, "OnDeleteCardClicked");
        ShowFunctionPanel(false);
        ShowDeleteOptionPanel(true);
    }

    /// <summary>
    /// Called when delete card button is confirmed
    /// </summary>
    public void OnDeleteCardConfirmed()
    {
        VRLog.i(TAG, "OnDeleteCardConfirmed");
        if (mCardData != null)
        {
            ShowDeleteOptionPanel(false);
            // Sent to this object and its parents; whichever parent has a DeleteCard method
            // removes the card.
            SendMessageUpwards(BROADCAST_METHOD_OF_DELETE_CARD, mCardData);
        }
    }

    /// <summary>
    /// Called when delete card button is cancelled
    /// </summary>
    public void OnDeleteCardCancelled()
    {
        VRLog.i(TAG, "OnDeleteCardCancelled");
        ShowDeleteOptionPanel(false);
        ShowFunctionPanel(true);
    }
}
