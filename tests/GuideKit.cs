using System.Linq;
using System.Threading;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Launcher.Tests
{
    /// <summary>
    /// ManagerScene as it holds the launcher's singletons (scene manager with its fade, buttons, app launcher,
    /// environment, controller models, confirmable toast), and the controller inputs the tutorials read.
    /// </summary>
    public abstract class GuideKit : SceneKit
    {
        protected static Headset.HandController Pad
        {
            get { return Headset.Controller(1); }
        }

        /// <summary>
        /// Starts ManagerScene with the saved jump stack (top first) and jump type Android gives; by default a
        /// resume, on which the manager keeps the scene showing. The first controller is connected.
        /// </summary>
        protected static WalleXSceneManager ManagerScene(string savedStack, string jumpType = "jumpTypeUsed")
        {
            Pad.Available = true;
            Pad.Present = true;
            AndroidSide.Answer("getSaveStack", savedStack);
            AndroidSide.Answer("getJumpTypeWithUseState", jumpType);
            WalleXSceneManager manager = BuildManagerObjects();
            EngineHost.Frame();
            return manager;
        }

        /// <summary>The animator entering a state whose SimpleOobeBeheviour names this page and step.</summary>
        protected static void Enter(Animator animator, int page, int step)
        {
            SimpleOobeBeheviour state = new SimpleOobeBeheviour();
            Set(state, "page", page);
            Set(state, "step", step);
            state.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            EngineHost.Frame();
        }

        /// <summary>The tutorials' animation container: a VideoPlayerController showing one VideoPlayer.</summary>
        protected static VideoPlayerController Player(string path)
        {
            VideoPlayer video = Add<VideoPlayer>(path + "/Player");
            VideoPlayerController player = Add<VideoPlayerController>(path);
            Set(player, "videoPlayer", video);
            Set(player, "rawImage", video.gameObject.AddComponent<RawImage>());
            return player;
        }

        /// <summary>A done mark (Image + DoneMark) that follows the given text.</summary>
        protected static DoneMark Mark(string path, Text followed)
        {
            DoneMark mark = Add<DoneMark>(path);
            mark.gameObject.AddComponent<Image>();
            Set(mark, "FollowedText", followed);
            return mark;
        }

        /// <summary>The tutorials' exit button, root/PanelExit/Exit, with the label and hover image it finds.</summary>
        protected static PreviousPageOobe ExitButton(string root)
        {
            Make(root + "PanelExit/Exit/Text", typeof(Text));
            Make(root + "PanelExit/Exit/Exit_Hover", typeof(Image));
            PreviousPageOobe exit = Add<PreviousPageOobe>(root + "PanelExit/Exit");
            exit.gameObject.AddComponent<Animator>();
            return exit;
        }

        /// <summary>A short press: down in the next frame, up in the one after.</summary>
        protected static void Tap(ButtonType button)
        {
            Pad.Press(button);
            Pad.Release(button);
            EngineHost.Frames(3);
        }

        /// <summary>A press held over a second (ButtonUtils times it with the clock), then let go.</summary>
        protected static void Hold(ButtonType button)
        {
            Pad.Press(button);
            EngineHost.Frame();
            Thread.Sleep(1100);
            EngineHost.Frame();
            Pad.Release(button);
            EngineHost.Frames(2);
        }

        /// <summary>The launcher told Android it shows HomeScene and, after its fade and the held load, loaded it.</summary>
        protected static void AssertWentHome()
        {
            EngineHost.Frames(150);
            Assert.Equal("HomeScene", Sent("setCurrentScene").Last().Args[0]);
            Assert.Contains("HomeScene", EngineHost.LoadedScenes);
        }
    }
}
