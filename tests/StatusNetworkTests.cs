/*
 * Tests the signal bar network icon and the older status bar Wi-Fi and Bluetooth icons. The newer
 * icon chooses among Wi-Fi, cellular and no-network sprites from polled Android answers and
 * signal-strength callbacks. WifiQ wires the three sprite arrays and a table of dBm thresholds,
 * and each sprite is a separate object so Assert.Same identifies the exact index shown. The Wi-Fi
 * level comes from evt_get_wifi, and once that answers 0, the network availability and SIM answers
 * and the SignalLevelCallback readings decide what is shown.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class StatusNetworkTests : StatusKit
    {
        /// <summary>
        /// Five Wi-Fi levels, six cellular levels and two no-network states, indexed by the level
        /// the tests check.
        /// </summary>
        private Sprite[] mWifi = NewSprites(5);
        private Sprite[] mCellular = NewSprites(6);
        private Sprite[] mNoNetwork = NewSprites(2);
        private Image mIcon;
        private Text mName;

        // The signal bar's network icon: "Wifi" with its icon and the network name below it.
        private GameObject WifiQ()
        {
            GameObject root = Hidden("SignalCanvas");
            WifiControllerQ wifi = Add<WifiControllerQ>("SignalCanvas/Wifi");
            mIcon = Img("SignalCanvas/Wifi/Icon");
            mName = Txt("SignalCanvas/Wifi/Name");
            Set(wifi, "iconImage", mIcon);
            Set(wifi, "wifiNameText", mName);
            Set(wifi, "wifiOnSprites", mWifi);
            Set(wifi, "wlanOnSprites", mCellular);
            Set(wifi, "noNetwork", mNoNetwork);
            // dBm thresholds for SignalLevelCallback: -100 is below -85 and -95 but not below -105
            // and maps to cellular index 3, while -121 is below all five and maps to index 0.
            Set(wifi, "wlanStrengthLevelNumber", new[] { -85, -95, -105, -115, -120 });
            return root;
        }

        [Fact]
        public void NetworkIconAndNameFollowWifiCellularAndSimAnswers()
        {
            AndroidSide.Answer("getStringByName", "signalbar_signal_mobile_data", "Mobile data");
            AndroidSide.Answer("getStringByName", "signalbar_signal_nocard", "No SIM");
            AndroidSide.Answer("requestSettings", "evt_get_wifi", 3);
            // The answered name comes in quotes, and the label shows it without them.
            AndroidSide.Answer("requestSettingsString", "evt_get_wifi_name", "\"Home net\"");
            WifiQ().SetActive(true);
            EngineHost.Frame();
            Assert.Same(mWifi[3], mIcon.sprite);
            Assert.Equal("Home net", mName.text);
            EngineHost.PointerEnter(mIcon.gameObject);
            Assert.True(mName.gameObject.activeSelf);
            Assert.Equal(1, Reported("event_signal_bar_network_status"));

            // Wi-Fi 0 with network availability 1 switches to the cellular sprites and the mobile
            // data label.
            AndroidSide.Answer("requestSettings", "evt_get_wifi", 0);
            AndroidSide.Answer("requestSettingsHalliday", "evt_get_network_availability", 1);
            // SendMessage returns true here, so the Wifi object has a SignalLevelCallback that
            // takes the dBm reading as a string.
            Assert.True(EngineHost.SendMessage("Wifi", "SignalLevelCallback", "-100"));
            Assert.Same(mCellular[3], mIcon.sprite);
            Assert.Equal("Mobile\u00a0data", mName.text);
            EngineHost.PointerEnter(mIcon.gameObject);
            Assert.Equal(2, Reported("event_signal_bar_network_status"));
            EngineHost.SendMessage("Wifi", "SignalLevelCallback", "-121");
            Assert.Same(mCellular[0], mIcon.sprite);

            // Without network availability or a SIM answer, a 1.5 second poll brings the first
            // no-network sprite and the no-SIM label.
            AndroidSide.Answer("requestSettingsHalliday", "evt_get_network_availability", 0);
            EngineHost.RunFor(1.5f);
            Assert.Same(mNoNetwork[0], mIcon.sprite);
            Assert.Equal("No\u00a0SIM", mName.text);
            EngineHost.PointerEnter(mIcon.gameObject);
            Assert.Equal(3, Reported("event_signal_bar_network_status"));
            EngineHost.PointerExit(mIcon.gameObject);
            Assert.False(mName.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void WifiLevelIsCappedAndPollingStopsWhilePaused()
        {
            AndroidSide.Answer("getStringByName", "signalbar_signal_noservice", "No service");
            // Level 7 is past the five Wi-Fi sprites, so the last one, mWifi[4], is shown.
            AndroidSide.Answer("requestSettings", "evt_get_wifi", 7);
            // Single quotes are stripped from the name as well.
            AndroidSide.Answer("requestSettingsString", "evt_get_wifi_name", "'x'");
            WifiQ().SetActive(true);
            EngineHost.Frame();
            Assert.Same(mWifi[4], mIcon.sprite);
            Assert.Equal("x", mName.text);

            // A SIM without network shows "no service"; the cellular level before any callback is 5.
            EngineHost.Pause(true);
            AndroidSide.Answer("requestSettings", "evt_get_wifi", 0);
            AndroidSide.Answer("requestSettingsHalliday", "evt_get_sim_existence", 1);
            // While paused, three seconds of polling leave the old Wi-Fi sprite in place; one
            // frame after resuming, the new answers apply.
            EngineHost.RunFor(3f);
            Assert.Same(mWifi[4], mIcon.sprite);
            EngineHost.Pause(false);
            EngineHost.Frame();
            // A SIM that is present but has no network picks mNoNetwork[1], not the no-SIM sprite
            // at index 0.
            Assert.Same(mNoNetwork[1], mIcon.sprite);
            Assert.Equal("No\u00a0service", mName.text);
            EngineHost.PointerEnter(mIcon.gameObject);
            Assert.Equal(4, Reported("event_signal_bar_network_status"));
            AndroidSide.Answer("requestSettingsHalliday", "evt_get_network_availability", 1);
            EngineHost.RunFor(1.5f);
            Assert.Same(mCellular[5], mIcon.sprite);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderWifiAndBluetoothIconsFollowThePolls()
        {
            Sprite off = NewSprite();
            Sprite[] on = NewSprites(4);
            WifiController wifi = Add<WifiController>("StatusBar/Wifi");
            Make("StatusBar/Wifi", typeof(Image));
            Set(wifi, "wifiOnSprites", on);
            Set(wifi, "wifiOffSprite", off);
            Make("StatusBar/Bluetooth", typeof(Image), typeof(BlueToothController));
            Image wifiIcon = GameObject.Find("StatusBar/Wifi").GetComponent<Image>();
            Image blue = GameObject.Find("StatusBar/Bluetooth").GetComponent<Image>();
            // The older Wi-Fi icon treats -1 as off, with the off sprite and off color, and a
            // level such as 2 picks on[2] and the on color.
            AndroidSide.Answer("requestSettings", "evt_get_wifi", -1);
            // Bluetooth changes only the icon color: 1 gives on and 0 gives off.
            AndroidSide.Answer("requestSettings", "evt_get_bluetooth", 1);
            EngineHost.Frame();
            Assert.Same(off, wifiIcon.sprite);
            Assert.Equal(Define.SETTINGS_UI_OFF_COLOR, wifiIcon.color);
            Assert.Equal(Define.SETTINGS_UI_STATUS_BAR_ON_COLOR, blue.color);

            AndroidSide.Answer("requestSettings", "evt_get_wifi", 2);
            AndroidSide.Answer("requestSettings", "evt_get_bluetooth", 0);
            EngineHost.RunFor(5f);
            Assert.Same(on[2], wifiIcon.sprite);
            Assert.Equal(Define.SETTINGS_UI_STATUS_BAR_ON_COLOR, wifiIcon.color);
            Assert.Equal(Define.SETTINGS_UI_OFF_COLOR, blue.color);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
