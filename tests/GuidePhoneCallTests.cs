/*
 * Tests the phone call scene. PhoneScene builds the Phone object and its view while inactive, sets
 * every view field, then activates it and runs one frame, so the controller starts against a phone
 * state queued beforehand with AndroidSide.Answer. Each test queues the JSON state that will be
 * read, then drives the controller with SendMessage calls named after telephone events, simulated
 * frames and time, and its button methods. It then checks the view's panels and texts and the
 * calls recorded by Sent. WentHome only reports a move to HomeScene, so a test can assert that the
 * move has not happened yet.
 */
using System.Linq;
using System.Threading;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class GuidePhoneCallTests : GuideKit
    {
        /// <summary>
        /// The four strings are phone state JSON. The state number is 0, 1 or 2 under the names
        /// IDLE, RINGING and OFFHOOK, and incomings lists one entry per caller.
        /// </summary>
        private const string IDLE = "{\"state\":0,\"incomings\":[]}";
        /// <summary>
        /// One caller entry is spliced into both RINGING and OFFHOOK, so both describe the same
        /// call; the tests compare its name and number with the view texts.
        /// </summary>
        private const string MOM = "{\"incomingNumber\":\"10086\",\"incomingName\":\"Mom\"}";
        private const string RINGING = "{\"state\":1,\"incomings\":[" + MOM + "]}";
        private const string OFFHOOK = "{\"state\":2,\"incomings\":[" + MOM + "]}";

        /// <summary>PhoneScene, entered from HomeScene: the phone object with its view's panels, texts and buttons.</summary>
        internal static PhoneController PhoneScene()
        {
            ManagerScene(" PhoneScene HomeScene");
            GameObject phone = Make("Phone");
            // The object stays inactive until every view field is set, so the components' Awake
            // and OnEnable only run once it is activated at the end.
            phone.SetActive(false);
            PhoneView view = phone.AddComponent<PhoneView>();
            view.mText = Add<Text>("Phone/VRPhone/Hud");
            view.mMainPhone = Make("Phone/VRPhone/Main").transform;
            view.mInCallName = Add<Text>("Phone/VRPhone/Main/Name");
            view.mInCallNumber = Add<Text>("Phone/VRPhone/Main/Number");
            view.mTime = Add<Text>("Phone/VRPhone/Main/Time");
            view.mPhoto = Make("Phone/VRPhone/Main/Photo").transform;
            view.mAvatar = Add<Image>("Phone/VRPhone/Main/Photo/Avatar");
            // The avatar gets its own material with a 72x72 poster texture; the photo test tells
            // this scene avatar apart from a caller's 48-wide photo by that width.
            view.mAvatar.material = new Material(Shader.Find("UI/Avatar"));
            view.mAvatar.material.SetTexture("_PosterTex", new Texture2D(72, 72));
            view.mRefuseButton = (RectTransform)Make("Phone/VRPhone/Main/Refuse").transform;
            view.mAnswerButton = (RectTransform)Make("Phone/VRPhone/Main/Answer").transform;
            view.mAnotherPhone = Make("Phone/VRPhone/Another").transform;
            view.mAnimator = phone.AddComponent<Animator>();
            Make("Phone/VRPhone", typeof(CanvasGroup));
            // Both call panels start hidden, so any panel a test finds active was turned on by the
            // controller.
            view.mMainPhone.gameObject.SetActive(false);
            view.mAnotherPhone.gameObject.SetActive(false);
            PhoneController controller = phone.AddComponent<PhoneController>();
            phone.SetActive(true);
            // One frame lets the controller's start-up read the queued phone state before any
            // assertion runs.
            EngineHost.Frame();
            return controller;
        }

        private static GameObject Part(string path)
        {
            // Paths are relative to Phone/VRPhone. Transform.Find also reaches inactive children,
            // so hidden panels can still be checked.
            return GameObject.Find("Phone").transform.Find("VRPhone/" + path).gameObject;
        }

        private static bool WentHome()
        {
            // Putting the literal first means a null Args[0] gives false instead of throwing.
            return Sent("setCurrentScene").Any(c => "HomeScene".Equals(c.Args[0]));
        }

        [Fact]
        public void TheCallerShowsAnswerAndRefuseReachAndroidTheTimerRunsAndTheSceneEndsWhenNoCallIsLeft()
        {
            // The state must be queued before PhoneScene, because the controller reads it while
            // the scene starts.
            AndroidSide.Answer("getPhoneStateListInJsonFormat", RINGING);
            PhoneController phone = PhoneScene();
            Assert.True(Part("Main").activeSelf);
            Assert.Equal("Mom", Part("Main/Name").GetComponent<Text>().text);
            Assert.Equal("10086", Part("Main/Number").GetComponent<Text>().text);
            // The call timer stays hidden while the call is only ringing.
            Assert.False(Part("Main/Time").activeSelf);

            // A second press within the three-second cool-down is ignored.
            phone.AnswerCall();
            phone.AnswerCall();
            // Only one answerCall reached Android, and its single argument is 0.
            Assert.Equal(new object[] { 0 }, Sent("answerCall").Single().Args);
            // The new state is queued before the event, so anything that reads it after
            // TelephoneAnswered sees the call off hook.
            AndroidSide.Answer("getPhoneStateListInJsonFormat", OFFHOOK);
            EngineHost.SendMessage("Phone", "TelephoneAnswered", OFFHOOK);
            Text time = Part("Main/Time").GetComponent<Text>();
            Assert.True(time.gameObject.activeSelf);
            Assert.Equal("00:00", time.text);
            // Both real and simulated time pass here, and the pattern accepts any value from 00:01
            // to 00:09.
            Thread.Sleep(1100);
            EngineHost.RunFor(1.1f);
            Assert.Matches("^00:0[1-9]$", time.text);

            // Another 2 seconds makes 3.1 simulated seconds since the answer press, which is past
            // the cool-down, before RefuseCall is pressed.
            EngineHost.RunFor(2f);
            phone.RefuseCall();
            Assert.Equal(new object[] { 0 }, Sent("refuseCall").Single().Args);
            AndroidSide.Answer("getPhoneStateListInJsonFormat", IDLE);
            EngineHost.SendMessage("Phone", "TelephoneHangUp", IDLE);
            Assert.False(time.gameObject.activeSelf);
            // After 0.4 seconds the call panel must be gone and the scene must have gone home,
            // since the IDLE state leaves no call.
            EngineHost.RunFor(0.4f);
            Assert.False(Part("Main").activeSelf);
            AssertWentHome();
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ALateCallIsWaitedForAndASecondCallShowsItsNoticeUntilItHangsUp()
        {
            // With no call at start the scene waits, and two seconds on no panel is shown yet.
            AndroidSide.Answer("getPhoneStateListInJsonFormat", IDLE);
            PhoneScene();
            EngineHost.RunFor(2f);
            Assert.False(Part("Main").activeSelf);
            EngineHost.SendMessage("Phone", "TelephoneIncoming", RINGING);
            EngineHost.Frame();
            Assert.True(Part("Main").activeSelf);
            Assert.Equal("Mom", Part("Main/Name").GetComponent<Text>().text);

            // A second incoming entry with an empty name shows the Another notice, while Main
            // keeps the first caller.
            EngineHost.SendMessage("Phone", "TelephoneIncoming",
                "{\"state\":1,\"incomings\":[" + MOM + ",{\"incomingNumber\":\"10010\",\"incomingName\":\"\"}]}");
            Assert.True(Part("Another").activeSelf);
            // The hangup leaves OFFHOOK with only the first caller, so the notice hides and Main
            // stays.
            EngineHost.SendMessage("Phone", "TelephoneHangUp", OFFHOOK);
            Assert.False(Part("Another").activeSelf);
            Assert.True(Part("Main").activeSelf);
            // Six seconds is past the five-second wait of the no-call test, but with a call still
            // live the scene must not go home.
            EngineHost.RunFor(6f);
            Assert.False(WentHome());
        }

        [Theory]
        [InlineData(IDLE)]
        [InlineData("")]
        public void WithNoCallOrNoStateFromAndroidTheSceneLeavesAfterFiveSeconds(string state)
        {
            AndroidSide.Answer("getPhoneStateListInJsonFormat", state);
            PhoneScene();
            // At 4.5 seconds the scene is still there; AssertWentHome then expects the move home.
            // Both inputs must also leave EngineHost.Errors empty.
            EngineHost.RunFor(4.5f);
            Assert.False(WentHome());
            AssertWentHome();
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ACallEndedWhileTheLauncherWasPausedEndsTheSceneOnResume()
        {
            AndroidSide.Answer("getPhoneStateListInJsonFormat", RINGING);
            PhoneScene();
            // The state changes to IDLE while paused, so only the resume can notice that the call
            // has ended.
            EngineHost.Pause(true);
            AndroidSide.Answer("getPhoneStateListInJsonFormat", IDLE);
            EngineHost.Pause(false);
            AssertWentHome();
        }

        [Fact]
        public void AContactWithoutAPhotoShowsTheSceneAvatarNotThePreviousCallersPhoto()
        {
            // The photo answer is tied to the first caller's number, so Dad's call gets no photo.
            AndroidSide.Answer("getContactImage", "10086", new Texture2D(48, 48).EncodeToPNG());
            AndroidSide.Answer("getPhoneStateListInJsonFormat", RINGING);
            PhoneScene();
            Material avatar = Part("Main/Photo/Avatar").GetComponent<Image>().material;
            // The width tells the textures apart: 48 is the caller's photo and 72 is the scene
            // avatar set in PhoneScene.
            Assert.Equal(48, avatar.GetTexture("_PosterTex").width);

            string dad = "{\"state\":1,\"incomings\":[{\"incomingNumber\":\"10010\",\"incomingName\":\"Dad\"}]}";
            AndroidSide.Answer("getPhoneStateListInJsonFormat", dad);
            // A hangup whose state holds a new ringing call switches the view to that caller
            // within 0.6 seconds.
            EngineHost.SendMessage("Phone", "TelephoneHangUp", dad);
            EngineHost.RunFor(0.6f);
            Assert.Equal("Dad", Part("Main/Name").GetComponent<Text>().text);
            // The width is back at 72, so the previous caller's 48-wide photo was not kept.
            Assert.Equal(72, avatar.GetTexture("_PosterTex").width);
        }
    }
}
