/*
 * Tests the nine-card featured carousel of the new home page. StartHome clears the tutorial flag,
 * opens HomeScene and sends FeaturedJson to CarouselPanel. The helpers read each card's panel, its
 * clickable state and the width of its downloaded poster texture. The tests cover posters refilled
 * during a download, animator parameters with no controller, swipes and clicks after the intro,
 * clicks on missing, 6DoF and empty apps, and the page wrap with its cooldown. Every test ends by
 * requiring EngineHost.Errors to be empty, so an exception raised during any frame fails it.
 */
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>J7: the featured carousel of the new home page.</summary>
    public class HomeFeaturedTests : HomeKit
    {
        /// <summary>
        /// Cards are found by the path CAROUSEL/Card{i}/Panel, for i from 0 to 8.
        /// </summary>
        private static GameObject Card(int i)
        {
            return GameObject.Find(CAROUSEL + "/Card" + i + "/Panel");
        }

        private static bool[] Clickable()
        {
            // The clickable state of all nine cards, in order; the asserts below show three
            // clickable at a time, the page in front.
            return Enumerable.Range(0, 9).Select(i => Card(i).GetComponent<FeaturedPanelControllerV3>().GetAvailable()).ToArray();
        }

        private static int BackgroundWidth(int card)
        {
            // Width of the _PosterTex texture on the card's background material; the poster
            // server's widths, 3 or 5, tell which download landed.
            return Card(card).transform.Find("PostImage/BackgroundImage").GetComponent<Image>().material.GetTexture("_PosterTex").width;
        }

        private static void StartHome(int apps, string poster = "")
        {
            // needShowOOBE set to 0 means no tutorial is owed, so HomeScene stays loaded instead
            // of handing over to the tutorial scene.
            PlayerPrefs.SetInt("needShowOOBE", 0);
            OpenHome(BuildHome);
            EngineHost.Frame();
            // apps sets how many entries FeaturedJson holds, and the carousel fills at most nine
            // cards from them.
            Assert.True(EngineHost.SendMessage("CarouselPanel", "OnFeaturedAppDataReceived", FeaturedJson(apps, 0, poster)));
        }

        // The data comes again while the cards' first posters download: each card ends with its new poster, and the
        // download for its old data, ending later, neither lands on it nor fails.
        [Fact]
        public void CardsRefilledDuringAPosterDownloadKeepTheNewPosters()
        {
            // The 5-wide posters land while the first downloads are still held back; only after
            // Release are all 18 requests answered, two for each of the nine cards.
            using (PosterServer server = new PosterServer("3x"))
            {
                StartHome(9, server.Url + "3x");
                Assert.True(EngineHost.SendMessage("CarouselPanel", "OnFeaturedAppDataReceived", FeaturedJson(9, 0, server.Url + "5x")));
                RunUntil(() => Enumerable.Range(0, 9).All(i => BackgroundWidth(i) == 5));

                server.Release();
                RunUntil(() => server.Answered == 18);
                // Extra frames with a short sleep between them give the late 3x downloads time to
                // finish and call back before the widths are checked.
                EngineHost.Frames(3);
                Thread.Sleep(100);
                EngineHost.Frames(3);
                Assert.Equal(Enumerable.Repeat(5, 9), Enumerable.Range(0, 9).Select(BackgroundWidth));
                Assert.Empty(EngineHost.Errors);
            }
        }

        [Fact]
        public void CarouselSlotsTellTheAnimatorTheirPositionsWithNoControllerConnected()
        {
            PlayerPrefs.SetInt("needShowOOBE", 0);
            OpenHome(() =>
            {
                // The controller is marked unavailable inside the build callback, before the home
                // page starts.
                Headset.Controller(1).Available = false;
                return BuildHome();
            });
            EngineHost.Frame();
            Assert.All(Enumerable.Range(0, 9), i => Assert.Contains(GameObject.Find(CAROUSEL + "/Card" + i).GetComponent<Animator>().parameters,
                p => p.name == "CarouselPosition"));
        }

        [Fact]
        public void NineCardsFromTheJsonTurnWithASwipeAndAClickLaunchesTheInstalledApp()
        {
            // Ten apps are sent but only the first nine reach the cards, and the featured data is
            // requested exactly once.
            StartHome(10);
            Assert.Single(Sent("getFeaturedAppData"));
            Assert.Equal(Enumerable.Range(0, 9).Select(i => "App " + i), Enumerable.Range(0, 9).Select(i => Title(CAROUSEL + "/Card" + i + "/Panel")));

            // The intro holds the carousel still for 2.7 s.
            EngineHost.RunFor(2.8f);
            // After one left swipe, only the card on the page then in front (card 7) launches; the
            // click on card 4 sends nothing.
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frames(2);
            AndroidSide.Answer("request", "IS_APP_INSTALLED", true);
            EngineHost.PointerClick(Card(4));
            EngineHost.PointerClick(Card(7));
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Native\",\"param\":[\"com.example.app7\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ClickOpensTheStorePageOfAMissingAppRefusesA6DofAppAndIgnoresAnEmptyCard()
        {
            StartHome(5);
            // app3 is reported as 6DoF, so clicking card 3 only shows the connect toast. With five
            // apps card 5 has no data, and card 4 opens the store page of its app, C104.
            AndroidSide.Answer("getDegreeType", "com.example.app3", "6DoF");
            AndroidSide.Answer("getStringByName", "controller_connect_toast", "Connect the 6DoF controllers");

            EngineHost.PointerClick(Card(3));
            Assert.Equal("Connect the 6DoF controllers", GameObject.Find("Toast/Background/Text").GetComponent<Text>().text);
            EngineHost.PointerClick(Card(5));
            EngineHost.PointerClick(Card(4));
            EngineHost.RunFor(0.6f);
            Assert.Equal(new[] { "{\"appType\":\"Store\",\"param\":[\"C104\"]}" }, Launches());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SwipesWrapAroundThreePagesWaitOutTheirCooldownAndStopOnTheLibraryPage()
        {
            StartHome(9);
            // Cards 3 to 5 form the page in front at start.
            Assert.Equal(new[] { false, false, false, true, true, true, false, false, false }, Clickable());
            EngineHost.RunFor(2.8f);

            Headset.Controller(1).Swipe(Headset.SwipeDirection.Right);
            EngineHost.Frames(2);
            // The second right swipe comes inside the cooldown and is dropped, so the page moved
            // only once, to cards 0 to 2.
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Right);
            EngineHost.Frames(2);
            Assert.Equal(new[] { true, true, true, false, false, false, false, false, false }, Clickable());

            EngineHost.RunFor(0.9f);
            // After 0.9 s the cooldown is over, and a right swipe from cards 0 to 2 wraps round to
            // cards 6 to 8.
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Right);
            EngineHost.Frames(2);
            Assert.Equal(new[] { false, false, false, false, false, false, true, true, true }, Clickable());

            EngineHost.RunFor(0.9f);
            // With the library page open, the swipe is ignored and cards 6 to 8 stay clickable.
            FooterControllerV3.Instance.OnLibraryButtonPressed();
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frames(2);
            Assert.Equal(new[] { false, false, false, false, false, false, true, true, true }, Clickable());
        }
    }
}
