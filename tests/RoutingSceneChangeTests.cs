using HVRCORE;
using StandIn;
using Xunit;

namespace Launcher.Tests
{
    public class RoutingSceneChangeTests : RoutingScene
    {
        [Fact]
        public void ChangeSceneThenReturnToPreviousPageLoadsBothAndKeepsTheJumpStack()
        {
            WalleXSceneManager manager = StartByJumpType("jumpHomeScene");
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);

            manager.ChangeSceneBySceneName(WalleXSceneManager.SETTINGS_SCENE);
            EngineHost.Frame();
            Assert.True(FadingController.Instance.IsFading());
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "SettingsSceneQ" }, EngineHost.LoadedScenes);
            Assert.Equal("SettingsSceneQ", LastArg("setCurrentScene"));
            Assert.Equal(" SettingsSceneQ HomeScene", LastArg("saveJumpStack"));

            manager.ReturnToPreviousPage(false);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Equal(" HomeScene", LastArg("saveJumpStack"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ChangesAreRefusedForTheSameSceneInTheCooldownAndFromThePhone()
        {
            WalleXSceneManager manager = StartByJumpType("jumpHomeScene");
            manager.ChangeSceneBySceneName(WalleXSceneManager.HOME_SCENE);
            EngineHost.Frame();
            Assert.False(FadingController.Instance.IsFading());

            // In the cooldown of the first change, the second change and a back step are refused.
            manager.ChangeSceneBySceneName(WalleXSceneManager.SETTINGS_SCENE);
            manager.ChangeSceneBySceneName(WalleXSceneManager.PROJECTION_SCENE);
            manager.ReturnToPreviousPage(false);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "SettingsSceneQ" }, EngineHost.LoadedScenes);
            Assert.Equal(" SettingsSceneQ HomeScene", LastArg("saveJumpStack"));

            // The phone scene opens from anywhere and is left only by force.
            manager.ChangeToPhone();
            EngineHost.RunFor(2f);
            manager.ChangeSceneBySceneName(WalleXSceneManager.HOME_SCENE);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "PhoneScene" }, EngineHost.LoadedScenes);
            manager.ReturnToPreviousPage(true);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "SettingsSceneQ" }, EngineHost.LoadedScenes);
            Assert.Equal(" SettingsSceneQ HomeScene", LastArg("saveJumpStack"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void HomeShortPressAfterTheReadyCanvasDestroyedItselfReturnsHome()
        {
            GiveNormalStart();
            WalleXSceneManager manager = BuildManagerScene();
            EngineHost.RunFor(5.6f + 0.6f);
            LongPressHome();
            EngineHost.RunFor(4f);
            manager.ChangeSceneBySceneName(WalleXSceneManager.SETTINGS_SCENE);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "SettingsSceneQ" }, EngineHost.LoadedScenes);

            ShortPress(ButtonType.HomeButton);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SecondControllerHomePressIsShortOrLongByItsHold()
        {
            // Only the second controller is on: the press reaches ButtonUtils through BothController and the wrapper.
            GiveNormalStart();
            Headset.Controller(1).Available = false;
            Headset.Controller(2).Available = true;
            WalleXSceneManager manager = BuildManagerScene();
            EngineHost.RunFor(5.6f + 0.6f);

            // A short press neither recentres the ready canvas nor leaves it for home.
            ShortPress(ButtonType.HomeButton, 2);
            EngineHost.RunFor(1f);
            Assert.True(ReadyCanvasController.Instance.gameObject.activeSelf);
            Assert.Empty(EngineHost.LoadedScenes);

            // Held past a second it is long: the canvas recentres and leads on to home.
            LongPressHome(2);
            EngineHost.RunFor(4f);
            Assert.True(ReadyCanvasController.Instance == null);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);

            // Away from the canvas a long press is no short one, so it does not go home either.
            manager.ChangeSceneBySceneName(WalleXSceneManager.SETTINGS_SCENE);
            EngineHost.RunFor(2f);
            LongPressHome(2);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "SettingsSceneQ" }, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
