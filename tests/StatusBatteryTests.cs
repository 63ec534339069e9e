/*
 * Checks the signal bar's battery and the older status-bar battery. For the newer one the helmet
 * model decides the source of the level. Under the phone model it comes from getPhoneBattery and
 * Android callbacks. The level sets the height of the phone background as a share of its 40-unit
 * height, and charging shows the thunder icon at half alpha. Under the second-generation helmet
 * the level is polled through requestSettings, sets the fill amount, and charging is never shown.
 * Callbacks carrying text that cannot be parsed leave the last state.
 */
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class StatusBatteryTests : StatusKit
    {
        /// <summary>
        /// Kept so the hover test can send pointer events to the battery's own object.
        /// </summary>
        private BatteryControllerQ mBattery;

        // The signal bar's battery: frames, backgrounds, thunder and hover text under "Battery".
        private GameObject BatteryQ()
        {
            // The canvas is built inactive, so the battery starts only when the test activates it
            // after wiring the fields.
            GameObject root = Hidden("SignalCanvas");
            mBattery = Add<BatteryControllerQ>("SignalCanvas/Battery");
            Set(mBattery, "partThunder", Img("SignalCanvas/Battery/Thunder"));
            Image phone = Img("SignalCanvas/Battery/PhoneBackground");
            // The full height of 40 is the reference that the level scales: 80% gives 32 and 9%
            // gives 3.6.
            phone.rectTransform.sizeDelta = new Vector2(20f, 40f);
            Set(mBattery, "phoneBackground", phone);
            Set(mBattery, "batteryText", Txt("SignalCanvas/Battery/Text"));
            Set(mBattery, "phoneFrame", Img("SignalCanvas/Battery/PhoneFrame"));
            Set(mBattery, "helmetFrame", Img("SignalCanvas/Battery/HelmetFrame"));
            Set(mBattery, "helmetBackground", Img("SignalCanvas/Battery/HelmetBackground"));
            return root;
        }

        private static Image Part(string name)
        {
            return Make("SignalCanvas/Battery/" + name).GetComponent<Image>();
        }

        private static Color Rgb(Image image)
        {
            return new Color(image.color.r, image.color.g, image.color.b);
        }

        [Fact]
        public void PhoneBatteryAndChargingFollowAndroidsCallbacks()
        {
            Headset.HelmetModel = (HelmetModel)2;
            AndroidSide.Answer("getPhoneBattery", 80);
            AndroidSide.Answer("getStringResourcesByName", "signalbar_battery_percentage_phone", "Phone battery");
            GameObject root = BatteryQ();
            root.SetActive(true);
            EngineHost.Frame();

            Image phone = Part("PhoneBackground");
            Text text = Make("SignalCanvas/Battery/Text").GetComponent<Text>();
            Assert.True(Part("PhoneFrame").gameObject.activeSelf);
            Assert.False(Part("HelmetFrame").gameObject.activeSelf);
            // The level is passed as the second argument when the phone-battery string is
            // requested.
            Assert.Equal(80, Arg(Sent("getStringResourcesByName")[0], 1));
            Assert.Equal(32f, phone.rectTransform.sizeDelta.y, 3);
            Assert.Equal(Define.SETTINGS_BATTERY_WHITE_NEW_COLOR_WITHOUT_ALPHA, Rgb(phone));

            Assert.True(EngineHost.SendMessage("Battery", "PhoneBatteryCallback", "9"));
            Assert.Equal(9, Arg(Sent("getStringResourcesByName")[1], 1));
            // 9% makes the background 3.6 high and red; 30% is yellow and 80% white.
            Assert.Equal(3.6f, phone.rectTransform.sizeDelta.y, 3);
            Assert.Equal(Define.SETTINGS_BATTERY_RED_NEW_COLOR_WITHOUT_ALPHA, Rgb(phone));

            EngineHost.SendMessage("Battery", "PhoneChargingCallback", "True");
            Assert.True(Part("Thunder").gameObject.activeSelf);
            // While charging the thunder shows and the background drops to half alpha, which a
            // later level change keeps.
            Assert.Equal(0.5f, phone.color.a);
            EngineHost.SendMessage("Battery", "PhoneBatteryCallback", "30");
            Assert.Equal(Define.SETTINGS_BATTERY_YELLOW_NEW_COLOR_WITHOUT_ALPHA, Rgb(phone));
            Assert.Equal(0.5f, phone.color.a);

            Assert.False(text.gameObject.activeSelf);
            EngineHost.PointerEnter(mBattery.gameObject);
            Assert.True(text.gameObject.activeSelf);
            // The space in the label becomes a non-breaking space, and hovering reports the
            // current level of 30.
            Assert.Equal("Phone\u00a0battery", text.text);
            Assert.Equal(30, Reported("event_signal_bar_battery"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void HelmetBatteryIsPolledAndChargingIsNotShown()
        {
            Headset.HelmetModel = HelmetModel.HVR_HELMET_SECOND_GEN;
            AndroidSide.Answer("requestSettings", "evt_get_battery", 31);
            GameObject root = BatteryQ();
            root.SetActive(true);
            EngineHost.Frame();

            Image helmet = Part("HelmetBackground");
            Assert.True(helmet.gameObject.activeSelf);
            Assert.False(Part("PhoneBackground").gameObject.activeSelf);
            // A level of 31 fills 0.31 of the helmet background and is white; 11 is yellow.
            Assert.Equal(0.31f, helmet.fillAmount, 3);
            Assert.Equal(Define.SETTINGS_BATTERY_WHITE_NEW_COLOR_WITHOUT_ALPHA, Rgb(helmet));
            // Under the helmet model the phone battery is never asked for.
            Assert.Empty(Sent("getPhoneBattery"));

            AndroidSide.Answer("requestSettings", "evt_get_battery", 11);
            // Five seconds is enough for at least one poll to pick up the new answer and request
            // the label string again.
            EngineHost.RunFor(5f);
            Assert.Equal(0.11f, helmet.fillAmount, 3);
            Assert.Equal(Define.SETTINGS_BATTERY_YELLOW_NEW_COLOR_WITHOUT_ALPHA, Rgb(helmet));
            Assert.Equal(11, Arg(Sent("getStringResourcesByName")[^1], 1));

            // A charging callback changes nothing under the helmet model: no thunder and full
            // alpha.
            EngineHost.SendMessage("Battery", "PhoneChargingCallback", "true");
            Assert.False(Part("Thunder").gameObject.activeSelf);
            Assert.Equal(1f, helmet.color.a);
        }

        [Fact]
        public void CallbacksWithUnreadableTextKeepTheLastState()
        {
            Headset.HelmetModel = (HelmetModel)2;
            AndroidSide.Answer("getPhoneBattery", 50);
            AndroidSide.Answer("requestSettings", "evt_get_battery_charge_status", 1);
            GameObject root = BatteryQ();
            root.SetActive(true);
            Image phone = Part("PhoneBackground");
            // The charging state is read as soon as the object is enabled, before any frame runs.
            Assert.True(Part("Thunder").gameObject.activeSelf);

            EngineHost.SendMessage("Battery", "PhoneBatteryCallback", "ten");
            EngineHost.SendMessage("Battery", "PhoneChargingCallback", "yes");
            // The height stays 20 (50% of 40), so "ten" was ignored, and "yes" left the charging
            // state on.
            Assert.Equal(20f, phone.rectTransform.sizeDelta.y, 3);
            Assert.True(Part("Thunder").gameObject.activeSelf);
            EngineHost.SendMessage("Battery", "PhoneChargingCallback", "false");
            // "false" is understood and turns charging off, restoring full alpha.
            Assert.False(Part("Thunder").gameObject.activeSelf);
            Assert.Equal(1f, phone.color.a);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderBatteryShowsFillColourAndHoverPercentage()
        {
            Add<BatteryController>("StatusBar/Battery");
            Image fill = Img("StatusBar/Battery/BatteryPercentage");
            Text text = Txt("StatusBar/Battery/BatteryPercentage/Text");
            AndroidSide.Answer("requestSettings", "evt_get_battery", 87);
            EngineHost.Frame();

            Assert.Equal(0.87f, fill.fillAmount, 3);
            // At 87 the fill uses the white colour, and the hover text shows the level with a
            // percent sign only while the pointer is over it.
            Assert.Equal(Define.SETTINGS_BATTERY_WITHE_COLOR, fill.color);
            Assert.False(text.gameObject.activeSelf);
            EngineHost.PointerEnter(GameObject.Find("StatusBar/Battery"));
            Assert.Equal("87%", text.text);
            Assert.True(text.gameObject.activeSelf);
            EngineHost.PointerExit(GameObject.Find("StatusBar/Battery"));
            Assert.False(text.gameObject.activeSelf);

            AndroidSide.Answer("requestSettings", "evt_get_battery", 15);
            EngineHost.RunFor(5f);
            // 15 is yellow and 14 already red, so the red colour applies below 15.
            Assert.Equal(Define.SETTINGS_BATTERY_YELLOW_COLOR, fill.color);
            AndroidSide.Answer("requestSettings", "evt_get_battery", 14);
            EngineHost.RunFor(5f);
            Assert.Equal(Define.SETTINGS_BATTERY_RED_COLOR, fill.color);
            Assert.Equal(0.14f, fill.fillAmount, 3);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
