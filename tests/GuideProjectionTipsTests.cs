/*
 * Tests the four-page projection tips. TipsScene builds the pages inactive under one manager and
 * queues the Android answers its start needs. The helpers read page labels, check that exactly one
 * page shows, and pull the JSON sent with the LAUNCH_APP request. Paging past the last page, or
 * skipping, must store the tips as seen and, after about a second, launch either the installed
 * projection app or its store page.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class GuideProjectionTipsTests : GuideKit
    {
        /// <summary>
        /// TipsScene fills this array anew; it is an instance field because xUnit creates a fresh
        /// class instance for each test.
        /// </summary>
        private readonly GameObject[] mPages = new GameObject[4];

        /// <summary>ProjectionTipsScene: the manager and its four pages, each with its title, text and two button labels.</summary>
        private ProjectionTipsManager TipsScene()
        {
            // These answers are queued before the scene is built, so the manager's start-up and
            // the later launch find them.
            AndroidSide.Answer("checkVrServiceVersionCode", true);
            AndroidSide.Answer("request", "LAUNCH_APP", true);
            ManagerScene(" ProjectionTipsScene");
            ProjectionTipsManager manager = Add<ProjectionTipsManager>("Tips");
            for (int i = 0; i < mPages.Length; i++)
            {
                string path = "Tips/Page" + i;
                mPages[i] = Make(path);
                // Each page starts hidden, and the manager decides which one shows.
                mPages[i].SetActive(false);
                ProjectionTipsPage page = mPages[i].AddComponent<ProjectionTipsPage>();
                Set(page, "mTitle", Add<Text>(path + "/Title"));
                Set(page, "mDescription", Add<Text>(path + "/Description"));
                // mButton is the left label and mButton1 the right one.
                Set(page, "mButton", Add<Text>(path + "/Left/Text"));
                Set(page, "mButton1", Add<Text>(path + "/Right/Text"));
            }
            // Only page 2 takes a numbered description; the first test finds getStringByName asked
            // for its text with 1, 2 and 3.
            Set(mPages[2].GetComponent<ProjectionTipsPage>(), "mDescriptionWithNum", true);
            Set(manager, "mPageTransform", Array.ConvertAll(mPages, p => p.transform));
            EngineHost.Frame();
            return manager;
        }

        private string Label(int page, string path)
        {
            return mPages[page].transform.Find(path).GetComponent<Text>().text;
        }

        private void AssertShown(int page)
        {
            // A frame runs first so the page change takes effect; after it, only the given page
            // may be active.
            EngineHost.Frame();
            for (int i = 0; i < mPages.Length; i++)
            {
                Assert.Equal(i == page, mPages[i].activeSelf);
            }
        }

        private static string LaunchJson()
        {
            // Single throws unless exactly one LAUNCH_APP request was sent; its Args[1] holds the
            // JSON.
            return (string)Sent("request").Single(c => "LAUNCH_APP".Equals(c.Args[0])).Args[1];
        }

        [Fact]
        public void PagesGoBackAndForthAndTheLastSavesTheTipsSeenAndOpensTheInstalledProjectionApp()
        {
            // Only this test answers getPackageInfoFromPhone, with 1, and it ends in a Native
            // launch rather than a Store one.
            AndroidSide.Answer("getPackageInfoFromPhone", 1);
            AndroidSide.Answer("getStringByName", "projection_oobe_intro_title", "Projection");
            AndroidSide.Answer("getStringByName", "projection_tips_button_skip", "Skip");
            AndroidSide.Answer("getStringByName", "projection_tips_button_back", "Back");
            AndroidSide.Answer("getStringByName", "projection_tips_button_start", "Start");
            ProjectionTipsManager manager = TipsScene();
            AssertShown(0);
            Assert.Equal("Projection", Label(0, "Title"));
            Assert.Equal("Skip", Label(0, "Left/Text"));

            manager.SetToNextPage();
            AssertShown(1);
            Assert.Equal("Back", Label(1, "Left/Text"));
            manager.SetToPreviousPage();
            AssertShown(0);
            manager.SetToNextPage();
            manager.SetToNextPage();
            manager.SetToNextPage();
            AssertShown(3);
            Assert.Equal("Start", Label(3, "Right/Text"));
            Assert.Contains(Sent("getStringByName"), c => c.Args.SequenceEqual(new object[] { "text_projectionscreentextoperationinfo", 1, 2, 3 }));
            // Nothing is stored before the last page is passed.
            Assert.Empty(Sent("requestDataStorage"));

            manager.SetToNextPage();
            Assert.Equal(new object[] { "set_projection_properties", 0 }, Sent("requestDataStorage").First().Args);
            Assert.Equal(0, WalleXData.GetInstance().ProjectionTipsDBMethod());
            // The launch is only checked after 1.1 seconds of simulated time.
            EngineHost.RunFor(1.1f);
            Assert.Equal("{\"appType\":\"Native\",\"param\":[\"com.galvorio.vrvirtualscreen\"]}", LaunchJson());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SkipOpensTheStorePageWhenTheProjectionAppIsOnlyShelved()
        {
            ProjectionTipsManager manager = TipsScene();
            Assert.Equal("com.galvorio.vrvirtualscreen", Sent("checkIfProjectionAppExistInStore").Single().Args[0]);
            // The shelved answer arrives as the string true, sent to AppLauncher.
            EngineHost.SendMessage("AppLauncher", "CheckProjectionShelvedResponse", "true");

            // Skip stores the same value as finishing, and the launch then targets the store with
            // a package| prefix.
            manager.OnSkipClick();
            Assert.Equal(new object[] { "set_projection_properties", 0 }, Sent("requestDataStorage").First().Args);
            EngineHost.RunFor(1.1f);
            Assert.Equal("{\"appType\":\"Store\",\"param\":[\"package|com.galvorio.vrvirtualscreen\"]}", LaunchJson());
        }
    }
}
