// Stand-in for the Unity engine's Transform and RectTransform (plain .NET replacement; not the engine).
// World position and rotation are composed from the parents plainly (scale applied per axis, no shear).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Vector3 mLocalPosition = Vector3.zero;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            // Children are counted even when destroyed or inactive, as the list keeps them until
            // they are removed.
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        // Finds a child (active or not) by name, or a descendant by a path "a/b/c".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.mChildren.Find(c => !c.mDestroyed && c.mGameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        // Keeps the world position and rotation, as the engine's SetParent(parent) does.
        public void SetParent(Transform newParent)
        {
            // Setting the same parent again does nothing here: the world values and the sibling
            // order stay unchanged.
            if (newParent == mParent)
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.mParent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale();
            bool wasActive = mGameObject.activeInHierarchy;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = newParent;
            if (newParent != null)
            {
                newParent.mChildren.Add(this);
            }
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = newParent == null ? Vector3.one : newParent.LossyScale();
            mLocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
            bool nowActive = mGameObject.activeInHierarchy;
            if (nowActive && !wasActive)
            {
                Lifecycle.Activate(mGameObject);
            }
            else if (wasActive && !nowActive)
            {
                Lifecycle.Deactivate(mGameObject);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is in this stub, while the engine reorders it
            // among the scene's root objects.
            if (mParent == null)
            {
                return;
            }
            List<Transform> siblings = mParent.mChildren;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return ToEuler(mLocalRotation); }
            set { mLocalRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            get
            {
                if (mParent == null)
                {
                    return mLocalPosition;
                }
                Vector3 s = mParent.LossyScale();
                Vector3 scaled = new Vector3(mLocalPosition.x * s.x, mLocalPosition.y * s.y, mLocalPosition.z * s.z);
                return mParent.position + Rotate(mParent.rotation, scaled);
            }
            set
            {
                if (mParent == null)
                {
                    mLocalPosition = value;
                    return;
                }
                Vector3 s = mParent.LossyScale();
                Vector3 local = Rotate(Inverse(mParent.rotation), value - mParent.position);
                mLocalPosition = new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Inverse(mParent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return Rotate(rotation, new Vector3(0f, 0f, 1f)); }
            set { rotation = LookRotation(value); }
        }

        internal Vector3 LossyScale()
        {
            if (mParent == null)
            {
                return mLocalScale;
            }
            Vector3 p = mParent.LossyScale();
            return new Vector3(p.x * mLocalScale.x, p.y * mLocalScale.y, p.z * mLocalScale.z);
        }

        internal virtual void CopyFrom(Transform source)
        {
            mLocalPosition = source.mLocalPosition;
            mLocalRotation = source.mLocalRotation;
            mLocalScale = source.mLocalScale;
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static Quaternion Make(float x, float y, float z, float w)
        {
            Quaternion q = Quaternion.identity;
            q.x = x;
            q.y = y;
            q.z = z;
            q.w = w;
            return q;
        }

        private static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
            {
                return Quaternion.identity;
            }
            return Make(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        private static Vector3 Cross(float ax, float ay, float az, float bx, float by, float bz)
        {
            return new Vector3(ay * bz - az * by, az * bx - ax * bz, ax * by - ay * bx);
        }

        // v' = v + w t + q x t, with t = 2 (q x v).
        private static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Vector3 t = Cross(q.x, q.y, q.z, v.x, v.y, v.z);
            t = new Vector3(t.x * 2f, t.y * 2f, t.z * 2f);
            Vector3 c = Cross(q.x, q.y, q.z, t.x, t.y, t.z);
            return new Vector3(v.x + q.w * t.x + c.x, v.y + q.w * t.y + c.y, v.z + q.w * t.z + c.z);
        }

        // The rotation whose forward is the given direction, with world up kept up.
        private static Quaternion LookRotation(Vector3 direction)
        {
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            if (len < 1e-6f)
            {
                return Quaternion.identity;
            }
            Vector3 f = new Vector3(direction.x / len, direction.y / len, direction.z / len);
            Vector3 r = Cross(0f, 1f, 0f, f.x, f.y, f.z);
            float rl = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z);
            r = rl < 1e-6f ? new Vector3(1f, 0f, 0f) : new Vector3(r.x / rl, r.y / rl, r.z / rl);
            Vector3 u = Cross(f.x, f.y, f.z, r.x, r.y, r.z);
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return Make((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                return Make(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                return Make((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            float s2 = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
            return Make((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
        }

        // Euler angles in degrees (0..360) for the engine's order: z, then x, then y.
        private static Vector3 ToEuler(Quaternion q)
        {
            float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
            float m02 = 2f * (q.x * q.z + q.w * q.y);
            float m10 = 2f * (q.x * q.y + q.w * q.z);
            float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
            float m12 = 2f * (q.y * q.z - q.w * q.x);
            float m20 = 2f * (q.x * q.z - q.w * q.y);
            float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
            double x = Math.Asin(Math.Max(-1f, Math.Min(1f, -m12)));
            double y;
            double z;
            if (Math.Abs(m12) < 0.9999f)
            {
                y = Math.Atan2(m02, m22);
                z = Math.Atan2(m10, m11);
            }
            else
            {
                y = Math.Atan2(-m20, m00);
                z = 0;
            }
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        private static float Degrees(double radians)
        {
            double d = radians * 180.0 / Math.PI % 360.0;
            if (d < 0)
            {
                d += 360.0;
            }
            return (float)(Math.Abs(d - 360.0) < 1e-4 ? 0.0 : d);
        }
    }

    // Every GameObject's transform is a RectTransform. The anchored position is the local position (centred
    // anchors and pivot), and rect is the size centred on the pivot.
    public sealed class RectTransform : Transform
    {
        private Vector2 mSizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(-mSizeDelta.x * 0.5f, -mSizeDelta.y * 0.5f, mSizeDelta.x, mSizeDelta.y); }
        }

        /// <summary>
        /// Only the size is copied on top of the local values, since the anchors and the pivot here
        /// are always centred.
        /// </summary>
        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform rt)
            {
                mSizeDelta = rt.mSizeDelta;
            }
        }
    }
}
