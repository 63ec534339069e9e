/*
 * Tests the phone-controller tutorial in two parts of the same scene: the paged PhoneOobeManager
 * and the guide video under PlayVideoManager. Each builder turns on phone mode and builds the Oobe
 * root inactive with an Animator. It sets private fields by name through Set, then activates the
 * root and runs a frame. The tests move the animator with Enter and feed input through Pad, Tap
 * and Hold. They check what each state shows, what Android was told through Sent, and the
 * needShowPhoneOOBE flag in PlayerPrefs and WalleXData once the tutorial ends.
 */
using System.Linq;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Launcher.Tests
{
    public class GuidePhoneTutorialTests : GuideKit
    {
        /// <summary>
        /// Every path below starts under this root, the Oobe child of the Phone object.
        /// </summary>
        private const string ROOT = "Phone/Oobe/";

        private static GameObject Part(string path)
        {
            // Transform.Find reaches inactive children, such as the exit before it is offered.
            return GameObject.Find("Phone").transform.Find("Oobe/" + path).gameObject;
        }

        /// <summary>PhoneOobeSimpleScene's first part: PhoneOobeManager and its one page, PagePhone.</summary>
        private static PhoneOobeManager PhoneScene(out VideoPlayer video)
        {
            // Phone mode is on before the scene starts; the second test turns it off to end the
            // tutorial early.
            Headset.PhoneController = true;
            ManagerScene(" PhoneOobeSimpleScene");
            GameObject root = Make("Phone/Oobe");
            root.SetActive(false);
            root.AddComponent<Animator>();
            VideoPlayerController player = Player(ROOT + "Animation");
            // The VideoPlayer sits on the Player child of the animation container. Returning it
            // lets tests set frame and frameCount to simulate a clip reaching its end.
            video = player.transform.Find("Player").GetComponent<VideoPlayer>();

            const string PAGE = ROOT + "Page/";
            Text text = Add<Text>(PAGE + "Description/Text");
            Make(PAGE + "Description", typeof(PagePhoneDescription));
            Make(PAGE + "Container/Posters/PosterFrame");
            Posters posters = Add<Posters>(PAGE + "Container/Posters");
            Set(posters, "posters", new Poster[0]);
            PagePhone page = Add<PagePhone>(ROOT + "Page");
            // One description Text is shared by the done mark and pageDescription, and the test
            // reads the step text from it.
            Set(page, "doneMark", Mark(PAGE + "Done", text));
            Set(page, "pageDescription", text);
            Set(page, "pageNumber", Add<Text>(PAGE + "Number"));
            Set(page, "phonePager", Add<PhonePager>(PAGE + "Number"));
            Set(page, "description", Part("Page/Description").GetComponent<PagePhoneDescription>());
            Set(page, "posters", posters);
            Set(page, "postersContainer", Make(PAGE + "Container").transform);
            Set(page, "recenterBg", Make(PAGE + "RecenterBg"));
            Set(page, "videoPlayerBackground", Make(PAGE + "VideoBg", typeof(Image)));
            Set(page, "showGroup", new[] { Make(PAGE + "Group") });
            Set(page, "recenterPanel", Make(PAGE + "Recenter"));
            Set(page, "bigPictureGroup", Enumerable.Range(0, 4).Select(i => Make(PAGE + "Big" + i)).ToArray());
            Set(page, "posterFrame", Make(PAGE + "Frame"));
            Set(page, "animationContainer", player.gameObject);

            PreviousPageOobe exit = ExitButton(ROOT);
            PhoneOobeManager manager = Add<PhoneOobeManager>("Phone/Oobe");
            Set(manager, "animationContainer", player.gameObject);
            // The exit panel is the second entry of pagesTransform, after the single page.
            Set(manager, "pagesTransform", new[] { page.transform, exit.transform });
            Set(manager, "fillCircleImage", Add<Image>(ROOT + "Fill"));
            // Activating last lets the components start with all fields set, and the next frame
            // runs their first update.
            root.SetActive(true);
            EngineHost.Frame();
            return manager;
        }

        [Fact]
        public void StepsFollowTheAnimatorAndTheExitSavesThePhoneTutorialDone()
        {
            // Only the step2 string is answered, and the test expects it as the description shown
            // at step 0.
            AndroidSide.Answer("getStringByName", "text_phoneController_oobe_step2", "Swipe");
            PhoneOobeManager manager = PhoneScene(out VideoPlayer video);
            Animator animator = manager.GetComponent<Animator>();
            // The animator starts in Page0Step0, and the start event is the only requestReport
            // sent so far.
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Page0Step0"));
            Assert.Equal("event_start_phone_oobe", Sent("requestReport").Single().Args[1]);
            GameObject exit = Part("PanelExit/Exit");
            Assert.False(exit.activeSelf);

            // After step 11 of page 0 is entered, setting the clip to frame 9 of 10, its last
            // frame, makes PhoneDown true within two frames.
            Enter(animator, 0, 11);
            video.frameCount = 10;
            video.frame = 9;
            EngineHost.Frames(2);
            Assert.True(animator.GetBool("PhoneDown"));
            // Rewinding the clip and entering step 0 clears PhoneDown, shows page 1 of 6 with its
            // group, and reports page 0, step 0.
            video.frame = 0;
            Enter(animator, 0, 0);
            Assert.False(animator.GetBool("PhoneDown"));
            Assert.Equal("1/6", Part("Page/Number").GetComponent<Text>().text);
            Assert.Equal("Swipe", Part("Page/Description/Text").GetComponent<Text>().text);
            Assert.True(Part("Page/Group").activeSelf);
            // Skip(1) drops the first argument, leaving the page and step numbers.
            Assert.Equal(new object[] { 0, 0 }, Sent("requestReportPhoneOobeNext").Last().Args.Skip(1));

            // A left swipe sets SwipeLeftOrRight and the app button sets BackToLastPanel, both
            // animator bools.
            Pad.Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frame();
            Assert.True(animator.GetBool("SwipeLeftOrRight"));
            Tap(ButtonType.AppButton);
            Assert.True(animator.GetBool("BackToLastPanel"));
            Enter(animator, 0, 4);
            // Step 4 of page 0 shows as the second of six on the pager.
            Assert.Equal("2/6", Part("Page/Number").GetComponent<Text>().text);

            // A first run offers the exit only on the last step.
            Enter(animator, 2, 7);
            Assert.False(exit.activeSelf);
            Enter(animator, 2, 8);
            Assert.True(exit.activeSelf);
            // GetInt falls back to 1 when the key is missing, so reading 0 proves the exit click
            // saved the key.
            EngineHost.PointerClick(exit);
            Assert.Equal(0, PlayerPrefs.GetInt("needShowPhoneOOBE", 1));
            Assert.False(WalleXData.GetInstance().NeedShowPhoneOobe);
            Assert.Equal("event_exit_phone_oobe", Sent("requestReport").Last().Args[1]);
            AssertWentHome();
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LeavingPhoneModeEndsTheTutorialWithoutSavingItDone()
        {
            PhoneScene(out _);
            // Leaving phone mode mid-tutorial must go home without writing the key, so the default
            // 1 comes back, while the in-memory flag still reads false.
            Headset.PhoneController = false;
            AssertWentHome();
            Assert.Equal(1, PlayerPrefs.GetInt("needShowPhoneOOBE", 1));
            Assert.False(WalleXData.GetInstance().NeedShowPhoneOobe);
        }

        /// <summary>The guide video part: PlayVideoManager with PageFour and the exit beside it.</summary>
        private static PlayVideoManager VideoScene(out VideoPlayer video)
        {
            // The video part is built under the same root and scene name, but with PageFour and
            // PlayVideoManager in place of the paged manager.
            Headset.PhoneController = true;
            ManagerScene(" PhoneOobeSimpleScene");
            GameObject root = Make("Phone/Oobe");
            root.SetActive(false);
            root.AddComponent<Animator>();
            PreviousPageOobe exit = ExitButton(ROOT);
            const string PAGE = ROOT + "PageFour/";
            Make(PAGE + "PhoneRecenter");
            Make(PAGE + "PhoneOver");
            // This VideoPlayer belongs to the page itself, with a RawImage on its object and
            // PlayVideo linked to a progress bar.
            video = Add<VideoPlayer>(PAGE + "PlayVideo");
            video.gameObject.AddComponent<RawImage>();
            ProcessbarController bar = Add<ProcessbarController>(PAGE + "PlayVideo/Bar");
            Set(bar, "foregroundImageTr", Make(PAGE + "PlayVideo/Bar/Fore").transform);
            Set(video.gameObject.AddComponent<PlayVideo>(), "processbarController", bar);
            Text text = Add<Text>(PAGE + "Description/Text");
            Set(Add<VideoMark>(PAGE + "Description/Done"), "endFollowedText", text);
            Make(PAGE + "Description/Done", typeof(Image));
            Make(PAGE + "Description", typeof(PageFourDescription));
            Make(PAGE + "Gift/Image", typeof(Image));
            Set(Add<Gift>(PAGE + "Gift"), "frameAnimation", new Sprite[3]);
            PlayVideoManager manager = Add<PlayVideoManager>("Phone/Oobe");
            PageFour four = Add<PageFour>(ROOT + "PageFour");
            Set(four, "playVideoManager", manager);
            // Unlike PhoneOobeManager, this pagesTransform takes a single transform, and the exit
            // goes in previousOobe instead.
            Set(manager, "pagesTransform", four.transform);
            Set(manager, "previousOobe", exit);
            root.SetActive(true);
            EngineHost.Frame();
            return manager;
        }

        [Fact]
        public void TheGuideVideoPlaysAfterTheRecentreAndItsEndOffersTheExitThatSavesTheTutorialDone()
        {
            // The quit label is answered so the exit's hover text can be checked.
            AndroidSide.Answer("getStringByName", "operation_guidance_quit", "Quit");
            PlayVideoManager manager = VideoScene(out VideoPlayer video);
            Animator animator = manager.GetComponent<Animator>();
            // This manager starts in Page3Step1, not Page0Step0.
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Page3Step1"));

            Enter(animator, 3, 0);
            Assert.True(Part("PageFour/PhoneRecenter").activeSelf);
            // Holding Home on the recentre step sets Recentered. Entering step 1 then hides the
            // recentre panel and starts the video.
            Hold(ButtonType.HomeButton);
            Assert.True(animator.GetBool("Recentered"));
            Enter(animator, 3, 1);
            Assert.False(Part("PageFour/PhoneRecenter").activeSelf);
            Assert.True(video.isPlaying);

            // At step 2 the video has stopped, PhoneOver shows, and the exit is offered at once.
            Enter(animator, 3, 2);
            Assert.False(video.isPlaying);
            Assert.True(Part("PageFour/PhoneOver").activeSelf);
            GameObject exit = Part("PanelExit/Exit");
            Assert.True(exit.activeSelf);
            // Pointing at the exit shows its Text child with the Quit string.
            EngineHost.PointerEnter(exit);
            Assert.Equal("Quit", exit.transform.Find("Text").GetComponent<Text>().text);
            Assert.True(exit.transform.Find("Text").gameObject.activeSelf);

            EngineHost.PointerClick(exit);
            // As in the paged tutorial, the exit saves needShowPhoneOOBE as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("needShowPhoneOOBE", 1));
            AssertWentHome();
            Assert.Empty(EngineHost.Errors);
        }
    }
}
