// Stand-in for the Unity engine's Behaviour, MonoBehaviour, ScriptableObject and StateMachineBehaviour, with the
// lifecycle calls (Awake, OnEnable, OnDisable, OnDestroy) found by reflection (plain .NET replacement; not the engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;
        internal bool mStarted;
        // True between the OnEnable and the OnDisable call.
        internal bool mLive;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                // On a destroyed behaviour this setter only stores the flag and returns. Unity
                // throws a MissingReferenceException when a property of a destroyed component is
                // used.
                if (mDestroyed || mGameObject == null || !mAwoken || !mGameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    Lifecycle.Enable(this);
                }
                else
                {
                    Lifecycle.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && !mDestroyed && mGameObject != null && mGameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        // The method (private too) takes no parameter, or one that receives value.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Lifecycle.FindMessage(GetType(), methodName, value == null ? null : value.GetType(), value == null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        // Stops the coroutines that were started by this method name.
        public void StopCoroutine(string methodName)
        {
            Scheduler.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Scheduler.Stop(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Scheduler.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return Scheduler.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Scheduler.IsInvoking(this, methodName);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // Finds and calls the engine messages (private too, searched up the class chain, cached per type). An exception
    // thrown by a called method is logged as an error and does not reach the caller.
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string, Type), MethodInfo> sCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, Type parameter)
        {
            (Type, string, Type) key = (type, name, parameter);
            if (!sCache.TryGetValue(key, out MethodInfo found))
            {
                Type[] parameters = parameter == null ? Type.EmptyTypes : new[] { parameter };
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, parameters, null);
                }
                sCache[key] = found;
            }
            return found;
        }

        // A method with one parameter that takes an argument of argType (null: any reference type), else one without parameters.
        // With preferNone, a method without parameters is looked for first.
        internal static MethodInfo FindMessage(Type type, string name, Type argType, bool preferNone)
        {
            MethodInfo none = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (preferNone)
                        {
                            return m;
                        }
                        none = none ?? m;
                    }
                    else if (ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        return m;
                    }
                }
            }
            return none;
        }

        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, null);
            if (m != null)
            {
                Invoke(b, m, null);
            }
        }

        // Awake the first time, then OnEnable when enabled.
        internal static void Wake(Behaviour b)
        {
            if (!b.mAwoken)
            {
                b.mAwoken = true;
                Call(b, "Awake");
            }
            if (b.mEnabled && !b.mDestroyed && b.mGameObject.activeInHierarchy)
            {
                Enable(b);
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.mLive)
            {
                b.mLive = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.mLive)
            {
                b.mLive = false;
                Call(b, "OnDisable");
            }
        }

        // The object has become active in the hierarchy: wake its behaviours and those of its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is Behaviour b && !b.mDestroyed)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                if (child.mGameObject.mActiveSelf && !child.mDestroyed)
                {
                    Activate(child.mGameObject);
                }
            }
        }

        // The object has become inactive in the hierarchy: OnDisable down the hierarchy; coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is Behaviour b && !b.mDestroyed)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb)
                    {
                        Scheduler.Stop(mb, null);
                    }
                }
            }
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                if (child.mGameObject.mActiveSelf && !child.mDestroyed)
                {
                    Deactivate(child.mGameObject);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.mDestroyed)
            {
                return;
            }
            EngineHost.sPendingDestroy.Remove(obj);
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                Transform parent = go.mTransform.mParent;
                DestroyTree(go);
                if (parent != null)
                {
                    parent.mChildren.Remove(go.mTransform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.mAwoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                Release(c);
                c.mGameObject.mComponents.Remove(c);
            }
            else
            {
                obj.mDestroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.mTransform.mChildren.ToArray())
            {
                DestroyTree(child.mGameObject);
            }
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is Behaviour b && b.mAwoken && !b.mDestroyed)
                {
                    Call(b, "OnDestroy");
                }
            }
            foreach (Component c in go.mComponents)
            {
                Release(c);
            }
            go.mDestroyed = true;
            EngineHost.sObjects.Remove(go);
        }

        private static void Release(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Scheduler.Stop(mb, null);
                Scheduler.CancelInvokes(mb, null);
            }
            if (c is Behaviour b)
            {
                EngineHost.sBehaviours.Remove(b);
            }
            c.mDestroyed = true;
        }
    }
}
