/*
 * Tests the first-run simple tutorial and a sprite frame animation. SimpleScene uses Page to build
 * three pages, then adds an exit, a pager and the manager under an inactive root with an Animator.
 * It sets private fields by name, then activates the root and runs a frame. The tests drive the
 * animator with Enter, input, controller rotation and clip frames. They check the visible page,
 * the pager text, the reports sent to Android and the needShowOOBE flags the exit clears. The last
 * test builds a SequenceFrameAnimation through reflection on its collection type.
 */
using System;
using System.Linq;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Launcher.Tests
{
    public class GuideSimpleTutorialTests : GuideKit
    {
        /// <summary>
        /// Every path starts under the Oobe child of Simple.
        /// </summary>
        private const string ROOT = "Simple/Oobe/";

        /// <summary>A tutorial page with its description texts, done mark and the shared animation player.</summary>
        private static T Page<T>(string name, GameObject player) where T : MonoBehaviour
        {
            // Every page gets the same description layout, and one Text is shared by the done mark
            // and textDescription.
            string path = ROOT + name;
            Text text = Add<Text>(path + "/Description/Text");
            T page = Add<T>(path);
            Set(page, "doneMark", Mark(path + "/Done", text));
            Set(page, "textDescription", text);
            Set(page, "textPageNumber", Add<Text>(path + "/Description/Number"));
            // All pages share the one animation player passed in.
            Set(page, "animationContainer", player);
            return page;
        }

        /// <summary>OOBESimpleScene's simple tutorial, built inactive with its fields set, then shown.</summary>
        private static SimpleOobeManager SimpleScene(out VideoPlayer video)
        {
            ManagerScene(" OOBESimpleScene");
            // The right controller object exists so the first test can rotate it for the hands-up
            // step.
            Make("HVRController/HVRRightController");
            GameObject root = Make("Simple/Oobe");
            root.SetActive(false);
            Animator animator = root.AddComponent<Animator>();
            VideoPlayerController player = Player(ROOT + "Animation");
            video = player.transform.Find("Player").GetComponent<VideoPlayer>();

            PageOne one = Page<PageOne>("PageOne", player.gameObject);
            Set(one, "infoTransform", Make(ROOT + "PageOne/Info").transform);
            Set(one, "videoPlayer", Make(ROOT + "PageOne/Video", typeof(Image)));
            Set(one, "description", Make(ROOT + "PageOne/Description"));
            // Only PageOne gets the root's Animator.
            Set(one, "oobeAnimator", animator);
            PageTwo two = Page<PageTwo>("PageTwo", player.gameObject);
            Set(two, "sideText", Make(ROOT + "PageTwo/Side"));
            Set(two, "description", Make(ROOT + "PageTwo/Description"));
            PageThree three = Page<PageThree>("PageThree", player.gameObject);
            Set(three, "description", Add<PageThreeDescription>(ROOT + "PageThree/Description"));
            Set(three, "descriptionFather", Make(ROOT + "PageThree/Description"));
            Make(ROOT + "PageThree/Container/Posters/PosterFrame");
            Posters posters = Add<Posters>(ROOT + "PageThree/Container/Posters");
            Set(posters, "posters", new Poster[0]);
            Set(three, "posters", posters);
            Set(three, "postersContainer", Make(ROOT + "PageThree/Container").transform);
            Set(three, "recenterPanel", Make(ROOT + "PageThree/Recenter"));
            Set(three, "flashSpot", Make(ROOT + "PageThree/Flash"));
            Set(three, "staticSpot", Make(ROOT + "PageThree/Static"));

            Make(ROOT + "Exit/Text", typeof(Text));
            // The exit has its own Animator and a Text child, and it points back to the manager.
            PreviousOobe exit = Add<PreviousOobe>(ROOT + "Exit");
            exit.gameObject.AddComponent<Animator>();
            Make(ROOT + "Pager", typeof(Text), typeof(Pager));
            SimpleOobeManager manager = Add<SimpleOobeManager>("Simple/Oobe");
            Set(exit, "simpleOobeManager", manager);
            // The order is PageOne, PageTwo, PageThree, then the exit.
            Set(manager, "pagesTransform", new[] { one.transform, two.transform, three.transform, exit.transform });
            Set(manager, "fillCircleImage", Add<Image>(ROOT + "Recenter/Circle/Fill"));
            Set(manager, "animationContainer", player.gameObject);
            root.SetActive(true);
            EngineHost.Frame();
            return manager;
        }

        private static GameObject Part(string path)
        {
            return GameObject.Find("Simple").transform.Find("Oobe/" + path).gameObject;
        }

        [Fact]
        public void InputsSetTheAnimatorsTriggersStatesShowTheirStepAndTheExitClearsTheTutorialFlags()
        {
            SimpleOobeManager manager = SimpleScene(out VideoPlayer video);
            Animator animator = manager.GetComponent<Animator>();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Page0Step0"));
            Assert.Equal("event_start_oobe", Sent("requestReport").Single().Args[1]);
            Text pager = Part("Pager").GetComponent<Text>();

            // Step -2 of page 0 shows PageOne only, as page 1 of 6, and reports page 0, step -2.
            Enter(animator, 0, -2);
            Assert.True(Part("PageOne").activeSelf);
            Assert.False(Part("PageTwo").activeSelf);
            Assert.Equal("1/6", pager.text);
            Assert.Equal(new object[] { 0, -2 }, Sent("requestReportOobeNext").Last().Args.Skip(1));

            // The welcome clip ends; entering the next state clears what was left set.
            video.frameCount = 10;
            // Frame 9 of 10 is the clip's last frame, and two frames later WelcomePage is set.
            video.frame = 9;
            EngineHost.Frames(2);
            Assert.True(animator.GetBool("WelcomePage"));
            video.frame = 0;
            Enter(animator, 0, -1);
            Assert.False(animator.GetBool("WelcomePage"));

            // An Euler x of -60 degrees points the controller's forward axis upward, which sets
            // HandsUp in the next frame.
            GameObject.Find("HVRController/HVRRightController").transform.rotation = Quaternion.Euler(-60f, 0f, 0f);
            EngineHost.Frame();
            Assert.True(animator.GetBool("HandsUp"));
            Enter(animator, 1, 0);
            Assert.True(Part("PageTwo").activeSelf);
            Assert.True(Part("PageTwo/Description").activeSelf);
            Assert.Equal("2/6", pager.text);

            // Trigger sets Clicked. The exit stays hidden until step 8 of page 2, which shows as
            // 6/6.
            Tap(ButtonType.Trigger);
            Assert.True(animator.GetBool("Clicked"));
            GameObject exit = Part("Exit");
            Assert.False(exit.activeSelf);
            Enter(animator, 2, 8);
            Assert.True(Part("PageThree").activeSelf);
            Assert.Equal("6/6", pager.text);
            Assert.True(exit.activeSelf);

            EngineHost.PointerClick(exit);
            // The exit clears the phone tutorial flag as well as its own.
            Assert.Equal(0, PlayerPrefs.GetInt("needShowOOBE", 1));
            Assert.False(WalleXData.GetInstance().NeedShowOOBE);
            Assert.False(WalleXData.GetInstance().NeedShowPhoneOobe);
            Assert.Equal("event_exit_oobe", Sent("requestReport").Last().Args[1]);
            AssertWentHome();
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OnALaterRunTheExitShowsAtOnceAndHomeQuitsExceptWhileRecentringByHoldingTheTouchpad()
        {
            // Storing 0 beforehand makes this a later run, so the exit shows from the first step.
            PlayerPrefs.SetInt("needShowOOBE", 0);
            SimpleOobeManager manager = SimpleScene(out _);
            Animator animator = manager.GetComponent<Animator>();
            Enter(animator, 0, -2);
            Assert.True(Part("Exit").activeSelf);

            // A hold let go before the circle is full empties it again; a hold through counts as recentred.
            Image fill = Part("Recenter/Circle/Fill").GetComponent<Image>();
            // Ten frames of holding start the fill; letting go empties it within two frames and
            // leaves Recentered unset.
            Pad.Press(ButtonType.Touchpad);
            EngineHost.Frames(10);
            Assert.True(fill.fillAmount > 0f);
            Pad.Release(ButtonType.Touchpad);
            EngineHost.Frames(2);
            Assert.Equal(0f, fill.fillAmount);
            Assert.False(animator.GetBool("Recentered"));
            Pad.Press(ButtonType.Touchpad);
            EngineHost.RunFor(1.5f);
            // A fill of 0.75 after 1.5 seconds means the circle fills in 2 seconds, so one more
            // second passes that point and sets Recentered.
            Assert.Equal(0.75f, fill.fillAmount, 2);
            Assert.False(animator.GetBool("Recentered"));
            EngineHost.RunFor(1f);
            Assert.True(animator.GetBool("Recentered"));
            Pad.Release(ButtonType.Touchpad);

            // Home is ignored while the recentre panel is up, even after 30 frames; once that
            // panel is hidden, Home goes home.
            Tap(ButtonType.HomeButton);
            EngineHost.Frames(30);
            Assert.DoesNotContain(Sent("setCurrentScene"), c => "HomeScene".Equals(c.Args[0]));
            Part("Recenter").SetActive(false);
            Tap(ButtonType.HomeButton);
            AssertWentHome();
            // Quitting with Home also leaves NeedShowOOBE false.
            Assert.False(WalleXData.GetInstance().NeedShowOOBE);
        }

        [Fact]
        public void AFrameAnimationOnASpriteRendererStartsAndPlaysItsFrames()
        {
            // The renderer is added first, and the object stays inactive until the collection
            // array is set.
            GameObject frames = Make("Frames", typeof(SpriteRenderer));
            frames.SetActive(false);
            SequenceFrameAnimation animation = frames.AddComponent<SequenceFrameAnimation>();
            // SpriteFrameCollection is looked up by name in the animation's assembly; passing true
            // lets CreateInstance use a non-public constructor.
            Type collectionType = typeof(SequenceFrameAnimation).Assembly.GetType("SpriteFrameCollection");
            Array collections = Array.CreateInstance(collectionType, 1);
            Sprite[] sprites = { NewSprite(), NewSprite(), NewSprite() };
            object collection = Activator.CreateInstance(collectionType, true);
            Set(collection, "Frames", sprites);
            // With FrameSpeed at 0.05, the test expects the second sprite two engine frames after
            // Play.
            Set(collection, "FrameSpeed", 0.05f);
            collections.SetValue(collection, 0);
            Set(animation, "spriteFrameCollection", collections);
            frames.SetActive(true);
            SpriteRenderer renderer = frames.GetComponent<SpriteRenderer>();
            // On activation the renderer already shows the first sprite.
            Assert.Same(sprites[0], renderer.sprite);

            // SetPosition sets the local position, checked by its y of -30, and Play starts
            // collection 0.
            animation.SetPosition(new Vector3(0f, -30f, 0f));
            animation.Play(0, true);
            Assert.Equal(-30f, frames.transform.localPosition.y);
            EngineHost.Frames(2);
            Assert.Same(sprites[1], renderer.sprite);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
