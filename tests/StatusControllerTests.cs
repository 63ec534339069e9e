/*
 * Tests controller status in three places: the signal bar icon with its battery text, the older
 * settings status bar with its left-hand toggle, and the newer Q versions of both. Controller
 * state comes from Headset.Controller(n), and display strings come from canned Android answers.
 * Each test changes that state and runs the engine for five seconds so the components' polling
 * picks it up. Signal builds the signal bar icon and keeps its text in mText. The two sprites are
 * separate objects so Assert.Same can tell which one the icon holds.
 */
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class StatusControllerTests : StatusKit
    {
        private readonly Sprite mConnected = NewSprite();
        private readonly Sprite mDisconnected = NewSprite();
        private Text mText;

        // The signal bar's controller icon, "Controller", with its battery text.
        private GameObject Signal()
        {
            GameObject root = Hidden("SignalCanvas");
            ControllerSignalControllerQ signal = Add<ControllerSignalControllerQ>("SignalCanvas/Controller");
            Make("SignalCanvas/Controller", typeof(Image));
            mText = Txt("SignalCanvas/Controller/Text");
            Set(signal, "controllerText", mText);
            Set(signal, "connectedIcon", mConnected);
            Set(signal, "disconnectedIcon", mDisconnected);
            return root;
        }

        private static Image Icon(string path)
        {
            // Looks up by full path, so this throws if the object is missing or has no Image.
            return GameObject.Find(path).GetComponent<Image>();
        }

        [Fact]
        public void ControllerIconAndTextFollowStatusAndBattery()
        {
            HandControllerSetup(ControllerStatus.Ready, 20);
            AndroidSide.Answer("getStringResourcesByName", "signalbar_battery_percentage_controller_number", "Controller 20%");
            AndroidSide.Answer("getStringByName", "signalbar_battery_percentage_controller_low", "Low");
            AndroidSide.Answer("getStringByName", "signalbar_battery_percentage_controller_unconnected", "Not connected");
            Signal().SetActive(true);
            EngineHost.Frame();
            Image icon = Icon("SignalCanvas/Controller");
            Assert.Same(mConnected, icon.sprite);
            // Spaces in the answered text become no-break spaces (U+00A0) on the label, as in the
            // other labels these tests check.
            Assert.Equal("Controller\u00a020%", mText.text);
            // The battery level goes to Android as the second argument of the last
            // getStringResourcesByName call.
            Assert.Equal(20, Arg(Sent("getStringResourcesByName")[^1], 1));
            Assert.False(mText.gameObject.activeSelf);
            EngineHost.PointerEnter(icon.gameObject);
            Assert.True(mText.gameObject.activeSelf);
            Assert.Equal(1, Reported("event_signal_bar_handle_connected_status"));

            // At 19 the text switches to the low-battery string, while 20 still used the
            // percentage string.
            Headset.Controller(1).Battery = 19;
            EngineHost.RunFor(5f);
            Assert.Equal("Low", mText.text);

            Headset.Controller(1).Status = ControllerStatus.NotConnected;
            EngineHost.RunFor(5f);
            Assert.Same(mDisconnected, icon.sprite);
            Assert.Equal("Not\u00a0connected", mText.text);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PhoneControllerShowsDisconnectedAndNoloShowsConnectedText()
        {
            HandControllerSetup(ControllerStatus.Ready, 80);
            // With the phone controller flag set, the icon shows disconnected even though
            // controller 1 is ready.
            Headset.PhoneController = true;
            AndroidSide.Answer("getStringByName", "signalbar_battery_percentage_controller_unconnected", "Not connected");
            AndroidSide.Answer("getStringByName", "controller_connected", "Connected");
            Signal().SetActive(true);
            EngineHost.Frame();
            Image icon = Icon("SignalCanvas/Controller");
            Assert.Same(mDisconnected, icon.sprite);
            Assert.Equal("Not\u00a0connected", mText.text);

            // Nolo: the status is the second listed controller's, and the text says connected.
            Headset.PhoneController = false;
            Headset.SetValue("prod_model", "nolo cv1 air");
            // Controller 1 is left not connected, so the connected icon below can only come from
            // controller 2 under the prod_model value set above.
            Headset.Controller(1).Status = ControllerStatus.NotConnected;
            Headset.Controller(1).Present = true;
            Headset.Controller(2).Present = true;
            Headset.Controller(2).Status = ControllerStatus.Ready;
            EngineHost.RunFor(5f);
            Assert.Same(mConnected, icon.sprite);
            Assert.Equal("Connected", mText.text);
            Assert.Equal(2, Reported("event_controller_type"));
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// Sets the status and battery of controller 1, the controller the signal bar reads in the
        /// other cases.
        /// </summary>
        private static void HandControllerSetup(ControllerStatus status, int battery)
        {
            Headset.Controller(1).Status = status;
            Headset.Controller(1).Battery = battery;
        }

        [Fact]
        public void LeftHandToggleIsGreyedAndDisabledWhileTheControllerIsNotOk()
        {
            ControllerModels();
            // This test uses CONTROLLER_STATUS_OK as the working status, where the other tests use
            // Ready.
            Headset.Controller(1).Status = ControllerStatus.CONTROLLER_STATUS_OK;
            Make("Settings/StatusBar/Controller", typeof(Image), typeof(ControllerController));
            LeftHandUIController left = Add<LeftHandUIController>("Settings/LeftHand");
            Make("Settings/LeftHand", typeof(Image), typeof(Animator));
            Set(left, "settingsTextTr", Label("Settings/Label"));
            // The status bar controller gets the toggle's transform, and through it the toggle is
            // later greyed and disabled.
            Set(GameObject.Find("Settings/StatusBar/Controller").GetComponent<ControllerController>(), "mLeftHandButton", left.transform);
            EngineHost.Frame();
            Image icon = Icon("Settings/StatusBar/Controller");
            Assert.Equal(Define.SETTINGS_UI_STATUS_BAR_ON_COLOR, icon.color);
            Assert.Equal(Define.SETTINGS_UI_WHITE_COLOR, Icon("Settings/LeftHand").color);
            EngineHost.PointerClick(left.gameObject);
            // While the controller works, a click on the toggle sends evt_set_left_hand once.
            Assert.Single(Sent("requestSettings"), c => (string)c.Args[0] == "evt_set_left_hand");

            Headset.Controller(1).Status = ControllerStatus.NotConnected;
            // After the poll both images take the off color and the toggle component is disabled,
            // so the second click adds no call and the count stays at one.
            EngineHost.RunFor(5f);
            Assert.Equal(Define.SETTINGS_UI_OFF_COLOR, icon.color);
            Assert.Equal(Define.SETTINGS_UI_OFF_COLOR, Icon("Settings/LeftHand").color);
            Assert.False(left.enabled);
            EngineHost.PointerClick(left.gameObject);
            Assert.Single(Sent("requestSettings"), c => (string)c.Args[0] == "evt_set_left_hand");
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void NewerClassesReadOneWorkingControllerAlike()
        {
            // The signal bar and the settings objects share one scene, so one status change has to
            // update both.
            Headset.Controller(1).Status = ControllerStatus.Ready;
            Signal().SetActive(true);
            GameObject root = Hidden("Settings");
            ControllerControllerQ status = Add<ControllerControllerQ>("Settings/StatusBar/Controller");
            Make("Settings/StatusBar/Controller", typeof(Image));
            LeftHandUIControllerQ left = Add<LeftHandUIControllerQ>("Settings/LeftHand");
            Make("Settings/LeftHand", typeof(Image), typeof(Animator));
            // Icon and label children under the toggle; mBgmImage below uses the same LeftHand
            // path as this Img call.
            Img("Settings/LeftHand/LeftHand");
            Txt("Settings/LeftHand/LeftHandText/Text");
            Set(left, "settingsTextTr", Label("Settings/Label"));
            Set(left, "btnScale", left.GetComponent<Animator>());
            Set(left, "mBackgroundSprite", Img("Settings/LeftHand/Background"));
            Set(left, "mBgmImage", Img("Settings/LeftHand/LeftHand"));
            Set(status, "mLeftHandButton", left.transform);
            root.SetActive(true);
            EngineHost.Frame();
            Assert.Same(mConnected, Icon("SignalCanvas/Controller").sprite);
            Assert.Equal(Define.SETTINGS_UI_STATUS_BAR_ON_COLOR, Icon("Settings/StatusBar/Controller").color);
            // The Q toggle stays enabled while the controller is ready.
            Assert.True(left.enabled);

            Headset.Controller(1).Status = ControllerStatus.NotConnected;
            EngineHost.RunFor(5f);
            Assert.Equal(Define.SETTINGS_UI_OFF_COLOR, Icon("Settings/StatusBar/Controller").color);
            Assert.Equal(Define.SETTINGS_UI_OFF_COLOR, Icon("Settings/LeftHand").color);
            Assert.False(left.enabled);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
