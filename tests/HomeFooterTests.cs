/*
 * Tests the footer docks of both home pages. Each test opens HomeScene with a two-app library,
 * presses docks through FooterControllerV3 or FooterController, and reads the launches and reports
 * sent to the Android side. Presses made during the load cooldown or during a fade are dropped,
 * which is why most tests wait 1.1 s before pressing. StartOldHome builds the older footer by
 * hand, setting its four docks and its home and library canvases by field name before its first
 * frames run.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>J9: the footer docks of the new home page (FooterControllerV3) and of the older one (FooterController).</summary>
    public class HomeFooterTests : HomeKit
    {
        private static string Label(string dock)
        {
            // Text of a dock's label, found by its path under the footer.
            return GameObject.Find("HomeScene/Footer/" + dock + "/Text").GetComponent<Text>().text;
        }

        private static void StartHome()
        {
            PlayerPrefs.SetInt("needShowOOBE", 0);
            // The library JSON pairs each package with its last-opened time.
            OpenHome(BuildHome, LibraryJson("com.example.app7", "1600000005000", "com.galvorio.vrvirtualscreen", "1600000004000"));
            EngineHost.Frame();
        }

        [Fact]
        public void DockLabelsComeFromAndroidAndTheStoreDockOpensTheStore()
        {
            AndroidSide.Answer("getStringByName", "dock_store", "Store");
            AndroidSide.Answer("getStringByName", "dock_video", "Video");
            StartHome();
            Assert.Equal("Store", Label("Store"));
            Assert.Equal("Video", Label("Video"));
            // The virtual screen dock is named after its installed app.
            Assert.Equal("vrvirtualscreen", Label("VirtualScreen"));

            // 1.1 s lets the load cooldown pass; the settings test below shows that an earlier
            // press is dropped.
            EngineHost.RunFor(1.1f);
            FooterControllerV3.Instance.OnStoreButtonPressed();
            // The pressed dock is marked selected on its animator at once; the store launch
            // follows 0.6 s later.
            Assert.True(GameObject.Find("HomeScene/Footer/Store").GetComponent<Animator>().GetBool("isSelected"));
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Store\",\"param\":[]}" }, Launches());
            // The dock click is also reported, with the value 2.
            Assert.Contains(Sent("requestReportData"), c => "event_click_dock_region".Equals(c.Args[1]) && 2.Equals(c.Args[2]));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void VideoAndVirtualScreenDocksLaunchTheirApps()
        {
            // The virtual screen dock launches only with these answers for the VR service and the
            // phone package.
            AndroidSide.Answer("checkVrServiceVersionCode", true);
            AndroidSide.Answer("getPackageInfoFromPhone", 1);
            StartHome();
            EngineHost.RunFor(1.1f);

            // The video dock and then the virtual screen dock each launch their own app, and
            // Launches lists them in that order.
            FooterControllerV3.Instance.OnCinemaButtonPressed();
            EngineHost.RunFor(0.6f);
            FooterControllerV3.Instance.OnVirtualScreenButtonPressed();
            EngineHost.RunFor(1.1f);
            Assert.Equal(new[] { "{\"appType\":\"Native\",\"param\":[\"com.galvorio.himovie.vr\"]}",
                "{\"appType\":\"Native\",\"param\":[\"com.galvorio.vrvirtualscreen\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SettingsDockWaitsOutTheCooldownAndAnyFadeBeforeLoadingSettings()
        {
            StartHome();
            // Pressed right after load, inside the cooldown, so nothing happens; the check at the
            // end of this block covers this press too.
            FooterControllerV3.Instance.OnSettingsButtonPressed();
            EngineHost.RunFor(1.1f);
            FadingController.Instance.FadeIn(0.5f);
            // Dropped during the fade, yet the cooldown starts again.
            FooterControllerV3.Instance.OnSettingsButtonPressed();
            // 0.8 s after the dropped press the fade has ended but the restarted cooldown has not,
            // so this press is dropped as well.
            EngineHost.RunFor(0.8f);
            Assert.False(FadingController.Instance.IsFading());
            FooterControllerV3.Instance.OnSettingsButtonPressed();
            EngineHost.Frames(2);
            Assert.DoesNotContain(Sent("setCurrentScene"), c => WalleXSceneManager.SETTINGS_SCENE.Equals(c.Args[0]));

            // 1.1 s after the dropped press the cooldown is over, so settings loads and HomeScene
            // is unloaded.
            EngineHost.RunFor(0.3f);
            FooterControllerV3.Instance.OnSettingsButtonPressed();
            RunUntilLoaded(WalleXSceneManager.SETTINGS_SCENE);
            Assert.DoesNotContain(WalleXSceneManager.HOME_SCENE, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void StoreDockPressedDuringAFadeIsDroppedAndOpensTheStoreAfterIt()
        {
            StartHome();
            EngineHost.RunFor(1.1f);
            FadingController.Instance.FadeIn(0.5f);
            // Pressed during the fade, the dock is not even marked selected.
            FooterControllerV3.Instance.OnStoreButtonPressed();
            EngineHost.Frame();
            Assert.False(GameObject.Find("HomeScene/Footer/Store").GetComponent<Animator>().GetBool("isSelected"));

            // Not taken for a second press of a dock already open.
            EngineHost.RunFor(1.1f);
            FooterControllerV3.Instance.OnStoreButtonPressed();
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Store\",\"param\":[]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>The older HomeScene with its footer (home, library, store and settings docks) and a hidden library canvas.</summary>
        private static FooterController StartOldHome(out FeatureCanvasController home, out GameObject library)
        {
            home = OpenHome(BuildOldHome);
            // The library canvas starts hidden, with the home canvas in front.
            library = Make("HomeScene/LibraryCanvas");
            library.SetActive(false);
            FooterDockController[] docks =
            {
                Dock("HomeScene/Footer/Home", DockType.HOME, "dock_home"),
                Dock("HomeScene/Footer/Library", DockType.LIBRARY, "dock_library"),
                Dock("HomeScene/Footer/Store", DockType.STORE, "dock_store"),
                Dock("HomeScene/Footer/Settings", DockType.SETTINGS, "dock_settings"),
            };
            FooterController footer = Add<FooterController>("HomeScene/Footer");
            // The docks and both canvases are set by these field names, which must match the
            // controller's fields.
            Set(footer, "mDockControllers", docks);
            Set(footer, "mHomeCanvas", home.transform);
            Set(footer, "mLibCanvas", library.transform);
            // Returns only after 1.1 s, so the docks' load cooldown is already over when a test
            // presses.
            EngineHost.RunFor(1.1f);
            return footer;
        }

        [Fact]
        public void OlderFooterSwapsTheHomeAndLibraryCanvasesThenOpensSettings()
        {
            FooterController footer = StartOldHome(out FeatureCanvasController home, out GameObject library);

            // The library press hides the home canvas, shows the library and sets HomeType to 1;
            // the home press reverses all three.
            footer.OnLibraryButtonPressed();
            EngineHost.RunFor(0.4f);
            Assert.False(home.gameObject.activeSelf);
            Assert.True(library.activeSelf);
            Assert.Equal(1, WalleXData.GetInstance().mCurrentState.HomeType);

            // 0.7 s more makes 1.1 s since the last press, clearing the cooldown before the next
            // dock.
            EngineHost.RunFor(0.7f);
            footer.OnHomeButtonPressed();
            EngineHost.RunFor(0.4f);
            Assert.True(home.gameObject.activeSelf);
            Assert.False(library.activeSelf);
            Assert.Equal(0, WalleXData.GetInstance().mCurrentState.HomeType);

            EngineHost.RunFor(0.7f);
            footer.OnSettingsButtonPressed();
            RunUntilLoaded(WalleXSceneManager.SETTINGS_SCENE);
            // Loading settings also leaves the home canvas hidden.
            Assert.False(home.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderStoreDockPressedDuringAFadeKeepsHomeAndOpensTheStoreAfterIt()
        {
            FooterController footer = StartOldHome(out FeatureCanvasController home, out GameObject library);
            FadingController.Instance.FadeIn(0.5f);
            // Dropped during the fade, so the home canvas stays shown.
            footer.OnStoreButtonPressed();
            EngineHost.RunFor(0.4f);
            Assert.True(home.gameObject.activeSelf);

            EngineHost.RunFor(0.7f);
            footer.OnStoreButtonPressed();
            EngineHost.RunFor(0.9f);
            Assert.Equal(new[] { "{\"appType\":\"Store\",\"param\":[]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
