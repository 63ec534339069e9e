// Stand-in for the Unity engine's GameObject and Component (plain .NET replacement; not the engine).
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal readonly RectTransform mTransform;

        // A new object is an active root with a RectTransform.
        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new object a plain Transform, but here every object gets a
            // RectTransform, so a cast to RectTransform that fails in the engine succeeds in this
            // stub.
            mTransform = new RectTransform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            EngineHost.sObjects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get
            {
                CheckAlive();
                return mTransform;
            }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        /// <summary>
        /// This is internal here, so game code cannot read it, whereas in Unity activeInHierarchy
        /// is public.
        /// </summary>
        internal bool activeInHierarchy
        {
            get
            {
                return mActiveSelf && !mDestroyed
                    && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy);
            }
        }

        // Runs OnEnable (and a first Awake) or OnDisable down the hierarchy when the object's state in the hierarchy changes.
        public void SetActive(bool value)
        {
            CheckAlive();
            if (mActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            mActiveSelf = value;
            bool now = activeInHierarchy;
            if (now && !was)
            {
                Lifecycle.Activate(this);
            }
            else if (was && !now)
            {
                Lifecycle.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake (and OnEnable when enabled) run at once if the object is active in the hierarchy; otherwise when it first becomes active.
        public Component AddComponent(Type componentType)
        {
            CheckAlive();
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            // This stub does not act on attributes such as RequireComponent or
            // DisallowMultipleComponent on the component type, as Unity does when adding a
            // component.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is Behaviour b)
            {
                EngineHost.sBehaviours.Add(b);
                if (activeInHierarchy)
                {
                    Lifecycle.Wake(b);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            CheckAlive();
            foreach (Component c in mComponents)
            {
                if (!c.mDestroyed && c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Finds an active object by name, or by a path "a/b/c" of names (a leading "/" means a root object).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.sObjects.ToArray())
            {
                if (go.mDestroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.mTransform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.mParent;
                    match = t != null && t.mGameObject.name == parts[i];
                }
                if (match && (!rooted || t.mParent == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal void CheckAlive()
        {
            if (mDestroyed)
            {
                // Unity throws MissingReferenceException for a destroyed object, while this stub
                // throws InvalidOperationException, so a catch written for the engine's type will
                // not catch it.
                throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        // Reading gameObject or transform of a destroyed component throws, as in the engine.
        public GameObject gameObject
        {
            get
            {
                if (mDestroyed)
                {
                    throw new InvalidOperationException("The object of type '" + GetType().Name
                        + "' has been destroyed but you are still trying to access it.");
                }
                return mGameObject;
            }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override string GetName()
        {
            return mGameObject != null ? mGameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (mGameObject != null)
            {
                mGameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Calls the method on every MonoBehaviour of this object and of each parent; an error is logged when none has it.
        public void SendMessageUpwards(string methodName, object value)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.mParent)
            {
                foreach (Component c in t.mGameObject.mComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mDestroyed)
                    {
                        MethodInfo m = Lifecycle.FindMessage(mb.GetType(), methodName, value == null ? null : value.GetType(), false);
                        if (m != null)
                        {
                            received = true;
                            Lifecycle.Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
                        }
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
