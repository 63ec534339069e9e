/*
 * Tests HomeScene's switch between the home page and the library page, the intro animation, and
 * the tutorial owed on a fresh headset. Each test opens the scene with OpenHome and reads the page
 * canvases' CanvasGroups. Their alpha, interactable and blocksRaycasts show which page is in
 * front, and HomeType in WalleXData is 0 on home and 1 on the library. needShowOOBE decides
 * whether HomeScene stays or hands over to the tutorial scene, so tests that need the home page
 * set it to 0 first.
 */
using HVRCORE;
using StandIn;
using UnityEngine;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>J6: the home page and the library page of HomeScene, the intro and the owed tutorial.</summary>
    public class HomePageTests : HomeKit
    {
        private static CanvasGroup Group(string path)
        {
            // Objects are looked up by path, so a renamed canvas makes Find return null and the
            // GetComponent call throws.
            return GameObject.Find(path).GetComponent<CanvasGroup>();
        }

        [Fact]
        public void LibraryDockFadesToTheLibraryAndTheBackKeyFadesHome()
        {
            PlayerPrefs.SetInt("needShowOOBE", 0);
            HomeSceneManager home = OpenHome(BuildHome);
            CanvasGroup homePage = Group("HomeScene/FeatureCanvas");
            CanvasGroup library = Group("HomeScene/LibraryCanvas");
            // The first visit plays the intro.
            Assert.True(home.GetComponent<Animator>().enabled);
            EngineHost.RunFor(1.2f);
            // No tutorial is owed, so HomeScene stays.
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);

            FooterControllerV3.Instance.OnLibraryButtonPressed();
            // 0.6 s lets the page fade finish: home at alpha 0 and not interactable, the library
            // at alpha 1 and taking raycasts.
            EngineHost.RunFor(0.6f);
            Assert.Equal(0f, homePage.alpha);
            Assert.False(homePage.interactable);
            Assert.Equal(1f, library.alpha);
            Assert.True(library.blocksRaycasts);
            Assert.Equal(1, WalleXData.GetInstance().mCurrentState.HomeType);

            EngineHost.RunFor(0.6f);
            // The back key (the app button) leaves the library.
            ShortPress(ButtonType.AppButton);
            EngineHost.RunFor(0.6f);
            Assert.Equal(1f, homePage.alpha);
            Assert.True(homePage.blocksRaycasts);
            Assert.Equal(0f, library.alpha);
            Assert.False(library.interactable);
            Assert.Equal(0, WalleXData.GetInstance().mCurrentState.HomeType);
            // Back on home, the library's operation state is DISABLE; opening the library again
            // sets it to IDLE at once.
            Assert.Equal(OperationState.DISABLE, LibraryOperationManager.Instance.GetOperationState());

            EngineHost.RunFor(0.6f);
            FooterControllerV3.Instance.OnLibraryButtonPressed();
            Assert.Equal(OperationState.IDLE, LibraryOperationManager.Instance.GetOperationState());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OwedTutorialHidesTheHomePageAndLoadsTheTutorialScene()
        {
            // A fresh headset owes the controller tutorial (needShowOOBE is unset).
            OpenHome(BuildHome);
            EngineHost.Frame();
            // The home page and the footer are hidden from the first frame, while the tutorial
            // loads.
            Assert.False(FeaturedCanvasControllerV3.Instance.gameObject.activeSelf);
            Assert.False(FooterControllerV3.Instance.gameObject.activeSelf);

            RunUntilLoaded("OOBESimpleScene");
            Assert.DoesNotContain("HomeScene", EngineHost.LoadedScenes);
            // The last scene reported to Android is the tutorial.
            Assert.Equal("OOBESimpleScene", Sent("setCurrentScene")[^1].Args[0]);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SwitchesWaitOutTheLoadCooldownAndTheIntroEndsForGood()
        {
            PlayerPrefs.SetInt("needShowOOBE", 0);
            HomeSceneManager home = OpenHome(BuildHome);
            EngineHost.Frame();
            // Pressed on the first frame, inside the load cooldown: after 1.2 s HomeType is still
            // 0 and the library is still transparent.
            FooterControllerV3.Instance.OnLibraryButtonPressed();
            EngineHost.RunFor(1.2f);
            Assert.Equal(0, WalleXData.GetInstance().mCurrentState.HomeType);
            Assert.Equal(0f, Group("HomeScene/LibraryCanvas").alpha, 3);

            // The intro's last frame calls its animation event: every canvas shows, and the intro never plays again.
            Group("HomeScene/SignalCanvas").alpha = 0.2f;
            // Both alphas start at 0.2, so reading 1 afterwards shows that
            // OnStartAnimationFinished set them.
            Group("HomeScene/Footer").alpha = 0.2f;
            home.OnStartAnimationFinished();
            Assert.Equal(1f, Group("HomeScene/SignalCanvas").alpha);
            Assert.Equal(1f, Group("HomeScene/Footer").alpha);
            // Toggling the object off and on runs its enable path again, and the animator stays
            // disabled.
            home.gameObject.SetActive(false);
            home.gameObject.SetActive(true);
            Assert.False(home.GetComponent<Animator>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AndroidsLibraryJumpOpensHomeSceneOnTheLibraryPageWithTheDocksReady()
        {
            PlayerPrefs.SetInt("needShowOOBE", 0);
            // The jump type passed at open makes HomeScene start on the library page instead of
            // home.
            OpenHome(BuildHome, jumpType: "jumpLibraryScene");
            EngineHost.Frame();
            Assert.Equal(1f, Group("HomeScene/LibraryCanvas").alpha);
            Assert.True(Group("HomeScene/LibraryCanvas").interactable);
            Assert.Equal(0f, Group("HomeScene/FeatureCanvas").alpha);
            Assert.Equal(1, WalleXData.GetInstance().mCurrentState.HomeType);

            // The docks skip their load cooldown: they take a click once the scene's fade-in ends.
            EngineHost.RunFor(0.6f);
            // Pressed only 0.6 s after open, sooner than the 1.1 s other tests wait, yet the store
            // dock still launches.
            FooterControllerV3.Instance.OnStoreButtonPressed();
            EngineHost.RunFor(0.6f);
            Assert.Single(Launches());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
