using UnityEngine;

/// <summary>
/// Library page manager
/// </summary>
public class LibraryPageManager : MonoBehaviour
{
    private const string TAG = "Lib_LibraryPageManager";

    private const string CARD_NAME_PREFIX = "LibCard";

    private const int CARD_NUM_PER_PAGE = 16;

    [SerializeField]
    private LibraryCardManager[] mLibCards; // libcard game object prefab

    private RectTransform mPageTransform;

    private CanvasGroup mPageCanvasComponent;

    private Vector3 mPageInitPosition;

    private float mPageInitAlpha;

    private float mPageWidth;

    private void Awake()
    {
        mPageTransform = transform.GetComponent<RectTransform>();
        mPageCanvasComponent = transform.GetComponent<CanvasGroup>();

        // Position and alpha are captured before any paging animation moves the page, so the
        // Recover methods restore the values set in the scene.
        mPageInitPosition = mPageTransform.localPosition;
        mPageInitAlpha = mPageCanvasComponent.alpha;
        mPageWidth = mPageTransform.sizeDelta.x;
    }

    public void RecoverPageInitPosition()
    {
        mPageTransform.localPosition = mPageInitPosition;
    }

    public Vector3 GetPageInitPosition()
    {
        return mPageInitPosition;
    }

    public void SetPagePosition(Vector3 positionToSet)
    {
        mPageTransform.localPosition = positionToSet;
    }

    public void RecoverPageInitAlpha()
    {
        mPageCanvasComponent.alpha = mPageInitAlpha;
    }

    public float GetPageInitAlpha()
    {
        return mPageInitAlpha;
    }

    public void SetPageAlpha(float alphaToSet)
    {
        // Alpha is clamped so animation overshoot never leaves the CanvasGroup outside 0 to 1.
        mPageCanvasComponent.alpha = Mathf.Clamp(alphaToSet, 0F, 1F);
    }

    public float GetPageWidth()
    {
        return mPageWidth;
    }

    /// <summary>
    /// Set page cards available by given flag
    /// </summary>
    /// <param name="isAvailable">
    /// True, set all page cards available, otherwise, set unavailable
    /// </param>
    public void SetPageAvailable(bool isAvailable)
    {
        // Assumes mLibCards holds at least CARD_NUM_PER_PAGE entries; fewer would throw on the
        // missing slots.
        for (int i = 0; i < CARD_NUM_PER_PAGE; i++)
        {
            mLibCards[i].SetCardAvailable(isAvailable);
        }
    }

    /// <summary>
    /// Get the library card manager by card index
    /// </summary>
    /// <param name="cardLocalIndex">
    /// Local index of card in current page, range in [0, CARD_NUM_PER_PAGE)
    /// </param>
    public LibraryCardManager GetCardManager(int cardLocalIndex)
    {
        if (!IsCardIndexValid(cardLocalIndex))
        {
            return null;
        }

        return mLibCards[cardLocalIndex];
    }

    /// <summary>
    /// Present card icon by given card index and available flag
    /// </summary>
    public void PresentCard(int cardLocalIndex, CardData cardData, Texture backgroundImage, Texture foregroundImage, bool isOperatable)
    {
        if (!IsCardIndexValid(cardLocalIndex))
        {
            return;
        }

        mLibCards[cardLocalIndex].PresentCard(cardData, backgroundImage, foregroundImage, isOperatable);
        // Card objects are named LibCard1 to LibCard16, so the 0-based local index is shifted by
        // one to find the matching child.
        ActivateCard(cardLocalIndex + ValueDefinition.VALUE_ONE, true);
        mLibCards[cardLocalIndex].SetCardVisible(true);
    }

    /// <summary>
    /// Hide card icon by given card index
    /// </summary>
    public void HideCard(int cardLocalIndex)
    {
        if (!IsCardIndexValid(cardLocalIndex))
        {
            return;
        }

        // Card content is cleared before the card is hidden, so a hidden slot holds no data or
        // textures from an earlier page.
        mLibCards[cardLocalIndex].PresentCard(null, null, null, false);
        ActivateCard(cardLocalIndex + ValueDefinition.VALUE_ONE, false);
        mLibCards[cardLocalIndex].SetCardVisible(false);
    }

    /// <summary>
    /// Activate or deactivate card layer
    /// </summary>
    /// <param name="cardNameSuffixId"> card name suffix, it's for getting card transform </param>
    /// <param name="isActive"> a flag whether card layer is active </param>
    private void ActivateCard(int cardNameSuffixId, bool isActive)
    {
        // transform.Find returns null when no child has this name, and the next line then throws,
        // so every index from 1 to 16 needs a LibCard child.
        Transform card = transform.Find(CARD_NAME_PREFIX + cardNameSuffixId);
        card.gameObject.SetActive(isActive);
    }

    private bool IsCardIndexValid(int cardLocalIndex)
    {
        // Valid local indices run from 0 to 15; callers outside that range get null or a silent
        // no-op.
        return cardLocalIndex >= ValueDefinition.VALUE_ZERO && cardLocalIndex < CARD_NUM_PER_PAGE;
    }
}
