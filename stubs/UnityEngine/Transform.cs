// Stand-in for Unity's UnityEngine.Transform and RectTransform (written for this project from Unity's public API; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            // Unity logs a warning when a RectTransform's parent is set through this property;
            // this stub gives no warning and simply calls SetParent with worldPositionStays true.
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (var p = parent; p != null; p = p.m_Parent)
            {
                if (ReferenceEquals(p, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of one of its children.");
                    return;
                }
            }
            var go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                var ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
            }
            if (go.activeInHierarchy != wasActive)
            {
                Lifecycle.ActiveChanged(go, wasActive);
            }
        }

        // Moves this transform under parent (last sibling) without messages or position changes.
        internal void Attach(Transform parent)
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        // "a/b/c": each segment names a direct child. A placeholder makes the child it lacks.
        public Transform Find(string n)
        {
            var current = this;
            foreach (var segment in n.Split('/'))
            {
                if (segment.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (var child in current.children)
                {
                    if (!child.destroyed && child.name == segment)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null && current.m_GameObject.isPlaceholder)
                {
                    next = Placeholders.CreateChild(current.m_GameObject, segment).transform;
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.children.IndexOf(this) : Lifecycle.RootIndex(m_GameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // For a root transform this stub does nothing, unlike Unity, which reorders the root
            // objects of the scene.
            if (m_Parent == null)
            {
                return;
            }
            var list = m_Parent.children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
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

        public Vector3 position
        {
            get
            {
                if (m_Parent == null)
                {
                    return m_LocalPosition;
                }
                return m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, m_LocalPosition);
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                var local = Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
                var s = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    // Anchors are not modelled: the anchored position is the local x/y, and the rect is centred on the pivot.
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_Size;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(-m_Size.x / 2f, -m_Size.y / 2f, m_Size.x, m_Size.y); }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            var r = rect;
            var pos = position;
            var rot = rotation;
            var s = lossyScale;
            fourCornersArray[0] = pos + rot * Vector3.Scale(s, new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = pos + rot * Vector3.Scale(s, new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = pos + rot * Vector3.Scale(s, new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = pos + rot * Vector3.Scale(s, new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
