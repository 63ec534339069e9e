/*
 * Runs the three-tab "more" screen. Start looks up every button part and text by fixed child path,
 * fills device model, version and serial from the Android bridge, loads the carrier notice
 * strings, hides the carrier tab on common devices, and opens the device tab. Each public click
 * handler plays the click sound and calls one of three Show methods. Together these keep exactly
 * one content panel visible, one cover shown and one tab label highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// more界面管理。
/// </summary>
public class MoreSettingManager : MonoBehaviour {
    /// <summary>
    /// Unselected tab colour: the same light grey as the selected one but at 0.6 alpha, so only
    /// opacity changes between states.
    /// </summary>
    private static readonly Color mTextInitialColor = new Color(221f / 255, 221f / 255, 221f / 255, 0.6f);
    /// <summary>
    /// The three-argument Color leaves alpha at 1, making the selected tab fully opaque.
    /// </summary>
    private static readonly Color mTextSelectedColor = new Color(221f / 255, 221f / 255, 221f / 255);

    /// <summary>
    /// Content panel shown for the open source tab.
    /// </summary>
    [SerializeField]
    private Transform mPanalDetailTr;

    /// <summary>
    /// Content panel shown for the device tab.
    /// </summary>
    [SerializeField]
    private Transform mDeviceMsgTr;

    [SerializeField]
    private Transform mCarrierNoticeTr;//运营商绑定的提示信息

    private Button mDeviceMsgButon;
    private Image mDeviceArrow;
    private Text mDeviceText;
    private Transform mDeviceCover;

    private Button mOpenSourceButon;
    private Image mOpenSourceArrow;
    private Text mOpenSourceText;
    private Transform mOpenSourceCover;

    private Button mCarrierButon;
    private Image mCarrierArrow;
    private Text mCarrierText;
    private Transform mCarrierCover;

    private Text mName;
    private Text mVersion;
    private Text mSn;

    private Text mCarrierTitle;//运营商绑定的提示信息标题
    private Text mCarrierNotice;//运营商绑定的提示内容

    
    /// <summary>
    /// Passed as the tag to every string lookup in Start.
    /// </summary>
    private const string TAG = "MoreSettingManager";

    //获取设备信息
    private const string PRODUCT = "product";
    /// <summary>
    /// These and PRODUCT are keys passed to GetVrDeviceMsg in Start; each returned string goes
    /// straight into its label.
    /// </summary>
    private const string VERSION = "version";
    private const string SN = "sn";

    private void Start() {
        mDeviceMsgTr.gameObject.SetActive(true);
        mPanalDetailTr.gameObject.SetActive(false);
        mCarrierNoticeTr.gameObject.SetActive(false);

        // Every Find path must exist under this object: Find returns null for a missing child and
        // the chained GetComponent then throws, stopping the rest of Start.
        mDeviceMsgButon = transform.Find("PanelMenu/DeviceMsgButton").GetComponent<Button>();
        mDeviceArrow = transform.Find("PanelMenu/DeviceMsgButton/Arrow").GetComponent<Image>();
        mDeviceText = transform.Find("PanelMenu/DeviceMsgButton/Text").GetComponent<Text>();

        mOpenSourceButon = transform.Find("PanelMenu/OpenSourceButton").GetComponent<Button>();
        mOpenSourceArrow = transform.Find("PanelMenu/OpenSourceButton/Arrow").GetComponent<Image>();
        mOpenSourceText = transform.Find("PanelMenu/OpenSourceButton/Text").GetComponent<Text>();

        // Covers are kept as Transforms because they are only switched on and off.
        mDeviceCover = transform.Find("PanelMenu/DeviceMsgButton/Cover");
        mOpenSourceCover = transform.Find("PanelMenu/OpenSourceButton/Cover");
        mCarrierCover = transform.Find("PanelMenu/CarrierNoticeButton/Cover");

        mCarrierButon = transform.Find("PanelMenu/CarrierNoticeButton").GetComponent<Button>();
        mCarrierArrow = transform.Find("PanelMenu/CarrierNoticeButton/Arrow").GetComponent<Image>();
        mCarrierText = transform.Find("PanelMenu/CarrierNoticeButton/Text").GetComponent<Text>();

        mName = transform.Find("DeviceMsg/PanelModel/TextName").GetComponent<Text>();
        mVersion = transform.Find("DeviceMsg/PanelVersion/TextNumber").GetComponent<Text>();
        mSn = transform.Find("DeviceMsg/PanelSN/TextNumber").GetComponent<Text>();
        mCarrierTitle = transform.Find("CarrierNotice/Title").GetComponent<Text>();
        mCarrierNotice = transform.Find("CarrierNotice/Content").GetComponent<Text>();


        // Device details are read once here and not refreshed while the screen stays open.
        mName.text = FeaturedAndroidBridge.GetInstance().GetVrDeviceMsg(PRODUCT);
        mVersion.text = FeaturedAndroidBridge.GetInstance().GetVrDeviceMsg(VERSION);
        mSn.text = FeaturedAndroidBridge.GetInstance().GetVrDeviceMsg(SN);

        // The tab label and the notice title come from the same string key.
        mCarrierText.text = ConnectAndroid.GetStringByName(TAG, "carrier_protocol_title", true);
        mCarrierTitle.text = ConnectAndroid.GetStringByName(TAG, "carrier_protocol_title", true);
        mCarrierNotice.text = ConnectAndroid.GetStringByName(TAG, "carrier_protocol_msg", true);

        // On common devices only the carrier tab button is hidden; its texts above are still
        // loaded.
        if(ConnectAndroid.IsCommonDevice()) {
            mCarrierButon.gameObject.SetActive(false);
        }

        // Opens on the device tab, which also sets the covers and label colours that the panel
        // activations above leave untouched.
        ShowDeviceMsg();
    }

    public void OnDeviceMsgButtonClicked() {
        Controller3Dof.Instance.PlayClickSound();
        ShowDeviceMsg();
    }

    /// <summary>
    /// All three Show methods set every panel, cover and colour rather than only the changed ones,
    /// so any tab can follow any other without leftover state.
    /// </summary>
    private void ShowDeviceMsg() {
        mDeviceMsgTr.gameObject.SetActive(true);
        mPanalDetailTr.gameObject.SetActive(false);
        mCarrierNoticeTr.gameObject.SetActive(false);
        mDeviceCover.gameObject.SetActive(true);
        mOpenSourceCover.gameObject.SetActive(false);
        mCarrierCover.gameObject.SetActive(false);
        mDeviceArrow.color = mTextSelectedColor;
        mDeviceText.color = mTextSelectedColor;
        mOpenSourceArrow.color = mTextInitialColor;
        mOpenSourceText.color = mTextInitialColor;
        mCarrierArrow.color = mTextInitialColor;
        mCarrierText.color = mTextInitialColor;
    }

    public void OnOpenSourceButtonClicked() {
        Controller3Dof.Instance.PlayClickSound();
        ShowOpenSourceMsg();
    }

    private void ShowOpenSourceMsg() {
        mDeviceMsgTr.gameObject.SetActive(false);
        mPanalDetailTr.gameObject.SetActive(true);
        mCarrierNoticeTr.gameObject.SetActive(false);
        mDeviceCover.gameObject.SetActive(false);
        mOpenSourceCover.gameObject.SetActive(true);
        mCarrierCover.gameObject.SetActive(false);
        mDeviceArrow.color = mTextInitialColor;
        mDeviceText.color = mTextInitialColor;
        mOpenSourceArrow.color = mTextSelectedColor;
        mOpenSourceText.color = mTextSelectedColor;
        mCarrierArrow.color = mTextInitialColor;
        mCarrierText.color = mTextInitialColor;
    }

    public void OnCarrierNoticeButtonClicked() {
        Controller3Dof.Instance.PlayClickSound();
        ShowCarrierNotice();
    }

    private void ShowCarrierNotice() {
        mDeviceMsgTr.gameObject.SetActive(false);
        mPanalDetailTr.gameObject.SetActive(false);
        mCarrierNoticeTr.gameObject.SetActive(true);
        mDeviceCover.gameObject.SetActive(false);
        mOpenSourceCover.gameObject.SetActive(false);
        mCarrierCover.gameObject.SetActive(true);
        mDeviceArrow.color = mTextInitialColor;
        mDeviceText.color = mTextInitialColor;
        mOpenSourceArrow.color = mTextInitialColor;
        mOpenSourceText.color = mTextInitialColor;
        mCarrierArrow.color = mTextSelectedColor;
        mCarrierText.color = mTextSelectedColor;
    }
}
