/*
 * Tests of the Android permission dialogs. PermissionScene starts the home scene with a jump
 * request, waits for PermissionScene to load, and then builds the request board (text fields,
 * detail scroll view, three button layouts) and the review board under an inactive root.
 * Activating the root starts the manager. The request type from Android picks the board. Button
 * clicks are reported back only after a delay, once the scene has unloaded, and the review board's
 * clicks are ignored while it fades in.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class GuidePermissionTests : GuideKit
    {
        private const string ROOT = "Permission/Root/";

        /// <summary>
        /// Android asks for PermissionScene over HomeScene; once the manager has loaded it, its objects are built:
        /// the manager with the request board (three button layouts) and the review board.
        /// </summary>
        private static PermissionManager PermissionScene()
        {
            // 110 frames are run before PermissionScene must appear among the loaded scenes.
            ManagerScene(" HomeScene", "jumpPermissionScene");
            EngineHost.Frames(110);
            Assert.Contains("PermissionScene", EngineHost.LoadedScenes);

            GameObject root = Make("Permission/Root");
            root.SetActive(false);
            NoticeBoardManager request = Add<NoticeBoardManager>(ROOT + "Request");
            Make(ROOT + "Request/NoticeBoard");
            // Each name is both the board's field name and the child's name, so Label can find the
            // text by path.
            foreach (string text in new[] { "permissionIndexText", "permissionText", "permissionSubText", "cancelText", "confirmText" })
            {
                Set(request, text, Add<Text>(ROOT + "Request/NoticeBoard/" + text));
            }
            ScrollRect scroll = Add<ScrollRect>(ROOT + "Request/NoticeBoard/Detail");
            scroll.content = (RectTransform)Make(ROOT + "Request/NoticeBoard/Detail/Content").transform;
            Set(request, "permissionDetailScrollView", scroll);
            // Two-button horizontal, two-button vertical and three-button vertical layouts are all
            // built. The tests check which one the manager shows.
            Layout(request, "permissionTwoButtonPanel", 2);
            Layout(request, "permissionTwoButtonVerticalPanel", 2);
            Layout(request, "permissionThreeButtonVerticalPanel", 3);

            PermissionReviewBoardManager review = Add<PermissionReviewBoardManager>(ROOT + "Review");
            Make(ROOT + "Review/NoticeBoard");
            foreach (string text in new[] { "AppName", "ReviewedAndUnReviewedGroup", "SetStopRequest" })
            {
                Set(review, text, Add<Text>(ROOT + "Review/NoticeBoard/" + text));
            }
            PermissionManager manager = Add<PermissionManager>("Permission/Root");
            Set(manager, "PermissionPanel", request.transform);
            Set(manager, "ReviewPanel", review.transform);
            root.SetActive(true);
            EngineHost.Frame();
            return manager;
        }

        /// <summary>A button layout: a panel of buttons, each with its label.</summary>
        private static void Layout(NoticeBoardManager board, string field, int buttons)
        {
            string path = ROOT + "Request/NoticeBoard/" + field;
            Set(board, field, Make(path).transform);
            // The labels are stored in button order, so label i sits under Button i. That index is
            // the value sent back in onPermissionButtonClicked.
            Set(board, field + "Text", Enumerable.Range(0, buttons)
                .Select(i => Make(path + "/Button" + i, typeof(Button)).name)
                .Select(button => Add<Text>(path + "/" + button + "/Text")).ToArray());
        }

        private static GameObject Part(string path)
        {
            // transform.Find is used so that inactive boards can still be checked.
            return GameObject.Find("Permission").transform.Find("Root/" + path).gameObject;
        }

        private static Text Label(string path)
        {
            return Part("Request/NoticeBoard/" + path).GetComponent<Text>();
        }

        [Fact]
        public void TheDialogShowsTheRequestFromAndroidAndTheChosenButtonIsSentBackOnceTheSceneIsGone()
        {
            // Request type 0 shows the request board. The review test uses type 1 for the review
            // board.
            AndroidSide.Answer("getPermissionRequestType", 0);
            AndroidSide.Answer("isAndroidEqualAboveQ", true);
            AndroidSide.Answer("getPermissionJsonData", "{\"mPermissionName\":\"CAMERA\",\"mPermissionGuide\":\"Allow Maps to take pictures?\"," +
                "\"mPermissionDetail\":\"\",\"mPermissionKeys\":[\"Allow\",\"Deny\"],\"mPermissionIndex\":\"1/2\"}");
            PermissionScene();
            EngineHost.Frames(5);
            Assert.True(Part("Request").activeSelf);
            Assert.False(Part("Review").activeSelf);
            Assert.Equal("1/2", Label("permissionIndexText").text);
            Assert.Equal("Allow Maps to take pictures?", Label("permissionText").text);
            Assert.True(Part("Request/NoticeBoard/permissionTwoButtonPanel").activeSelf);
            Assert.False(Part("Request/NoticeBoard/permissionThreeButtonVerticalPanel").activeSelf);
            Assert.Equal("Allow", Label("permissionTwoButtonPanel/Button0/Text").text);
            Assert.Equal("Deny", Label("permissionTwoButtonPanel/Button1/Text").text);

            // The click sends nothing at once. After 0.7 s the scene has unloaded and index 0 has
            // been sent exactly once.
            EngineHost.PointerClick(Part("Request/NoticeBoard/permissionTwoButtonPanel/Button0"));
            Assert.Empty(Sent("onPermissionButtonClicked"));
            EngineHost.RunFor(0.7f);
            Assert.DoesNotContain("PermissionScene", EngineHost.LoadedScenes);
            Assert.Equal(new object[] { 0 }, Sent("onPermissionButtonClicked").Single().Args);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ThreeChoicesTakeTheVerticalLayoutAndTheThirdIsSentBack()
        {
            AndroidSide.Answer("getPermissionRequestType", 0);
            AndroidSide.Answer("isAndroidEqualAboveQ", true);
            // Three keys pick the vertical three-button layout. The non-empty detail shows the
            // Detail scroll view with its sub-text.
            AndroidSide.Answer("getPermissionJsonData", "{\"mPermissionGuide\":\"Allow Maps to use location?\",\"mPermissionDetail\":\"Used for routes\"," +
                "\"mPermissionKeys\":[\"Always\",\"Only while in use\",\"Deny\"],\"mPermissionIndex\":\"\"}");
            PermissionScene();
            EngineHost.Frames(5);
            Assert.True(Part("Request/NoticeBoard/permissionThreeButtonVerticalPanel").activeSelf);
            Assert.False(Part("Request/NoticeBoard/permissionTwoButtonPanel").activeSelf);
            Assert.True(Part("Request/NoticeBoard/Detail").activeSelf);
            Assert.Equal("Used for routes", Label("permissionSubText").text);
            Assert.Equal("Deny", Label("permissionThreeButtonVerticalPanel/Button2/Text").text);

            EngineHost.PointerClick(Part("Request/NoticeBoard/permissionThreeButtonVerticalPanel/Button2"));
            EngineHost.RunFor(0.7f);
            // The third button reports index 2.
            Assert.Equal(new object[] { 2 }, Sent("onPermissionButtonClicked").Single().Args);
        }

        [Fact]
        public void TheReviewBoardNamesTheAppAndIgnoresClicksWhileFadingInAndHidesUnderAToast()
        {
            AndroidSide.Answer("getPermissionRequestType", 1);
            // The guide message here is a single space, and one group is unreviewed.
            AndroidSide.Answer("getPermissionJsonData", "{\"REVIEW_PERMISSIONS_KEY_PACKAGE_NAME\":\"com.maps\"," +
                "\"REVIEW_PERMISSIONS_KEY_APP_NAME\":\"Maps\",\"REVIEW_PERMISSIONS_KEY_GUIDE_MSG\":\" \"," +
                "\"REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS\":[\"Camera\"],\"REVIEW_PERMISSIONS_KEY_REVIEWED_PERMISSION_GROUPS\":[]}");
            PermissionScene();
            Assert.False(Part("Request").activeSelf);
            Assert.True(Part("Review").activeSelf);
            // The app name is sent quoted in the application_toast_title lookup, and the
            // unreviewed group appears in the board text.
            Assert.Contains(Sent("getStringByName"), c => c.Args.SequenceEqual(new object[] { "application_toast_title", "\"Maps\"" }));
            Assert.Contains("Camera", Part("Review/NoticeBoard/ReviewedAndUnReviewedGroup").GetComponent<Text>().text);

            // A Nolo marker inserted meanwhile puts up the confirmable toast, which hides the board until dismissed.
            EngineHost.SendMessage("WalleXSceneManager", "OnNoloInInvalidScene", "");
            EngineHost.Frame();
            Assert.True(ConfirmableToast.Instance.IsShowing());
            Assert.False(Part("Review").activeSelf);
            ConfirmableToast.Instance.Dismiss();
            EngineHost.Frame();
            Assert.True(Part("Review").activeSelf);

            PermissionReviewBoardManager board = Part("Review").GetComponent<PermissionReviewBoardManager>();
            // This first agree falls inside the fade-in and is dropped, so 1.5 s later nothing has
            // been sent. The second agree counts, and the cancel after it is ignored: one confirm,
            // no cancel.
            board.OnAgreeClicked();
            EngineHost.RunFor(1.5f);
            Assert.Empty(Sent("onPermissionConfirmClicked"));
            board.OnAgreeClicked();
            board.OnCancelClicked();
            EngineHost.RunFor(0.7f);
            Assert.DoesNotContain("PermissionScene", EngineHost.LoadedScenes);
            Assert.Single(Sent("onPermissionConfirmClicked"));
            Assert.Empty(Sent("onPermissionCancelClicked"));
        }

        [Fact]
        public void OnAndroidQCancelTellsAndroidAtOnceAndGoesHome()
        {
            AndroidSide.Answer("getPermissionRequestType", 1);
            AndroidSide.Answer("isAndroidEqualAboveQ", true);
            PermissionScene();
            EngineHost.RunFor(0.6f);
            // On Android Q and above, cancel is reported the moment it is clicked, without the
            // delayed send, and the scene goes home.
            Part("Review").GetComponent<PermissionReviewBoardManager>().OnCancelClicked();
            Assert.Single(Sent("onPermissionCancelClicked"));
            AssertWentHome();
            Assert.DoesNotContain("PermissionScene", EngineHost.LoadedScenes);
        }
    }
}
