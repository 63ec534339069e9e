// Stand-in for the Unity engine's UnityEvent types (plain .NET replacement; not the engine).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> mListeners = new List<UnityAction>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            mListeners.Add(call);
        }

        /// <summary>
        /// Only listeners added through AddListener run here, unlike Unity, whose Invoke also calls
        /// the persistent listeners set in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction listener in mListeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            mListeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in mListeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
