// Stand-in for the Unity engine's coroutines, yield instructions, async operations and Invoke timers
// (plain .NET replacement; not the engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal string mMethodName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal double mResumeAt;
        internal bool mDone;
        internal int mLastFrame;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;

        public WaitUntil(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !mPredicate(); }
        }
    }

    // Scene loads and unloads and resource loads finish on a later frame (see SceneManager and Resources).
    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone;
        internal float mProgress;
        internal int mStartFrame;

        internal AsyncOperation()
        {
            mStartFrame = EngineHost.FrameCount;
        }

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone
        {
            get { return mDone; }
        }

        public float progress
        {
            get { return mProgress; }
        }

        /// <summary>
        /// Progress stays 0 until this sets it to 1, with none of the values in between that Unity
        /// reports while an operation runs.
        /// </summary>
        internal void Finish()
        {
            mDone = true;
            mProgress = 1f;
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        private readonly Object mAsset;

        internal ResourceRequest(Object asset)
        {
            mAsset = asset;
        }

        public Object asset
        {
            get { return mAsset; }
        }
    }

    // Runs the coroutines and Invoke timers of all behaviours, once a frame.
    internal static class Scheduler
    {
        private sealed class Timer
        {
            internal MonoBehaviour Owner;
            internal string Name;
            internal double Due;
            internal float Rate;
            internal bool Cancelled;
        }

        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<Timer> sTimers = new List<Timer>();
        private const double EPSILON = 1e-5;

        internal static void Clear()
        {
            sCoroutines.Clear();
            sTimers.Clear();
        }

        // Runs the routine at once up to its first yield.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { mOwner = owner, mMethodName = methodName, mLastFrame = EngineHost.FrameCount };
            co.mStack.Push(routine);
            sCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in sCoroutines)
            {
                if (ReferenceEquals(co.mOwner, owner) && (methodName == null || co.mMethodName == methodName))
                {
                    co.mDone = true;
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.mDone)
            {
                IEnumerator top = co.mStack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.mDone = true;
                    return;
                }
                if (!moved)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0)
                    {
                        co.mDone = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.mStack.Push(nested);
                    continue;
                }
                co.mWait = current;
                if (current is WaitForSeconds wait)
                {
                    co.mResumeAt = Time.sTime + wait.mSeconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co)
        {
            object wait = co.mWait;
            if (wait is WaitForSeconds)
            {
                return Time.sTime >= co.mResumeAt - EPSILON;
            }
            if (wait is CustomYieldInstruction custom)
            {
                return !custom.keepWaiting;
            }
            if (wait is AsyncOperation op)
            {
                return op.isDone;
            }
            if (wait is Coroutine other)
            {
                return other.mDone;
            }
            return true;
        }

        // Resumes each coroutine whose wait is over (not one that already ran this frame).
        internal static void StepCoroutines()
        {
            int frame = EngineHost.FrameCount;
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (co.mDone || co.mLastFrame == frame)
                {
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.mDone = true;
                    continue;
                }
                if (ready)
                {
                    co.mLastFrame = frame;
                    Advance(co);
                }
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            sTimers.Add(new Timer { Owner = owner, Name = methodName, Due = Time.sTime + time, Rate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (Timer t in sTimers)
            {
                if (ReferenceEquals(t.Owner, owner) && (methodName == null || t.Name == methodName))
                {
                    t.Cancelled = true;
                }
            }
            sTimers.RemoveAll(t => t.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return sTimers.Exists(t => !t.Cancelled && ReferenceEquals(t.Owner, owner) && (methodName == null || t.Name == methodName));
        }

        // Calls each timer that is due; a repeating one comes due again after its rate, a single one ends.
        internal static void StepInvokes()
        {
            foreach (Timer t in sTimers.ToArray())
            {
                if (t.Cancelled || Time.sTime < t.Due - EPSILON)
                {
                    continue;
                }
                if (t.Owner.mDestroyed)
                {
                    t.Cancelled = true;
                    continue;
                }
                if (t.Rate > 0f)
                {
                    t.Due += t.Rate;
                }
                else
                {
                    t.Cancelled = true;
                }
                MethodInfo m = Lifecycle.Find(t.Owner.GetType(), t.Name, null);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Name + " couldn't be called.");
                    continue;
                }
                Lifecycle.Invoke(t.Owner, m, null);
            }
            sTimers.RemoveAll(t => t.Cancelled);
        }
    }
}
