/*
 * Exercises the settings scene's More and Back buttons and the More panel's pages. SettingsScene
 * wires the More and Back controllers to one shared panel and hover text. Back, or the
 * controller's app button, closes the panel first and returns home on the next press. Back presses
 * during a cooldown, or made while the trigger is held, are ignored. MorePage builds the menu and
 * its three pages. They are filled from Android's device info, a resources text file and carrier
 * strings, and only one page is shown at a time.
 */
using System;
using System.IO;
using System.Linq;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class SettingsSceneTests : SettingsKit
    {
        // SettingsSceneQ: its manager, the More button with its panel, and the Back button that shares the panel.
        private static GameObject SettingsScene()
        {
            GameObject morePanel = Make("SettingsCanvas/MorePanel");
            Transform hover = Make("SettingsCanvas/HoverText").transform;
            // The manager, More and Back all point at the same panel transform, so closing it from
            // Back is seen by the others.
            Set(Add<SettingsManager>("SettingsManager"), "moreSettingsPanel", morePanel.transform);
            MoreController more = Add<MoreController>("SettingsCanvas/More");
            Set(more, "settingsTextTr", hover);
            Set(more, "mBackgroundSprite", Add<Image>("SettingsCanvas/More/Background"));
            Set(more, "mMoreImage", Add<Image>("SettingsCanvas/More/Icon"));
            Set(more, "mMoreNewPanel", morePanel.transform);
            BackControllerQ back = Add<BackControllerQ>("SettingsCanvas/Back");
            Set(back, "settingsTextTr", hover);
            Set(back, "mMorePanel", morePanel.transform);
            return morePanel;
        }

        // The More panel: the menu of three buttons, and the device, open-source and carrier pages.
        private static MoreSettingManager MorePage()
        {
            // Each menu button gets an arrow, a label and a cover child, as the page manager finds
            // them by path.
            foreach (string button in new[] { "DeviceMsgButton", "OpenSourceButton", "CarrierNoticeButton" })
            {
                Make("MorePanel/PanelMenu/" + button, typeof(Button));
                Add<Image>("MorePanel/PanelMenu/" + button + "/Arrow");
                TextAt("MorePanel/PanelMenu/" + button + "/Text");
                Make("MorePanel/PanelMenu/" + button + "/Cover");
            }
            foreach (string text in new[] { "DeviceMsg/PanelModel/TextName", "DeviceMsg/PanelVersion/TextNumber",
                "DeviceMsg/PanelSN/TextNumber", "CarrierNotice/Title", "CarrierNotice/Content" })
            {
                TextAt("MorePanel/" + text);
            }
            // The open-source text component sits on PanelDetail/Text and loads its content from
            // the resources folder.
            Make("MorePanel/PanelDetail/Text", typeof(Text), typeof(OpenSourceTextManager));
            MoreSettingManager more = Add<MoreSettingManager>("MorePanel");
            // The field names, including mPanalDetailTr, have to match the manager's own fields
            // exactly, since Set wires them by name.
            Set(more, "mPanalDetailTr", more.transform.Find("PanelDetail"));
            Set(more, "mDeviceMsgTr", more.transform.Find("DeviceMsg"));
            Set(more, "mCarrierNoticeTr", more.transform.Find("CarrierNotice"));
            return more;
        }

        private static string TextOf(MoreSettingManager more, string path)
        {
            return more.transform.Find(path).GetComponent<Text>().text;
        }

        private static bool Shown(MoreSettingManager more, string path)
        {
            return more.transform.Find(path).gameObject.activeSelf;
        }

        [Fact]
        public void BackClosesMoreThenReturnsHome()
        {
            // Starting with the settings-jump argument loads the settings scene first.
            StartManager(" HomeScene", "jumpSettingScene");
            Assert.True(LoadedAfter(WalleXSceneManager.SETTINGS_SCENE));
            GameObject more = SettingsScene();
            // 0.6 seconds passes before the first click, so the More button is already accepting
            // input.
            EngineHost.RunFor(0.6f);
            Assert.False(more.activeSelf);
            EngineHost.PointerClick(GameObject.Find("SettingsCanvas/More"));
            Assert.True(more.activeSelf);

            // With the panel open, Back only closes it and loads no scene.
            EngineHost.PointerClick(GameObject.Find("SettingsCanvas/Back"));
            Assert.False(more.activeSelf);
            EngineHost.RunFor(0.6f);
            Assert.DoesNotContain(WalleXSceneManager.HOME_SCENE, EngineHost.LoadedScenes);
            // A second Back, with the panel already closed, leaves settings for home and tells
            // Android the current scene is home.
            EngineHost.PointerClick(GameObject.Find("SettingsCanvas/Back"));

            Assert.True(LoadedAfter(WalleXSceneManager.HOME_SCENE));
            Assert.DoesNotContain(WalleXSceneManager.SETTINGS_SCENE, EngineHost.LoadedScenes);
            Assert.Equal(WalleXSceneManager.HOME_SCENE, Sent("setCurrentScene").Last().Args[0]);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ControllerBackClosesMoreThenReturnsHome()
        {
            StartManager(" SettingsSceneQ HomeScene");
            Headset.Controller(1).Available = true;
            GameObject more = SettingsScene();
            EngineHost.RunFor(1.1f);
            EngineHost.PointerClick(GameObject.Find("SettingsCanvas/More"));
            Assert.True(more.activeSelf);

            // The app button short press behaves like Back: first it closes the panel, then it
            // returns home.
            ShortPress(ButtonType.AppButton);
            Assert.False(more.activeSelf);
            // 20 frames after the panel closes, no scene change has been reported.
            EngineHost.Frames(20);
            Assert.Empty(Sent("setCurrentScene"));

            ShortPress(ButtonType.AppButton);
            Assert.True(LoadedAfter(WalleXSceneManager.HOME_SCENE));
        }

        [Fact]
        public void ControllerBackTappedWhileTheTriggerIsHeldIsNoPress()
        {
            StartManager(" SettingsSceneQ HomeScene");
            Headset.Controller(1).Available = true;
            GameObject more = SettingsScene();
            EngineHost.RunFor(1.1f);
            EngineHost.PointerClick(GameObject.Find("SettingsCanvas/More"));
            // With the trigger held, the app button press neither closes the panel nor changes
            // scene.
            Headset.Controller(1).Press(ButtonType.TriggerButton);
            EngineHost.Frame();

            ShortPress(ButtonType.AppButton);
            EngineHost.Frames(20);
            Assert.True(more.activeSelf);
            Assert.Empty(Sent("setCurrentScene"));
        }

        [Fact]
        public void OlderBackTogglesMoreOnlyAfterItsCooldown()
        {
            GameObject more = Make("SettingsCanvas/MorePanel");
            BackController back = Add<BackController>("SettingsCanvas/Back");
            Set(back, "settingsTextTr", Make("SettingsCanvas/HoverText").transform);
            Set(back, "mMorePanel", more.transform);
            // The panel starts closed; the first click falls inside the button's start-up cooldown
            // and leaves it closed.
            more.SetActive(false);
            EngineHost.Frame();
            EngineHost.PointerClick(back.gameObject);
            Assert.False(more.activeSelf);

            EngineHost.RunFor(1.1f);
            EngineHost.PointerClick(back.gameObject);
            // Two quick clicks toggle only once, so the panel ends up open.
            EngineHost.PointerClick(back.gameObject);
            Assert.True(more.activeSelf);
            EngineHost.RunFor(1.1f);
            EngineHost.PointerClick(back.gameObject);
            Assert.False(more.activeSelf);
        }

        [Fact]
        public void MoreShowsDeviceInfoOpenSourceTextAndCarrierNotice()
        {
            // A fresh temporary folder stands in for the resources path, so the open-source file
            // is read from Text/OpenSource.txt inside it.
            string resources = Path.Combine(Path.GetTempPath(), "t5-resources-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(resources, "Text"));
            File.WriteAllText(Path.Combine(resources, "Text", "OpenSource.txt"), "Apache License 2.0");
            try
            {
                // Resources are looked up under this folder only until the finally block resets
                // it.
                EngineHost.ResourcesPath = resources;
                AndroidSide.Answer("getVrDeviceMsg", "product", "VR Glass");
                AndroidSide.Answer("getVrDeviceMsg", "version", "10.1.0.3");
                AndroidSide.Answer("getVrDeviceMsg", "sn", "SN0042");
                AndroidSide.Answer("getStringByName", "carrier_protocol_title", "Carrier");
                AndroidSide.Answer("getStringByName", "carrier_protocol_msg", "Bound");
                StartManager();
                MoreSettingManager more = MorePage();
                EngineHost.Frame();
                Assert.Equal("VR Glass", TextOf(more, "DeviceMsg/PanelModel/TextName"));
                Assert.Equal("10.1.0.3", TextOf(more, "DeviceMsg/PanelVersion/TextNumber"));
                Assert.Equal("SN0042", TextOf(more, "DeviceMsg/PanelSN/TextNumber"));
                // The device page is the one shown at first; the other two pages are hidden.
                Assert.True(Shown(more, "DeviceMsg") && !Shown(more, "PanelDetail") && !Shown(more, "CarrierNotice"));

                more.OnOpenSourceButtonClicked();
                Assert.True(Shown(more, "PanelDetail") && !Shown(more, "DeviceMsg"));
                Assert.Equal("Apache License 2.0", TextOf(more, "PanelDetail/Text"));

                more.OnCarrierNoticeButtonClicked();
                Assert.True(Shown(more, "CarrierNotice") && !Shown(more, "PanelDetail"));
                // On a device that is not the common type, the carrier button stays in the menu.
                Assert.True(Shown(more, "PanelMenu/CarrierNoticeButton"));
                Assert.Equal("Carrier", TextOf(more, "CarrierNotice/Title"));
                Assert.Equal("Bound", TextOf(more, "CarrierNotice/Content"));
                Assert.Empty(EngineHost.Errors);
            }
            finally
            {
                // Resetting the path before deleting the folder keeps later tests from reading a
                // directory that no longer exists.
                EngineHost.ResourcesPath = null;
                Directory.Delete(resources, true);
            }
        }

        [Fact]
        public void CommonDeviceHidesCarrierButtonAndMissingOpenSourceTextShowsNothing()
        {
            // On a common device the carrier button is hidden.
            AndroidSide.Answer("isCommonDevice", true);
            MoreSettingManager more = MorePage();
            EngineHost.Frame();
            Assert.False(Shown(more, "PanelMenu/CarrierNoticeButton"));
            // With no resources folder set, the open-source text stays empty and no error is
            // logged.
            Assert.Equal("", TextOf(more, "PanelDetail/Text"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
