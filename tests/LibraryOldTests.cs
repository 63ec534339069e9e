/*
 * Builds the older HomeScene library in code, fills it from a JSON library of generated apps, and
 * drives it with swipes, pointer clicks and the card's delete and confirm handlers. BuildManager
 * must run before BuildOldLibrary, and a couple of frames must pass before the first check so the
 * cards are filled. Titles reads the fifteen current cards in slot order and Dots reads the page
 * dots, so each assertion compares a whole visible page. Android calls are checked through the
 * requests the launcher sent, and every test ends by asserting that no engine errors were logged.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class LibraryOldTests : LibraryKit
    {
        /// <summary>
        /// Slots per page. Panels builds this many per page and Titles reads this many, so 20 cards
        /// fill one page and five slots of the next.
        /// </summary>
        private const int PANELS = 15;

        /// <summary>
        /// The older HomeScene: library canvas with 15 current and 15 cached cards and its dot bar; the featured canvas is
        /// hidden behind the library page before it starts.
        /// </summary>
        private static void BuildOldLibrary()
        {
            Make("FeatureCanvas/RecentAppText", typeof(Text));
            Make("FeatureCanvas/RecentVideoText", typeof(Text));
            Make("FeatureCanvas/DockBar/ProjectionEntryButton");
            FeatureCanvasController feature = Add<FeatureCanvasController>("FeatureCanvas");
            // An empty panel array gives the featured canvas no recent-app slots to fill.
            Set(feature, "mLastOpenedAppsPanels", new Transform[0]);
            feature.gameObject.SetActive(false);

            // A prefab asset: active itself, but held by an inactive object so that it is no live object.
            LibraryDockController dot = Make("Prefabs/Dot", typeof(Image), typeof(LibraryDockController)).GetComponent<LibraryDockController>();
            GameObject.Find("Prefabs").SetActive(false);
            // Dots compares against these two colours: black marks a page that is not shown and
            // white the current one.
            Set(dot, "normalColor", Color.black);
            Set(dot, "hightlightColor", Color.white);
            Set(Add<LibraryDockBarController>("LibraryCanvas/DockBar"), "dot", dot.gameObject);

            LibraryCanvasController library = Add<LibraryCanvasController>("LibraryCanvas");
            // Each page gets its own fifteen cards, under LibraryCanvas/Current and
            // LibraryCanvas/Cached; Titles only ever reads the current ones.
            Set(library, "mCurrentPanels", Panels("Current"));
            Set(library, "mCachedPanels", Panels("Cached"));
        }

        private static LibPanelController[] Panels(string page)
        {
            // Each slot gets its title text, delete button, animated info bar and poster image
            // before the panel object itself receives its Animator and LibPanelController, so the
            // children already exist when the controller is attached.
            return Enumerable.Range(0, PANELS).Select(i =>
            {
                string panel = "LibraryCanvas/" + page + "/Panel" + i;
                Make(panel + "/InfoBar/Title", typeof(Text));
                Make(panel + "/InfoBar/Delete");
                Make(panel + "/InfoBar", typeof(Animator));
                Make(panel + "/PostImage/Image", typeof(Image));
                return Make(panel, typeof(Animator), typeof(LibPanelController)).GetComponent<LibPanelController>();
            }).ToArray();
        }

        private static string[] Titles()
        {
            // Finds each current slot by name, so the result is in slot order with Panel0 first;
            // an empty slot reads as "".
            return Enumerable.Range(0, PANELS).Select(i => GameObject.Find("LibraryCanvas/Current/Panel" + i)
                .transform.Find("InfoBar/Title").GetComponent<Text>().text).ToArray();
        }

        private static Color[] Dots()
        {
            Transform bar = GameObject.Find("LibraryCanvas/DockBar").transform;
            // One colour per dot in child order; a library that fits on one page has no dots, so
            // this can return an empty array.
            return Enumerable.Range(0, bar.childCount).Select(i => bar.GetChild(i).GetComponent<Image>().color).ToArray();
        }

        [Fact]
        public void OlderLibraryShowsPagesOfFifteenAndUninstallsAConfirmedCard()
        {
            // 18 apps plus the built-in Video and Guide cards make 20, so the first page is full
            // and the second holds five.
            BuildManager(LibraryJson(Apps(18)));
            BuildOldLibrary();
            EngineHost.Frames(2);
            // Newest app first: Range(3, 15) reversed gives App17 down to App3 in slots 0 to 14.
            Assert.Equal(Enumerable.Range(3, PANELS).Reverse().Select(i => "App" + i), Titles());
            Assert.Equal(new[] { Color.white, Color.black }, Dots());

            // A left swipe turns to the next page, which moves the highlight to the second dot.
            Swipe(Headset.SwipeDirection.Left);
            string[] page2 = { "App2", "App1", "App0", "Video", "Guide" };
            Assert.Equal(page2.Concat(Enumerable.Repeat("", 10)), Titles());
            Assert.Equal(new[] { Color.black, Color.white }, Dots());

            LibPanelController app1 = GameObject.Find("LibraryCanvas/Current/Panel1").GetComponent<LibPanelController>();
            // Delete opens the confirmation and Yes confirms it; the requests are read only after
            // a second of frames has run.
            app1.DeleteClicked();
            app1.YesClicked();
            EngineHost.RunFor(1f);
            // Single also proves exactly one uninstall request was sent; its first argument is the
            // command and its second the package.
            JavaCall uninstall = Sent("request").Single(c => "UNINSTAL_APP".Equals(c.Args[0]));
            Assert.Equal("com.app1", uninstall.Args[1]);
            // The removed card closes the gap: App0, Video and Guide each move one slot left, and
            // the freed slot becomes empty.
            Assert.Equal(new[] { "App2", "App0", "Video", "Guide" }.Concat(Enumerable.Repeat("", 11)), Titles());
            // Slot 4 held Guide before the removal and now lies past the last card, so it reports
            // itself unavailable.
            Assert.False(GameObject.Find("LibraryCanvas/Current/Panel4").GetComponent<LibPanelController>().IsAvailable());
            Assert.Empty(EngineHost.Errors);
        }

        private static LibPanelController Panel(int i)
        {
            return GameObject.Find("LibraryCanvas/Current/Panel" + i).GetComponent<LibPanelController>();
        }

        [Fact]
        public void OlderLibraryTurnsBackAndLaunchesOnlyAvailableCards()
        {
            // Android accepts every request, so the launch of the chosen card goes through.
            AndroidSide.Answer("request", true);
            BuildManager(LibraryJson(Apps(18)));
            BuildOldLibrary();
            EngineHost.Frames(2);
            string[] page1 = Titles();

            // A right swipe on the first page turns nothing.
            Swipe(Headset.SwipeDirection.Right);
            Assert.Equal(page1, Titles());
            Swipe(Headset.SwipeDirection.Left);
            // Slot 10 on the second page is empty; clicking it must launch nothing, which the
            // Single check on LAUNCH_APP below relies on.
            EngineHost.PointerClick(Panel(10).gameObject);
            Swipe(Headset.SwipeDirection.Right);
            Assert.Equal(page1, Titles());
            // Back on the first page the first dot is highlighted again.
            Assert.Equal(new[] { Color.white, Color.black }, Dots());

            // Slot 0 of the first page holds App17, the newest app.
            EngineHost.PointerClick(Panel(0).gameObject);
            EngineHost.RunFor(0.6f);
            // The launch message is JSON naming the app type and the package.
            JavaCall launch = Sent("request").Single(c => "LAUNCH_APP".Equals(c.Args[0]));
            Assert.Equal("{\"appType\":\"Native\",\"param\":[\"com.app17\"]}", launch.Args[1]);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void UninstalledCardStaysGoneAfterPagingAwayAndBack()
        {
            // 40 apps plus Video and Guide make 42 cards: App39 to App25, App24 to App10, then
            // App9 to App0, Video, Guide and three empty slots.
            BuildManager(LibraryJson(Apps(40)));
            BuildOldLibrary();
            EngineHost.Frames(2);
            Swipe(Headset.SwipeDirection.Left, 2);
            // Yes is clicked without Delete first, and the card in slot 0, App9, still leaves the
            // page.
            Panel(0).YesClicked();
            EngineHost.RunFor(1f);
            // Nine apps, App8 down to App0, then the two built-in cards and four empty slots: 9 +
            // 2 + 4 = 15.
            string[] page3 = Enumerable.Range(0, 9).Reverse().Select(i => "App" + i).Concat(new[] { "Video", "Guide" })
                .Concat(Enumerable.Repeat("", 4)).ToArray();
            Assert.Equal(page3, Titles());

            // Two right swipes return to the first page and two left swipes come back to the
            // third; the removed card must not come back.
            Swipe(Headset.SwipeDirection.Right, 2);
            Swipe(Headset.SwipeDirection.Left, 2);
            Assert.Equal(page3, Titles());
            // The eleven remaining cards fill slots 0 to 10, so slot 11 is empty and unavailable.
            Assert.False(Panel(11).IsAvailable());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderTutorialCardHidesTheHomeCanvasesAndOpensTheTutorial()
        {
            BuildManager(LibraryJson(Apps(2)));
            BuildOldLibrary();
            // A footer with no dock controllers; the test later checks that this Footer object is
            // gone once the tutorial opens.
            Set(Add<FooterController>("Footer"), "mDockControllers", new FooterDockController[0]);
            EngineHost.Frames(2);
            // Two apps and the two built-in cards fill slots 0 to 3, leaving slot 4 empty.
            Assert.Equal(new[] { "App1", "App0", "Video", "Guide", "" }, Titles()[..5]);
            // All four cards fit on one page, which gets no dots at all.
            Assert.Equal(0, GameObject.Find("LibraryCanvas/DockBar").transform.childCount);

            // Slot 3 holds the Guide card.
            EngineHost.PointerClick(Panel(3).gameObject);
            EngineHost.RunFor(1f);
            // GameObject.Find skips inactive objects, so null here holds whether the canvases were
            // hidden or destroyed.
            Assert.Null(GameObject.Find("LibraryCanvas"));
            Assert.Null(GameObject.Find("Footer"));
            Assert.Contains(Sent("setCurrentScene"), c => "OOBESimpleScene".Equals(c.Args[0]));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
