using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class RoutingStartTests : RoutingScene
    {
        /// <summary>Builds ManagerScene, lets the logo and the fade-in run, then recentres with a long Home press.</summary>
        private static void StartAndRecentre()
        {
            BuildManagerScene();
            EngineHost.RunFor(5.6f + 0.6f);
            LongPressHome();
            EngineHost.RunFor(4f);
        }

        [Fact]
        public void NormalStartShowsLogoThenReadyCanvasAndRecentreOpensHome()
        {
            GiveNormalStart();
            AndroidSide.Answer("getStringByName", "first_launcher_recenter", "Hold Home to recentre");
            BuildManagerScene();
            EngineHost.Frame();
            Assert.True(Get<bool>(StartCutController.Instance, "mIsPlaying"));

            EngineHost.RunFor(5.6f + 0.6f);
            Assert.True(StartCutController.Instance == null);
            Assert.True(ReadyCanvasController.Instance.gameObject.activeSelf);
            Assert.Equal("Hold\u00a0Home\u00a0to\u00a0recentre", GameObject.Find("ReadyCanvas/Panel/Text").GetComponent<Text>().text);
            Assert.Empty(EngineHost.LoadedScenes);

            LongPressHome();
            EngineHost.RunFor(4f);
            Assert.True(ReadyCanvasController.Instance == null);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Equal("HomeScene", LastArg("setCurrentScene"));
            Assert.Equal(" HomeScene", LastArg("saveJumpStack"));
            Assert.NotEmpty(Sent("playBgmByUnity"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
