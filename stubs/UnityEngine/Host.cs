// Stand-in host of the engine stand-in (plain .NET; not part of the Unity engine): it does what the engine's player
// loop and the headset do for tests and the console start - runs frames, presses keys, sends Android's
// UnitySendMessage and the gaze pointer's events, and resets everything between tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class EngineHost
    {
        public const float DEFAULT_DELTA_TIME = 1f / 30f;

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<Behaviour> sBehaviours = new List<Behaviour>();
        internal static readonly List<UnityEngine.Object> sPendingDestroy = new List<UnityEngine.Object>();
        private static string sResourcesPath;

        /// <summary>Frames run so far; raised first thing in each frame.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>The time each frame advances Time.time by.</summary>
        public static float DeltaTime { get; set; } = DEFAULT_DELTA_TIME;

        /// <summary>Every error logged (Debug.LogError, and exceptions caught from scripts), in order.</summary>
        public static List<string> Errors { get; } = new List<string>();

        /// <summary>The gaze pointer's current event data, set by the pointer calls below.</summary>
        public static PointerEventData Pointer { get; set; }

        public static event Action<string> SceneLoaded;
        public static event Action<string> SceneUnloaded;

        public static IReadOnlyList<string> LoadedScenes
        {
            get { return SceneManager.sLoaded.AsReadOnly(); }
        }

        /// <summary>The folder Resources.Load reads.</summary>
        public static string ResourcesPath
        {
            get { return sResourcesPath; }
            set
            {
                sResourcesPath = value;
                Resources.Clear();
            }
        }

        /// <summary>Puts an asset the project ships but this stand-in can't read (a prefab the start or a test builds, kept
        /// inactive so that it is no live object) at a Resources path.</summary>
        public static void AddResource(string path, UnityEngine.Object asset)
        {
            Resources.Add(path, asset);
        }

        public static RuntimePlatform Platform
        {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        public static SystemLanguage Language
        {
            get { return Application.systemLanguage; }
            set { Application.systemLanguage = value; }
        }

        public static Vector3 MousePosition
        {
            get { return Input.mousePosition; }
            set { Input.mousePosition = value; }
        }

        /// <summary>
        /// Destroys every object (OnDisable/OnDestroy run), then clears scenes, coroutines, timers, keys, time, errors,
        /// scene event handlers and PlayerPrefs (memory and file); platform, language and DeltaTime go back to their defaults.
        /// ResourcesPath is kept.
        /// </summary>
        public static void Reset()
        {
            // OnDestroy may make new objects: a few passes, then whatever is left is dropped as destroyed.
            for (int pass = 0; pass < 3 && sObjects.Count > 0; pass++)
            {
                foreach (GameObject go in sObjects.ToArray())
                {
                    if (go.mTransform.mParent == null)
                    {
                        Lifecycle.DestroyNow(go);
                    }
                }
            }
            foreach (GameObject go in sObjects)
            {
                go.mDestroyed = true;
                go.mComponents.ForEach(c => c.mDestroyed = true);
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sPendingDestroy.Clear();
            Scheduler.Clear();
            SceneManager.Clear();
            Resources.Clear();
            Input.Clear();
            PlayerPrefs.Clear(true);
            SceneLoaded = null;
            SceneUnloaded = null;
            Pointer = null;
            FrameCount = 0;
            DeltaTime = DEFAULT_DELTA_TIME;
            Time.sTime = 0;
            Time.sDeltaTime = DEFAULT_DELTA_TIME;
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.systemLanguage = SystemLanguage.English;
            Errors.Clear();
        }

        /// <summary>
        /// One frame: time moves on by DeltaTime; pending Start calls; Update; coroutines; Invoke timers; LateUpdate;
        /// FixedUpdate; scene and resource operations; the destroys asked for; then the frame's keys are released.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            Time.sDeltaTime = DeltaTime;
            Time.sTime += DeltaTime;
            Input.BeginFrame();
            foreach (Behaviour b in sBehaviours.ToArray())
            {
                if (!b.mStarted && b.mAwoken && b.isActiveAndEnabled)
                {
                    b.mStarted = true;
                    Lifecycle.Call(b, "Start");
                }
            }
            CallAll("Update");
            Scheduler.StepCoroutines();
            Scheduler.StepInvokes();
            CallAll("LateUpdate");
            CallAll("FixedUpdate");
            SceneManager.Progress();
            while (sPendingDestroy.Count > 0)
            {
                UnityEngine.Object[] pending = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                foreach (UnityEngine.Object o in pending)
                {
                    Lifecycle.DestroyNow(o);
                }
            }
            Input.EndFrame();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until Time.time has moved on by at least the given seconds.</summary>
        public static void RunFor(float seconds)
        {
            double end = Time.sTime + seconds - 1e-5;
            while (Time.sTime < end)
            {
                Frame();
            }
        }

        private static void CallAll(string method)
        {
            foreach (Behaviour b in sBehaviours.ToArray())
            {
                if (b.mStarted && b.isActiveAndEnabled)
                {
                    Lifecycle.Call(b, method);
                }
            }
        }

        /// <summary>
        /// Android's UnitySendMessage: calls the method (private too) taking one string, or none, on each MonoBehaviour of
        /// the active object found by name or path. Delivered at once. Returns whether any script had the method.
        /// </summary>
        public static bool SendMessage(string gameObjectNameOrPath, string method, string arg)
        {
            GameObject go = GameObject.Find(gameObjectNameOrPath);
            if (go == null)
            {
                Debug.LogWarning("SendMessage: object " + gameObjectNameOrPath + " not found!");
                return false;
            }
            bool received = false;
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.mDestroyed)
                {
                    MethodInfo m = Lifecycle.FindMessage(mb.GetType(), method, typeof(string), false);
                    if (m != null)
                    {
                        received = true;
                        Lifecycle.Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                    }
                }
            }
            if (!received)
            {
                Debug.LogWarning("SendMessage " + method + " has no receiver on " + gameObjectNameOrPath + "!");
            }
            return received;
        }

        /// <summary>The key is held during the next frame: GetKeyDown and GetKey then, GetKeyUp in the frame after.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.sPending.Add(key);
        }

        /// <summary>Calls OnApplicationPause(paused) on the behaviours of active objects.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in sBehaviours.ToArray())
            {
                if (!b.mDestroyed && b.mAwoken && b.mGameObject.activeInHierarchy)
                {
                    MethodInfo m = Lifecycle.Find(b.GetType(), "OnApplicationPause", typeof(bool));
                    if (m != null)
                    {
                        Lifecycle.Invoke(b, m, new object[] { paused });
                    }
                }
            }
        }

        // Enter and exit go to the target and each of its parents; click, down and up go to the nearest object, from the
        // target up, that has an active handler. Pointer is set first; after an exit its raycast hits nothing.
        public static void PointerEnter(GameObject target, Vector3 worldPosition = default(Vector3))
        {
            Send<IPointerEnterHandler>(target, worldPosition, true, true, (h, d) => h.OnPointerEnter(d));
        }

        public static void PointerExit(GameObject target, Vector3 worldPosition = default(Vector3))
        {
            Send<IPointerExitHandler>(target, worldPosition, false, true, (h, d) => h.OnPointerExit(d));
        }

        public static void PointerClick(GameObject target, Vector3 worldPosition = default(Vector3))
        {
            Send<IPointerClickHandler>(target, worldPosition, true, false, (h, d) => h.OnPointerClick(d));
        }

        public static void PointerDown(GameObject target, Vector3 worldPosition = default(Vector3))
        {
            Send<IPointerDownHandler>(target, worldPosition, true, false, (h, d) => h.OnPointerDown(d));
        }

        public static void PointerUp(GameObject target, Vector3 worldPosition = default(Vector3))
        {
            Send<IPointerUpHandler>(target, worldPosition, true, false, (h, d) => h.OnPointerUp(d));
        }

        private static void Send<T>(GameObject target, Vector3 worldPosition, bool hit, bool toAllParents, Action<T, PointerEventData> call)
            where T : class
        {
            PointerEventData data = new PointerEventData();
            data.pointerCurrentRaycast = new RaycastResult { gameObject = hit ? target : null, worldPosition = worldPosition };
            Pointer = data;
            for (Transform t = target.transform; t != null; t = t.mParent)
            {
                bool handled = false;
                foreach (Component c in t.mGameObject.mComponents.ToArray())
                {
                    bool live = c is Behaviour b ? b.isActiveAndEnabled : t.mGameObject.activeInHierarchy;
                    if (c is T handler && live && !c.mDestroyed)
                    {
                        handled = true;
                        try
                        {
                            call(handler, data);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
                if (handled && !toAllParents)
                {
                    return;
                }
            }
        }

        internal static void RaiseScene(bool loaded, string name)
        {
            try
            {
                (loaded ? SceneLoaded : SceneUnloaded)?.Invoke(name);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
