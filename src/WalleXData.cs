/*
 * Keeps launcher-wide state in one lazily created instance whose constructor runs Init once. Init
 * reads first-run preferences from PlayerPrefs, asks the Android bridge for handedness, device
 * UUID and permission flags, and then requests the app library. Public entry points feed data back
 * in: OnLibraryResponse fills the library and recent-app lists through WalleXLibDataProvider,
 * SaveDataToWallexData and SetRecentVideoHttpResponse parse JSON into the featured and
 * recent-video lists, and UpdateLastOpenedTime re-sorts recent apps after a launch. The
 * update-notification text built by AddUpdatePackageInfo decides what
 * GetShouldUpdateNotificationPanelDisplayOrNot writes to a shared preference. The remaining
 * members are flags and PlayerPrefs-backed preferences.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using HVRCORE;

public class WalleXData
{
    /// <summary>
    /// The single instance, created on the first GetInstance call; there is no locking around its
    /// creation.
    /// </summary>
    private static WalleXData sInstance = null;

    /// <summary>
    /// Tracks which scene, home view and OOBE page the launcher is on. It is exposed as a public
    /// field, so callers can assign its properties in place; a property returning the struct would
    /// hand them a copy instead.
    /// </summary>
    public struct CurrentState
    {
        private string sceneName;
        private int homeType;
        private int oobePage;
        public string SceneName
        {
            get
            {
                return sceneName;
            }

            set
            {
                sceneName = value;
            }
        }

        public int HomeType
        {
            get
            {
                return homeType;
            }

            set
            {
                homeType = value;
            }
        }

        public int OobePage
        {
            get
            {
                return oobePage;
            }

            set
            {
                oobePage = value;
            }
        }
    }

    public const int CURRENT_STATE_HOME = 0;
    public const int CURRENT_STATE_LIBRARY = 1;

    /// <summary>
    /// Added to a string's length to reach its last SUBSTRING_LENGTH characters: a 36-character
    /// UUID gives Substring(32, 4).
    /// </summary>
    private const int START_INDEX = -4;
    private const int SUBSTRING_LENGTH = 4;
    /// <summary>
    /// Minimum vrservice version name, read as an integer, at which CheckServiceSupportDynamicList
    /// returns true.
    /// </summary>
    private const int VRSERVICE_VER_DYNAMIC_LIST = 905201;
    private const int PERSISTENCE_KEY_SHOW = 1;
    private const int PERSISTENCE_KEY_HIDE = 0;

    private const string TAG = "WalleXData";
    private const int FIRST_LOGIC_TAB_PAGE = 0;
    private const int SECOND_LOGIC_TAB_PAGE = 1;
    private const int THIRD_LOGIC_TAB_PAGE = 2;

    private const int NOTIFICATION_CALL_VRSETUPWIZARD = 1;
    private const int NOTIFICATION_DONT_CALL_VRSETUPWIZARD = 0;
    private const int KEY_ON = 1;
    private const int KEY_OFF = 0;
    private const string FONT_NAME = "HYQiHei-55S";

    private const string SCENE_INIT_NAME = "HomeScene";
    private const int STATE_INIT_NAME = 0;

    private const int PARAM_ERROR = -1;

    private const int CONNECT_DB_ERROR = -1;

    private const int FIRST_TIME_USE = 0;

    /// <summary>
    /// Printed in place of the UUID in logs, so only the UUID's last four characters appear after
    /// it.
    /// </summary>
    private const string NUMBER_HIDDEN = "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxx";

    /// <summary>
    /// Bulleted list of app names built by AddUpdatePackageInfo, one "• name\n" line each. Blank or
    /// null means no update panel is shown.
    /// </summary>
    public string mAppString = string.Empty;

    private string mJumpType = string.Empty;
    private string mJumpTypeWithUseState = string.Empty;
    private string mRequestSource = string.Empty;
    private string mJumpExtraParam = string.Empty;

    public string mYoukuGuid;
    public string mHelmetUuid;

    private string mUpdateInfoHttpResponse = string.Empty;
    private string mFeaturedPanelVideoHttpResponse = string.Empty;

    /// <summary>
    /// Set in Init to HomeScene, home type 0 and the first OOBE page.
    /// </summary>
    public CurrentState mCurrentState;

    private bool mIsOnStartAnimationFirstUse;
    private bool mIsLeftHandOn;
    private bool mNeedShowTitle;
    private bool mNeedUpgradeCable;
    private bool mNeedShowOOBE;
    private bool mNeedShowPhoneOobe;
    private bool mNeedShowNoloOobe;
    private bool mDontDisturbMode;
    private bool mNeedShowProjectionTips;
    private bool mNeedShowWarningInfo;
    private bool mNeedShowLogoAnimation;
    private bool mIsHandlingPhoneInLauncher;

    private FeaturedCardData[] mFeaturedCards;
    private List<FeaturedPanelVideoItem> mVideosPageList = new List<FeaturedPanelVideoItem>();
    private List<FeaturedPanelAppItem> mGamesPageList = new List<FeaturedPanelAppItem>();
    private List<FeaturedPanelAppItem> mAppsPageList = new List<FeaturedPanelAppItem>();
    private List<RecentVideoItem> mLastOpenedVideos;
    private List<LibItem> mLibItems;
    private List<LibItem> mLastOpenedAppItems;
    private WalleXLibDataProvider mWalleXLibDataProvider;

    /// <summary>
    /// Starts true and is only read and written through NeedNotifyInitializeVrParams.
    /// </summary>
    private bool mNeedNotifyInitializeVrParams = true;

    private Font mQiHeiFont;
    private int mProjectionAppAvailable;
    private string mRecentVideoHttpResponse = string.Empty;

    private int mLauncherVersionCode;
    private int mNoloOobeStep;
    private bool mNoloPermissionHandled;
    private bool mLocalVideoOpened;

    private WalleXData()
    {
        Init();
    }

    /// <summary>
    /// Creates the instance on first use, which runs Init and its Android queries. Every later call
    /// returns that same object.
    /// </summary>
    public static WalleXData GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new WalleXData();
        }
        return sInstance;
    }

    public List<FeaturedPanelVideoItem> GetVideosPageList()
    {
        return mVideosPageList;
    }

    public List<FeaturedPanelAppItem> GetGamesPageList()
    {
        return mGamesPageList;
    }

    public List<FeaturedPanelAppItem> GetAppsPageList()
    {
        return mAppsPageList;
    }

    public Font GetFontResources()
    {
        return mQiHeiFont;
    }

    /// <summary>
    /// Only issues the request. Results arrive later through OnLibraryResponse, and on non-Android
    /// platforms nothing is requested.
    /// </summary>
    public void CheckPackageFromAndroid()
    {
        this.mWalleXLibDataProvider.LoadLibrary();
    }

    public void Init()
    {
        mQiHeiFont = Resources.Load<Font>(FONT_NAME);
        mNeedShowTitle = false;
        mNeedShowLogoAnimation = true;
        mIsOnStartAnimationFirstUse = true;
        // Both OOBE preferences default to on when never stored, so a fresh install starts with
        // them set before the controller check narrows them.
        mNeedShowOOBE = PlayerPrefs.GetInt("needShowOOBE", KEY_ON) == KEY_ON;
        mNeedShowPhoneOobe = PlayerPrefs.GetInt("needShowPhoneOOBE", KEY_ON) == KEY_ON;
        // Off Android the controller is treated as not a phone, so the phone OOBE flag ends false
        // and the regular flag follows its preference.
        bool phoneControllerOn = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            phoneControllerOn = HVRPluginCore.IsPhoneController();
        }
        // At most one of the two OOBE flags stays true: regular OOBE for non-phone controllers,
        // phone OOBE for phone controllers.
        mNeedShowOOBE = mNeedShowOOBE && !phoneControllerOn;
        mNeedShowPhoneOobe = mNeedShowPhoneOobe && phoneControllerOn;
        // Outside the editor this constructor never sets mNeedShowProjectionTips, so it keeps its
        // default of false.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // reset the preference to always show the tips
            PlayerPrefs.SetInt("needShowProjectionTips", KEY_ON);
            mNeedShowProjectionTips = PlayerPrefs.GetInt("needShowProjectionTips", KEY_ON) == KEY_ON;
        }
        mNeedShowWarningInfo = NeedDeclarePermission();
        mNeedUpgradeCable = true;
        // Left-hand mode is on only when the settings request returns exactly 1; any other value
        // means right hand.
        mIsLeftHandOn = 1 == ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_LEFT_HAND, 0);
        // The provider must exist before CheckPackageFromAndroid runs further down, because that
        // call goes through it.
        mFeaturedCards = new FeaturedCardData[Define.FEATURED_CARD_MAX];
        mLastOpenedVideos = new List<RecentVideoItem>();
        mLibItems = new List<LibItem>();
        mWalleXLibDataProvider = new WalleXLibDataProvider();

        mCurrentState.SceneName = SCENE_INIT_NAME;
        mCurrentState.HomeType = STATE_INIT_NAME;
        mCurrentState.OobePage = FIRST_LOGIC_TAB_PAGE;

        // The UUID is queried first and only stored anew when the query returns an empty string; a
        // null result skips StoreUuid.
        HelmetUuid = ConnectAndroid.QueryUuid();
        // The length check guards Substring, which would throw for strings of four characters or
        // fewer.
        if (!string.IsNullOrEmpty(HelmetUuid) && HelmetUuid.Length > SUBSTRING_LENGTH)
        {
            VRLog.i(TAG, "helmetUuid query : " + NUMBER_HIDDEN + HelmetUuid.Substring(HelmetUuid.Length + START_INDEX, SUBSTRING_LENGTH));
        }
        if (HelmetUuid == string.Empty)
        {
            HelmetUuid = ConnectAndroid.StoreUuid();
        }
        if (!string.IsNullOrEmpty(HelmetUuid) && HelmetUuid.Length > SUBSTRING_LENGTH)
        {
            VRLog.i(TAG, "helmetUuid after check if uuid is empty : " + NUMBER_HIDDEN + HelmetUuid.Substring(HelmetUuid.Length + START_INDEX, SUBSTRING_LENGTH));
        }
        // Built after the UUID lookup so it includes the final UUID. With a null UUID only the
        // prefix remains.
        mYoukuGuid = "YoukuGalvorio" + mHelmetUuid;

        CheckPackageFromAndroid();
        LibraryDataManager.GetInstance().LoadLibraryData();
    }

    /// <summary>
    /// Reports whether a permission declaration is still needed. If the device is exempt from the
    /// common declaration, it marks that declaration confirmed and needs only the carrier
    /// confirmation. Otherwise either missing confirmation triggers it. Example: not exempt, common
    /// confirmed, carrier not confirmed gives true.
    /// </summary>
    private bool NeedDeclarePermission()
    {
        bool isFreeOfCommonPermissionDeclare = ConnectAndroid.IsFreeOfCommonPermissionDeclare();
        if (isFreeOfCommonPermissionDeclare)
        {
            ConnectAndroid.SetPermissionConfirm(true);
        }
        return (isFreeOfCommonPermissionDeclare && !ConnectAndroid.GetCarrierPermissionConfirm()) || (!isFreeOfCommonPermissionDeclare && (!ConnectAndroid.GetPermissionConfirm() || !ConnectAndroid.GetCarrierPermissionConfirm()));
    }

    /// <summary>
    /// Copies the jump parameters from the bridge into fields read through JumpType, JumpExtraParam
    /// and RequestSource. RequestSource has no setter, so this is its only writer.
    /// </summary>
    public void GetDataFromAndroid()
    {
        mJumpType = ConnectAndroid.GetJumpType();
        mJumpExtraParam = ConnectAndroid.GetJumpExtraParam();
        mRequestSource = ConnectAndroid.GetRequestSource();
    }

    public void UpdateJumpTypeWithUseState()
    {
        mJumpTypeWithUseState = ConnectAndroid.GetJumpTypeWithUseState();
    }

    /// <summary>
    /// Stamps the current time on the first recent-app entry whose package matches, then re-sorts
    /// the list. Unknown packages and editor runs change nothing. mLastOpenedAppItems is only
    /// filled by OnLibraryResponse, so that must have run first.
    /// </summary>
    public void UpdateLastOpenedTime(string packageName)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        int updateIndex = -1;
        for (int i = 0; i < mLastOpenedAppItems.Count; i++)
        {
            if (mLastOpenedAppItems[i].packageName.Equals(packageName))
            {
                updateIndex = i;
                break;
            }
        }
        if (updateIndex == -1)
        {
            return;
        }

        // Milliseconds are stored as text; WalleXLibDataProvider later parses these strings back
        // with long.Parse when merging times.
        string lastOpenedTime = ConnectAndroid.GetMilliseconds().ToString();
        mLastOpenedAppItems[updateIndex].lastOpenedTime = lastOpenedTime;

        // These three packages are the ones WalleXLibDataProvider reads from PlayerPrefs under
        // opened_time_<package>. Their times are persisted so the next library load keeps them.
        if ("package.fake.oobe".Equals(packageName) || "package.fake.localvideo".Equals(packageName) || "com.galvorio.himovie.vr".Equals(packageName))
        {
            PlayerPrefs.SetString("opened_time_" + packageName, lastOpenedTime);
            // Tells WalleXLibDataProvider.TamperVideoCardTime to restore the video app's stored
            // time on the next load; that method clears the flag.
            if ("package.fake.localvideo".Equals(packageName))
            {
                mLocalVideoOpened = true;
            }
        }

        mLastOpenedAppItems.Sort((LibItem x, LibItem y) =>
        {
            return Utils.CompareTime(x, y);
        });
    }

    /// <summary>
    /// Replaces both featured app lists from a JSON response; a null or empty response leaves the
    /// old lists untouched.
    /// </summary>
    public void SaveDataToWallexData(string response)
    {
        if (string.IsNullOrEmpty(response))
            return;
        FeaturedPanelAppData data = JsonUtility.FromJson<FeaturedPanelAppData>(response);

        VRLog.i(TAG, "Save data to WallexData");
        mAppsPageList.Clear();
        mGamesPageList.Clear();
        for (int i = 0; i < data.list.Length; i++)
        {
            FeaturedPanelAppItem item = data.list[i];
            // Only items with a logo, an icon or at least one VR image are kept. Games go into
            // both lists, so the apps list is a superset of the games list.
            if (item.logo != null || item.icon != null || (item.vrImgs != null && item.vrImgs.Length > 0))
            {
                mAppsPageList.Add(item);
                if (item.isGame)
                {
                    mGamesPageList.Add(item);
                }

                VRLog.i(TAG, "get the response json data details, and have added into the"
                    + " List, apps " + i + ": fpi.name : " + item.name + " fpi.appId : "
                    + item.appId + " fpi.isGame :" + item.isGame);
                continue;
            }
            VRLog.w(TAG, "SaveDataToWallexData failed");
        }
    }

    /// <summary>
    /// Writes 0 to the update-notification shared preference and logs the value read back.
    /// </summary>
    public void ClearUpdateNotificationDBProperties()
    {
        Debug.Log("HwVrLauncherX_Clear updateNotification DB Properties");

        DataBaseMethod(NOTIFICATION_DONT_CALL_VRSETUPWIZARD);
    }

    /// <summary>
    /// Writes FIRST_TIME_USE first, then a final value: 1 when mAppString has non-whitespace text,
    /// otherwise 0. Because FIRST_TIME_USE and the "don't call" value are both 0, only a non-blank
    /// list leaves 1 stored. Example: "• Maps\n" returns true; "  " returns false.
    /// </summary>
    public bool GetShouldUpdateNotificationPanelDisplayOrNot()
    {
        DataBaseMethod(FIRST_TIME_USE);

        if (mAppString == null)
        {
            VRLog.i(TAG, "Panel display or not: don't display. Reason: mAppString is null.");
            DataBaseMethod(NOTIFICATION_DONT_CALL_VRSETUPWIZARD);
            return false;
        }
        if (string.Empty.Equals(mAppString.Trim()))
        {
            VRLog.i(TAG, "Panel display or not: don't display. Reason: mAppString is empty");
            DataBaseMethod(NOTIFICATION_DONT_CALL_VRSETUPWIZARD);
            return false;
        }

        VRLog.i(TAG, "Panel display or not: display");
        DataBaseMethod(NOTIFICATION_CALL_VRSETUPWIZARD);

        return true;
    }

    /// <summary>
    /// Each call writes the value and then reads it back for the log, using -1 as the read default.
    /// </summary>
    private void DataBaseMethod(int param)
    {
        ConnectAndroid.RequestSharedPref(ConnectAndroid.SET_UPDATE_NOTIFICATION_PROPERTIES, param);

        Debug.Log("HwVrLauncherX_Update Notification DB is: " + ConnectAndroid.RequestSharedPref(ConnectAndroid.GET_UPDATE_NOTIFICATION_PROPERTIES, PARAM_ERROR));
    }

    /// <summary>
    /// Sets mProjectionAppAvailable to not available when the VR service version is invalid, or to
    /// local when the projection package is installed. Otherwise it leaves the field unchanged and
    /// only starts the store check.
    /// </summary>
    public void GetProjectionLaunchSource()
    {
        if (!ConnectAndroid.IsVrServiceVersionValid())
        {
            VRLog.d(TAG, "CheckVrServiceVersionCode, vrservice is not validate, projection init aborted", true);

            mProjectionAppAvailable = Define.PROJECTION_NOT_AVAILABLE;
            return;
        }


        if (ConnectAndroid.GetPackageInfoFromPhone("com.galvorio.vrvirtualscreen") != 0)
        {
            VRLog.d(TAG, "projection app found installed in phone, mProjectionAppAvailable set to Local", true);
            mProjectionAppAvailable = Define.PROJECTION_AVAILABLE_FROM_LOCAL;
            return;
        }

        VRLog.d(TAG, "no projection app found installed in phone, check if projection app shelved", true);
        ConnectAndroid.CheckIfProjectionAppExistInStore("com.galvorio.vrvirtualscreen");
    }

    private int GetProjectionTipsSharedPref()
    {
        return ConnectAndroid.RequestSharedPref(ConnectAndroid.GET_PROJECTION_PROPERTIES, PARAM_ERROR);
    }

    private int SetProjectionTipsSharedPref(int param)
    {
        return ConnectAndroid.RequestSharedPref(ConnectAndroid.SET_PROJECTION_PROPERTIES, param);
    }

    /// <summary>
    /// Reads when called with no argument or -1; any other value is written, and the write call's
    /// result is returned.
    /// </summary>
    public int ProjectionTipsDBMethod(int param = PARAM_ERROR)
    {
        if (param == PARAM_ERROR)
        {
            return GetProjectionTipsSharedPref();
        }

        return SetProjectionTipsSharedPref(param);
    }

    /// <summary>
    /// Parses the vrservice version name as an integer. "905201" or higher gives true. A name with
    /// dots or letters throws inside Convert.ToInt32, is logged and gives false. A null name
    /// converts to 0 and also gives false.
    /// </summary>
    public bool CheckServiceSupportDynamicList()
    {
        try
        {
            if (Convert.ToInt32(ConnectAndroid.GetOtherAppVersionName("com.galvorio.vrservice")) >= VRSERVICE_VER_DYNAMIC_LIST)
            {
                return true;
            }
        }
        catch
        {
            VRLog.e(TAG, "Failed to Convert vrservice versionName to int, maybe caused by the versionName that is not pure digital");
        }

        return false;
    }

    /// <summary>
    /// Returns the raw string stored under the settings key for the dynamic APK list.
    /// </summary>
    public string GetDynamicListSettingDB()
    {
        return ConnectAndroid.RequestSharedPrefString(ConnectAndroid.SETTINGS_DB_APK_LIST_UPDATE);
    }

    /// <summary>
    /// Stores the red-point decision as 1f or 0f under UpdateNotificationRedPointDisplay and saves
    /// at once. It shows only when the update panel would display and the notification was not
    /// pressed today. Calling it also rewrites the notification shared preference through
    /// GetShouldUpdateNotificationPanelDisplayOrNot.
    /// </summary>
    public bool GetShouldUpdateNotificationRedPointDisplayOrNot()
    {
        if (GetShouldUpdateNotificationPanelDisplayOrNot())
        {
            if (CheckIfNotificationNotPressedTodayOrNot())
            {
                PlayerPrefs.SetFloat("UpdateNotificationRedPointDisplay", 1f);
                PlayerPrefs.Save();

                Debug.Log("HwVrLauncherX_RedPoint DisplayOrNot: yes");
                return true;
            }
            else
            {
                PlayerPrefs.SetFloat("UpdateNotificationRedPointDisplay", 0f);
                PlayerPrefs.Save();

                Debug.Log("HwVrLauncherX_RedPoint DisplayOrNot: no");
                return false;
            }
        }
        else
        {
            PlayerPrefs.SetFloat("UpdateNotificationRedPointDisplay", 0f);
            PlayerPrefs.Save();
            Debug.Log("HwVrLauncherX_RedPoint DisplayOrNot: no");
            return false;
        }
    }

    public bool CheckIfNotificationNotPressedTodayOrNot()
    {
        // Compares only the day of the month with the stored GetTodayDatetime string, which this
        // class never writes. A stored "5" matches the fifth of any month. A match means pressed
        // today: it saves NotificationOncePerDay as 0 and returns false.
        if (DateTime.Now.Day.ToString().Equals(PlayerPrefs.GetString("GetTodayDatetime")))
        {
            PlayerPrefs.SetInt("NotificationOncePerDay", 0);
            PlayerPrefs.Save();

            Debug.Log("HwVrLauncherX_Today DisplayOrNot: no");
            return false;
        }
        else
        {
            PlayerPrefs.SetInt("NotificationOncePerDay", 1);
            PlayerPrefs.Save();

            Debug.Log("HwVrLauncherX_Today DisplayOrNot: yes");
            return true;
        }
    }

    /// <summary>
    /// Returns the word-character value after the first key":. With key "count" and line
    /// {"count":12} the outer match is count":12 and the inner match :12 gives "12". Letters,
    /// digits and underscores qualify, so false is also returned, while a quoted or negative value
    /// does not match and gives an empty string.
    /// </summary>
    public string JsonUtilForNumber(string line, string key)
    {
        string regex = @"\""" + ":" + @"\w+";
        string innerRegex = ":" + @"\w+";

        foreach (Match match in Regex.Matches(line, key + regex))
        {
            foreach (Match innerMatch in Regex.Matches(match.Value, innerRegex))
            {
                return innerMatch.Value.Replace(":", string.Empty);
            }
        }

        return string.Empty;
    }


    /// <summary>
    /// Takes the text after key": up to the first comma or closing brace, with quotes removed. For
    /// example, key "a" in {"b":1,"a":"x y"} gives "x y".
    /// </summary>
    public string JsonUtilForStringWithSign(string line, string key)
    {
        // The value part stops at the first comma or closing brace, so a string value that
        // contains a comma is cut there.
        string regex = @"\""" + ":" + @"[^,}]*[,}]";

        foreach (Match match in Regex.Matches(line, key + regex))
        {
            string filteredLine = match.Value.Replace("\"", string.Empty);
            // After quotes are removed the match still ends with its comma or brace, which this
            // cut drops.
            filteredLine = filteredLine.Substring(0, filteredLine.IndexOfAny(new char[] { ',', '}' }));
            // Keeps the text between the first and second colon, so a value containing a colon is
            // cut at it: "a":"x:y" gives "x".
            filteredLine = filteredLine.Split(':')[1];
            return filteredLine;
        }

        return string.Empty;
    }

    /// <summary>
    /// Appends "• name\n" unless the name already appears somewhere in mAppString, ignoring case.
    /// The search is a substring test, so "Map" is treated as present when "• Maps" is listed.
    /// Names that are blank after trimming are ignored.
    /// </summary>
    public void AddUpdatePackageInfo(string appNameNeedToBeUpdated)
    {
        StringBuilder str = new StringBuilder(mAppString);
        if (!string.Empty.Equals(appNameNeedToBeUpdated.Trim()))
        {
            var indexOfAppName = IndexOf(str, appNameNeedToBeUpdated, STATE_INIT_NAME, true);
            if (indexOfAppName == -1)
            {
                mAppString = mAppString + "• " + appNameNeedToBeUpdated + "\n";

                VRLog.i(TAG, "mAppString in lines: " + mAppString);
            }
        }
    }

    public string GetUpdatePackageInfo()
    {
        VRLog.i(TAG, "return mAppString: " + mAppString);
        return mAppString;
    }

    public void ResetUpdatePackageInfo()
    {
        mAppString = string.Empty;
    }

    /// <summary>
    /// Brute-force substring search in a StringBuilder that returns the first start position at or
    /// after startIndex, or -1. Example: sb "abcdef", value "CD", ignoreCase true gives 2.
    /// </summary>
    public static int IndexOf(StringBuilder sb, string value, int startIndex, bool ignoreCase)
    {
        int valueLen = value.Length;
        // Last start position that still fits the whole value: length 10 and value length 3 allow
        // starts 0 to 7.
        int loopBound = sb.Length - valueLen + 1; // 1: loop from 0 to len
        int i;
        if (ignoreCase)
        {
            for (int loopIndex = startIndex; loopIndex < loopBound; loopIndex++)
            {
                if (Char.ToLower(sb[loopIndex]) == Char.ToLower(value[0]))
                {
                    // The empty body only advances i. The loop stops at the first mismatch, so i
                    // equals valueLen only when every character matched.
                    for (i = 1; i < valueLen && Char.ToLower(sb[loopIndex + i]) == Char.ToLower(value[i]); i++)
                    {
                        ;
                    }
                    if (i == valueLen)
                    {
                        return loopIndex;
                    }
                }
            }
            return PARAM_ERROR;
        }
        // Same scan as above with exact character comparison.
        for (int loopIndex = startIndex; loopIndex < loopBound; loopIndex++)
        {
            if (sb[loopIndex] == value[0])
            {
                for (i = 1; i < valueLen && sb[loopIndex + i] == value[i]; i++)
                {
                    ;
                }
                if (i == valueLen)
                {
                    return loopIndex;
                }
            }
        }
        return PARAM_ERROR;
    }

    public void NotifyInitializeVrParams()
    {
        VRLog.i(TAG, "enter NotifyInitializeVrParams");
        ConnectAndroid.NotifyInitializeVrParams();
    }

    /// <summary>
    /// Stores the raw response and rebuilds mLastOpenedVideos from its data array, keeping at most
    /// RECENT_VIDEO_CARD_MAX entries in response order. With 10 items and a maximum of 4, the first
    /// 4 are kept.
    /// </summary>
    public void SetRecentVideoHttpResponse(string response)
    {
        VRLog.d(TAG, "SetRecentVideoHttpResponse : response:" + response, true);
        mRecentVideoHttpResponse = response;
        RecentVideoData data = JsonUtility.FromJson<RecentVideoData>(mRecentVideoHttpResponse);

        mLastOpenedVideos.Clear();
        for (int i = 0; i < Mathf.Min(data.data.Length, Define.RECENT_VIDEO_CARD_MAX); i++)
        {
            RecentVideoItem item = data.data[i];
            VRLog.d(TAG, "recent data " + i + ":" + item.ToString(), true);
            mLastOpenedVideos.Add(item);
        }
    }

    /// <summary>
    /// Parses the same library JSON twice: once into the library list and once into the recent-apps
    /// list with merged times. The two lists are sorted independently.
    /// </summary>
    public void OnLibraryResponse(string data)
    {
        this.mLibItems = this.mWalleXLibDataProvider.OnLibraryLoadSuccess(data);
        this.mLastOpenedAppItems = this.mWalleXLibDataProvider.OnLastOpenedAppLoadSuccess(data);
    }

    /// <summary>
    /// Each flag is updated only while its preference is on. When a preference is off, the
    /// in-memory flag keeps whatever value it already had.
    /// </summary>
    public void SetIfNeedShowOtherOobe()
    {
        if (PlayerPrefs.GetInt("needShowOOBE", KEY_ON) == KEY_ON)
        {
            mNeedShowOOBE = !HVRPluginCore.IsPhoneController();
        }

        if (PlayerPrefs.GetInt("needShowNoloOOBE", KEY_ON) == KEY_ON)
        {
            mNeedShowNoloOobe = HVRControllerWrapper.IsNolo();
        }
    }

    /// <summary>
    /// Returns the app name of the first library item with the Nolo home package, or an empty
    /// string when none is listed.
    /// </summary>
    public string GetNoloAppName()
    {
        foreach (LibItem item in mLibItems)
        {
            if (item.packageName.Equals("com.nolovr.nolohome.galvorio"))
            {
                return item.appName;
            }
        }

        return string.Empty;
    }

    #region [getter and setter]
    public bool IsHandlingPhoneInLauncher
    {
        get { return mIsHandlingPhoneInLauncher; }
        set { mIsHandlingPhoneInLauncher = value; }
    }

    public string HelmetUuid
    {
        get
        {
            return mHelmetUuid;
        }

        set
        {
            mHelmetUuid = value;
        }
    }

    public bool NeedShowTitle
    {
        get
        {
            return mNeedShowTitle;
        }

        set
        {
            mNeedShowTitle = value;
        }
    }

    public bool NeedShowLogoAnimation
    {
        get
        {
            return mNeedShowLogoAnimation;
        }

        set
        {
            mNeedShowLogoAnimation = value;
        }
    }

    public bool NeedShowOOBE
    {
        get
        {
            return mNeedShowOOBE;
        }

        set
        {
            mNeedShowOOBE = value;
        }
    }

    public bool NeedShowPhoneOobe
    {
        get
        {
            return mNeedShowPhoneOobe;
        }

        set
        {
            mNeedShowPhoneOobe = value;
        }
    }

    /// <summary>
    /// Reads and writes the stored preference directly and saves at once. The in-memory
    /// NeedShowOOBE flag is separate and does not change with it.
    /// </summary>
    public bool NeedShowOobePreference
    {
        get
        {
            return PlayerPrefs.GetInt("needShowOOBE", KEY_ON) == KEY_ON;
        }
        set
        {
            PlayerPrefs.SetInt("needShowOOBE", value ? KEY_ON : KEY_OFF);
            PlayerPrefs.Save();
        }
    }

    public bool NeedShowPhoneOobePreference
    {
        get
        {
            return PlayerPrefs.GetInt("needShowPhoneOOBE", KEY_ON) == KEY_ON;
        }
        set
        {
            PlayerPrefs.SetInt("needShowPhoneOOBE", value ? KEY_ON : KEY_OFF);
            PlayerPrefs.Save();
        }
    }

    public bool NeedShowNoloOobePreference
    {
        get
        {
            return PlayerPrefs.GetInt("needShowNoloOOBE", KEY_ON) == KEY_ON;
        }
        set
        {
            PlayerPrefs.SetInt("needShowNoloOOBE", value ? KEY_ON : KEY_OFF);
            PlayerPrefs.Save();
        }
    }

    public bool DontDisturbMode
    {
        get
        {
            return mDontDisturbMode;
        }

        set
        {
            mDontDisturbMode = value;
        }
    }

    public bool NeedShowProjectionTips
    {
        get
        {
            return mNeedShowProjectionTips;
        }

        set
        {
            mNeedShowProjectionTips = value;
        }
    }

    public int PosProjectionAppAvailable
    {
        get
        {
            return mProjectionAppAvailable;
        }

        set
        {
            mProjectionAppAvailable = value;
        }
    }

    /// <summary>
    /// The getter recomputes the value on every read, which also re-runs NeedDeclarePermission's
    /// side effect, so a value set through the setter lasts only until the next read.
    /// </summary>
    public bool NeedShowWarningInfo
    {
        get
        {
            mNeedShowWarningInfo = NeedDeclarePermission();
            // A connected Nolo device whose privacy permission is not yet confirmed also requires
            // the warning.
            bool shouldConfirmNoloPrivacy = ConnectAndroid.IsNoloConnected() && !ConnectAndroid.GetNoloPermissionConfirm();
            return this.mNeedShowWarningInfo || shouldConfirmNoloPrivacy;
        }

        set
        {
            mNeedShowWarningInfo = value;
        }
    }

    public bool NeedNotifyInitializeVrParams
    {
        get { return mNeedNotifyInitializeVrParams; }
        set { mNeedNotifyInitializeVrParams = value; }
    }

    public int LauncherVersionCode
    {
        get { return mLauncherVersionCode; }
        set { mLauncherVersionCode = value; }
    }

    /// <summary>
    /// Sized to FEATURED_CARD_MAX in Init. This class never fills the array; callers write into its
    /// slots.
    /// </summary>
    public FeaturedCardData[] FeaturedCards
    {
        get
        {
            return mFeaturedCards;
        }
    }

    public List<RecentVideoItem> LastOpenedVideos
    {
        get
        {
            return mLastOpenedVideos;
        }
    }

    public bool IsLeftHandOn
    {
        get
        {
            return mIsLeftHandOn;
        }

        set
        {
            mIsLeftHandOn = value;
        }
    }

    public List<LibItem> LibItems
    {
        get
        {
            return mLibItems;
        }
    }

    public List<LibItem> LastOpenedAppItems
    {
        get
        {
            return mLastOpenedAppItems;
        }
    }

    public string JumpType
    {
        get
        {
            return mJumpType;
        }

        set
        {
            mJumpType = value;
        }
    }

    public string JumpTypeWithUseState
    {
        get
        {
            return mJumpTypeWithUseState;
        }

        set
        {
            mJumpTypeWithUseState = value;
        }
    }

    public string RequestSource
    {
        get
        {
            return mRequestSource;
        }
    }

    public string JumpExtraParam
    {
        get
        {
            return mJumpExtraParam;
        }

        set
        {
            mJumpExtraParam = value;
        }
    }

    public bool OnStartAnimationFirstUse
    {
        get
        {
            return mIsOnStartAnimationFirstUse;
        }
        set
        {
            mIsOnStartAnimationFirstUse = value;
        }
    }
    public bool NeedUpgradeCable
    {
        get { return mNeedUpgradeCable; }
        set { mNeedUpgradeCable = value; }
    }

    /// <summary>
    /// Stored for callers as-is; this class never reads or changes it.
    /// </summary>
    public int NoloOobeStep {
        get { return mNoloOobeStep; }
        set { mNoloOobeStep = value; }
    }

    public bool NoloPermissionHandled {
        get { return mNoloPermissionHandled; }
        set { mNoloPermissionHandled = value; }
    }

    public bool LocalVideoOpened {
        get { return mLocalVideoOpened; }
        set { mLocalVideoOpened = value; }
    }
    #endregion
}
