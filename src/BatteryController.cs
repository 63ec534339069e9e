/*
 * Polls the Android side for the battery level every Define.UPDATE_TIME seconds, starting with no
 * delay, and shows it as a filled image whose colour goes from white to yellow to red as the level
 * drops. The last ratio is kept in mRatio so that hovering the pointer shows it as a percentage
 * label, which is hidden again on exit. OnDestroy cancels the polling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BatteryController : UIBaseController, IPointerEnterHandler, IPointerExitHandler
{
    private const float BATTERY_LOW_RATIO = 0.5f;
    private const float BATTERY_VERY_LOW_RATIO = 0.15f;
    private Image mBatteryPercentageImage;
    private Text mBatteryText;
    private float mRatio = 0;
    private const string PERCENTAGE = "%";

    public override void Start()
    {
        base.Start();
        // The image is looked up before the poll is scheduled because each poll writes to it.
        mBatteryPercentageImage = transform.Find("BatteryPercentage").GetComponent<Image>();
        InvokeRepeating("UpdateBatteryFormAndroid", 0.0f, Define.UPDATE_TIME);
        mBatteryText = transform.Find("BatteryPercentage/Text").GetComponent<Text>();
        mBatteryText.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The int cast truncates, so a ratio of 0.426 shows as "42%".
        mBatteryText.text = ((int)(mRatio * 100)).ToString() + PERCENTAGE;
        mBatteryText.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mBatteryText.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Set the Percentage parameters to Battery UI.
    /// </summary>
    /// <param name="ratio">battery Percentage.</param>
    public void SetBatteryPercentage(float ratio)
    {
        // The thresholds are inclusive: 0.5 stays white, 0.42 is yellow and 0.14 is red. Values
        // outside 0 to 1 are clamped first.
        ratio = Mathf.Clamp01(ratio);
        mBatteryPercentageImage.fillAmount = ratio;
        if (ratio >= BATTERY_LOW_RATIO)
        {
            mBatteryPercentageImage.color = Define.SETTINGS_BATTERY_WITHE_COLOR;
        }
        else if (ratio >= BATTERY_VERY_LOW_RATIO)
        {
            mBatteryPercentageImage.color = Define.SETTINGS_BATTERY_YELLOW_COLOR;
        }
        else
        {
            mBatteryPercentageImage.color = Define.SETTINGS_BATTERY_RED_COLOR;
        }
    }

    private void UpdateBatteryFormAndroid()
    {
        Debug.Log("Update battery");
        int percentage = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BATTERY, 0);
        Debug.Log("battery is " + percentage);
        // Dividing by 100f keeps the fraction, so 42 becomes 0.42, where integer division would
        // give 0.
        float per = percentage / 100f;
        this.mRatio = per;
        SetBatteryPercentage(per);
    }
}
