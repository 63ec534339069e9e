// Stand-in for the Unity engine's SceneManager (plain .NET replacement; not the engine). It keeps the names of the
// loaded scenes only: scenes are not written, so loading one adds no objects.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        private sealed class SceneOp
        {
            internal AsyncOperation Op;
            internal string Name;
            internal bool Load;
            internal LoadSceneMode Mode;
        }

        internal static readonly List<string> sLoaded = new List<string>();
        internal static readonly List<AsyncOperation> sOtherOps = new List<AsyncOperation>();
        // Scene operations run in order; a load held back by allowSceneActivation = false holds back the ones after it.
        private static readonly List<SceneOp> sQueue = new List<SceneOp>();

        // Done on a later frame, once allowSceneActivation is true; progress stays at 0.9 while it is false.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            sQueue.Add(new SceneOp { Op = op, Name = sceneName, Load = true, Mode = mode });
            return op;
        }

        // Done on a later frame. A scene that is neither loaded nor loading is refused, as the engine does.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!sLoaded.Contains(sceneName) && !sQueue.Exists(s => s.Load && s.Name == sceneName))
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            AsyncOperation op = new AsyncOperation();
            sQueue.Add(new SceneOp { Op = op, Name = sceneName, Load = false });
            return op;
        }

        // Replaces the loaded scenes with this one at once.
        public static void LoadScene(string sceneName)
        {
            Replace(sceneName);
        }

        private static void Replace(string sceneName)
        {
            foreach (string name in sLoaded.ToArray())
            {
                sLoaded.Remove(name);
                EngineHost.RaiseScene(false, name);
            }
            sLoaded.Add(sceneName);
            EngineHost.RaiseScene(true, sceneName);
        }

        internal static void Clear()
        {
            sLoaded.Clear();
            sOtherOps.Clear();
            sQueue.Clear();
        }

        // Once a frame: moves the operations started before this frame on.
        internal static void Progress()
        {
            int frame = EngineHost.FrameCount;
            while (sQueue.Count > 0 && sQueue[0].Op.mStartFrame < frame)
            {
                SceneOp s = sQueue[0];
                if (s.Load)
                {
                    s.Op.mProgress = Math.Max(s.Op.mProgress, 0.9f);
                    if (!s.Op.allowSceneActivation)
                    {
                        break;
                    }
                    sQueue.RemoveAt(0);
                    s.Op.Finish();
                    if (s.Mode == LoadSceneMode.Single)
                    {
                        Replace(s.Name);
                    }
                    else if (!sLoaded.Contains(s.Name))
                    {
                        sLoaded.Add(s.Name);
                        EngineHost.RaiseScene(true, s.Name);
                    }
                }
                else
                {
                    sQueue.RemoveAt(0);
                    s.Op.Finish();
                    if (sLoaded.Remove(s.Name))
                    {
                        EngineHost.RaiseScene(false, s.Name);
                    }
                }
            }
            foreach (AsyncOperation op in sOtherOps.ToArray())
            {
                if (op.mStartFrame < frame)
                {
                    op.Finish();
                    sOtherOps.Remove(op);
                }
            }
        }
    }
}
