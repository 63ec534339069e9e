// Stand-in for the Unity engine's Object base class, Instantiate and the field attributes (plain .NET replacement; not the engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        private string mName = "";
        internal bool mDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return mName;
        }

        internal virtual void SetName(string value)
        {
            mName = value;
        }

        // A destroyed object, or a component made with new (never added to a GameObject), compares equal to null, as in
        // the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null && b is null)
            {
                return true;
            }
            if (a is null)
            {
                return b.IsDead();
            }
            if (b is null)
            {
                return a.IsDead();
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && IsDead());
        }

        private bool IsDead()
        {
            return mDestroyed || (this is Component c && c.mGameObject is null);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return Cloner.Clone(go, null);
            }
            if (original is Component c)
            {
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                Cloner.Clone(c.gameObject, map);
                return (Object)map[c];
            }
            // This is a shallow copy, so reference fields such as arrays stay shared with the
            // original, whereas an asset copied by the engine gets its own data.
            Object copy = (Object)original.MemberwiseClone();
            copy.mDestroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Destroy takes effect at the end of the current frame.
        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.mDestroyed && !EngineHost.sPendingDestroy.Contains(obj))
            {
                EngineHost.sPendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }
    }

    // Deep copy of a GameObject hierarchy for Instantiate. Engine types copy all their fields; project types
    // copy their serialized fields (public or [SerializeField]); the rest keep their initial values. References
    // to objects inside the copied hierarchy point at the copies.
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = MakeShell(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).mEnabled = b.mEnabled;
                }
            }
            // The copy is built inactive, so that Awake and OnEnable run once everything is in place. A prefab's root
            // is saved active, though the host keeps its registered prefab inactive so that it is no live object.
            root.SetActive(original.activeSelf || Resources.IsPrefab(original));
            return root;
        }

        private static GameObject MakeShell(GameObject source, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.mActiveSelf = parent != null && source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            if (parent != null)
            {
                copy.transform.mParent = parent;
                parent.mChildren.Add(copy.transform);
            }
            foreach (Component c in source.mComponents.ToArray())
            {
                if (c is Transform || c.mDestroyed)
                {
                    continue;
                }
                Component made = copy.AddComponent(c.GetType());
                map[c] = made;
                pairs.Add(new KeyValuePair<Component, Component>(c, made));
            }
            foreach (Transform child in source.transform.mChildren.ToArray())
            {
                MakeShell(child.mGameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (!engine && !JsonUtility.IsSerialized(f)))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    copy[entry.Key] = CopyValue(entry.Value, map);
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                // Registering the copy before its fields are filled makes a [Serializable] object
                // reached twice come out as one shared copy, and lets a cycle end. The engine's
                // serializer, without SerializeReference, gives each field its own separate copy
                // instead.
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped in this stub, unlike the engine's HeaderAttribute, which
        /// keeps it in its public header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The limits are dropped in this stub, unlike the engine's RangeAttribute, which keeps
        /// them in its public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// The text is dropped in this stub, unlike the engine's TooltipAttribute, which keeps it
        /// in its public tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        internal readonly string mOldName;

        public FormerlySerializedAsAttribute(string oldName)
        {
            mOldName = oldName;
        }
    }
}
