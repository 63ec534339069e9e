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
            BuildManager();
            EngineHost.SendMessage("WalleXSceneManager", "OnLibraryResponse", LibraryJson(Apps(18)));
            WalleXData.GetInstance().mCurrentState.HomeType = WalleXData.CURRENT_STATE_LIBRARY;
            BuildLibrary();
            EngineHost.RunFor(1.5f);

            // Recently opened first: App17 .. App2 on page 1, then App1, App0 and the two built-in cards.
            Assert.Equal(Enumerable.Range(2, 16).Reverse().Select(i => "App" + i), ShownCards());
            Text pageText = GameObject.Find("Library/Operation/NaviPanel/PageNaviPanel/PageDetail").GetComponent<Text>();
            Assert.Equal("1/2", pageText.text);
            Assert.Null(GameObject.Find("PageNaviPanel/PrePageButton"));

            EngineHost.PointerClick(GameObject.Find("PageNaviPanel/NextPageButton"));
            EngineHost.RunFor(1.5f);
            Assert.Equal(new[] { "App1", "App0", "Video", "Guide" }, ShownCards());
            Assert.Equal("2/2", pageText.text);
            Assert.Null(GameObject.Find("PageNaviPanel/NextPageButton"));

            EngineHost.PointerClick(GameObject.Find("Library/CurrentPage/LibCard2"));
            EngineHost.RunFor(0.6f);
            JavaCall launch = Sent("request").Single(c => "LAUNCH_APP".Equals(c.Args[0]));
            Assert.Equal("{\"appType\":\"Native\",\"param\":[\"com.app0\"]}", launch.Args[1]);
            Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        }
    }
}
