using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Launcher.Tests
{
    /// <summary>ManagerScene as the scene file holds it, for the routing tests.</summary>
    public abstract class RoutingScene : SceneKit
    {
        protected static WalleXSceneManager BuildManagerScene()
        {
            WalleXSceneManager manager = BuildManagerObjects();

            // 168 frames of logo at one frame a frame: the 5.6 s the manager waits for it.
            StartCutController cut = Add<StartCutController>("StartCut");
            Set(cut, "mSprites", Enumerable.Range(0, 168)
                .Select(i => Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0f, 0f), 100f)).ToArray());
            Set(cut, "mRender", Add<SpriteRenderer>("StartCut"));
            Set(cut, "mSpeedScale", 1f);
            Set(cut, "mAudioSource", Add<AudioSource>("StartCut"));

            MakeReadyCanvas("ReadyCanvas").AddComponent<ReadyCanvasController>();

            Set(Controller3Dof.Instance, "hoverSound", new AudioClip());
            Set(Controller3Dof.Instance, "clickSound", new AudioClip());
            return manager;
        }

        private static GameObject MakeReadyCanvas(string path)
        {
            Make(path + "/Panel/Text", typeof(Text));
            Make(path + "/Panel/Phone", typeof(Image));
            Make(path + "/Panel/Image", typeof(Image));
            return Make(path + "/Panel/Nolo", typeof(Image)).transform.parent.parent.gameObject;
        }

        /// <summary>
        /// The ReadyCanvas prefab at Resources "Prefabs/ReadyCanvas". It is saved active, as ShowRecenterPanel's
        /// SetActive(true) after the canvas hid itself in Awake shows; an inactive holder keeps it from being live.
        /// </summary>
        protected static void AddReadyCanvasPrefab()
        {
            GameObject prefab = MakeReadyCanvas("Prefabs/ReadyCanvas");
            prefab.transform.parent.gameObject.SetActive(false);
            prefab.AddComponent<ReadyCanvasController>();
            EngineHost.AddResource("Prefabs/ReadyCanvas", prefab);
        }

        /// <summary>A start as the headset gives it: a 3DoF controller on, terms and tutorial done, no jump type.</summary>
        protected static void GiveNormalStart()
        {
            Headset.Controller(1).Available = true;
            Headset.Controller(1).Present = true;
            AndroidSide.Answer("getPermissionConfirm", true);
            AndroidSide.Answer("getCarrierPermissionConfirm", true);
            AndroidSide.Answer("getNoloPermissionConfirm", true);
            AndroidSide.Answer("isCommonDevice", true);
            PlayerPrefs.SetInt("needShowOOBE", 0);
        }

        /// <summary>A start Android sends straight to a scene by its jump type, run until that scene loaded.</summary>
        protected static WalleXSceneManager StartByJumpType(string jumpType, string savedStack = "")
        {
            GiveNormalStart();
            AndroidSide.Answer("getJumpTypeWithUseState", jumpType);
            AndroidSide.Answer("getSaveStack", savedStack);
            WalleXSceneManager manager = BuildManagerScene();
            EngineHost.RunFor(4f);
            return manager;
        }

        /// <summary>Builds ManagerScene, lets the logo and the fade-in run, then recentres with a long Home press.</summary>
        protected static void StartAndRecentre()
        {
            BuildManagerScene();
            EngineHost.RunFor(5.6f + 0.6f);
            LongPressHome();
            EngineHost.RunFor(5f);
        }

        /// <summary>The last value Android got from a one-argument call, e.g. saveJumpStack.</summary>
        protected static string LastArg(string method)
        {
            return Sent(method).Select(c => c.Args[0] as string).LastOrDefault();
        }
    }
}
