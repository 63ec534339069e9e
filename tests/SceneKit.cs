using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine, the headset and the launcher's singletons are process-wide, as on the headset: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Launcher.Tests
{
    /// <summary>
    /// The engine's part of loading a scene for a test: a fresh engine, Android side and headset, the launcher's
    /// static state as it was before any test, and objects built with the children and serialized fields a scene holds.
    /// </summary>
    public abstract class SceneKit : IDisposable
    {
        private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private static List<KeyValuePair<FieldInfo, object>> sStatics;
        // Roots made by Make, found again when held inactive while a scene is built.
        private static readonly Dictionary<string, GameObject> sRoots = new Dictionary<string, GameObject>();

        protected SceneKit()
        {
            EngineHost.Reset();
            sRoots.Clear();
            AndroidSide.Reset();
            Headset.Reset();
            EngineHost.Platform = RuntimePlatform.Android;
            if (sStatics == null)
            {
                sStatics = typeof(WalleXSceneManager).Assembly.GetTypes()
                    .Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly)
                    .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null))).ToList();
            }
            foreach (KeyValuePair<FieldInfo, object> pair in sStatics)
            {
                pair.Key.SetValue(null, pair.Value);
            }
        }

        public void Dispose()
        {
            EngineHost.Reset();
        }

        /// <summary>A GameObject at path "a/b/c" (made as needed) holding the given scripts, added in order.</summary>
        protected static GameObject Make(string path, params Type[] scripts)
        {
            string[] names = path.Split('/');
            GameObject go;
            if (!sRoots.TryGetValue(names[0], out go) || go == null)
            {
                go = sRoots[names[0]] = new GameObject(names[0]);
            }
            foreach (string name in names.Skip(1))
            {
                Transform child = go.transform.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(go.transform);
                }
                go = child.gameObject;
            }
            foreach (Type script in scripts)
            {
                go.AddComponent(script);
            }
            return go;
        }

        /// <summary>Makes the GameObject with T, or adds T to it, and returns the script.</summary>
        protected static T Add<T>(string path) where T : Component
        {
            return Make(path, typeof(T)).GetComponent<T>();
        }

        /// <summary>Sets a serialized (or private) field, as the scene file does.</summary>
        protected static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, ALL);
                if (f != null)
                {
                    f.SetValue(f.IsStatic ? null : target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Reads a private field, for state that the user would see through it.</summary>
        protected static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, ALL);
                if (f != null)
                {
                    return (T)f.GetValue(f.IsStatic ? null : target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// ManagerScene's singletons as the scene holds them: the scene manager with its "Fading" child, button utils,
        /// app launcher, sprite cache, environment, the controller models and the two toasts. They start at the next frame.
        /// </summary>
        protected static WalleXSceneManager BuildManagerObjects()
        {
            Make("WalleXSceneManager/Fading", typeof(Image), typeof(FadingController));
            WalleXSceneManager manager = Add<WalleXSceneManager>("WalleXSceneManager");
            Add<ButtonUtils>("ButtonUtils");
            Add<AppLauncher>("AppLauncher");
            Add<CacheSpritesScript>("CacheSpritesScript");
            Add<EnviromentController>("EnviromentController");
            ControllerModels();
            MakeToast<Toast>("Toast");
            ConfirmableToast confirm = MakeToast<ConfirmableToast>("ConfirmableToast");
            Text button = Add<Text>("ConfirmableToast/Background/Button/Text");
            Set(confirm, "buttonText", button);
            Set(confirm, "buttonTransform", button.transform.parent);
            return manager;
        }

        /// <summary>Controller3Dof, whose sounds the buttons play, with its sound and the two hand models.</summary>
        protected static Controller3Dof ControllerModels()
        {
            Controller3Dof dof = Add<Controller3Dof>("Controller3Dof");
            Set(dof, "audioSource", Add<AudioSource>("Controller3Dof"));
            Set(dof, "rightHandler", Make("Controller3Dof/Right", typeof(HVRController)).transform);
            Set(dof, "leftHandler", Make("Controller3Dof/Left", typeof(HVRController)).transform);
            return dof;
        }

        /// <summary>A toast with the Background (Image) and Background/Text children BaseToast finds.</summary>
        protected static T MakeToast<T>(string name) where T : BaseToast
        {
            Make(name + "/Background", typeof(Image));
            Make(name + "/Background/Text", typeof(Text));
            return Add<T>(name);
        }

        /// <summary>A short press of a controller's button: down and up in the next two frames.</summary>
        protected static void ShortPress(ButtonType button, int controller = 1)
        {
            Headset.Controller(controller).Press(button);
            Headset.Controller(controller).Release(button);
            EngineHost.Frames(2);
        }

        /// <summary>Holds Home on a controller past a second (ButtonUtils times it with the clock), then lets go.</summary>
        protected static void LongPressHome(int controller = 1)
        {
            Headset.Controller(controller).Press(ButtonType.HomeButton);
            EngineHost.Frame();
            Thread.Sleep(1100);
            EngineHost.Frame();
            Headset.Controller(controller).Release(ButtonType.HomeButton);
            EngineHost.Frame();
        }

        protected static Sprite NewSprite()
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0f, 0f), 100f);
        }

        /// <summary>The Android calls of one method, in order.</summary>
        protected static List<JavaCall> Sent(string method)
        {
            return AndroidSide.Calls.Where(c => c.Method == method).ToList();
        }
    }
}
