/*
 * Holds the string keys for text resources, grouped in regions by feature: dialogs, tutorials,
 * home and dock, settings, status bar, toasts, protocols and several guided setup flows. Every
 * member except two is a const string, and C# copies const values into each assembly that uses
 * them at compile time, so changing a value needs those callers rebuilt. PROJECTION_TIPS_PAGE
 * arranges projection tutorial keys one row per page, and StringResourceEnum names four keys whose
 * member names spell existing values. The class holds no state and no methods.
 */
using System;

/// <summary>
/// 资源路径工具类
/// </summary>
public sealed class ResourceUtils
{
	/// <summary>
	/// 提示相关
	/// </summary>
    #region tips string
    /// <summary>
    /// 提示弹窗主标题
    /// </summary>
	public const string WARNING_TEXT = "warning_title";

	/// <summary>
	/// 提示弹窗副标题
	/// </summary>
	public const string WARNING_BODY = "warning_body";
    #endregion tips string

	/// <summary>
	/// 提示引导语
	/// </summary>
    #region OOBE Common string
    /// <summary>
    /// 10成功提示
    /// </summary>
	public const string TUTORIAL_WECONDS_FIRST =  "tutorial_weconds_first";

    /// <summary>
    /// 9秒提示
    /// </summary>
	public const string TUTORIAL_WECONDS_SECONDS =  "tutorial_weconds_seconds";

    /// <summary>
    /// 8秒提示
    /// </summary>
	public const string TUTORIAL_WECONDS_THIRDS =  "tutorial_weconds_thirds";

    /// <summary>
    /// 1秒提示
    /// </summary>
	public const string TUTORIAL_WECONDS_FOURTH =  "tutorial_weconds_fourth";

    /// <summary>
    /// 进入首页提示信息
    /// </summary>
	public const string TUTORIAL_TOUCH = "tutorial_touch";

    /// <summary>
    /// 按主页按键前进
    /// </summary>
	public const string TUTORIAL_FORWARD = "tutorial_forward";
    
    /// <summary>
    /// 按返回按键回退
    /// </summary>
	public const string TUTORIAL_BACKBUTTON = "tutorial_backbutton";
    
    /// <summary>
    /// 备选开关继续体验
    /// </summary>
	public const string TUTORIAL_CONGRAST = "tutorial_congrast";
    
    /// <summary>
    /// 新手教程返回主界面选择 取消
    /// </summary>
    public const string TUTORIAL_CONGRAST_CANCEL = "tutorial_congrast_cancel";

    /// <summary>
    /// 新手教程返回主界面选择 继续体验
    /// </summary>
	public const string TUTORIAL_CONGRAST_CONTINUE = "tutorial_congrast_continue";

    /// <summary>
    /// 跳过
    /// </summary>
	public const string TUTORIAL_SKIP = "tutorial_skip";
    #endregion OOBE Common string


    /// <summary>
    /// 首页分类名称及内容
    /// </summary>
    #region Home File string
    /// <summary>
    /// 全景视频
    /// </summary>
	public const string HOME_PANORAMA = "home_panorama";
    
    /// <summary>
    /// 高品质全景影片
    /// </summary>
	public const string HOME_ANORAMIC_VIDEO = "home_anoramic_video";

    /// <summary>
    /// 全部游戏
    /// </summary>
	public const string HOME_GAMES = "home_games";

    /// <summary>
    /// 全部视频
    /// </summary>
	public const string HOME_VIDEOS = "home_videos";

    /// <summary>
    /// 网络重试
    /// </summary>
    public const string HOME_NETWORK_RETRY = "home_network_retry";

    #endregion Home File String

    /// <summary>
    /// 手势操作提示语
    /// </summary>
    #region Gesture string
        /// <summary>
        /// Gesture 1Step2Step3Step4Step6Step strin
        /// </summary>
        
        public const string GESTURE_STEP_LEFT =  "gesture_step1";

        /// <summary>
        /// Gesture step keys are numbered rather than named by direction: LEFT is step1, this one
        /// is step2, and so on up to AREA as step6. The value, not the constant name, decides which
        /// text each step gets.
        /// </summary>
        public const string GESTURE_STEP_RIGHT =  "gesture_step2";

        public const string GESTURE_STEP_UP =  "gesture_step3";

        public const string GESTURE_STEP_DOWN =  "gesture_step4";

        public const string GESTURE_STEP_TAP =  "gesture_step5";

        public const string GESTURE_STEP_AREA =  "gesture_step6";

        /// <summary>
        /// Gesture tips string
        /// </summary>
        
        public const string GESTURE_TYPE_LEFT =  "gesture_type_left";

        /// <summary>
        /// Type keys put the direction in the value, unlike the numbered step keys. This group has
        /// keys for left, right, up, down and tap, but none for area.
        /// </summary>
        public const string GESTURE_TYPE_RIGHT =  "gesture_type_right";

        public const string GESTURE_TYPE_UP =  "gesture_type_up";

        public const string GESTURE_TYPE_DOWN =  "gesture_type_down";

        public const string GESTURE_TYPE_TAP = "gesture_type_tap";
   
        /// <summary>
        /// Gesture 确定跳过 string
        /// </summary>
        public const string GESTURE_OK = "gesture_ok";
        /// <summary>
        /// GESTURE_SKIP and TUTORIAL_SKIP hold different values, so the gesture and tutorial skip
        /// labels are two separate keys.
        /// </summary>
        public const string GESTURE_SKIP = "gesture_skip";
    #endregion Gesture string

    /// <summary>
    /// 来电提醒
    /// </summary>
    #region Notification string
      public const string NOTIFICATION_TITLE = "notification_title";

      /// <summary>
      /// Each notification key value is its constant name in lower case.
      /// </summary>
      public const string NOTIFICATION_CONTENT_LABEL =  "notification_content_label";

      public const string NOTIFICATION_CONTENT =  "notification_content";

      public const string NOTIFICATION_BUTTON_LABEL =  "notification_button_label";

      public const string NOTIFICATION_REFUSE_LABEL =  "notification_refuse_label";

      public const string NOTIFICATION_CHECKBUTTON_LABEL =  "notification_checkbutton_label";

      public const string NOTIFICATION_REFUSE_NOTICE =  "notification_refuse_notice";

    #endregion Notification string

    /// <summary>
    /// 应用底部菜单、设置
    /// </summary>
    #region App Bar String
    /// <summary>
    /// 通话中
    /// </summary>
	public const string PHONE_INCALL = "phone_incall";

    /// <summary>
    /// 来电显示id
    /// </summary>
    public const string PHONE_CALLER_NAME = "phone_caller_name";

    /// <summary>
    /// 主页
    /// </summary>
	public const string DOCK_HOME = "dock_home";
    
    /// <summary>
    /// 应用
    /// </summary>
	public const string DOCK_HIAPP = "dock_HiApp";

    /// <summary>
    /// 库
    /// </summary>
	public const string DOCK_LIBRARY = "dock_library";

    /// <summary>
    /// 视频
    /// </summary>
	public const string DOCK_VIDEO = "dock_video";

    /// <summary>
    /// 设置
    /// </summary>
	public const string DOCK_SETTING = "dock_setting";

    /// <summary>
    /// 打开后台音频
    /// </summary>
	public const string SETTINGS_ENABLE_BACKGROUND_AUDIO = "settings_enable_background_audio";

    /// <summary>
    /// 关闭后台音频
    /// </summary>
	public const string SETTINGS_DISABLE_BACKGROUND_AUDIO = "settings_disable_background_audio";

    /// <summary>
    /// 纠正位置
    /// </summary>
	public const string SETTINGS_REORIENT = "settings_reorient";

    /// <summary>
    /// 左利手
    /// </summary>
	public const string SETTINGS_SWITCH_TO_LEFTHAND = "settings_switch_to_lefthand";

    /// <summary>
    /// 右利手
    /// </summary>
	public const string SETTINGS_SWITCH_TO_RIGHTHAND = "settings_switch_to_righthand";

    /// <summary>
    /// 返回
    /// </summary>
	public const string DOCK_BACK = "dock_back";
    #endregion App Bar String

    /// <summary>
    /// OOBE
    /// </summary>
    #region OOBE String
     /// <summary>
     /// IMU-Oobe
     /// </summary>
        public const string OPERATION_GUIDANCE_WELCOME_TITLE = "operation_guidance_welcome_title";
        /// <summary>
        /// The guidance keys in this block have no per-key comments. Each value repeats its
        /// constant name in lower case, apart from the two noted below.
        /// </summary>
        public const string OPERATION_GUIDANCE_WELCOME_CONTENT = "operation_guidance_welcome_content";
        public const string OPERATION_GUIDANCE_WELCOME_CAUTION = "operation_guidance_welcome_caution";
        public const string OPERATION_GUIDANCE_READY_TO_USE = "operation_guidance_ready_to_use";
        public const string OPERATION_GUIDANCE_PLACE_PHONE = "operation_guidance_place_phone";
        public const string OPERATION_GUIDANCE_PLACE_PHONE_DETAILS = "operation_guidance_place_phone_details";
        public const string OPERATION_GUIDANCE_GET_FAMILIAR_WITH_BUTTONS = "operation_guidance_get_familiar_with_buttons";
        public const string OPERATION_GUIDANCE_HOME = "operation_guidance_home";
        public const string OPERATION_GUIDANCE_BACK = "operation_guidance_back";
        public const string OPERATION_GUIDANCE_TOUCHPAD = "operation_guidance_touchpad";
        public const string OPERATION_GUIDANCE_VOLUME = "operation_guidance_volume";
        public const string OPERATION_GUIDANCE_PRESS_TOUCHPAD_TO_CONTINUE = "operation_guidance_press_touchpad_to_continue";
        public const string OPERATION_GUIDANCE_TRIGGER = "operation_guidance_trigger";
        public const string OPERATION_GUIDANCE_TURN_HANDLE = "operation_guidance_turn_handle";
        public const string OPERATION_GUIDANCE_SCROLL_PAGES = "operation_guidance_scroll_pages";
        public const string OPERATION_GUIDANCE_SWIPE_TO_BROWSE_IMAGES = "operation_guidance_swipe_to_browse_images";
        /// <summary>
        /// The value keeps a capital S in Starry, so it is not the lower-cased constant name.
        /// </summary>
        public const string OPERATION_GUIDANCE_MOVE_STARRY_NIGHT_TO_CENTER = "operation_guidance_move_Starry_night_to_center";
        public const string OPERATION_GUIDANCE_GO_TO_NEXT_TUTORIAL = "operation_guidance_go_to_next_tutorial";
        public const string OPERATION_GUIDANCE_360_SCENE = "operation_guidance_360_scene";
        public const string OPERATION_GUIDANCE_RECENTER_VIEW = "operation_guidance_recenter_view";
        /// <summary>
        /// The value keeps VR in capitals, another exception to the lower-case pattern of this
        /// block.
        /// </summary>
        public const string OPERATION_GUIDANCE_START_VR_EXPERIENCE = "operation_guidance_start_VR_experience";

    /// <summary>
    /// 退出
    /// </summary>
	public const string UNPLUG_THE_GLASS_AND_THE_PHONE = "unplug_the_glass_and_the_phone";
    /// <summary>
    /// OPERATION_GUIDANCE_QUIT has the same value as PHONE_MODE_EXIT, so both name one key; giving
    /// either a new value splits them.
    /// </summary>
    public const string OPERATION_GUIDANCE_QUIT = "operation_guidance_quit";


    /// <summary>
    /// 勿扰模式
    /// </summary>
	public const string SETTINGS_DO_NOT_DISTURB = "settings_do_not_disturb";

    /// <summary>
    /// 亮度
    /// </summary>
	public const string SETTINGS_BRIGHTNESS = "settings_brightness";

    /// <summary>
    /// 尝试体验 教程
    /// </summary>
	public const string OPERATION_GUIDANCE_TUTORIAL = "operation_guidance_tutorial";

    
    /// <summary>
    /// 按键进入
    /// </summary>
	public const string OPERATION_GUIDANCE_PRESS_BUTTON_TO_ENTER = "operation_guidance_press_button_to_enter";

    
    /// <summary>
    /// 星夜(场景)
    /// </summary>
	public const string OPERATION_GUIDANCE_STARRY_NIGHT = "operation_guidance_starry_night";

    
    /// <summary>
    /// 晨曦(场景)
    /// </summary>
	public const string OPERATION_GUIDANCE_DAWN_LIGHT = "operation_guidance_dawn_light";

    
    /// <summary>
    /// 晴空(场景)
    /// </summary>
	public const string OPERATION_GUIDANCE_SUNNY_SKY = "operation_guidance_sunny_sky";

    /// <summary>
    /// 来电
    /// </summary>
    public const string PHONE_CALL_MSG = "phone_call_msg";
    /// <summary>
    /// Call keys sit in two regions: these two here, and PHONE_INCALL and PHONE_CALLER_NAME under
    /// the app bar.
    /// </summary>
    public const string PHONE_INCOMING = "phone_incoming";


    /// <summary>
    /// update
    /// </summary>
    public const string UPDATE_TIPS = "update_tips";
    /// <summary>
    /// The update keys keep the spelling diaglog in both name and value. A constant's name and
    /// value are independent, so changing one does not change the other.
    /// </summary>
    public const string UPDATE_DIAGLOG_DESCRIPTION = "update_diaglog_description";
    public const string UPDATE_NOTIFICATION_DESCRIPTION = "update_notification_description";
    public const string UPDATE_CONFIRM_BUTTON = "update_confirm_button";
     /// <summary>
    /// vr
    /// </summary>
    public const string VR_LAUNCHER_NAME = "vr_launcher_name";
    /// <summary>
    /// Each value in this group is its constant name in lower case.
    /// </summary>
    public const string VR_SDK_NAME = "vr_sdk_name";
    public const string VR_STORE_NAME = "vr_store_name";
    public const string VR_VIDEO_NAME = "vr_video_name";
    public const string VR_HANDLE_NAME = "vr_handle_name";
    public const string LOCAL_VIDEO_NAME = "local_video_name";
    /// <summary>
    /// GALVORIO_VR_VIDEO_NAME and LOCAL_VIDEO_NAME end in _name like the vr_ keys but start with
    /// other prefixes.
    /// </summary>
    public const string GALVORIO_VR_VIDEO_NAME = "galvorio_vr_video_name";

    /// <summary>
    /// 隐私协议
    /// </summary>
    public const string PROTOCOL_TITLE = "protocol_title";
    /// <summary>
    /// The protocol message is split over four numbered keys, 1 to 4. Nothing here builds keys from
    /// an index, so another part would need its own constant.
    /// </summary>
    public const string PROTOCOL_MSG_1 = "protocol_msg_1";
    public const string PROTOCOL_MSG_2 = "protocol_msg_2";
    public const string PROTOCOL_MSG_3 = "protocol_msg_3";
    public const string PROTOCOL_MSG_4 = "protocol_msg_4";

    /// <summary>
    /// 运营商隐私协议
    /// </summary>
    public const string PROTOCOL_AGREE = "protocol_agree";
    /// <summary>
    /// Agree and cancel have no carrier_ prefix, unlike the two CARRIER_PROTOCOL keys after them,
    /// though all four sit under the carrier protocol comment.
    /// </summary>
    public const string PROTOCOL_CANCEL = "protocol_cancel";
    public const string CARRIER_PROTOCOL_TITLE = "carrier_protocol_title";
    public const string CARRIER_PROTOCOL_MSG = "carrier_protocol_msg";
    
    #endregion OOBE String

    /// <summary>
    /// CABLE
    /// </summary>
    #region CABLE String
    /// <summary>
    /// 推送弹窗
    /// </summary>
    public const string CABLE_PUSH_BTN_DOWNLOAD = "cable_push_btn_download";
    public const string CABLE_PUSH_DESCRIPTION_WIFI = "cable_push_description_wifi";

    /// <summary>
    /// 连线应用提示弹窗
    /// </summary>
    public const string CABLE_PROMPT_TITLE = "cable_prompt_title";
    /// <summary>
    /// The connected and disconnected descriptions are separate keys that share CABLE_PROMPT_TITLE.
    /// </summary>
    public const string CABLE_PROMPT_CONNECTED_DESCRIPTION = "cable_prompt_connected_description";
    public const string CABLE_PROMPT_DISCONNECTED_DESCRIPTION = "cable_prompt_disconnected_description";
    /// <summary>
    /// The later and update button keys carry the cable_push_ prefix, although they are listed
    /// under the prompt dialog comment.
    /// </summary>
    public const string CABLE_PUSH_BTN_LATER = "cable_push_btn_later";
    public const string CABLE_PUSH_BTN_UPDATE = "cable_push_btn_update";
    public const string CABLE_SETTINGS_TITLE_UPDATE = "cable_settings_title_update";
    /// <summary>
    /// The update and about settings titles use the cable_settings_title_ prefix, apart from the
    /// push and prompt keys.
    /// </summary>
    public const string CABLE_SETTINGS_TITLE_ABOUT = "cable_settings_title_about";

     /// <summary>
    /// 设置弹窗
    /// </summary>
    public const string CABLE_PUSH_TITLE = "cable_push_title";

     /// <summary>
    /// Toast
    /// </summary>
    public const string APPLICATION_TOAST_TITLE = "application_toast_title";
    /// <summary>
    /// The title and subtitle of this toast are two separate keys.
    /// </summary>
    public const string APPLICATION_TOAST_SUBTITLE = "application_toast_subtitle";

    #endregion CABLE String

    /// <summary>
    /// 精选卡片名称
    /// </summary>
    #region FeatureName String
    /// <summary>
    /// topBar FeatureName---精选
    /// </summary>
    public const string FEATURED =  "featured";

    /// <summary>
    /// topBar FeatureName---最近应用
    /// </summary>
	public const string RECENT_APP =  "recent_app";

    /// <summary>
    /// topBar FeatureName---最近视频
    /// </summary>
	public const string RECENT_VIDEO =  "recent_video";

    /// <summary>
    /// 精彩单元的FeatureName---视频
    /// </summary>
    public const string FEATURE_ENTERTAINMENT = "feature_entertainment";

    /// <summary>
    /// 精彩单元的FeatureName---应用
    /// </summary>
	public const string FEATURE_APPS =  "feature_apps";
   
    /// <summary>
    /// 精彩单元的FeatureName---游戏
    /// </summary>
    public const string FEATURE_GAMES =  "feature_games";

    /// <summary>
    /// 精彩单元的FeatureName---更多视频
    /// </summary>
    public const string FEATURE_MORE_VIDEOS =  "feature_more_videos";
     
    /// <summary>
    /// 精彩单元的FeatureName---更多娱乐
    /// </summary>
    public const string FEATURE_MORE_ENTERTAINMENT =  "feature_more_entertainment";

    /// <summary>
    /// 精彩单元的FeatureName---更多应用
    /// </summary>
	public const string FEATURE_MORE_APPS =  "feature_more_apps";

    /// <summary>
    /// 精彩单元的FeatureName---更多游戏
    /// </summary>
	public const string FEATURE_MORE_GAMES =  "feature_more_games";

    #endregion FeatureName String


    #region Settings String

    /// <summary>
    /// 开启勿扰
    /// </summary>
	public const string SETTINGS_ENABLE_DO_NOT_DISTURB = "settings_enable_do_not_disturb";

    /// <summary>
    /// 关闭勿扰
    /// </summary>
	public const string SETTINGS_DISABLE_DO_NOT_DISTURB = "settings_disable_do_not_disturb";

    #endregion Settings String

    #region Assistant String

    /// <summary>
    /// The first constant uses launcher in both name and value, while the next two use launch.
    /// </summary>
    public const string FIRST_LAUNCHER_RECENTER     = "first_launcher_recenter";
    public const string FIRST_LAUNCH_RECENTER_PHONE = "first_launch_recenter_phone";
    /// <summary>
    /// The value breaks the naming pattern: it is operation_controller_recenter_view, not a
    /// first_launch_ key.
    /// </summary>
    public const string FIRST_LAUNCH_RECENTER_NOLO  = "operation_controller_recenter_view";

    #endregion Assistant String

    #region Toggle SortBtn String
    /// <summary>
    /// 获取按钮资源的index
    /// 排序
    /// </summary>
    public const string SORT_SORT_BUTTON = "oobe_sort";

    /// <summary>
    /// 排序
    /// 最近使用
    /// </summary>
	public const string SORT_RECENT_USED =  "oobe_recently_used";

    /// <summary>
    /// 排序
    /// 安装时间
    /// </summary>
	public const string SORT_INSTALL_TIME =  "oobe_installed_time";

    /// <summary>
    /// 排序
    /// 名字
    /// </summary>
	public const string SORT_NAME =  "oobe_name";

    #endregion Toggle SortBtn String
     #region Signalbar string
        /// <summary>
        /// Status bar keys here all start with signalbar_, except SIGNALBAR_CIBTROLLER_CONNECTED.
        /// </summary>
        public const string SIGNALBAR_BATTERY_PERCENTAGE_CONTROLLER_UNCONNECTED  = "signalbar_battery_percentage_controller_unconnected";
        
        public const string SIGNALBAR_BATTERY_PERCENTAGE_CONTROLLER_LOW =  "signalbar_battery_percentage_controller_low";

        public const string SIGNALBAR_SIGNAL_NOCARD =  "signalbar_signal_nocard";
       
        public const string SIGNALBAR_SIGNAL_NOSERVICE  = "signalbar_signal_noservice";

        public const string SIGNALBAR_BATTERY_PERCENTAGE_HELMET =  "signalbar_battery_percentage_helmet";

        public const string SIGNALBAR_BATTERY_PERCENTAGE_PHONE =  "signalbar_battery_percentage_phone";

        public const string SIGNALBAR_BATTERY_PERCENTAGE_CONTROLLER_NUMBER =  "signalbar_battery_percentage_controller_number";

        /// <summary>
        /// The value names mobile_data, while the constant says CELLULAR.
        /// </summary>
        public const string SIGNALBAR_SIGNAL_CELLULAR  = "signalbar_signal_mobile_data";

        /// <summary>
        /// The value is controller_connected, without the signalbar_ prefix, so it cannot be
        /// inferred from the constant name.
        /// </summary>
        public const string SIGNALBAR_CIBTROLLER_CONNECTED  = "controller_connected";
    #endregion SIGNALBAR string

    #region Setting Halliday String

        public const string SETTINGS_HALLIDAY_BUTTON_SILENTMODE_ON   = "settings_halliday_button_silentmode_on";

        public const string SETTINGS_HALLIDAY_BUTTON_SILENTMODE_OFF   = "settings_halliday_button_silentmode_off";

        public const string SETTINGS_HALLIDAY_BUTTON_LEFTHANDED   = "settings_halliday_button_lefthanded";

        public const string SETTINGS_HALLIDAY_BUTTON_RIGHTHANDED   = "settings_halliday_button_righthanded";

        public const string SETTINGS_HALLIDAY_BUTTON_BRIGHTNESS   = "settings_halliday_button_brightness";

        /// <summary>
        /// Three values in this region, moresettings, brightness and opensource, are also spelled
        /// out as StringResourceEnum members.
        /// </summary>
        public const string SETTINGS_HALLIDAY_TITLE_MORESETTINGS   = "settings_halliday_title_moresettings";

        public const string SETTINGS_HALLIDAY_TITLE_OPENSOURCE   = "settings_halliday_title_opensource";

    #endregion Setting Halliday string

    #region Projection OOBE string

        /// <summary>
        /// 第一页主介绍
        /// </summary>
        public const string PROJECTION_OOBE_INTRO_TITLE   = "projection_oobe_intro_title";

        /// <summary>
        /// Row 0 of PROJECTION_TIPS_PAGE takes this description together with
        /// PROJECTION_OOBE_INTRO_TITLE.
        /// </summary>
        public const string PROJECTION_OOBE_INTRO_DESCRIPTION   = "projection_oobe_intro_description";

        /// <summary>
        /// 第二页主操作事项
        /// </summary>
        public const string PROJECTION_OOBE_OPRATION_TITLE   = "projection_oobe_opration_title";

        /// <summary>
        /// PROJECTION_OOBE_OPRATION_TITLE serves as the title of both row 1 and row 2 of the page
        /// table, each with a different description.
        /// </summary>
        public const string PROJECTION_OOBE_OPRATION_DESCRIPTION   = "projection_oobe_opration_description";

        /// <summary>
        /// 第三页信息
        /// </summary>
        public const string PROJECTION_DESCRIPTION_PAGE_3   = "text_projectionscreentextoperationinfo";

        /// <summary>
        /// 第四页主要退出事项
        /// </summary>
        public const string PROJECTION_OOBE_OPRATION_EXIT_TITLE   = "projection_oobe_opration_exit_title";

        /// <summary>
        /// The exit title and description fill row 3, the last page.
        /// </summary>
        public const string PROJECTION_OOBE_OPRATION_EXIT_DESCRIPTION   = "projection_oobe_opration_exit_description";

        /// <summary>
        /// 跳过
        /// </summary>
        public const string PROJECTION_TIPS_BUTTON_SKIP   = "projection_tips_button_skip";

        /// <summary>
        /// NEXT fills the fourth column of rows 0 to 2, and row 3 uses START there instead. SKIP
        /// appears only in the third column of row 0, and BACK fills that column in the other rows.
        /// </summary>
        public const string PROJECTION_TIPS_BUTTON_NEXT  = "projection_tips_button_next";

        /// <summary>
        /// 返回
        /// </summary>
        public const string PROJECTION_TIPS_BUTTON_BACK  = "projection_tips_button_back";

        /// <summary>
        /// 开始
        /// </summary>
        public const string PROJECTION_TIPS_BUTTON_START  = "projection_tips_button_start";

        /// <summary>
        /// A 4 by 4 table in which each row is a page and the columns are title, description,
        /// third-column button and fourth-column button. For example, PROJECTION_TIPS_PAGE[3, 3] is
        /// PROJECTION_TIPS_BUTTON_START, and GetLength(0) gives 4 pages. Unlike the constants, it
        /// is a static field filled at type initialization, so callers read its entries at run
        /// time.
        /// </summary>
        public static string[,] PROJECTION_TIPS_PAGE={
        {PROJECTION_OOBE_INTRO_TITLE, PROJECTION_OOBE_INTRO_DESCRIPTION,PROJECTION_TIPS_BUTTON_SKIP,PROJECTION_TIPS_BUTTON_NEXT },
        {PROJECTION_OOBE_OPRATION_TITLE, PROJECTION_OOBE_OPRATION_DESCRIPTION,PROJECTION_TIPS_BUTTON_BACK,PROJECTION_TIPS_BUTTON_NEXT },
        {PROJECTION_OOBE_OPRATION_TITLE, PROJECTION_DESCRIPTION_PAGE_3,PROJECTION_TIPS_BUTTON_BACK,PROJECTION_TIPS_BUTTON_NEXT },
        {PROJECTION_OOBE_OPRATION_EXIT_TITLE, PROJECTION_OOBE_OPRATION_EXIT_DESCRIPTION, PROJECTION_TIPS_BUTTON_BACK, PROJECTION_TIPS_BUTTON_START }
    };

    #endregion  Projection OOBE string

     #region Phone Mode string
        /// <summary>
        /// phone mode操作说明
        /// </summary>
        public const string  PHONE_MODE_STEP_1  = "oobe_mobile_phone_instead_of_handle";

        /// <summary>
        /// Steps 2 to 7 use the text_phoneController_oobe_stepN pattern with a capital C, while
        /// step 1 uses an unrelated key.
        /// </summary>
        public const string  PHONE_MODE_STEP_2  = "text_phoneController_oobe_step2";

        public const string  PHONE_MODE_STEP_3  = "text_phoneController_oobe_step3";

        public const string  PHONE_MODE_STEP_4  = "text_phoneController_oobe_step4";

        public const string  PHONE_MODE_STEP_5  = "text_phoneController_oobe_step5";

        public const string  PHONE_MODE_STEP_6  = "text_phoneController_oobe_step6";

        /// <summary>
        /// Step 7 is the last phone mode step key. The exit key that follows reuses
        /// operation_guidance_quit.
        /// </summary>
        public const string  PHONE_MODE_STEP_7  = "text_phoneController_oobe_step7";

        /// <summary>
        /// 退出
        /// </summary>
        public const string  PHONE_MODE_EXIT  = "operation_guidance_quit";

    #endregion Phone Mode string

    #region 6dofapp3doflicenseplate

    public const string SIX_DOF_APP_THREE_DOF_CONTROLLER = "controller_connect_toast";

    #endregion  6dofapp3doflicenseplate

    #region Toast
    /// <summary>
    /// toast_access_usb and its cancel and allow variants are three separate keys.
    /// </summary>
    public const string TOAST_ACCESS_USB = "toast_access_usb";
    public const string TOAST_ACCESS_USB_CANCEL = "toast_access_usb_cancel";
    public const string TOAST_ACCESS_USB_ALLOW = "toast_access_usb_allow";
    /// <summary>
    /// This name and value spell reinssert, while the next key spells reinsert, so the three marker
    /// keys do not share one spelling.
    /// </summary>
    public const string TOAST_REINSSERT_MARKER_OK = "toast_reinssert_marker_ok";
    public const string TOAST_END_CALL_REINSERT_MARKER = "toast_end_call_reinsert_marker";
    /// <summary>
    /// The value keeps a capital A in Authorization.
    /// </summary>
    public const string TOAST_AUTHORIZATION_REINSSERT_MARKER = "toast_Authorization_reinssert_marker";

    #endregion

    #region OOBE For Nolo
    /// <summary>
    /// The step numbers used are 0, 1, 2, 3 and 5, so they do not form an unbroken run.
    /// </summary>
    public const string TEXT_OOBE_NOLO_STEP0 = "text_oobe_nolo_step0";
    public const string TEXT_OOBE_NOLO_STEP1 = "text_oobe_nolo_step1";
    public const string TEXT_OOBE_NOLO_STEP2 = "text_oobe_nolo_step2";
    public const string TEXT_OOBE_NOLO_STEP3 = "text_oobe_nolo_step3";
    public const string TEXT_OOBE_NOLO_STEP5 = "text_oobe_nolo_step5";
    #endregion
    /// <summary>
    /// Member names are spelled exactly like four existing values. So member.ToString() yields the
    /// same string as SETTINGS_HALLIDAY_TITLE_MORESETTINGS, SETTINGS_HALLIDAY_BUTTON_BRIGHTNESS,
    /// SETTINGS_HALLIDAY_TITLE_OPENSOURCE and DOCK_SETTING, and their numeric values run 0 to 3 in
    /// declaration order.
    /// </summary>
    public enum StringResourceEnum
    {
        settings_halliday_title_moresettings,
        /// <summary>
        /// The order here differs from the constants, where brightness comes before moresettings,
        /// so a member's number does not follow the constant order.
        /// </summary>
        settings_halliday_button_brightness,
        settings_halliday_title_opensource,
        /// <summary>
        /// dock_setting comes from the app bar region, so this enum spans two regions; its numeric
        /// value is 3.
        /// </summary>
        dock_setting
    }
}
