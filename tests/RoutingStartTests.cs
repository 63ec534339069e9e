/*
 * Checks where the launcher routes when it starts: a normal start plays the logo, then shows the
 * ready canvas, and a long Home press recentres and opens the first scene the checks allow. An
 * owed tutorial or a ringing call replaces HomeScene, and owed terms come before a ringing call. A
 * jump type from Android skips the logo and pushes its scene over the saved jump stack, except the
 * phone, which a fresh start refuses.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class RoutingStartTests : RoutingScene
    {
        [Fact]
        public void NormalStartShowsLogoThenReadyCanvasAndRecentreOpensHome()
        {
            GiveNormalStart();
            AndroidSide.Answer("getStringByName", "first_launcher_recenter", "Hold Home to recentre");
            BuildManagerScene();
            EngineHost.Frame();
            // One frame is enough for the logo cut to begin playing.
            Assert.True(Get<bool>(StartCutController.Instance, "mIsPlaying"));

            // After 6.2 s the logo cut is destroyed and the ready canvas is up, with no scene
            // loaded yet.
            EngineHost.RunFor(5.6f + 0.6f);
            // == null uses Unity's overloaded equality, which is also true for a destroyed object.
            Assert.True(StartCutController.Instance == null);
            Assert.True(ReadyCanvasController.Instance.gameObject.activeSelf);
            // Spaces in the resource text come back as non-breaking spaces.
            Assert.Equal("Hold\u00a0Home\u00a0to\u00a0recentre", GameObject.Find("ReadyCanvas/Panel/Text").GetComponent<Text>().text);
            Assert.Empty(EngineHost.LoadedScenes);

            // The long Home press recentres; 4 s later the ready canvas is gone, HomeScene is
            // loaded, reported to Android and pushed on the stack, and the music starts.
            LongPressHome();
            EngineHost.RunFor(4f);
            Assert.True(ReadyCanvasController.Instance == null);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Equal("HomeScene", LastArg("setCurrentScene"));
            Assert.Equal(" HomeScene", LastArg("saveJumpStack"));
            Assert.NotEmpty(Sent("playBgmByUnity"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RecentreWithTheTutorialOwedOpensOobe()
        {
            GiveNormalStart();
            PlayerPrefs.SetInt("needShowOOBE", 1);
            StartAndRecentre();
            Assert.Equal(new[] { "OOBESimpleScene" }, EngineHost.LoadedScenes);
        }

        [Fact]
        public void RecentreWithTheCallRingingOpensThePhone()
        {
            GiveNormalStart();
            // A phone state of 1 sends the recentre to PhoneScene instead of HomeScene.
            AndroidSide.Answer("getPhoneStateListInJsonFormat", "{\"state\":1,\"incomings\":[]}");
            StartAndRecentre();
            Assert.Equal(new[] { "PhoneScene" }, EngineHost.LoadedScenes);
        }

        [Fact]
        public void RecentreWithTermsUnconfirmedOpensTitle()
        {
            GiveNormalStart();
            AndroidSide.Answer("getCarrierPermissionConfirm", false);
            // The owed terms come before a ringing call.
            AndroidSide.Answer("getPhoneStateListInJsonFormat", "{\"state\":1,\"incomings\":[]}");
            StartAndRecentre();
            Assert.Equal(new[] { "TitleScene" }, EngineHost.LoadedScenes);
            // TitleScene starts a fresh stack of its own.
            Assert.Equal(" TitleScene", LastArg("saveJumpStack"));
        }

        [Fact]
        public void JumpTypeOpensItsSceneOverTheSavedStackWithoutLogo()
        {
            // The second argument is the saved stack; the jump scene is pushed in front of it.
            StartByJumpType("jumpSettingScene", " OtherScene HomeScene");
            Assert.False(Get<bool>(StartCutController.Instance, "mIsPlaying"));
            Assert.Equal(new[] { "SettingsSceneQ" }, EngineHost.LoadedScenes);
            Assert.Equal(" SettingsSceneQ OtherScene HomeScene", LastArg("saveJumpStack"));
        }

        [Fact]
        public void PhoneJumpTypeOnAFreshStartIsRefused()
        {
            StartByJumpType("jumpPhoneScene");
            // Seven seconds is past the normal logo and ready-canvas timing, and still nothing is
            // loaded or saved.
            EngineHost.RunFor(7f);
            Assert.Empty(EngineHost.LoadedScenes);
            Assert.Empty(Sent("saveJumpStack"));
        }
    }
}
