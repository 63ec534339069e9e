/*
 * Tests the plain toast, the confirmable toast and the launcher's traffic with the Android side.
 * Scenes are driven through EngineHost frames, and the calls they make are read back with Sent.
 * The first test builds the phone scene with a call in progress, times a toast shown for 2 s, then
 * sends the marker-in-invalid-scene message and checks that the confirmable toast hides the call
 * view until it is dismissed. The second captures console output while the manager scene starts,
 * then checks the start log, the start report, a brightness round trip and a native launch
 * request. AndroidSide answers must be set before the scene or call that reads them.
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
    public class GuideToastAndLogTests : GuideKit
    {
        [Fact]
        public void TheTimedToastHidesItselfAndTheConfirmableOneHidesTheCallUntilDismissed()
        {
            // Answered before the phone scene is built, so the scene starts with one incoming
            // call; the marker message later relies on that call to hide the call view.
            AndroidSide.Answer("getPhoneStateListInJsonFormat", "{\"state\":1,\"incomings\":[{\"incomingNumber\":\"10086\",\"incomingName\":\"\"}]}");
            // The confirmable toast reads its button and prompt strings by name, and the
            // assertions below compare against these exact texts.
            AndroidSide.Answer("getStringByName", "toast_reinssert_marker_ok", "OK");
            AndroidSide.Answer("getStringByName", "toast_end_call_reinsert_marker", "End the call, then insert the marker");
            GuidePhoneCallTests.PhoneScene();
            GameObject toast = GameObject.Find("Toast");
            EngineHost.Frame();
            // The background is inactive after the first frame, so the later checks see the effect
            // of Show and not a leftover state.
            Assert.False(toast.transform.Find("Background").gameObject.activeSelf);

            Toast.Instance.SetText("Connect a controller");
            Toast.Instance.Show(2f);
            Assert.True(toast.transform.Find("Background").gameObject.activeSelf);
            Assert.Equal("Connect a controller", toast.transform.Find("Background/Text").GetComponent<Text>().text);
            // Show(2f) keeps the toast up for 2 s. At 1.9 s it is still active; after 0.2 s more
            // (2.1 s in all) both the background and its text are inactive.
            EngineHost.RunFor(1.9f);
            Assert.True(toast.transform.Find("Background").gameObject.activeSelf);
            EngineHost.RunFor(0.2f);
            Assert.False(toast.transform.Find("Background").gameObject.activeSelf);
            Assert.False(toast.transform.Find("Background/Text").gameObject.activeSelf);

            // A Nolo marker inserted during a call: the toast asks to end the call first and the call view hides.
            GameObject confirmable = GameObject.Find("ConfirmableToast");
            Assert.Equal("OK", confirmable.transform.Find("Background/Button/Text").GetComponent<Text>().text);
            EngineHost.SendMessage("WalleXSceneManager", "OnNoloInInvalidScene", "");
            EngineHost.RunFor(5f);
            Assert.True(ConfirmableToast.Instance.IsShowing());
            Assert.Equal("End the call, then insert the marker", confirmable.transform.Find("Background/Text").GetComponent<Text>().text);
            // The call view's CanvasGroup shows the hiding: alpha 0 and not interactable while the
            // toast is up, and interactable again one frame after Dismiss.
            CanvasGroup call = GameObject.Find("Phone/VRPhone").GetComponent<CanvasGroup>();
            Assert.False(call.interactable);
            Assert.Equal(0f, call.alpha);
            ConfirmableToast.Instance.Dismiss();
            EngineHost.Frame();
            Assert.False(confirmable.transform.Find("Background").gameObject.activeSelf);
            Assert.True(call.interactable);
        }

        [Fact]
        public void LogLinesReportsSettingsAndLaunchRequestsReachTheAndroidSide()
        {
            // Set before the manager scene starts, so the scene starts with a 3DoF controller.
            Pad.Status = ControllerStatus.kControllerStatus3Dof;
            // Console output is redirected into a StringWriter to catch the log line, and restored
            // in finally so a failing start cannot leave later tests writing into it.
            TextWriter console = Console.Out;
            StringWriter logcat = new StringWriter();
            Console.SetOut(logcat);
            try
            {
                ManagerScene(" HomeScene");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("I/Unity_HwVrLauncherX_WalleXSceneManager: WalleXSceneManager Start", logcat.ToString());
            // Starting the scene sends exactly one report; its arguments after the first are the
            // event name and the value 1.
            JavaCall report = Sent("requestReportData").Single();
            Assert.Equal("com.galvorio.vrlauncherx.datareporter.UnityReportData", report.Class);
            Assert.Equal(new object[] { "event_vr_start", 1 }, report.Args.Skip(1));

            // Setting brightness to 7 returns 1, and reading it back returns 7, so the settings
            // request keeps the value it was given.
            Assert.Equal(1, ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_SET_BRIGHTNESS, 7));
            Assert.Equal(7, ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BRIGHTNESS));

            // LAUNCH_APP is answered true before the launch. LaunchApp(0f) then sends the request
            // within one frame, as JSON holding the app type and the package list.
            AndroidSide.Answer("request", "LAUNCH_APP", true);
            AppLauncher.Instance.SetLaunchAppMessage(new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new[] { "com.example.game" }));
            AppLauncher.Instance.LaunchApp(0f);
            EngineHost.Frame();
            Assert.Equal(new object[] { "LAUNCH_APP", "{\"appType\":\"Native\",\"param\":[\"com.example.game\"]}" },
                Sent("request").Single(c => "LAUNCH_APP".Equals(c.Args[0])).Args);
        }
    }
}
