/*
 * Checks how the scene manager hands off to other apps: a LAUNCH_APP request goes to Android only
 * after the fade, no launcher scene is loaded for the app, and the jump stack records it as
 * OtherScene. Launches collects those requests' messages in the order sent, so a later index means
 * a later launch. When Android refuses a launch, or the launcher resumes with its jump type used,
 * the manager loads HomeScene again.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using Xunit;

namespace Launcher.Tests
{
    public class RoutingAppLaunchTests : RoutingScene
    {
        /// <summary>The messages of the LAUNCH_APP requests Android got.</summary>
        private static List<string> Launches()
        {
            return Sent("request").Where(c => "LAUNCH_APP".Equals(c.Args[0])).Select(c => (string)c.Args[1]).ToList();
        }

        [Fact]
        public void OtherAppLaunchesAfterTheFadeAndTheReturnFromItReopensHome()
        {
            WalleXSceneManager manager = StartByJumpType("jumpHomeScene");
            AndroidSide.Answer("request", true);

            // The 1 second fade comes first: nothing is sent at 0.5 s, and the request is there by
            // 1.1 s.
            manager.ChangeToOtherApp(new HomeAppMessage(HomeAppMessage.TYPE_NATIVE, new[] { "com.game.a" }), 1f);
            EngineHost.RunFor(0.5f);
            Assert.Empty(Launches());
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Native\",\"param\":[\"com.game.a\"]}" }, Launches());
            Assert.Empty(EngineHost.LoadedScenes);
            // The jump stack is saved as a space-led list, newest scene first.
            Assert.Equal(" OtherScene HomeScene", LastArg("saveJumpStack"));

            // Back from the app: Android resumes the launcher with its jump type used.
            AndroidSide.Answer("getJumpTypeWithUseState", "jumpTypeUsed");
            // Pausing and resuming the engine takes the launcher away and back; with the jump type
            // used it goes home and the stack shrinks to HomeScene.
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Equal(" HomeScene", LastArg("saveJumpStack"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RefusedStoreLaunchReturnsHomeAndVideoLaunchesItsApp()
        {
            WalleXSceneManager manager = StartByJumpType("jumpHomeScene");
            // Android refuses the store launch, so the manager falls back to HomeScene.
            AndroidSide.Answer("request", false);
            manager.ChangeToStoreHome();
            EngineHost.RunFor(2f);
            Assert.Equal("{\"appType\":\"Store\",\"param\":[]}", Assert.Single(Launches()));
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Equal(" HomeScene", LastArg("saveJumpStack"));

            AndroidSide.Answer("request", true);
            manager.ChangeToVideo();
            EngineHost.RunFor(2f);
            // Index 1 is the second launch overall, after the refused store request.
            Assert.Equal("{\"appType\":\"Native\",\"param\":[\"com.galvorio.himovie.vr\"]}", Launches()[1]);
            Assert.Empty(EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
