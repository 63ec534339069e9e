using System.Linq;
using System.Threading;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Launcher.Tests
{
    /// <summary>
    /// The ManagerScene objects the settings, recentre and notice jobs reach, and the small pieces their scenes share.
    /// </summary>
    public abstract class SettingsKit : SceneKit
    {
        /// <summary>
        /// ManagerScene as it holds the scene manager (with its "Fading" child), button utils, app launcher,
        /// environment and the controller models. The manager's Start runs at the next frame on the saved jump stack
        /// and jump type the Android side gives; "jumpTypeUsed" outside another app leaves it idle.
        /// </summary>
        protected static WalleXSceneManager StartManager(string savedStack = "", string jumpType = "jumpTypeUsed")
        {
            AndroidSide.Answer("getSaveStack", savedStack);
            AndroidSide.Answer("getJumpTypeWithUseState", jumpType);
            Make("WalleXSceneManager/Fading", typeof(Image), typeof(FadingController)).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            GameObject manager = Make("WalleXSceneManager", typeof(WalleXSceneManager), typeof(ButtonUtils), typeof(AppLauncher),
                typeof(EnviromentController));
            Controller3Dof models = Add<Controller3Dof>("Controller3Dof");
            Set(models, "audioSource", models.gameObject.AddComponent<AudioSource>());
            Set(models, "rightHandler", Make("Controller3Dof/Right", typeof(HVRController)).transform);
            Set(models, "leftHandler", Make("Controller3Dof/Left", typeof(HVRController)).transform);
            return manager.GetComponent<WalleXSceneManager>();
        }

        /// <summary>Runs frames until the scene is loaded (a load is held about 100 frames); false if it never is.</summary>
        protected static bool LoadedAfter(string scene, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !EngineHost.LoadedScenes.Contains(scene); i++)
            {
                EngineHost.Frame();
            }
            return EngineHost.LoadedScenes.Contains(scene);
        }

        /// <summary>Holds Home on the first controller past a second, as ButtonUtils times it.</summary>
        protected static void LongPressHome()
        {
            Headset.Controller(1).Press(ButtonType.HomeButton);
            EngineHost.Frame();
            Thread.Sleep(1100);
            EngineHost.Frame();
            Headset.Controller(1).Release(ButtonType.HomeButton);
            EngineHost.Frame();
        }

        /// <summary>A short press of the controller's button.</summary>
        protected static void ShortPress(ButtonType button)
        {
            Headset.Controller(1).Press(button);
            Headset.Controller(1).Release(button);
            EngineHost.Frames(2);
        }

        protected static Sprite NewSprite()
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0f, 0f), 100f);
        }

        protected static Text TextAt(string path)
        {
            return Add<Text>(path);
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Xunit.Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " but was " + actual);
        }
    }
}
