/*
 * Tests the recent cards of both home pages. On the new page, the four Recent cards are filled
 * from the library JSON; on the older page, SetLeftPanels and SetRightPanels fill the app and
 * video cards. The new page sorts apps by last-opened time, newest first, then adds the local
 * video and tutorial cards. A click launches through the Android request, loads the tutorial, or
 * does nothing on an empty card. The older video card reads a recent-video reply stored in
 * WalleXData, and PosterServer serves posters whose width shows which one was loaded.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>J10: the recently used apps and videos of the new and the older home page.</summary>
    public class HomeRecentTests : HomeKit
    {
        /// <summary>
        /// Card paths are RECENT plus an index from 0 to 3 plus /Panel.
        /// </summary>
        private const string RECENT = "HomeScene/FeatureCanvas/RecentApps/Recent";

        private static void StartHome(string library)
        {
            PlayerPrefs.SetInt("needShowOOBE", 0);
            // The built-in cards take their titles from these strings.
            AndroidSide.Answer("getStringByName", "operation_guidance_tutorial", "Tutorial");
            AndroidSide.Answer("getStringByName", "local_video_name", "Videos");
            OpenHome(BuildHome, library);
            EngineHost.Frame();
        }

        [Fact]
        public void CardsShowTheLatestOpenedAppsAndAClickLaunchesOne()
        {
            // Sorted newest first, the times ending 9000, 8000, 7000 and 6000 give maps, news,
            // chess and mail; notes, at 5000, is left off the four cards.
            StartHome(LibraryJson("com.example.mail", "1600000006000", "com.example.maps", "1600000009000",
                "com.example.chess", "1600000007000", "com.example.notes", "1600000005000", "com.example.news", "1600000008000"));
            Assert.Equal(new[] { "maps", "news", "chess", "mail" }, Enumerable.Range(0, 4).Select(i => Title(RECENT + i + "/Panel")));

            EngineHost.PointerClick(GameObject.Find(RECENT + "1/Panel"));
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Native\",\"param\":[\"com.example.news\"]}" }, Launches());
            // The click is also reported with the package and the value 2.
            Assert.Contains(Sent("requestReportStringData"), c => "com.example.news".Equals(c.Args[2]) && 2.Equals(c.Args[3]));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TutorialCardHidesTheCarouselAndLoadsTheTutorial()
        {
            // The built-in cards follow the apps: local video, then the tutorial.
            StartHome(LibraryJson("com.example.maps", "1600000009000", "com.example.news", "1600000008000"));
            Assert.Equal(new[] { "maps", "news", "Videos", "Tutorial" }, Enumerable.Range(0, 4).Select(i => Title(RECENT + i + "/Panel")));

            EngineHost.PointerClick(GameObject.Find(RECENT + "3/Panel"));
            // The carousel hides on the click, before the tutorial scene loads, and nothing is
            // launched.
            Assert.False(FeaturedCanvasControllerV3.Instance.gameObject.activeSelf);
            RunUntilLoaded("OOBESimpleScene");
            Assert.Empty(Launches());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LocalVideoCardOpensThePlayerAndVirtualScreenCardNeedsAValidService()
        {
            // With one app, card 0 is the virtual screen app and card 1 the local video. The first
            // click launches nothing because no VR service answer is set; the second launches
            // Local with an empty parameter.
            StartHome(LibraryJson("com.galvorio.vrvirtualscreen", "1600000009000"));

            EngineHost.PointerClick(GameObject.Find(RECENT + "0/Panel"));
            EngineHost.PointerClick(GameObject.Find(RECENT + "1/Panel"));
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Local\",\"param\":[\"\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void EmptyCardLaunchesNothingAndHomeStays()
        {
            // One app and the two built-in cards leave the fourth card without data.
            StartHome(LibraryJson("com.example.maps", "1600000009000"));

            // Card 3 comes after maps, Videos and Tutorial, so it holds no data.
            EngineHost.PointerClick(GameObject.Find(RECENT + "3/Panel"));
            EngineHost.RunFor(0.6f);
            Assert.Empty(Launches());
            Assert.Contains(WalleXSceneManager.HOME_SCENE, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderAppCardsFollowTheLibraryAndAClickLaunchesTheApp()
        {
            // news was opened after maps, so it leads on the older cards too.
            FeatureCanvasController canvas = OpenHome(BuildOldHome, LibraryJson("com.example.maps", "1600000008000", "com.example.news", "1600000009000"));
            EngineHost.Frame();
            // The older library canvas hands its first page on to these cards.
            canvas.SetLeftPanels();
            Assert.Equal("news", Title("HomeScene/FeatureCanvas/RecentApp0"));
            Assert.Equal("maps", Title("HomeScene/FeatureCanvas/RecentApp1"));

            GameObject.Find("HomeScene/FeatureCanvas/RecentApp1").GetComponent<LastOpenedAppPanelController>().OnClick();
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Native\",\"param\":[\"com.example.maps\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>The recent-video reply, as the video service's answer hands it on, and the card it fills.</summary>
        private static void SetRecentVideo(FeatureCanvasController canvas, string poster)
        {
            // The fields of this reply feed the video card's title and its launch parameters, as
            // the resume test below shows.
            WalleXData.GetInstance().SetRecentVideoHttpResponse("{\"code\":0,\"msg\":\"ok\",\"data\":[{\"objType\":1,\"objId\":\"V42\","
                + "\"boxType\":2,\"boxId\":\"B7\",\"title\":\"Ocean\",\"poster\":\"" + poster + "\",\"playTime\":300,\"playPercent\":0.25,\"episode\":\"3\"}]}");
            canvas.SetRightPanels();
        }

        [Fact]
        public void OlderVideoCardDownloadsTheNextVideosPosterOnceItsSlotIsCleared()
        {
            using (PosterServer server = new PosterServer())
            {
                FeatureCanvasController canvas = OpenHome(BuildOldHome);
                EngineHost.Frame();
                Image poster = GameObject.Find("HomeScene/FeatureCanvas/RecentVideo0/PostImage/Image").GetComponent<Image>();
                SetRecentVideo(canvas, server.Url + "3x0.png");
                // Waits for the first poster, which is 3 wide.
                RunUntil(() => poster.sprite != null && poster.sprite.texture.width == 3);

                // With the home cache cleared, the next video's 5-wide poster is downloaded into
                // the same Image.
                CacheSpritesScript.Instance.ClearHomeCache();
                SetRecentVideo(canvas, server.Url + "5x0.png");
                RunUntil(() => poster.sprite.texture.width == 5);
                Assert.Empty(EngineHost.Errors);
            }
        }

        [Fact]
        public void OlderVideoCardShowsTheLastVideoAndAClickResumesIt()
        {
            FeatureCanvasController canvas = OpenHome(BuildOldHome);
            EngineHost.Frame();
            // An empty poster, as only the title and the click are checked here.
            SetRecentVideo(canvas, "");
            Assert.Equal("Ocean", Title("HomeScene/FeatureCanvas/RecentVideo0"));

            GameObject.Find("HomeScene/FeatureCanvas/RecentVideo0").GetComponent<LastOpenedVideoPanelController>().OnClick();
            EngineHost.RunFor(0.6f);
            // The Video launch carries objType, objId, title, playPercent, episode, boxType, boxId
            // and playTime, in that order and all as strings.
            Assert.Equal(new[] { "{\"appType\":\"Video\",\"param\":[\"1\",\"V42\",\"Ocean\",\"0.25\",\"3\",\"2\",\"B7\",\"300\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
