/*
 * Drives a recent-video card. ResetData takes a RecentVideoItem and shows the poster cached in
 * CacheSpritesScript.mRightSprites at the serialized mIndex, downloading it on a miss. The card
 * becomes available once an item with an objId arrives. Downloaded posters are written straight
 * into that array slot, so ResetSprite and later ResetData calls reuse them. OnClick, behind a 0.5
 * s cooldown, fades the page with slot 5 and sends a video message carrying the item's fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class LastOpenedVideoPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private const string TAG = "LastOpenedVideoPanelController";

    /// <summary>
    /// Seconds a click blocks further clicks.
    /// </summary>
    private const float BUTTON_COOLDOWN = 0.5f;

    /// <summary>
    /// Slot this card passes to FeatureCanvasController.FadeOut, one past the featured slots 0–4.
    /// </summary>
    private const int LAST_OPENED_VIDEO_PANEL_INDEX = 5;
    private const float CLICK_LAUNCHER_TIME = 0.5f;

    private const string DEFAULT_VIDEO_PLAYPERCENT = "0";

    /// <summary>
    /// Set in the inspector; selects this card's mRightSprites slot.
    /// </summary>
    [SerializeField]
    private int mIndex;
    
    private Image mPosterImage;
    private Text mTitleText;
    private Text mScoreText;

    private Animator mAnimator;
    private float mCoolDown;

    private int mIsFocusHash = Animator.StringToHash("isFocus");
    private int mFadeOutHash = Animator.StringToHash("FadeOutTrigger");
    private int mFadeInHash = Animator.StringToHash("FadeInTrigger");
    private bool mIsAvailable;
    private RecentVideoItem mData;

    /// <summary>
    /// Components are found in Start, so ResetData needs Start to have run. mIsAvailable is set
    /// false only here.
    /// </summary>
    void Start()
    {
        mAnimator = transform.GetComponent<Animator>();
        mPosterImage = transform.Find("PostImage/Image").GetComponent<Image>();

        mTitleText = transform.Find("InfoBar/Title").GetComponent<Text>();
        failedIconTransform = transform.Find("PostImage/Image/Failed");
        failedIconTransform.gameObject.SetActive(false);
        mIsAvailable = false;
    }

    void Update()
    {
        if (mCoolDown > 0)
        {
            mCoolDown -= Time.deltaTime;
        }
    }

    public void ResetData(RecentVideoItem data)
    {
        // An out-of-range index or null data shows the transparent sprite and returns. mData,
        // title and availability stay as they were.
        if (mIndex >= CacheSpritesScript.Instance.mRightSprites.Length || mIndex < 0 || data == null)
        {
            mPosterImage.sprite = CacheSpritesScript.Instance.fullTransparentSprite;
            failedIconTransform.gameObject.SetActive(false);
            return;
        }
        mData = data;
        if (CacheSpritesScript.Instance.mRightSprites[mIndex] != null) 
        {
            mPosterImage.sprite = CacheSpritesScript.Instance.mRightSprites[mIndex];
            failedIconTransform.gameObject.SetActive(false);
        }
        else
        {
            // picWWW is assigned before the coroutine's first yield, which StartCoroutine reaches
            // immediately, so this guard sees any download in flight.
            if (!mIsDownloading && picWWW == null)
            {
                StartCoroutine(DownloadPicCoroutine(data.poster));
                mIsDownloading = true;
            }
        }
        // Availability is only ever raised here, so once a valid item has been shown the card
        // stays clickable. An item without objId keeps the previous title and mData's new fields.
        if(data.objId != null && data.objId.Length > 0)
        {
            mIsAvailable = true;
            mTitleText.text = data.title;
        }
    }

    private bool mIsDownloading;
    private Transform failedIconTransform;
    private WWW picWWW;

    /// <summary>
    /// Downloads the poster, stores a mipmapped sprite of it in this card's mRightSprites slot and
    /// shows it, then releases the WWW and the downloaded texture.
    /// </summary>
    private IEnumerator DownloadPicCoroutine(string url)
    {
        VRLog.d(TAG, "begin to download recent video pic from " + url + " " + "video index:" + mIndex, true);
        picWWW = new WWW(url);
        yield return picWWW;
        // On error the poster becomes half transparent with the failed icon. picWWW stays
        // referenced, so ResetData's guard starts no further download for this card; OnDestroy
        // disposes it.
        if (picWWW.error != null)
        {
            Debug.Log(picWWW.error);
            mPosterImage.sprite = CacheSpritesScript.Instance.halfTransparentSprite;
            failedIconTransform.gameObject.SetActive(true);
            yield break;
        }
        Texture2D texture = picWWW.texture;

        // Copies the pixels into a new texture so that Apply(true) builds mip levels; Mirror wrap
        // applies at the edges.
        Texture2D mipmapTexture = new Texture2D(texture.width, texture.height);
        mipmapTexture.SetPixels(texture.GetPixels());
        mipmapTexture.wrapMode = TextureWrapMode.Mirror;
        mipmapTexture.Apply(true);

        // The sprite covers the whole texture, is pivoted at its centre and uses 100 pixels per
        // unit. Writing it into the shared slot lets ResetSprite and later resets reuse it.
        CacheSpritesScript.Instance.mRightSprites[mIndex] = Sprite.Create(mipmapTexture, 
                                                                          new Rect(0, 0, texture.width, texture.height), 
                                                                          new Vector2(0.5f, 0.5f), 100);
        mPosterImage.sprite = CacheSpritesScript.Instance.mRightSprites[mIndex];
        failedIconTransform.gameObject.SetActive(false);

        picWWW.Dispose();
        picWWW = null;
        // Only the downloaded texture is destroyed; the mipmapped copy lives on inside the cached
        // sprite.
        Destroy(texture);
        texture = null;
        mipmapTexture = null;
        mIsDownloading = false;
        VRLog.d(TAG, "texture reference set to null and www released " + "video index:" + mIndex, true);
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
    /// Exit is gated the same way as enter.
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
    /// Needs an available card and an expired 0.5 s cooldown.
    /// </summary>
    public void OnClick()
    {
        if (mCoolDown > 0 || !mIsAvailable)
        {
            return;
        }
        Controller3Dof.Instance.PlayClickSound();
        mCoolDown = BUTTON_COOLDOWN;

        FeatureCanvasController.Instance.FadeOut(LAST_OPENED_VIDEO_PANEL_INDEX);
        // The payload is eight strings in fixed order: objType, objId, title, playPercent,
        // episode, boxType, boxId and playTime, with numbers converted by ToString.
        HomeAppMessage msg = new HomeAppMessage(HomeAppMessage.TYPE_VIDEO, new string[] 
                                                {
                                                mData.objType.ToString(),
                                                mData.objId,
                                                mData.title,
                                                mData.playPercent.ToString(),
                                                mData.episode,
                                                mData.boxType.ToString(),
                                                mData.boxId,
                                                mData.playTime.ToString()
                                                });
        // The launch runs after CLICK_LAUNCHER_TIME, letting the fade start first.
        WalleXSceneManager.Instance.ChangeToOtherApp(msg, CLICK_LAUNCHER_TIME);
    }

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

    public void OnImageDownloadFinished()
    {
    }

    /// <summary>
    /// Restores the poster from this card's mRightSprites slot if one is cached, and always clears
    /// mIsDownloading.
    /// </summary>
    public void ResetSprite()
    {
        if (mIndex < CacheSpritesScript.Instance.mRightSprites.Length &&
            CacheSpritesScript.Instance.mRightSprites[mIndex] != null)
        {
            mPosterImage.sprite = CacheSpritesScript.Instance.mRightSprites[mIndex];
        }
        mIsDownloading = false;
    }

    /// <summary>
    /// Disposes a WWW still referenced when the card is destroyed, including one kept after a
    /// failed download.
    /// </summary>
    public void OnDestroy()
    {
        if (picWWW != null)
        {
            picWWW.Dispose();
            picWWW = null;
        }
    }
}
