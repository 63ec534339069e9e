using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data manager of library
/// </summary>
public class LibraryDataManager
{
    private const string TAG = "Lib_LibraryDataManager";

    /// <summary>
    /// Singleton of this class
    /// </summary>
    private static LibraryDataManager sInstance;

    /// <summary>
    /// Card datas of library
    /// </summary>
    private List<CardData> mCardDatas = new List<CardData>();

    private Texture2D mOobeBackgroundTexture;

    private Texture2D mOobeForegroundTexture;

    private Texture2D mLocalVideoBackgroundTexture;

    private Texture2D mLocalVideoForegroundTexture;

    private Texture2D mTransparentTexture;

    /// <summary>
    /// Initializes a new instance of the <see cref="LibraryDataManager">LibraryDataManager</see> class
    /// </summary>
    private LibraryDataManager()
    {
        mOobeBackgroundTexture = Resources.Load<Texture2D>("back_oobe");
        mOobeForegroundTexture = Resources.Load<Texture2D>("fore_oobe");
        mLocalVideoBackgroundTexture = Resources.Load<Texture2D>("back_local");
        mLocalVideoForegroundTexture = Resources.Load<Texture2D>("fore_local");
        mTransparentTexture = Resources.Load<Texture2D>("Textures/transparent0");
    }

    /// <summary>
    /// Singleton of library data manager.
    /// </summary>
    /// <returns>Instance of library data manager</returns>
    public static LibraryDataManager GetInstance()
    {
        // Lazily created and not locked, so it assumes access from the main thread only, which the
        // Resources calls in the constructor need anyway.
        if (sInstance == null)
        {
            sInstance = new LibraryDataManager();
        }

        return sInstance;
    }

    /// <summary>
    /// Loads the library data, it will call native method to load package informations
    /// </summary>
    public void LoadLibraryData()
    {
        switch (Application.platform)
        {
            // Only Android loads data. On other platforms the list stays as it is, empty unless
            // set elsewhere.
            case RuntimePlatform.Android:
                LibrarySceneBridge.GetInstance().LoadLibraryData();
                break;
        }
    }

    /// <summary>
    /// Receiver of library data, called by native method
    /// It parses the json info and sets those info to this class
    /// </summary>
    /// <param name="data">data of package info formatted in json from native</param>
    public void OnLibraryDataLoaded(string data)
    {
        List<LibItem> libItems = LibraryUtil.ParseLibraryDataFromJson(data);
        SetCardDatas(libItems);
    }

    /// <summary>
    /// Gets the card datas of library
    /// </summary>
    /// <returns> Card datas of library </returns>
    public List<CardData> GetCardDatas()
    {
        return mCardDatas;
    }

    /// <summary>
    /// Gets CardData from LibItem list
    /// </summary>
    /// <returns> Card datas of from libItems </returns>
    public List<CardData> GetCardDatasFromLibItems(List<LibItem> libItems, bool isDefaultOrder)
    {
        if (libItems == null)
        {
            return null;
        }

        int length = libItems.Count;
        List<CardData> tmpDatas = new List<CardData>(length);

        tmpDatas.Clear();
        for (int i = 0; i < length; i++)
        {
            LibItem libItem = libItems[i];

            if (libItem == null)
            {
                continue;
            }

            CardData data = new CardData();

            // The index comes from the position in the source list, so skipped null items leave
            // gaps in the index numbers.
            data.index = i; // 记录从0开始
            data.packageName = libItem.packageName;
            data.appName = libItem.appName;
            data.installedTime = libItem.installedTime;
            data.cardDescription = libItem.packageName;
            data.couldDelete = LibraryUtil.IsCardDeletable(libItem.packageName);
            tmpDatas.Add(data);
        }

        if (isDefaultOrder)
        {
            return tmpDatas;
        }
        // Reverses in place after indices are set, so the indices still follow the source order,
        // not the display order.
        tmpDatas.Reverse();

        return tmpDatas;
    }

    /// <summary>
    /// Sets the card datas
    /// </summary>
    /// <param name="libItems">Package data from native</param>
    public void SetCardDatas(List<LibItem> libItems)
    {
        // Throws on a null list, unlike GetCardDatasFromLibItems. It replaces the whole list
        // rather than merging into it.
        int length = libItems.Count;
        mCardDatas = new List<CardData>(length);

        for (int i = 0; i < length; i++)
        {
            LibItem libItem = libItems[i];

            if (libItem == null)
            {
                continue;
            }

            CardData data = new CardData();

            // The index keeps the source position even when null items are skipped, and the card's
            // page slot is derived from it.
            data.index = i; // 记录从0开始
            data.packageName = libItem.packageName;
            data.appName = libItem.appName;
            data.installedTime = libItem.installedTime;
            data.cardDescription = libItem.packageName;
            data.couldDelete = LibraryUtil.IsCardDeletable(libItem.packageName);
            mCardDatas.Add(data);
        }
    }

    /// <summary>
    /// Gets the textures of card image of package, bitmaps will be filled in to those texture
    /// </summary>
    /// <returns> the textures of card image of package </returns>
    /// <param name="packageName">package name of card</param>
    /// <param name="isBackgroundIcon">the flag to indicating if texture should be filled in bitmap of background</param>
    public Texture2D GetCardImageTexture(string packageName, bool isBackgroundIcon)
    {
        // Built-in cards use bundled textures and skip the native icon fetch.
        if (LibraryUtil.IsOobeCard(packageName))
        {
            return isBackgroundIcon ? mOobeBackgroundTexture : mOobeForegroundTexture;
        }
        else if (LibraryUtil.IsLocalVideoCard(packageName))
        {
            return isBackgroundIcon ? mLocalVideoBackgroundTexture : mLocalVideoForegroundTexture;
        }

        byte[] imageBytes = GetCardImageStream(packageName, isBackgroundIcon);

        if (imageBytes != null && imageBytes.Length > 0)
        {
            // The starting size is only a placeholder, since LoadImage resizes the texture to the
            // decoded image. A new texture is created on every call.
            Texture2D texture = new Texture2D(LibraryConstants.LIBRARY_CARD_WIDTH, LibraryConstants.LIBRARY_CARD_HEIGHT);
            texture.LoadImage(imageBytes);
            return texture;
        }

        // A null or empty icon falls back to the shared transparent texture.
        return mTransparentTexture;
    }

    /// <summary>
    /// Gets the card image stream of package
    /// It calls native method to generate image stream
    /// </summary>
    /// <returns> the stream of card image </returns>
    /// <param name="packageName">package name of card</param>
    /// <param name="isBackgroundIcon">the flag to indicating if texture should be filled in bitmap of background</param>
    private byte[] GetCardImageStream(string packageName, bool isBackgroundIcon)
    {
        return LibrarySceneBridge.GetInstance().GetAppIconStream(packageName, isBackgroundIcon);
    }
}
