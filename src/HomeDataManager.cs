/*
 * Lazily created singleton that loads two card textures from Resources once, in its constructor,
 * and shares them through settable properties.
 */
using UnityEngine;


public class HomeDataManager
{
    private static HomeDataManager sInstance;

    private Texture2D mEmptyCardTexture;
    private Texture2D mEmptyCardForeTexture;

    private const string CARD_RECOMMENDED_CARD_EMPTY = "card_Recommended_card_empty";
    private const string CARD_TRANSPARENT = "transparent0";

    private HomeDataManager()
    {
        InitData();
    }

    public static HomeDataManager GetInstance()
    {
        return sInstance ?? (sInstance = new HomeDataManager());
    }

    private void InitData()
    {
        // Resources.Load gives null when no Texture2D of that name lies under a Resources folder,
        // so either property can be null.
        mEmptyCardTexture = Resources.Load<Texture2D>(CARD_RECOMMENDED_CARD_EMPTY);
        mEmptyCardForeTexture = Resources.Load<Texture2D>(CARD_TRANSPARENT);
    }

    public Texture2D EmptyCardTexture
    {
        get
        {
            return mEmptyCardTexture;
        }

        set
        {
            // Setting replaces the texture for every later caller of the shared instance.
            mEmptyCardTexture = value;
        }
    }

    public Texture2D EmptyCardForeTexture
    {
        get
        {
            return mEmptyCardForeTexture;
        }

        set
        {
            mEmptyCardForeTexture = value;
        }
    }
}
