/*
 * Holds shared constants: polling intervals, stored and request field names, package names, UI
 * colours, press result codes, sort ids and projection availability codes. Numbers and strings are
 * const, so they are compile-time values that can be used as switch cases. Color is a struct and
 * cannot be const, so the colours are static readonly fields created once when the class is first
 * used. BatteryController polls at UPDATE_TIME and takes its battery colours from here,
 * ButtonUtils returns SHORT_PRESS and LONG_PRESS, and AppLauncher stores the PROJECTION_ codes.
 */
using UnityEngine;

public class Define
{
    //轮训时间：单位秒
    public const float UPDATE_TIME = 5.0f;
    /// <summary>
    /// Same unit as UPDATE_TIME; 3 and 1.5 are the shorter choices.
    /// </summary>
    public const float UPDATE_TIME_SHORT = 3.0f;
    public const float UPDATE_TIME_SHORTEST = 1.5f;

    public const string NEED_SHOW_OOBE_PERSISTENCE_KEY = "needShowOOBE";
    public const string NEED_SHOW_PHONE_OOBE_PERSISTENCE_KEY = "needShowPhoneOOBE";
    public const string NEED_SHOW_NOLO_OOBE_PERSISTENCE_KEY = "needShowNoloOOBE";
    public const string NEED_SHOW_PROJECTION_TIPS_PERSISTENCE_KEY = "needShowProjectionTips";
    public const string NEED_SHOW_WARNING_PERSISTENCE_KEY = "needShowWarning";
    public const string WALLEX_PACKAGE_NAME = "com.galvorio.vrlauncherx";

    /// <summary>
    /// Channels are written as 0-255 values divided by 255f to map them into Unity's 0-1 range. The
    /// f makes it float division, so 108 / 255f is about 0.424, while integer 108 / 255 would be 0.
    /// </summary>
    public static readonly Color SETTINGS_UI_STATUS_BAR_ON_COLOR = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
    public static readonly Color SETTINGS_UI_ON_COLOR = new Color(0 / 255f, 108 / 255f, 222 / 255f, 255 / 255f);
    public static readonly Color SETTINGS_UI_BG_NOT_FOCUS_COLOR = new Color(1f, 1f, 1f, 0.15f);
    public static readonly Color SETTINGS_UI_BG_FOCUS_COLOR = new Color(1f, 1f, 1f, 0.05f);
    public static readonly Color SETTINGS_UI_WHITE_COLOR_NEW = new Color(150 / 255f, 150 / 255f, 150 / 255f, 0.1f);
    public static readonly Color SETTINGS_UI_OFF_COLOR = new Color(150 / 255f, 150 / 255f, 150 / 255f, 255 / 255f);
    public static readonly Color SETTINGS_UI_WHITE_COLOR = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
    public static readonly Color SETTINGS_UI_TRANSPARENT_COLOR = new Color(0, 0, 0, 0);
    public static readonly Color PANEL_UNABAILABLE_COLOR = new Color(0, 0, 0, 0);

    /// <summary>
    /// Black with alpha 0.9, so the background stays slightly see-through.
    /// </summary>
    public static readonly Color OOBE_BACKGROUND_COLOR = new Color(0, 0, 0, 0.9f);

    /// <summary>
    /// BatteryController picks among these three by ratio: white from 0.5, yellow from 0.15 and red
    /// below that.
    /// </summary>
    public static readonly Color SETTINGS_BATTERY_WITHE_COLOR = Color.white;
    public static readonly Color SETTINGS_BATTERY_RED_COLOR = Color.red;
    public static readonly Color SETTINGS_BATTERY_YELLOW_COLOR = new Color(245f / 255, 166f / 255, 35f / 255, 1);

    /// <summary>
    /// These use Unity's three-argument Color constructor, which sets alpha to 1.
    /// </summary>
    public static readonly Color SETTINGS_BATTERY_WHITE_NEW_COLOR_WITHOUT_ALPHA = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
    public static readonly Color SETTINGS_BATTERY_YELLOW_NEW_COLOR_WITHOUT_ALPHA = new Color(255 / 255.0f, 155 / 255.0f, 15 / 255.0f);
    public static readonly Color SETTINGS_BATTERY_RED_NEW_COLOR_WITHOUT_ALPHA = new Color(250 / 255.0f, 42 / 255.0f, 45 / 255.0f);

    public static readonly Color PHONE_SCENE_FULL_ALPHA = new Color(221 / 255f, 221 / 255f, 221 / 255f, 1f);
    public static readonly Color PHONE_SCENE_UNFULL_ALPHA = new Color(221 / 255f, 221 / 255f, 221 / 255f, 0.6f);
    public static readonly Color WHITE_TRANSPARENT = new Color(1, 1, 1, 0);
    // Jump scene state
    public const int LIBRARY_LAYOUT_WIDTH = 5;
    public const int LIBRARY_LAYOUT_HIGHT = 3;
    public const string JUMP_HOME_SCENE = "jumpHomeScene";
    public const string JUMP_NOLO = "nolo";
    public const string JUMP_PHONE_SCENE = "jumpPhoneScene";
    public const string JUMP_SETTING_SCENE = "jumpSettingScene";
    public const string JUMP_LIBRARY_SCENE = "jumpLibraryScene";
    public const string JUMP_THIRD_PARTY = "jumpOtherApp";
    public const string JUMP_PERMISSION_SCENE = "jumpPermissionScene";
    public const string JUMP_PROJECTION_SCENE = "jumpProjectionScene";
    public const string JUMP_TYPE_USED = "jumpTypeUsed";
    public const string JUMP_TYPE_RECOVER = "jumpTypeRecover";

    // fake package name
    public const string OOBE_APP_NAME = "The Wizard";
    public const string OOBE_PACKAGE_NAME = "package.fake.oobe";
    public const string LOCAL_VIDEO_PACKAGE_NAME = "package.fake.localvideo";

    // VR Store featured
    public const int FEATURED_CARD_MAX = 10;
    public const int FEATURED_APP_CARD_MAX = 6;
    public const int FEATURED_VIDEO_CARD_MAX = 9;
    public const int RECENT_VIDEO_CARD_MAX = 6;
    public static string LIBRARY_CURRENT_SORT = "libraryCurrentSort";
    public static string LIBRARY_DEFAULT_ORDER = "libraryDefaultOrder";
    public const float COOLDOWN_MAX = 1.05f;
    public const float COOLDOWN_SCENE_JUMP = 0.55f;
    public const float COOLDOWN_MIN = 0f;
    public const int FEATURED_FADE_IN_INDEX_DEFAULT = 4;
    public const string EMPTY_STRING = "";
    public const string STRING = "string";
    public const string OPENED_TIME_PREFIX = "opened_time_";

    /// <summary>
    /// Parameter names and the method value for the store featured request. METHOD and TS further
    /// down hold the same strings, "method" and "ts".
    /// </summary>
    public const string APP_STORE_FEATURED_FIELD_METHOD = "method";
    public const string APP_STORE_FEATURED_FIELD_TIMESTAMP = "ts";
    public const string APP_STORE_FEATURED_FIELD_USERID = "userId";
    public const string APP_STORE_FEATURED_FIELD_BUILD_NUMBER = "buildNumber";
    public const string APP_STORE_FEATURED_FIELD_PHONE_TYPE = "phoneType";
    public const string APP_STORE_FEATURED_FIELD_FIRMWARE_VERSION = "firmwareVersion";
    public const string APP_STORE_FEATURED_METHOD = "client.vrShelves";

    // Video source tag url
    public const string VIDEO_FEATURED_URL = "";
    public const string VIDEO_FIELD_PID = "pid";
    public const string VIDEO_FIELD_TIMESTAMP = "timestamp";
    public const string VIDEO_FIELD_COUNT = "count";
    public const string VIDEO_FIELD_BUILD_SIG = "sig";
    public const string VIDEO_FIELD_BUILD_DEVICE_ID = "guid";
    // Video new tag url
    public const string VIDEO_RECENT_URL = "";
    public const string VIDEO_FIELD_COUNTRY = "country";
    public const string VIDEO_FIELD_COUNTRY_DETAIL = "CN";
    public const string VIDEO_FIELD_VERSION = "ver";
    public const string VIDEO_FIELD_VERSION_DETAIL = "80002303";
    public const string VIDEO_FIELD_APPID = "appId";
    public const string VIDEO_FIELD_APPID_DETAIL = "YOUR_VIDEO_APP_ID";
    /// <summary>
    /// The standard HTTP header name and value for a form-url-encoded body in UTF-8.
    /// </summary>
    public const string VIDEO_CONTENT_TYPE = "Content-Type";
    public const string VIDEO_CONTENT_TYPE_DETAIL = "application/x-www-form-urlencoded; charset=UTF-8";
    public const string YOUKU_GALVORIO_PREFIX = "YoukuGalvorio";
    public const string YOUKU_GALVORIO_CO_ID = "YOUR_VIDEO_CO_ID";

    // Video og-tag featured count
    public const string VIDEO_FEATURED_COUNT = "4";

    // getPackageInfo interface
    public const string GET_PACKAGE_INFO_POST_METHOD_NAME = "gs.external.getAppinfoByPackage";
    public const string PACKAGE_INFO_SPID = "vr_00001";
    public const string DEFAULT_CHARSET = "UTF-8";

    public const string METHOD = "method";
    public const string PACKAGENAME = "packageName";
    public const string SPID = "spid";
    public const string TS = "ts";
    public const string NSPKEY = "nspKey";
    public const string TEST_NSPKEY = "YOUR_NSP_KEY";

    public const string VR_SERVICE_PACKAGE_NAME = "com.galvorio.vrservice";
    public const string VR_STORE_PACKAGE_NAME = "com.galvorio.appmarket.vr";
    /// <summary>
    /// Holds the same value as WALLEX_PACKAGE_NAME, so both constants name one package.
    /// </summary>
    public const string VR_LAUNCHER_PACKAGE_NAME = "com.galvorio.vrlauncherx";
    public const string VR_VIDEO_PACKAGE_NAME = "com.youku.vr";
    public const string VR_SDK_PACKAGE_NAME = "com.galvorio.hvrsdkserverapp";
    public const string VR_HANDLE_PACKAGE_NAME = "com.galvorio.vrhandle";
    public const string VR_HIMOVIE_VR_PACKAGE_NAME = "com.galvorio.himovie.vr";
    public const string VR_PROJECTION_PACKAGE_NAME = "com.galvorio.vrvirtualscreen";
    public const string NOLO_PACKAGE_NAME = "com.nolovr.nolohome.galvorio";
    /// <summary>
    /// The numbered variants are separate constants; none of them replaces the unnumbered
    /// VR_PROJECTION_PACKAGE_NAME.
    /// </summary>
    public const string VR_PROJECTION_PACKAGE_NAME1 = "com.escher.hwvr";
    public const string VR_PROJECTION_PACKAGE_NAME2 = "com.erhuoapp.erhuo";
    public const string VR_PROJECTION_PACKAGE_NAME3 = "com.yymoon.lmrjvol";

    public const string VR_STORE_UPDATE_RESPONSE_NAME = "VRStore";
    public const string VR_LAUNCHER_UPDATE_RESPONSE_NAME = "HwVrLauncherX";
    public const string VR_VIDEO_UPDATE_RESPONSE_NAME = "YouKuVR";
    public const string VR_SDK_UPDATE_RESPONSE_NAME = "HVRSDKServerAppSigned";
    public const string VR_HANDLE_UPDATE_RESPONSE_NAME = "VR手柄";

    public const string TAG = "HwVrLauncherX_";
    /// <summary>
    /// Changing one of these string values changes what every user of the constant reads or writes
    /// under it. Renaming only the constant does not.
    /// </summary>
    public const string PLAYPREF_STORE_VERSIONCODE = "VersionCodeOfStore";
    public const string PLAYPREF_LAUNCHER_VERSIONCODE = "VersionCodeOfLauncher";
    public const string PLAYPREF_VIDEO_VERSIONCODE = "VersionCodeOfVideo";
    public const string PLAYPREF_SDK_VERSIONCODE = "VersionCodeOfSDK";

    public const string UPDATE_NOTIFICATION_RED_POINT_DISPLAY = "UpdateNotificationRedPointDisplay";

    //Updata decice rate once a day
    public const string PLAYPREF_NEED_NOTIFY_TODAY_OR_NOT = "NotificationOncePerDay";
    //Record the date time
    public const string PLAYPREF_DATETIME = "GetTodayDatetime";
    //Save the first notification time of update
    public const string FIRST_NOTICE_TIME_KEY = "FirstNoticeTime";
    //Save the last notification time of update
    public const string LAST_NOTICE_TIME_KEY = "LastNoticeTime";

    //Save when the OOBE page number equals to the value in PlayerPrefs
    public const string SET_OOBE_INIT_PAGE_NUMBER = "SetOOBEInitPageNumber";

    //VR package name
    public const string HW_VR_CODE_NAME = "huaweivrlauncher";
    //WalleX update to UI KeyCode
    public const int LONG_PRESS = 2;
    /// <summary>
    /// ButtonUtils returns these values alongside its own NO_BUTTON_PRESSED of 0, so the three
    /// results stay distinct.
    /// </summary>
    public const int SHORT_PRESS = 1;

    /// <summary>
    /// Controller indices start at 1: the first hand is 1 and the second is 2.
    /// </summary>
    public const int FIRST_HANDLER_INDEX = 1;
    public const int SECOND_HANDLER_INDEX = 2;

    public const string LIBRARY_GET_PINYIN = "getPinyin";
    /// <summary>
    /// Sort ids are 0 for recent use, 1 for name and 2 for install time. Each is a distinct int, so
    /// they can serve as switch cases.
    /// </summary>
    public const int LIBRARY_SORT_NAME = 1;

    public const int LIBRARY_SORT_RECENT_USED = 0;

    public const int LIBRARY_SORT_INSTALL_TIME = 2;
    public const string IMG_MORE_VIDEOS = "img_more_video";
    public const string IMG_MORE_GAMES = "img_more_game";
    public const string IMG_MORE_APPS = "img_more_app";
    public const string TITLE_TAIL = "...";
    public const int CARD_DESCRIPTION_MAX_LENGTH = 22;
    public const float COLOR_NORMAL = 0.6f;
    public const float COLOR_HIGHLIGHT = 1.0f;

    /// <summary>
    /// AppLauncher stores 0 when the availability reply is null, empty or "false", and 2 otherwise.
    /// </summary>
    public const int PROJECTION_NOT_AVAILABLE = 0;
    public const int PROJECTION_AVAILABLE_FROM_LOCAL = 1;
    public const int PROJECTION_AVAILABLE_FROM_STORE = 2;
    /// <summary>
    /// Unlike the rest of the class, this is an instance field, so each Define object has its own
    /// copy starting at 0.
    /// </summary>
    public int mProjectionAppAvailable = 0;

    public const string MESSAGE_STR = "package|";

    public const float FADING_NORMAL_TIME = 0.5f;
}
