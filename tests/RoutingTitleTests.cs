/*
 * Checks TitleScene, where the terms, the carrier notice and the Nolo permission are confirmed
 * before the launcher goes on. The constructor makes Android remember every confirmation the
 * launcher sets, builds the title canvas in code each time TitleScene loads and destroys it when
 * it unloads, so the tests can click its buttons. Each test answers the permission queries it
 * needs, recentres or jumps, then checks the panel shown, the set calls sent and the scene that
 * follows. Dispose clears the Android hook before the inherited cleanup runs.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class RoutingTitleTests : RoutingScene, IDisposable
    {
        /// <summary>
        /// Root of the built canvas; null until TitleScene first loads, and Find and Click read
        /// from it.
        /// </summary>
        private GameObject mTitle;

        public RoutingTitleTests()
        {
            // Android keeps the confirmations the launcher sets and answers them back.
            AndroidSide.OnCall = c =>
            {
                // Turns a set call into the answer of the matching get call: Substring(3) drops
                // "set", so setCarrierPermissionConfirm(true) makes getCarrierPermissionConfirm
                // return true.
                if (c.Method.StartsWith("set") && c.Method.EndsWith("PermissionConfirm"))
                {
                    AndroidSide.Answer("get" + c.Method.Substring(3), c.Args[0]);
                }
            };
            // The two title texts let the tests tell the terms panel from the carrier panel.
            AndroidSide.Answer("getStringByName", "protocol_title", "Terms");
            AndroidSide.Answer("getStringByName", "carrier_protocol_title", "Carrier");
            GiveNormalStart();
            // Subscribed before any start, so the canvas exists as soon as the manager loads
            // TitleScene.
            EngineHost.SceneLoaded += name =>
            {
                if (name == WalleXSceneManager.TITLE_SCENE)
                {
                    BuildTitleScene();
                }
            };
            EngineHost.SceneUnloaded += name =>
            {
                if (name == WalleXSceneManager.TITLE_SCENE)
                {
                    // Destroying the canvas on unload keeps a later Find from reaching a stale
                    // title.
                    UnityEngine.Object.Destroy(mTitle);
                }
            };
        }

        void IDisposable.Dispose()
        {
            AndroidSide.OnCall = null;
            // The unqualified call binds to the inherited Dispose, not to this explicit
            // implementation.
            Dispose();
        }

        /// <summary>TitleScene as its scene file holds it, the buttons calling the manager's handlers.</summary>
        private void BuildTitleScene()
        {
            // Every text the manager may fill gets a Text component, the button labels included.
            foreach (string text in new[] { "Panel/Title", "Panel/Layout/SubTitle", "Panel/Layout/LauncherMsg", "Panel/Layout/ScreenMsg",
                "Panel/Layout/ServiceMsg", "Panel/ButtonGroup/ButtonNo/TextNo", "Panel/ButtonGroup/ButtonYes/TextYes", "QuitMessage" })
            {
                Make("TitleCanvas/" + text, typeof(Text));
            }
            Make("TitleCanvas/NoloDialog/ButtonAgree", typeof(Button));
            Make("TitleCanvas/NoloDialog/ButtonDisagree", typeof(Button));
            Make("TitleCanvas/Panel/ButtonGroup/ButtonNo", typeof(Button));
            Make("TitleCanvas/Panel/ButtonGroup/ButtonYes", typeof(Button));
            mTitle = GameObject.Find("TitleCanvas");
            // The canvas is inactive while TitleSceneManager is added, so Unity holds back its
            // Awake until the fields are set and the buttons wired; activating it at the end
            // starts it with everything in place.
            mTitle.SetActive(false);
            TitleSceneManager title = mTitle.AddComponent<TitleSceneManager>();
            Set(title, "mNotificationTr", Find("Panel"));
            Set(title, "mQuitMessageTr", Find("QuitMessage"));
            Set(title, "mNoloDialogTr", Find("NoloDialog"));
            Find("Panel/ButtonGroup/ButtonYes").GetComponent<Button>().onClick.AddListener(title.OnAgreeButtonClicked);
            Find("Panel/ButtonGroup/ButtonNo").GetComponent<Button>().onClick.AddListener(title.OnDisagreeButtonClicked);
            Find("NoloDialog/ButtonAgree").GetComponent<Button>().onClick.AddListener(title.OnNoloDialogAgree);
            Find("NoloDialog/ButtonDisagree").GetComponent<Button>().onClick.AddListener(title.OnNoloDialogDisagree);
            mTitle.SetActive(true);
        }

        /// <summary>
        /// Paths are relative to TitleCanvas, and Transform.Find also finds inactive children,
        /// which the activeSelf checks need.
        /// </summary>
        private Transform Find(string path)
        {
            return mTitle.transform.Find(path);
        }

        private void Click(string path)
        {
            EngineHost.PointerClick(Find(path).gameObject);
        }

        [Fact]
        public void TermsThenCarrierAgreedAreSentAndLeadHome()
        {
            // Both confirmations are owed: the terms show first, then the carrier notice.
            AndroidSide.Answer("getPermissionConfirm", false);
            AndroidSide.Answer("getCarrierPermissionConfirm", false);
            StartAndRecentre();
            Assert.Equal(new[] { "TitleScene" }, EngineHost.LoadedScenes);
            Assert.True(Find("Panel").gameObject.activeSelf);
            Assert.False(Find("NoloDialog").gameObject.activeSelf);
            Assert.Equal("Terms", Find("Panel/Title").GetComponent<Text>().text);

            Click("Panel/ButtonGroup/ButtonYes");
            // Agreeing sends true, and the same panel switches to the carrier title.
            Assert.Equal(true, Assert.Single(Sent("setPermissionConfirm")).Args[0]);
            Assert.Equal("Carrier", Find("Panel/Title").GetComponent<Text>().text);
            // The same press cannot also accept the carrier notice shown under it.
            Click("Panel/ButtonGroup/ButtonYes");
            Assert.Empty(Sent("setCarrierPermissionConfirm"));

            // After 1.1 s the button answers again and the carrier notice is accepted.
            EngineHost.RunFor(1.1f);
            Click("Panel/ButtonGroup/ButtonYes");
            Assert.Equal(true, Assert.Single(Sent("setCarrierPermissionConfirm")).Args[0]);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            // HomeScene is pushed over TitleScene on the stack.
            Assert.Equal(" HomeScene TitleScene", LastArg("saveJumpStack"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DisagreeingWithTheTermsShowsTheQuitMessageAndSetsNothing()
        {
            AndroidSide.Answer("getPermissionConfirm", false);
            StartAndRecentre();
            Click("Panel/ButtonGroup/ButtonNo");
            // Refusing hides the panel and shows the quit message; nothing is sent and the
            // launcher stays in TitleScene.
            Assert.False(Find("Panel").gameObject.activeSelf);
            Assert.True(Find("QuitMessage").gameObject.activeSelf);
            Assert.Empty(Sent("setPermissionConfirm"));
            Assert.Equal(new[] { "TitleScene" }, EngineHost.LoadedScenes);
        }

        [Fact]
        public void NoloDialogAgreedIsSentAndLeadsHome()
        {
            // A connected Nolo with its permission unconfirmed shows the Nolo dialog instead of
            // the terms panel.
            AndroidSide.Answer("isNoloConnected", true);
            AndroidSide.Answer("getNoloPermissionConfirm", false);
            StartAndRecentre();
            Assert.False(Find("Panel").gameObject.activeSelf);
            Assert.True(Find("NoloDialog").gameObject.activeSelf);

            Click("NoloDialog/ButtonAgree");
            Assert.Equal(true, Assert.Single(Sent("setNoloPermissionConfirm")).Args[0]);
            Assert.True(WalleXData.GetInstance().NoloPermissionHandled);
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void NoloUnpluggedWhileItsDialogShowsCountsAsRefusal()
        {
            AndroidSide.Answer("isNoloConnected", true);
            AndroidSide.Answer("getNoloPermissionConfirm", false);
            StartAndRecentre();
            Assert.True(Find("NoloDialog").gameObject.activeSelf);

            // Unplugged while the dialog shows: within 2 s the launcher goes home with the flag
            // set but sends no confirmation.
            AndroidSide.Answer("isNoloConnected", false);
            EngineHost.RunFor(2f);
            Assert.Empty(Sent("setNoloPermissionConfirm"));
            Assert.True(WalleXData.GetInstance().NoloPermissionHandled);
            Assert.Equal(new[] { "HomeScene" }, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OtherAppJumpTypeGoesThroughTitleOnToTheApp()
        {
            AndroidSide.Answer("getJumpExtraParam", "com.game.a");
            AndroidSide.Answer("request", true);
            StartByJumpType("jumpOtherApp");
            // Android is first told not to start the app directly; the launch then names the
            // package from the jump's extra parameter.
            Assert.Equal(false, Assert.Single(Sent("setNeedStart3rdAppDirectly")).Args[0]);
            Assert.Contains(Sent("request"), c => "LAUNCH_APP".Equals(c.Args[0])
                && "{\"appType\":\"Native\",\"param\":[\"com.game.a\"]}".Equals(c.Args[1]));
            Assert.Empty(EngineHost.LoadedScenes);
            // TitleScene sits under OtherScene on the stack, and no scene remains loaded.
            Assert.Equal(" OtherScene TitleScene", LastArg("saveJumpStack"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
