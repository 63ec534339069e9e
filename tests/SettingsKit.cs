using System.Linq;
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
            WalleXSceneManager manager = BuildManagerObjects();
            Make("WalleXSceneManager/Fading").GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            return manager;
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
