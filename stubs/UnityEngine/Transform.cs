// Stand-in for Unity's UnityEngine: Transform (hierarchy and local/world pose)
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 mLocalPosition;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // A per-axis product that ignores rotation: parent scale (2,1,1) over a child turned
            // 90° about z gives (2,1,1) here, where Unity reports about (1,2,1).
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.mParent != null)
                    t = t.mParent;
                return t;
            }
        }

        public int childCount { get { return mChildren.Count; } }

        /// <summary>
        /// Always keeps the world pose, as Unity's parent setter does; Unity's public SetParent
        /// also offers keeping local values, which this stub cannot do.
        /// </summary>
        void SetParent(Transform parent)
        {
            if (!parent)
                parent = null;
            if (parent == mParent)
                return;
            Vector3 p = position;
            Quaternion r = rotation;
            Vector3 s = lossyScale;
            if (mParent != null)
                mParent.mChildren.Remove(this);
            mParent = parent;
            if (parent != null)
                parent.mChildren.Add(this);
            position = p;
            rotation = r;
            mLocalScale = parent == null ? s : Divide(s, parent.lossyScale);
            Engine.RefreshActive(mGameObject);
        }

        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, point);
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = mParent == null ? point : mParent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition), mLocalScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
        }
    }
}
