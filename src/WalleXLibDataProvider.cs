/*
 * Builds the two card lists behind the library and recent-apps views from the same library JSON,
 * adding fake OOBE and local-video cards that the JSON does not contain. Four packages get fixed
 * priorities. For the recent-apps list, their last-opened times are merged with times stored in
 * PlayerPrefs under opened_time_<package>, the key WalleXData.UpdateLastOpenedTime also writes. On
 * the first entry those four are instead given times just past now, spaced by priority. Loading
 * the recent-apps list also consumes WalleXData's LocalVideoOpened flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WalleXLibDataProvider
{
    /// <summary>
    /// Maps each prioritized package to a small number. It is used as the saved-time default and as
    /// the offset added to the current time on first entry, so a higher number gives a later time.
    /// </summary>
    private static readonly Dictionary<string, int> HIGH_PRIORITY_CARDS;

    static WalleXLibDataProvider()
    {
        Dictionary<string, int> packages = new Dictionary<string, int>();

        packages.Add("com.galvorio.himovie.vr", PRIORITY_VR_HIMOVIE);
        packages.Add("com.galvorio.vrvirtualscreen", PRIORITY_VR_VIRTUALSCREEN);
        packages.Add("package.fake.localvideo", PRIORITY_LOCAL_VIDEO);
        packages.Add("package.fake.oobe", PRIORITY_OOBE);

        HIGH_PRIORITY_CARDS = packages;
    }

    private const string TAG = "WalleXLibDataProvider";

    private const int PRIORITY_VR_HIMOVIE = 4;
    private const int PRIORITY_VR_VIRTUALSCREEN = 3;
    private const int PRIORITY_LOCAL_VIDEO = 2;
    private const int PRIORITY_OOBE = 1;

    public void LoadLibrary()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ConnectAndroid.RequestLibrary();
        }
    }

    private void AddOOBEFakeCard(List<LibItem> cards)
    {
        // OOBE card should be inserted
        LibItem item = new LibItem();
        item.appName = ConnectAndroid.GetStringByName(TAG + " AddOOBEFakeCard() " + item.appName, "operation_guidance_tutorial", true); // localization
        item.packageName = "package.fake.oobe";
        // With no stored time the card gets "1", its priority, so it sorts as opened long ago
        // until it is first stamped.
        item.lastOpenedTime = PlayerPrefs.GetString("opened_time_package.fake.oobe", PRIORITY_OOBE.ToString());
        item.installedTime = 0.ToString();
        cards.Add(item);
    }

    private void AddLocalVideoFakeCard(List<LibItem> cards)
    {
        LibItem item = new LibItem();
        item.appName = ConnectAndroid.GetStringByName(TAG + " AddLocalVideoFakeCard() " + item.appName, "local_video_name", true);
        item.packageName = "package.fake.localvideo";
        item.lastOpenedTime = PlayerPrefs.GetString("opened_time_package.fake.localvideo", PRIORITY_LOCAL_VIDEO.ToString());
        item.installedTime = 0.ToString();
        cards.Add(item);
    }

    /// <summary>
    /// Runs only when the local video card was opened since the last load. The video app's received
    /// time is replaced by its stored time, or "4" when none is stored, and the flag is cleared so
    /// this happens once.
    /// </summary>
    private void TamperVideoCardTime(LibItem libItem)
    {
        if (libItem.packageName.Equals("com.galvorio.himovie.vr") && WalleXData.GetInstance().LocalVideoOpened)
        {
            libItem.lastOpenedTime = PlayerPrefs.GetString("opened_time_com.galvorio.himovie.vr", PRIORITY_VR_HIMOVIE.ToString());
            WalleXData.GetInstance().LocalVideoOpened = false;
        }
    }

    /// <summary>
    /// The JSON's items come first in the list, then the two fake cards, and everything is sorted
    /// by Utils.CompareTime. Their PlayerPrefs times are not merged here, unlike the recent-apps
    /// list.
    /// </summary>
    public List<LibItem> OnLibraryLoadSuccess(string data)
    {
        List<LibItem> cards = new List<LibItem>();
        LibItemList libItems = JsonUtility.FromJson<LibItemList>(data);
        for (int i = 0; i < libItems.LibraryContents.Length; i++)
        {
            cards.Add(libItems.LibraryContents[i]);
        }

        AddOOBEFakeCard(cards);
        AddLocalVideoFakeCard(cards);

        cards.Sort((LibItem x, LibItem y) =>
        {
            return Utils.CompareTime(x, y);
        });

        for (int i = 0; i < cards.Count; i++)
        {
            VRLog.i(TAG, "vr library item with time: " + cards[i].packageName + " " + cards[i].lastOpenedTime + " " + cards[i].installedTime);
        }

        return cards;
    }

    public List<LibItem> OnLastOpenedAppLoadSuccess(string data)
    {
        List<LibItem> cards = new List<LibItem>();
        LibItemList libItems = JsonUtility.FromJson<LibItemList>(data);
        for (int i = 0; i < libItems.LibraryContents.Length; i++)
        {
            TamperVideoCardTime(libItems.LibraryContents[i]);

            cards.Add(libItems.LibraryContents[i]);
        }

        AddOOBEFakeCard(cards);
        AddLocalVideoFakeCard(cards);

        // The first-entry flag is read once before the loop and cleared only after every card is
        // processed.
        bool isFirstTimeEnterLastOpenApp = LastOpenedAppBridge.GetInstance().IsFirstTimeEnterLastOpenApp();
        long current = ConnectAndroid.GetMilliseconds();
        for (int i = 0; i < cards.Count; i++)
        {
            LibItem card = cards[i];
            string packageName = card.packageName;
            if (isFirstTimeEnterLastOpenApp)
            {
                if (HIGH_PRIORITY_CARDS.ContainsKey(packageName))
                {
                    // Spaces the four cards by their priority. With current = 1000 they get 1004,
                    // 1003, 1002 and 1001, and those values are persisted.
                    string newLastOpenedTime = (current + HIGH_PRIORITY_CARDS[packageName]).ToString();
                    PlayerPrefs.SetString("opened_time_" + packageName, newLastOpenedTime);
                    card.lastOpenedTime = newLastOpenedTime;
                }
            }
            else
            {
                if (HIGH_PRIORITY_CARDS.ContainsKey(packageName))
                {
                    string receivedLastOpenedTime = card.lastOpenedTime;
                    // When nothing is stored, the priority number is the saved default.
                    string savedLastOpenedTime = PlayerPrefs.GetString("opened_time_" + packageName, HIGH_PRIORITY_CARDS[packageName].ToString());
                    // Compared as numbers, so a real millisecond time outranks the short defaults.
                    string larger = long.Parse(receivedLastOpenedTime) >= long.Parse(savedLastOpenedTime) ? receivedLastOpenedTime : savedLastOpenedTime;
                    PlayerPrefs.SetString("opened_time_" + packageName, larger);
                    card.lastOpenedTime = larger;
                }
            }
        }

        if (isFirstTimeEnterLastOpenApp)
        {
            LastOpenedAppBridge.GetInstance().SetFirstTimeEnterLastOpenApp(false);
        }

        cards.Sort((LibItem x, LibItem y) =>
        {
            return Utils.CompareTime(x, y);
        });

        for (int i = 0; i < cards.Count; i++)
        {
            VRLog.i(TAG, "vr last opened item with time: " + cards[i].packageName + " " + cards[i].lastOpenedTime);
        }

        return cards;
    }
}
