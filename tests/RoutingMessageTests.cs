/*
 * Drives the scene manager through the messages Android sends to its GameObject by name, and
 * checks what each leaves in WalleXData, the library cards, the loaded scenes and the calls sent
 * back. Send asserts that the host reports each message as delivered, so a renamed handler fails
 * the test at once. The Nolo tests show that a permission request only reopens TitleScene from a
 * scene where the manager allows a restart, and that a Nolo service start routes through the ready
 * canvas.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class RoutingMessageTests : RoutingScene
    {
        private static void Send(string method, string arg = null)
        {
            Assert.True(EngineHost.SendMessage("WalleXSceneManager", method, arg));
        }

        [Fact]
        public void AndroidMessagesFillTheLibraryAndOpenThePhoneWithItsToast()
        {
            StartByJumpType("jumpHomeScene");
            // Toast text comes from this Android string resource, answered before any message asks
            // for it.
            AndroidSide.Answer("getStringByName", "toast_end_call_reinsert_marker", "End the call first");

            // Both timestamps are sent as strings; one library response feeds all three lists
            // checked below.
            Send("OnLibraryResponse", "{\"LibraryContents\":[{\"packageName\":\"com.game.a\",\"appName\":\"A\","
                + "\"lastOpenedTime\":\"5\",\"installedTime\":\"3\"}]}");
            Assert.Contains(WalleXData.GetInstance().LibItems, i => i.packageName == "com.game.a");
            Assert.Contains(WalleXData.GetInstance().LastOpenedAppItems, i => i.packageName == "com.game.a");
            Assert.Contains(LibraryDataManager.GetInstance().GetCardDatas(), c => c.packageName == "com.game.a");

            Send("StartPhoneInsideLauncher");
            Assert.True(WalleXData.GetInstance().IsHandlingPhoneInLauncher);
            Send("FinishPhoneInsideLauncher");
            Assert.False(WalleXData.GetInstance().IsHandlingPhoneInLauncher);

            // A forced change opens the phone from HomeScene, pushes PhoneScene onto the stack and
            // pauses the background music.
            Send("ChangeToPhoneForce");
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "PhoneScene" }, EngineHost.LoadedScenes);
            Assert.Equal(" PhoneScene HomeScene", LastArg("saveJumpStack"));
            Assert.NotEmpty(Sent("pauseBgm"));

            Assert.False(ConfirmableToast.Instance.IsShowing());
            // Shows the toast with the resource text.
            Send("OnNoloInInvalidScene");
            Assert.True(ConfirmableToast.Instance.IsShowing());
            Assert.Equal("End the call first", GameObject.Find("ConfirmableToast/Background/Text").GetComponent<Text>().text);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void NoloServiceStartRecentresAgainAndLeadsToTheNoloTutorial()
        {
            AddReadyCanvasPrefab();
            StartByJumpType("jumpHomeScene");
            // A Nolo model name lets the service start take the Nolo path.
            Headset.SetValue("prod_model", "nolo cv1 air");

            Send("OnNoloServiceStart");
            // The service start switches the headset to 6DoF control at once, before any frame
            // runs.
            Assert.Equal("true", Headset.GetValue("active_6dof_ctrl"));
            EngineHost.RunFor(1f);
            Assert.Empty(EngineHost.LoadedScenes);
            Assert.Equal("ReadyCanvas(Clone)", ReadyCanvasController.Instance.name);
            Assert.True(ReadyCanvasController.Instance.gameObject.activeSelf);
            Assert.True(GameObject.Find("ReadyCanvas(Clone)/Panel/Nolo").activeSelf);

            // The canvas waits for the Nolo recentre (a double click on its home key), then routes on.
            EngineHost.RunFor(1f);
            Assert.True(ReadyCanvasController.Instance.gameObject.activeSelf);
            // Setting init_posture lets the waiting canvas route on; 4 s later the Nolo tutorial
            // scene is loaded.
            Headset.SetValue("init_posture", "true");
            EngineHost.RunFor(4f);
            Assert.Equal(new[] { "NoloOobeSimpleScene" }, EngineHost.LoadedScenes);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RequireNoloPermissionOpensTitleOnlyWhereARestartIsAllowed()
        {
            WalleXSceneManager manager = StartByJumpType("jumpHomeScene");
            WalleXData.GetInstance().NoloPermissionHandled = true;
            manager.ChangeToPhone();
            EngineHost.RunFor(2f);
            // In PhoneScene the request only clears the handled flag; no scene changes.
            Send("RequireNoloPermission");
            EngineHost.RunFor(2f);
            Assert.False(WalleXData.GetInstance().NoloPermissionHandled);
            Assert.Equal(new[] { "PhoneScene" }, EngineHost.LoadedScenes);

            // Returning to the previous page goes back to HomeScene, where the same message opens
            // TitleScene over it.
            manager.ReturnToPreviousPage(true);
            EngineHost.RunFor(2f);
            Send("RequireNoloPermission");
            EngineHost.RunFor(2f);
            Assert.Equal(new[] { "TitleScene" }, EngineHost.LoadedScenes);
            Assert.Equal(" TitleScene HomeScene", LastArg("saveJumpStack"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SignedJsonValueIsReadWhenItIsTheLastFieldOrHoldsASpace()
        {
            WalleXData data = WalleXData.GetInstance();
            // A quoted value in the last field keeps its minus sign, and a value holding a space
            // is read whole.
            Assert.Equal("-3", data.JsonUtilForStringWithSign("{\"name\":\"A\",\"offset\":\"-3\"}", "offset"));
            Assert.Equal("Sky Race", data.JsonUtilForStringWithSign("{\"name\":\"Sky Race\",\"offset\":1}", "name"));
        }
    }
}
