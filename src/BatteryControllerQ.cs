/*
 * Shows a battery gauge for either the helmet or the phone, chosen at Awake from the platform and
 * the reported helmet model. On Android, a second-generation helmet is polled through
 * ConnectAndroid every Define.UPDATE_TIME seconds. Any other model is treated as Halliday and is
 * updated through the public PhoneBatteryCallback and PhoneChargingCallback methods. Outside
 * Android, the inspector-chosen Product is redrawn on a timer. Every path that reads a percentage
 * stores it in phoneOrHelmetBattery and ends in RefreshBatteryLevelUi, which sizes both
 * backgrounds and tints mPartBackground, while charging state goes through RefreshChargingUi. The
 * percentage text is visible only while the pointer is over the control.
 */
using HVRCORE;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BatteryControllerQ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private const string TAG = "BatteryControllerQ";
    [SerializeField] Image partThunder;
    [SerializeField] Image phoneBackground;
    [SerializeField] Text batteryText;
    /// <summary>
    /// Last known percentage for whichever device is shown, expected in 0..100, because it is
    /// divided by 100 for heights and fillAmount and it also picks the colour band.
    /// </summary>
    [SerializeField] int phoneOrHelmetBattery;
    /// <summary>
    /// Charging state, which is drawn only when Product is Halliday (see RefreshChargingUi).
    /// </summary>
    [SerializeField] bool isCharging;
    [SerializeField] string helmetBatteryText;

    [SerializeField] string phoneBatteryText;

    //Title frame for phone and helmet ui separately controllable 
    [SerializeField] Image phoneFrame;
    [SerializeField] Image helmetFrame;
    [SerializeField] Image helmetBackground;
    /// <summary>
    /// Set from the inspector for non-Android runs; on Android, DistinguishPhoneOrHelmet overwrites
    /// it before Awake reads it.
    /// </summary>
    [SerializeField] ProductGeneration Product;

    [Flags]
    enum ProductGeneration
    {
        WindowsEditor = 0,
        Vr2 = 1,
        Halliday = 2
    }

    private const string EMPTY_SPACE = " ";
    private const string PERCENTAGE_SYMBOL = "%";
    private const int PERCENTAGE_FULL = 100;
    private const float RATIO_HALF = 0.5f;
    private const float RATIO_FULL = 1.0f;
    /// <summary>
    /// Colour bands used in RefreshBatteryLevelUi: above 30 is white, 11 to 30 is yellow, 10 or
    /// below is red.
    /// </summary>
    private const int BATTERY_LEVEL_YELLOW = 30;
    private const int BATTERY_LEVEL_RED = 10;

    /// <summary>
    /// Full height of phoneBackground captured in Awake; the phone gauge height is this value times
    /// the percentage divided by 100.
    /// </summary>
    private float mBatteryBackgroundHeightMax;
    /// <summary>
    /// The background visible for the current product. SetColor and SetTransparentHalf do nothing
    /// while it is null, so it must be assigned before tint or alpha changes can take effect.
    /// </summary>
    private Image mPartBackground;
    /// <summary>
    /// 获取多语言字符串
    /// </summary>
    private void SetMultiLanguageText()
    {
        // Localized strings come from Android resources, so on other platforms the serialized
        // inspector text is kept.
        if (Application.platform == RuntimePlatform.Android)
        {
            helmetBatteryText = ConnectAndroid.GetStringByName(TAG + " SetMultiLanguageText() " + helmetBatteryText, "signalbar_battery_percentage_helmet", true);
            phoneBatteryText = ConnectAndroid.GetStringByName(TAG + " SetMultiLanguageText() " + helmetBatteryText, "signalbar_battery_percentage_phone", true);
        }
    }

    private void Awake()
    {
        // Order matters here. EnvironmentInit must read the background height before any refresh
        // resizes it, and JobAccordingToProduct sets Product and mPartBackground, which the
        // Halliday block below depends on.
        EnvironmentInit();
        SetMultiLanguageText();
        JobAccordingToProduct();

        //Halliday phone charge status requires using ConnectAndroid not Unity itself
        //phone battery call back from Android
        if (Product == ProductGeneration.Halliday)
        {
            // Reads an initial phone level and charge state so the gauge is correct before the
            // first Android callback arrives; off Android it only redraws with the inspector-set
            // level.
            if (Application.platform == RuntimePlatform.Android)
            {
                phoneOrHelmetBattery = ConnectAndroid.GetPhoneBattery();
                RefreshChargeDisplay();
            }
            RefreshBatteryLevelUi();
        }
    }

    /// <summary>
    /// 语言切换后是否刷新显示
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        // Runs only on resume (pauseState false) and reloads the localized strings in case the
        // system language changed while paused.
        if (!pauseState)
        {
            SetMultiLanguageText();
        }
    }

    /// <summary>
    /// 环境、表面参数初始化
    /// </summary>
    private void EnvironmentInit()
    {
        // Must run before RefreshBatteryLevelUi has shrunk phoneBackground, or the captured
        // maximum would be a partial height.
        mBatteryBackgroundHeightMax = phoneBackground.rectTransform.sizeDelta.y;
        batteryText.gameObject.SetActive(false);
        partThunder.gameObject.SetActive(false);
    }

    private void JobAccordingToProduct()
    {
       
        // WindowsEditor starts a timer that redraws from inspector values, Vr2 polls Android on a
        // timer, and Halliday relies on push callbacks plus the initial read in Awake.
        switch (DistinguishPhoneOrHelmet())
        {
            case ProductGeneration.WindowsEditor:
                InvokeRepeating("UpdateBatteryInWindowsEditor", 0f, Define.UPDATE_TIME);
                break;
            case ProductGeneration.Vr2:
                UiRefresh(ProductGeneration.Vr2);
                mPartBackground = helmetBackground;
                InvokeRepeating("UpdateBatteryFromAndroidWalleX", 0f, Define.UPDATE_TIME);
                break;
            case ProductGeneration.Halliday:
                UiRefresh(ProductGeneration.Halliday);
                mPartBackground = phoneBackground;
                VRLog.i(TAG, "Halliday phone battery is callback from Android, received by PhoneBatteryCallback function");
                break;
            default:
                VRLog.i(TAG, "Other products are not supported.");
                break;
        }
    }

    private void UiRefresh(ProductGeneration productGeneration)
    {
        // For Vr2 or Halliday exactly one frame and background pair is shown; for WindowsEditor
        // all four are hidden.
        phoneFrame.gameObject.SetActive(productGeneration.Equals(ProductGeneration.Halliday));
        phoneBackground.gameObject.SetActive(productGeneration.Equals(ProductGeneration.Halliday));
        helmetFrame.gameObject.SetActive(productGeneration.Equals(ProductGeneration.Vr2));
        helmetBackground.gameObject.SetActive(productGeneration.Equals(ProductGeneration.Vr2));
    }

    private ProductGeneration DistinguishPhoneOrHelmet()
    {
        // Any non-Android platform counts as WindowsEditor and leaves the inspector Product
        // untouched.
        if (Application.platform != RuntimePlatform.Android)
            return ProductGeneration.WindowsEditor;

        // Second generation is the preset value, so the result stays Vr2 if GetHelmetInfo does not
        // write the ref.
        var helmetModel = HelmetModel.HVR_HELMET_SECOND_GEN;
        HvrApi.GetHelmetHandle().GetHelmetInfo(ref helmetModel);
        VRLog.i(TAG, 
            "Helmet Model is : " + helmetModel + 
            "    HVR_HELMET_FIRST_GEN, HVR_HELMET_SECOND_GEN, HVR_HELMET_NOT_FOUND, HVR_HELMET_UNKNOWN,");
        // Every model other than second generation, including not found or unknown, is treated as
        // Halliday.
        Product = helmetModel.Equals(HelmetModel.HVR_HELMET_SECOND_GEN) ? ProductGeneration.Vr2 : ProductGeneration.Halliday;
        return Product;
    }

    private void UpdateBatteryInWindowsEditor()
    {
        // Re-applied on every tick, so changing Product in the inspector during play switches the
        // visible gauge and its background reference.
        switch (Product)
        {
            case ProductGeneration.Vr2:
                UiRefresh(Product);
                mPartBackground = helmetBackground;
                break;
            case ProductGeneration.Halliday:
                UiRefresh(Product);
                mPartBackground = phoneBackground;
                break;
            default:
                break;
        }
        RefreshBatteryLevelUi();
        RefreshChargingUi();
    }

    private void UpdateBatteryFromAndroidWalleX()
    {
        RefreshBatteryLevelDisplay();
    }

    private void RefreshBatteryLevelDisplay()
    {
        phoneOrHelmetBattery = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BATTERY, 0);
        VRLog.d(TAG, "VR2 helmet battery is " + phoneOrHelmetBattery, true);
        RefreshBatteryLevelUi();
    }

    private void RefreshChargeDisplay()
    {
        // A status code of 1 means charging; any other code counts as not charging.
        isCharging = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BATTERY_CHARGE_STATUS, 0) == 1;
        VRLog.d(TAG, "Halliday phone charge status is " + isCharging, true);
        RefreshChargingUi();
    }

#pragma warning disable IDE1006 // names can not start with lowercase, Android AndroidJavaClass->UnitySend hardcoding
    //Callback from Android, receives and shows phone battery percentage
   public void PhoneBatteryCallback(string phoneBatteryPercentage)
    {
        try
        {
            // Android sends the percentage as text; non-numeric input is logged, and the previous
            // level and display are kept.
            phoneOrHelmetBattery = int.Parse(phoneBatteryPercentage);
        }
        catch (FormatException exp)
        {
            VRLog.w(TAG, "PhoneBatteryCallback FormatException" + exp.Message);
            return;
        }

        VRLog.d(TAG, "Halliday phone battery is : " + phoneOrHelmetBattery, true);

        RefreshBatteryLevelUi();
    }

    //Callback from Android, receives and shows power charging status
    public void PhoneChargingCallback(string isPhoneCharging)
    {
        try
        {
            // Convert.ToBoolean accepts "True" or "False" in any letter case; other text throws
            // FormatException and leaves the charge state unchanged.
            isCharging = Convert.ToBoolean(isPhoneCharging);
        }
        catch (FormatException exp)
        {
            VRLog.w(TAG, "PhoneBatteryCallback FormatException" + exp.Message);
            return;
        }
       
        VRLog.d(TAG, "Halliday phone charging is : " + isCharging, true);

        RefreshChargingUi();
    }

	
	/// <summary>
	/// 根据电量百分比刷新界面显示
	/// </summary>
	private void RefreshBatteryLevelUi()
    {
        //battery percentage number text
        switch (Product)
        {
            case ProductGeneration.Halliday:
                // The resource string is formatted with the percentage, and the product picks
                // phone or helmet wording; any other Product value leaves the text as it is.
                batteryText.text = ConnectAndroid.getStringResourcesByName(TAG + " RefreshBatteryLevelUi() Halliday " + batteryText.text, "signalbar_battery_percentage_phone", phoneOrHelmetBattery, true);
                break;
            case ProductGeneration.Vr2:
                batteryText.text = ConnectAndroid.getStringResourcesByName(TAG + " RefreshBatteryLevelUi() Vr2 " + batteryText.text, "signalbar_battery_percentage_helmet", phoneOrHelmetBattery, true);
                break;
            default:
                break;
        }

        //background fill amount
        var rectTransform = phoneBackground.rectTransform;
        // Both gauges are updated whatever the product, since only the active one is visible. For
        // example, a maximum height of 40 at 25 percent gives 40 * 25 / 100 = 10.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x,
        mBatteryBackgroundHeightMax * phoneOrHelmetBattery / PERCENTAGE_FULL);

        // Cast to float before dividing, so 25 gives 0.25 rather than integer 0.
        helmetBackground.fillAmount = (float)phoneOrHelmetBattery / PERCENTAGE_FULL;

        // The boundaries are exclusive: 31 is white, 30 and 11 are yellow, and 10 is red.
        if (phoneOrHelmetBattery > BATTERY_LEVEL_YELLOW)
        {
            SetColor(Define.SETTINGS_BATTERY_WHITE_NEW_COLOR_WITHOUT_ALPHA);
        }
        else if (phoneOrHelmetBattery > BATTERY_LEVEL_RED)
        {
            SetColor(Define.SETTINGS_BATTERY_YELLOW_NEW_COLOR_WITHOUT_ALPHA);
        }
        else
        {
            SetColor(Define.SETTINGS_BATTERY_RED_NEW_COLOR_WITHOUT_ALPHA);
        }
    }

    private void SetColor(Color batteryColor)
    {
        if (mPartBackground == null)
            return;
        // Only RGB is replaced; the current alpha, which carries the charging translucency, is
        // kept.
        var temp = mPartBackground.color;
        var alpha = temp.a;
        temp = batteryColor;
        temp.a = alpha;
        mPartBackground.color = temp;
    }

    /// <summary>
    /// 刷新充电状态
    /// </summary>
    private void RefreshChargingUi()
    {
        // Vr2 is always drawn at full opacity with no thunder icon, whatever isCharging holds.
        if (Product == ProductGeneration.Halliday && isCharging)
        {
            SetTransparentHalf(RATIO_HALF);
            partThunder.gameObject.SetActive(true);
        }
        else
        {
            SetTransparentHalf(RATIO_FULL);
            partThunder.gameObject.SetActive(false);
        }
    }

    private void SetTransparentHalf(float ratio)
    {
        if (mPartBackground == null)
            return;
        var temp = mPartBackground.color;
        // Keeps RGB so the level colour set by SetColor survives, and uses ratio directly as the
        // alpha.
        temp = new Color(temp.r, temp.g, temp.b, ratio);
        mPartBackground.color = temp;
    }

    public void OnDestroy()
    {
        // Stops the InvokeRepeating timers started in JobAccordingToProduct.
        if (IsInvoking())
        {
            CancelInvoke();
        }
    }

    #region Implementation of IPointerEnterHandler

    public void OnPointerEnter(PointerEventData eventData)
    {
        batteryText.gameObject.SetActive(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Each hover on Android reports the current level under this event name.
            UserExperienceDataBridge.GetInstance().RequestReportData("event_signal_bar_battery", phoneOrHelmetBattery);
        }
    }

    #endregion Implementation of IPointerEnterHandler

    #region Implementation of IPointerExitHandler

    public void OnPointerExit(PointerEventData eventData)
    {
        batteryText.gameObject.SetActive(false);
    }

    #endregion Implementation of IPointerExitHandler
}
