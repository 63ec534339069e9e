/*
 * Turns a JSON payload into the sorted list of library items. Items from the JSON keep their data,
 * except that the packages in HIGH_PRIORITY_REAL_CARDS get their installedTime replaced by a small
 * rank string. Two fake cards are then appended with their own rank strings, and the whole list is
 * sorted ascending by installedTime read as a long, so each ranked card sorts ahead of any item
 * whose installed time parses larger. The class also answers per-package questions used elsewhere,
 * such as whether a card can be deleted.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Util class of library
/// </summary>
public class LibraryUtil
{
    private const string TAG = "Lib_LibraryUtil";

    private const string PRIORITY_VR_VIRTUALSCREEN = "0";

    private const string PRIORITY_VR_HIMOVIE = "1";

    private const string PRIORITY_LOCAL_VIDEO = "2";

    private const string PRIORITY_OOBE = "3";

    private const string PACKAGE_OOBE = "package.fake.oobe";

    private const string PACKAGE_LOCAL_VIDEO = "package.fake.localvideo";

    private const string PACKAGE_VR_VIRTUAL_SCREEN = "com.galvorio.vrvirtualscreen";

    private const string PACKAGE_VR_HIMOVIE = "com.galvorio.himovie.vr";

    private const string LOCAL_VIDEO_APP_NAME = "local_video_name";

    private const string OPERATION_GUIDANCE_TUTORIAL = "operation_guidance_tutorial";

    // Cards can't be deleted
    private static readonly string[] CARDS_UNSUPPORT_DELETE = new string[]
    {
        PACKAGE_OOBE,
        PACKAGE_VR_VIRTUAL_SCREEN
    };

    /// <summary>
    /// Real packages whose installedTime is overwritten with their rank, so the numeric sort places
    /// them by rank rather than by real install time.
    /// </summary>
    private static readonly Dictionary<string, string> HIGH_PRIORITY_REAL_CARDS = new Dictionary<string, string>
    {
        {PACKAGE_VR_VIRTUAL_SCREEN, PRIORITY_VR_VIRTUALSCREEN},
        {PACKAGE_VR_HIMOVIE, PRIORITY_VR_HIMOVIE}
    };

    /// <summary>
    /// Cards that never come from the JSON; each is built by AddHighPriorityFakeCards with this
    /// value as its installedTime.
    /// </summary>
    private static readonly Dictionary<string, string> HIGH_PRIORITY_FAKE_CARDS = new Dictionary<string, string>
    {
        {PACKAGE_LOCAL_VIDEO, PRIORITY_LOCAL_VIDEO},
        {PACKAGE_OOBE, PRIORITY_OOBE}
    };

    private static readonly Dictionary<string, string> HIGH_PRIORITY_FAKE_CARDS_APP_NAME = new Dictionary<string, string>
    {
        {PACKAGE_LOCAL_VIDEO, LOCAL_VIDEO_APP_NAME},
        {PACKAGE_OOBE, OPERATION_GUIDANCE_TUTORIAL}
    };

    private LibraryUtil()
    {       
    }

    /// <summary>
    /// Parse json to list of LibItem
    /// </summary>
    public static List<LibItem> ParseLibraryDataFromJson(string data)
    {
        LibItemList libItemList = JsonUtility.FromJson<LibItemList>(data);
        int dataCount = libItemList.LibraryContents.Length;
        List<LibItem> libItems = new List<LibItem>(dataCount + ValueDefinition.VALUE_ONE);
        for (int i = 0; i < dataCount; i++)
        {
            LibItem item = libItemList.LibraryContents[i];
            // Dictionary lookup throws on a null key, so every parsed item needs a non-null
            // packageName.
            if (HIGH_PRIORITY_REAL_CARDS.ContainsKey(item.packageName))
            {
                item.installedTime = HIGH_PRIORITY_REAL_CARDS[item.packageName];
            }

            libItems.Add(item);
        }

        // The fake cards must be added before sorting so they land in rank order with the real
        // items.
        AddHighPriorityFakeCards(libItems);

        // For example, rank "0" for the virtual-screen card sorts before rank "1", and both sort
        // before any larger install time. List.Sort is unstable, so items with equal times can
        // come out in any order.
        libItems.Sort((LibItem x, LibItem y) => { return SortCards(x, y); });
        return libItems;
    }

    /// <summary>
    /// The card is OOBE
    /// </summary>
    public static bool IsOobeCard(string cardPackageName)
    {
        // Calling Equals on the constant means a null argument returns false instead of throwing.
        return PACKAGE_OOBE.Equals(cardPackageName);
    }

    /// <summary>
    /// The card is local video
    /// </summary>
    public static bool IsLocalVideoCard(string cardPackageName)
    {
        return PACKAGE_LOCAL_VIDEO.Equals(cardPackageName);
    }

    /// <summary>
    /// The card can be deleted
    /// </summary>
    public static bool IsCardDeletable(string cardPackageName)
    {
        // This is a linear scan of the non-deletable list, so a null or unknown package name falls
        // through and returns true.
        foreach (string unsupportDeleteCard in CARDS_UNSUPPORT_DELETE)
        {
            if (unsupportDeleteCard.Equals(cardPackageName))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Add high-priority fake cards
    /// </summary>
    private static void AddHighPriorityFakeCards(List<LibItem> libItems)
    {
        foreach (KeyValuePair<string, string> highPriorityCard in HIGH_PRIORITY_FAKE_CARDS)
        {
            string packageName = highPriorityCard.Key;
            LibItem specialCardItem = new LibItem();
            specialCardItem.packageName = packageName;
            // The display name is fetched through ConnectAndroid using the resource name mapped
            // for this package. Every key in HIGH_PRIORITY_FAKE_CARDS must also exist in
            // HIGH_PRIORITY_FAKE_CARDS_APP_NAME, or the indexer throws.
            specialCardItem.appName = ConnectAndroid.GetStringByName(TAG
                + " AddHighPriorityFakeCards() " + specialCardItem.appName,
                HIGH_PRIORITY_FAKE_CARDS_APP_NAME[packageName], true);
            specialCardItem.lastOpenedTime = LibraryUtil.PRIORITY_VR_VIRTUALSCREEN;
            specialCardItem.installedTime = highPriorityCard.Value;
            libItems.Add(specialCardItem);
        }
    }

    /// <summary>
    /// Sort cards by installed time in ascending order
    /// </summary>
    private static int SortCards(LibItem formerLibItem, LibItem latterLibItem)
    {
        // long.Parse throws FormatException unless both times are plain decimal integer strings,
        // including the rank strings.
        long formerInstalledTime = long.Parse(formerLibItem.installedTime);
        long latterInstalledTime = long.Parse(latterLibItem.installedTime);

        return formerInstalledTime.CompareTo(latterInstalledTime);
    }
}
