// Stand-in for Unity: Transform and RectTransform (hierarchy, local and world position, rotation, scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField]
        private Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Child by name, or by path "a/b/c".</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue)
            {
                return;
            }
            var worldPosition = position;
            var worldRotation = rotation;
            bool was = gameObject.activeInHierarchy;
            parentValue?.children.RemoveAll(t => ReferenceEquals(t, this));
            parentValue = p;
            p?.children.Add(this);
            // With worldPositionStays only position and rotation are restored and localScale is
            // left unchanged, whereas Unity also adjusts the scale to keep the world scale.
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = worldPosition;
            }
            Runtime.HierarchyActiveChanged(gameObject, was);
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// Internal here and a plain per-axis product of the local scales that ignores rotation;
        /// Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => parentValue == null ? m_LocalScale : Vector3.Scale(parentValue.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get { return parentValue == null ? m_LocalPosition : parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, m_LocalPosition); }
            set
            {
                if (parentValue == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                var s = parentValue.lossyScale;
                var v = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
                m_LocalPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? m_LocalRotation : parentValue.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        /// <summary>
        /// Read-only here; Unity's Transform.eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// There is no public sizeDelta property here, unlike Unity's RectTransform.
        /// </summary>
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100, 100);

        /// <summary>Anchors are not modelled: the rect is the size around the pivot in the middle.</summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
