using System.Linq;
using System.Threading;
using HVRCORE;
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
            Make("WalleXSceneManager/Fading", typeof(Image), typeof(FadingController));
            WalleXSceneManager manager = Add<WalleXSceneManager>("WalleXSceneManager");
            Add<ButtonUtils>("ButtonUtils");

            // 168 frames of logo at one frame a frame: the 5.6 s the manager waits for it.
            StartCutController cut = Add<StartCutController>("StartCut");
            Set(cut, "mSprites", Enumerable.Range(0, 168)
                .Select(i => Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0f, 0f), 100f)).ToArray());
            Set(cut, "mRender", Add<SpriteRenderer>("StartCut"));
            Set(cut, "mSpeedScale", 1f);
            Set(cut, "mAudioSource", Add<AudioSource>("StartCut"));

            MakeReadyCanvas("ReadyCanvas").AddComponent<ReadyCanvasController>();

            Add<AppLauncher>("AppLauncher");
            Add<CacheSpritesScript>("CacheSpritesScript");
            Add<EnviromentController>("EnviromentController");

            Controller3Dof dof = Add<Controller3Dof>("Controller3Dof");
            Set(dof, "audioSource", Add<AudioSource>("Controller3Dof"));
            Set(dof, "hoverSound", new AudioClip());
            Set(dof, "clickSound", new AudioClip());
            Set(dof, "rightHandler", Make("Controller3Dof/Right", typeof(HVRController)).transform);
            Set(dof, "leftHandler", Make("Controller3Dof/Left", typeof(HVRController)).transform);

            Make("ConfirmableToast/Background", typeof(Image));
            Make("ConfirmableToast/Background/Text", typeof(Text));
            GameObject button = Make("ConfirmableToast/Background/Button/Text", typeof(Text));
            ConfirmableToast toast = Add<ConfirmableToast>("ConfirmableToast");
            Set(toast, "buttonText", button.GetComponent<Text>());
            Set(toast, "buttonTransform", (RectTransform)button.transform.parent);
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

        protected static void ShortPressHome(int controller = 1)
        {
            Headset.Controller(controller).Press(ButtonType.HomeButton);
            Headset.Controller(controller).Release(ButtonType.HomeButton);
            EngineHost.Frames(2);
        }

        protected static void LongPressHome(int controller = 1)
        {
            Headset.Controller(controller).Press(ButtonType.HomeButton);
            EngineHost.Frame();
            Thread.Sleep(1100);
            EngineHost.Frame();
            Headset.Controller(controller).Release(ButtonType.HomeButton);
            EngineHost.Frame();
        }

        /// <summary>The last value Android got from a one-argument call, e.g. saveJumpStack.</summary>
        protected static string LastArg(string method)
        {
            return Sent(method).Select(c => c.Args[0] as string).LastOrDefault();
        }
    }
}
