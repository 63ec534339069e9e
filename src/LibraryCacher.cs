/*
 * Keeps two texture pools keyed by package name, one for backgrounds and one for foregrounds, and
 * every method picks its pool by the isBackground flag. Adding rejects an empty name, a null
 * texture, a key already present and a full pool. Nothing is evicted to make room, so entries stay
 * until a caller releases them. A lookup that misses returns null, and release or replace on a
 * missing key only logs. The pools hold references only, so removing an entry leaves the texture
 * itself alive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Library item card texture cache pool.
/// </summary>
public class LibraryCacher
{
    private const string TAG = "Lib_LibraryCacher";

    private const int MAXIMUM_CACHE_PAGE_NUM = 3;

    //Currently one card occupy 16x2 textures, So 3*16 = 48
    private const int CARD_TEXTURE_CACHE_POOL_SIZE = 48;
    /// <summary>
    /// The constructor argument only sets the starting capacity; the limit of 48 is enforced in
    /// AddCardTextureToCache.
    /// </summary>
    private Dictionary<string, Texture2D> mBackgroundTextureCachePool =
            new Dictionary<string, Texture2D>(CARD_TEXTURE_CACHE_POOL_SIZE);

    private Dictionary<string, Texture2D> mForegroundTextureCachePool =
            new Dictionary<string, Texture2D>(CARD_TEXTURE_CACHE_POOL_SIZE);

    public void AddCardTextureToCache(string packageName, Texture2D cardTexture, bool isBackground)
    {
        if (string.IsNullOrEmpty(packageName) || cardTexture == null)
        {
            VRLog.w(TAG, "AddToCache, param invalid");
            return;
        }

        // Checking first keeps Dictionary.Add from throwing on a duplicate key, and the texture
        // already stored is kept.
        if (IsCardTextureInCache(packageName, isBackground))
        {
            VRLog.i(TAG, "AddToCache, already in cache pool, no need re-add : " + GetCardTextureInfo(packageName, isBackground));
            return;
        }

        if (isBackground)
        {
            // Each pool is counted on its own, so up to 48 backgrounds and 48 foregrounds can be
            // held at once.
            if (mBackgroundTextureCachePool.Count >= CARD_TEXTURE_CACHE_POOL_SIZE)
            {
                VRLog.w(TAG, "AddToCache, background cache pool full, not allow to add : " + packageName);
                return;
            }
            mBackgroundTextureCachePool.Add(packageName, cardTexture);
        }
        else
        {
            if (mForegroundTextureCachePool.Count >= CARD_TEXTURE_CACHE_POOL_SIZE)
            {
                VRLog.w(TAG, "AddToCache, foreground cache pool full, not allow to add : " + packageName);
                return;
            }
            mForegroundTextureCachePool.Add(packageName, cardTexture);
        }
    }

    /// <summary>
    /// Returns null when the package has no texture on the chosen side.
    /// </summary>
    public Texture2D GetCardTextureFromCache(string packageName, bool isBackground)
    {
        if (!IsCardTextureInCache(packageName, isBackground))
        {
            VRLog.w(TAG, "GetFromCache, cache not contain : " + GetCardTextureInfo(packageName, isBackground));
            return null;
        }

        return isBackground ? mBackgroundTextureCachePool[packageName] : mForegroundTextureCachePool[packageName];
    }

    public void ReleaseCardTextureFromCache(string packageName, bool isBackground)
    {
        if (!IsCardTextureInCache(packageName, isBackground))
        {
            VRLog.i(TAG, "ReleaseFromCache, not in cache pool, no need release : " + GetCardTextureInfo(packageName, isBackground));
            return;
        }

        if (isBackground)
        {
            mBackgroundTextureCachePool.Remove(packageName);
        }
        else
        {
            mForegroundTextureCachePool.Remove(packageName);
        }
    }

    /// <summary>
    /// Only an existing entry can be replaced. Remove then Add leaves the count unchanged, so this
    /// works even when the pool is full.
    /// </summary>
    public void ReplaceCardTextureInCache(string packageName, Texture2D cardTextureToReplace, bool isBackground)
    {
        if (!IsCardTextureInCache(packageName, isBackground))
        {
            VRLog.i(TAG, "ReplaceInCache, not in cache pool, could not replace origin texture : " + GetCardTextureInfo(packageName, isBackground));
            return;
        }
        // A null replacement is ignored and the old texture stays.
        if (cardTextureToReplace == null)
        {
            return;
        }
        if (isBackground)
        {
            mBackgroundTextureCachePool.Remove(packageName);
            mBackgroundTextureCachePool.Add(packageName, cardTextureToReplace);
        }
        else
        {
            mForegroundTextureCachePool.Remove(packageName);
            mForegroundTextureCachePool.Add(packageName, cardTextureToReplace);
        }
    }

    public bool IsCardTextureInCache(string packageName, bool isBackground)
        => isBackground ? mBackgroundTextureCachePool.ContainsKey(packageName) : mForegroundTextureCachePool.ContainsKey(packageName);

    public int GetCachePoolSize(bool isBackground) => isBackground ? mBackgroundTextureCachePool.Count : mForegroundTextureCachePool.Count;

    private string GetCardTextureInfo(string packageName, bool isBackground)
    {
        // Name and side are joined with no separator, e.g. "a.b" with background gives
        // "a.bbackground texture".
        return packageName + (isBackground ? "background" : "foreground") + " texture";
    }
}
