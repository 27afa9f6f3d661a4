// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (written for this project from Unity's public API;
// not Unity's code).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
        // Appends the graphics under this object that are active, enabled and contain the pointer
        // position (world x/y; nothing is projected), topmost (drawn last) first.
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<Graphic>();
            Collect(transform, eventData.position, hits);
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].gameObject });
            }
        }

        private static void Collect(Transform t, Vector2 point, List<Graphic> hits)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            var rt = t as RectTransform;
            if (rt != null)
            {
                foreach (var c in t.gameObject.components)
                {
                    var g = c as Graphic;
                    if (g != null && !g.destroyed && g.enabled && Contains(rt, point))
                    {
                        hits.Add(g);
                    }
                }
            }
            foreach (var child in t.children)
            {
                Collect(child, point, hits);
            }
        }

        private static bool Contains(RectTransform rt, Vector2 point)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            return point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y;
        }
    }
}
