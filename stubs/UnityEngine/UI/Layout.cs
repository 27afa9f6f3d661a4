// Stand-in for Unity's UnityEngine.UI layout: ILayoutElement, LayoutElement, LayoutGroup, VerticalLayoutGroup,
// LayoutRebuilder (written for this project from Unity's public API; not Unity's code).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
    }

    // Sizes set here override the other layout elements of the object; -1 means "not set".
    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField] private float m_MinWidth = -1f;
        [SerializeField] private float m_MinHeight = -1f;
        [SerializeField] private float m_PreferredWidth = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;
        [SerializeField] private float m_FlexibleWidth = -1f;
        [SerializeField] private float m_FlexibleHeight = -1f;

        public float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
    }

    // A group's own sizes come from its active children; Arrange places them.
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        public abstract float minWidth { get; }
        public abstract float preferredWidth { get; }
        public abstract float flexibleWidth { get; }
        public abstract float minHeight { get; }
        public abstract float preferredHeight { get; }
        public abstract float flexibleHeight { get; }

        internal abstract void Arrange();

        // What Unity's LayoutUtility reads from a child: a LayoutElement value when set (>= 0),
        // else the largest value of the child's other layout elements, else 0.
        internal static float ChildSize(Transform child, Func<ILayoutElement, float> size)
        {
            float best = 0f;
            foreach (var c in child.gameObject.components)
            {
                var element = c as ILayoutElement;
                if (element == null || c.destroyed || (c is Behaviour && !((Behaviour)c).enabled))
                {
                    continue;
                }
                float v = size(element);
                if (c is LayoutElement)
                {
                    if (v >= 0f)
                    {
                        return v;
                    }
                    continue;
                }
                best = Math.Max(best, v);
            }
            return best;
        }
    }

    // Children stacked top to bottom from the group's top edge, each as high as its preferred height.
    public class VerticalLayoutGroup : LayoutGroup
    {
        public override float minWidth { get { return Max(e => e.minWidth); } }
        public override float preferredWidth { get { return Max(e => e.preferredWidth); } }
        public override float flexibleWidth { get { return Max(e => e.flexibleWidth); } }
        public override float minHeight { get { return Sum(e => e.minHeight); } }
        public override float preferredHeight { get { return Sum(e => e.preferredHeight); } }
        public override float flexibleHeight { get { return Sum(e => e.flexibleHeight); } }

        private float Max(Func<ILayoutElement, float> size)
        {
            float v = 0f;
            foreach (var child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    v = Math.Max(v, ChildSize(child, size));
                }
            }
            return v;
        }

        private float Sum(Func<ILayoutElement, float> size)
        {
            float v = 0f;
            foreach (var child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    v += ChildSize(child, size);
                }
            }
            return v;
        }

        /// <summary>
        /// Unity's padding, spacing, child alignment, child-control and force-expand settings are
        /// not modelled here: children get no gaps, and spare height is never shared out by
        /// flexible size.
        /// </summary>
        internal override void Arrange()
        {
            var rt = transform as RectTransform;
            float height = preferredHeight;
            float width = rt != null ? rt.m_Size.x : 0f;
            float top = height / 2f;
            foreach (var child in transform.children)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                float h = ChildSize(child, e => e.preferredHeight);
                var p = child.m_LocalPosition;
                child.m_LocalPosition = new Vector3(p.x, top - h / 2f, p.z);
                var childRect = child as RectTransform;
                if (childRect != null)
                {
                    childRect.m_Size = new Vector2(width, h);
                }
                top -= h;
            }
            if (rt != null)
            {
                // Unity's layout group never resizes its own rect, which takes a
                // ContentSizeFitter; here the group keeps its width but its height becomes the sum
                // of its active children's preferred heights.
                rt.m_Size = new Vector2(width, height);
            }
        }
    }

    public static class LayoutRebuilder
    {
        // Lays out the groups under layoutRoot at once, innermost first, as Unity's rebuild does.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot != null)
            {
                Rebuild(layoutRoot);
            }
        }

        private static void Rebuild(Transform t)
        {
            foreach (var child in t.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Rebuild(child);
                }
            }
            foreach (var c in t.gameObject.components.ToArray())
            {
                var group = c as LayoutGroup;
                if (group != null && !group.destroyed && group.enabled)
                {
                    group.Arrange();
                }
            }
        }
    }
}
