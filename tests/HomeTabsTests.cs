using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>J8: the older home page, whose featured cards are turned by the videos, games and apps tabs.</summary>
    public class HomeTabsTests : HomeKit
    {
        private static GameObject Panel(int i)
        {
            return GameObject.Find("HomeScene/FeatureCanvas/Panel" + i);
        }

        private static string[] Titles(int first)
        {
            return Enumerable.Range(first, 5).Select(i => Title("HomeScene/FeatureCanvas/Panel" + i)).ToArray();
        }

        private static Text TabText(string tab)
        {
            return GameObject.Find("HomeScene/FeatureCanvas/DotBar/" + tab + "/Text").GetComponent<Text>();
        }

        private static int PosterWidth(int panel)
        {
            Sprite poster = GameObject.Find("HomeScene/FeatureCanvas/Panel" + panel + "/PostImage/Image").GetComponent<Image>().sprite;
            return poster == null ? 0 : poster.texture.width;
        }

        private static FeatureCanvasController StartOldHome(int apps, int games = 0, string poster = "")
        {
            FeatureCanvasController canvas = OpenHome(BuildOldHome);
            AndroidSide.Answer("getStringByName", "feature_more_apps", "MoreApps");
            AndroidSide.Answer("getStringByName", "feature_more_games", "MoreGames");
            EngineHost.Frame();
            Assert.True(EngineHost.SendMessage("FeatureCanvas", "OnFeaturedAppDataReceived", FeaturedJson(apps, games, poster)));
            return canvas;
        }

        // A card refilled while its last poster still downloads shows the new data's poster (that download is dropped),
        // and the top and bottom pages downloading one poster at once both show it.
        [Fact]
        public void CardsRefilledDuringAPosterDownloadShowTheNewPostersOnBothPages()
        {
            using (PosterServer server = new PosterServer("3x"))
            {
                StartOldHome(4, 0, server.Url + "3x");
                EngineHost.PointerClick(Tab("AppTabPage").gameObject);
                EngineHost.RunFor(1.1f);

                Assert.True(EngineHost.SendMessage("FeatureCanvas", "OnFeaturedAppDataReceived", FeaturedJson(4, 0, server.Url + "5x")));
                EngineHost.PointerClick(Tab("AppTabPage").gameObject);
                Panel(0).GetComponent<FeaturedPanelController>().OnPageTurningAnimationCompleted();
                RunUntil(() => PosterWidth(5) == 5 && PosterWidth(0) == 5);
                Assert.Empty(EngineHost.Errors);
            }
        }

        [Fact]
        public void AppsTabTurnsToAPageOfFourAppsAndTheMoreAppsCard()
        {
            StartOldHome(6);
            Assert.Single(Sent("getFeaturedAppData"));

            EngineHost.PointerClick(Tab("AppTabPage").gameObject);
            // The target tab is loaded into the bottom page, which the turn brings into view.
            Assert.Equal(new[] { "App 0", "App 1", "App 2", "App 3", "MoreApps" }, Titles(5));
            EngineHost.Frames(15);
            Assert.True(Panel(0).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("TopTurnTargetMoreThanCurrent"));
            Assert.True(Panel(9).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BtmTurnTargetMoreThanCurrent"));
            Color[] dots = Enumerable.Range(0, 6)
                .Select(i => GameObject.Find("HomeScene/FeatureCanvas/DotBar/Dot" + i).GetComponent<Image>().color).ToArray();
            Assert.Equal(new[] { Color.white, Color.white, Color.red, Color.white, Color.white, Color.red }, dots);
            Assert.Equal(1f, TabText("AppTabPage").color.a);
            Assert.Equal(0.6f, TabText("VideoTabPage").color.a, 3);

            // The turn's animation event then loads the same tab into the top page.
            Panel(0).GetComponent<FeaturedPanelController>().OnPageTurningAnimationCompleted();
            Assert.Equal(new[] { "App 0", "App 1", "App 2", "App 3", "MoreApps" }, Titles(0));
            Assert.Empty(EngineHost.Errors);
        }

        // gaps.md B2: each page holds five cards, so a tab change writes the bottom page's five slots (5..9) of the
        // ten featured cards and throws on none of them. C1: each tab shows its own cards and no other tab's.
        [Fact]
        public void SwipesStepThroughTheTabsFillingTheFiveBottomSlotsOfEach()
        {
            StartOldHome(9, 3);

            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frames(2);
            Assert.Equal(new[] { "Game 0", "Game 1", "Game 2", "", "MoreGames" }, Titles(5));
            // A swipe within the turn's cooldown is ignored.
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frames(2);
            Assert.Equal(1f, TabText("GameTabPage").color.a);

            EngineHost.RunFor(1.1f);
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frames(2);
            Assert.Equal(new[] { "App 0", "App 1", "App 2", "App 3", "MoreApps" }, Titles(5));
            Assert.Equal(10, WalleXData.GetInstance().FeaturedCards.Length);

            // The apps tab is the last: a further left swipe stays there.
            EngineHost.RunFor(1.1f);
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frames(2);
            Assert.Equal(1f, TabText("AppTabPage").color.a);

            // Back to the games, then the videos, which have no feed: no app card stays behind.
            EngineHost.RunFor(1.1f);
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Right);
            EngineHost.Frames(2);
            Assert.Equal(new[] { "Game 0", "Game 1", "Game 2", "", "MoreGames" }, Titles(5));
            EngineHost.RunFor(1.1f);
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Right);
            EngineHost.Frames(2);
            Assert.Equal(new[] { "", "", "", "" }, Titles(5).Take(4));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CardClicksOpenTheInstalledAppOrTheStoresAppList()
        {
            StartOldHome(4);
            AndroidSide.Answer("request", "IS_APP_INSTALLED", true);
            EngineHost.PointerClick(Tab("AppTabPage").gameObject);
            Panel(0).GetComponent<FeaturedPanelController>().OnPageTurningAnimationCompleted();

            EngineHost.PointerClick(Panel(4));
            EngineHost.RunFor(0.6f);
            EngineHost.PointerClick(Panel(2));
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Store\",\"param\":[\"vrhomeAppList\"]}",
                "{\"appType\":\"Native\",\"param\":[\"com.example.app2\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
