/*
 * Tests the library page. BuildManager feeds it a library JSON, BuildLibrary builds the paged
 * view, and ShownCards reads the names on the current page. A page holds 16 cards, sorted by
 * last-opened time newest first, with the local video and tutorial cards after the apps, and the
 * page text reads current/total. Swipes and the page buttons turn one page at a time; a click
 * launches, shows a toast or loads the tutorial, depending on the package.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class LibraryNewTests : LibraryKit
    {
        [Fact]
        public void LibraryShowsSixteenCardsAPageTurnsPagesAndLaunchesAClickedCard()
        {
            // A PNG's signature and header: an icon of 210 x 118.
            byte[] icon = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 210, 0, 0, 0, 118 };
            // Only the package of the most recently opened app gets an icon stream, so only the
            // first card's foreground is checked for width.
            AndroidSide.Answer("getAppIconStream", "com.app17", icon);
            BuildManager(LibraryJson(Apps(18)));
            BuildLibrary();
            // 1.5 s lets the pages load before anything is read.
            EngineHost.RunFor(1.5f);

            // Recently opened first: App17 .. App2 on page 1, then App1, App0 and the two built-in cards.
            Assert.Equal(Enumerable.Range(2, 16).Reverse().Select(i => "App" + i), ShownCards());
            // LibCard1 holds App17, and its foreground takes the icon's width.
            Assert.Equal(210, GameObject.Find("CurrentPage/LibCard1").GetComponent<LibraryCardManager>().GetCardForegroundImage().width);
            Text pageText = GameObject.Find("Library/Operation/NaviPanel/PageNaviPanel/PageDetail").GetComponent<Text>();
            Assert.Equal("1/2", pageText.text);
            // Page 1 has no previous button, and the last page below has no next button.
            Assert.Null(GameObject.Find("PageNaviPanel/PrePageButton"));

            EngineHost.PointerClick(GameObject.Find("PageNaviPanel/NextPageButton"));
            EngineHost.RunFor(1.5f);
            // 18 apps plus the two built-in cards make 20 cards: 16 on page 1 and 4 on page 2.
            Assert.Equal(new[] { "App1", "App0", "Video", "Guide" }, ShownCards());
            Assert.Equal("2/2", pageText.text);
            Assert.Null(GameObject.Find("PageNaviPanel/NextPageButton"));

            // LibCard2 on page 2 is App0.
            EngineHost.PointerClick(GameObject.Find("Library/CurrentPage/LibCard2"));
            EngineHost.RunFor(0.6f);
            JavaCall launch = Sent("request").Single(c => "LAUNCH_APP".Equals(c.Args[0]));
            Assert.Equal("{\"appType\":\"Native\",\"param\":[\"com.app0\"]}", launch.Args[1]);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SwipesTurnOnePageAtATimeThroughThreePagesAndBack()
        {
            BuildManager(LibraryJson(Apps(40)));
            BuildLibrary();
            // 40 apps plus the two built-in cards make 42 cards, split into pages of 16, 16 and
            // 10.
            string[] page1 = Enumerable.Range(24, 16).Reverse().Select(i => "App" + i).ToArray();
            string[] page2 = Enumerable.Range(8, 16).Reverse().Select(i => "App" + i).ToArray();
            string[] page3 = Enumerable.Range(0, 8).Reverse().Select(i => "App" + i).Concat(new[] { "Video", "Guide" }).ToArray();

            // A swipe while the pages still load is dropped, and the pages fill as they should.
            EngineHost.Frames(3);
            Swipe(Headset.SwipeDirection.Left);
            // Only three frames in, the swipe has not turned the page, which still reads 1/3.
            Text pageText = GameObject.Find("PageNaviPanel/PageDetail").GetComponent<Text>();
            Assert.Equal(page1, ShownCards());
            Assert.Equal("1/3", pageText.text);

            // A second swipe while the page slides is dropped.
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            // Of the two swipes, only the first turns the page.
            EngineHost.RunFor(1.5f);
            Assert.Equal(page2, ShownCards());
            Assert.Equal("2/3", pageText.text);
            Swipe(Headset.SwipeDirection.Left);
            Assert.Equal(page3, ShownCards());
            Assert.Equal("3/3", pageText.text);
            // On the last page a left swipe is refused, and the page stays at 3/3.
            Swipe(Headset.SwipeDirection.Left);
            Assert.Equal("3/3", pageText.text);

            Swipe(Headset.SwipeDirection.Right);
            Assert.Equal(page2, ShownCards());
            Swipe(Headset.SwipeDirection.Right);
            Assert.Equal(page1, ShownCards());
            Assert.Equal("1/3", pageText.text);
            // Each swipe that turns a page is reported; the dropped ones and the one refused on the last page are not.
            Assert.Equal(4, Sent("requestReportData").Count(c => "event_library_flip".Equals(c.Args[1]) && 2.Equals(c.Args[2])));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AnOpenedVideoAppWithNoSavedTimeLeadsTheRecentOrder()
        {
            // No time is saved for the video app: it was not installed when the library was first visited.
            BuildManager("{\"LibraryContents\":["
                + "{\"packageName\":\"com.sky\",\"appName\":\"Sky\",\"lastOpenedTime\":\"1699990000000\",\"installedTime\":\"1\"},"
                + "{\"packageName\":\"com.galvorio.himovie.vr\",\"appName\":\"Movies\",\"lastOpenedTime\":\"1699999000000\",\"installedTime\":\"1\"}]}");
            BuildLibrary();
            EngineHost.RunFor(1.5f);

            // Movies' lastOpenedTime is later than Sky's, so it comes first, and that time is now
            // saved under the opened_time_ key for its package.
            Assert.Equal(new[] { "Movies", "Sky", "Video", "Guide" }, ShownCards());
            Assert.Equal("1699999000000", PlayerPrefs.GetString("opened_time_com.galvorio.himovie.vr"));
        }

        private static GameObject Card(string name)
        {
            // Takes the first of the 16 cards on the current page whose description matches; First
            // throws if none does.
            return Enumerable.Range(1, 16).Select(i => GameObject.Find("Library/CurrentPage/LibCard" + i))
                .First(card => card.transform.Find("CardDescriptionPanel/CardDescription").GetComponent<Text>().text == name);
        }

        [Fact]
        public void CardClicksFollowWhatThePackageIs()
        {
            AndroidSide.Answer("getDegreeType", "com.sky", "6DOF");
            AndroidSide.Answer("getStringByName", "controller_connect_toast", "Connect a controller");
            // Every request name is answered true.
            AndroidSide.Answer("request", true);
            BuildManager("{\"LibraryContents\":["
                + "{\"packageName\":\"com.sky\",\"appName\":\"Sky\",\"lastOpenedTime\":\"1001\",\"installedTime\":\"1\"},"
                + "{\"packageName\":\"com.galvorio.vrvirtualscreen\",\"appName\":\"Screen\",\"lastOpenedTime\":\"1000\",\"installedTime\":\"1\"}]}");
            BuildLibrary();
            EngineHost.RunFor(1.5f);

            // A 6DoF app without a Nolo controller only tells the user to connect one.
            EngineHost.PointerClick(Card("Sky"));
            Assert.Equal("Connect a controller", GameObject.Find("Toast/Background/Text").GetComponent<Text>().text);
            // The virtual screen opens only with a valid VR service.
            EngineHost.PointerClick(Card("Screen"));
            EngineHost.RunFor(1f);
            // Neither of the two clicks above has sent a LAUNCH_APP.
            Assert.Empty(Sent("request").Where(c => "LAUNCH_APP".Equals(c.Args[0])));

            EngineHost.PointerClick(Card("Video"));
            EngineHost.RunFor(0.6f);
            // The video card's launch is the only one: Local type with an empty parameter.
            JavaCall launch = Sent("request").Single(c => "LAUNCH_APP".Equals(c.Args[0]));
            Assert.Equal("{\"appType\":\"Local\",\"param\":[\"\"]}", launch.Args[1]);

            EngineHost.PointerClick(Card("Guide"));
            EngineHost.RunFor(1f);
            // The guide card reports the tutorial scene instead of launching an app.
            Assert.Contains(Sent("setCurrentScene"), c => "OOBESimpleScene".Equals(c.Args[0]));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
