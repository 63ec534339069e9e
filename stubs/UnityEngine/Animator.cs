// Stand-in for the Unity engine's Animator and its parameter and state types (plain .NET replacement; not the engine).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Int,
        Bool,
        Trigger
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        private readonly bool mPlayed;
        private readonly int mStateHash;

        internal AnimatorStateInfo(bool played, int stateHash)
        {
            mPlayed = played;
            mStateHash = stateHash;
        }

        public bool IsName(string name)
        {
            return mPlayed && Animator.StringToHash(name) == mStateHash;
        }
    }

    // Keeps the parameters set on it and the state played last; nothing is animated and
    // triggers stay set until reset.
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> sNames = new Dictionary<int, string>();

        private class Parameter
        {
            public AnimatorControllerParameterType type;
            public bool boolValue;
            public int intValue;
        }

        private readonly Dictionary<int, Parameter> mParameters = new Dictionary<int, Parameter>();
        private readonly List<int> mOrder = new List<int>();
        private bool mPlayed;
        private int mStateHash;

        public float speed = 1f;

        public static int StringToHash(string name)
        {
            int hash = (int)Crc32.Compute(Encoding.UTF8.GetBytes(name), 0, Encoding.UTF8.GetByteCount(name));
            lock (sNames)
            {
                sNames[hash] = name;
            }
            return hash;
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                AnimatorControllerParameter[] result = new AnimatorControllerParameter[mOrder.Count];
                for (int i = 0; i < mOrder.Count; i++)
                {
                    string name;
                    lock (sNames)
                    {
                        sNames.TryGetValue(mOrder[i], out name);
                    }
                    result[i] = new AnimatorControllerParameter { name = name, type = mParameters[mOrder[i]].type };
                }
                return result;
            }
        }

        /// <summary>
        /// Any name or id becomes a parameter the first time it is set, and parameters then lists
        /// it; Unity only knows the parameters defined in the controller and logs a warning for an
        /// unknown one instead of adding it.
        /// </summary>
        private Parameter Set(int id, AnimatorControllerParameterType type)
        {
            Parameter parameter;
            if (!mParameters.TryGetValue(id, out parameter))
            {
                parameter = new Parameter();
                mParameters[id] = parameter;
                mOrder.Add(id);
            }
            parameter.type = type;
            return parameter;
        }

        public bool GetBool(string name)
        {
            Parameter parameter;
            return mParameters.TryGetValue(StringToHash(name), out parameter) && parameter.boolValue;
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            Set(id, AnimatorControllerParameterType.Bool).boolValue = value;
        }

        public void SetInteger(int id, int value)
        {
            Set(id, AnimatorControllerParameterType.Int).intValue = value;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            Set(id, AnimatorControllerParameterType.Trigger).boolValue = true;
        }

        public void ResetTrigger(string name)
        {
            Set(StringToHash(name), AnimatorControllerParameterType.Trigger).boolValue = false;
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash)
        {
            mPlayed = true;
            mStateHash = stateNameHash;
        }

        /// <summary>
        /// The transition duration is ignored and the state switches at once, where Unity blends
        /// between the states over time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName);
        }

        /// <summary>
        /// The layer index is ignored, so every layer reports the state played last.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(mPlayed, mStateHash);
        }
    }
}
