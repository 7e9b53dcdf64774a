// Stand-in for Unity's 2D physics: every collider is a box (offset, size) around its object's
// position; point queries by layer mask, closest points, and the contact normal of two boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        private Vector2 centre => (Vector2)transform.position + offset;

        public Vector2 ClosestPoint(Vector2 position)
        {
            Vector2 c = centre;
            return new Vector2(Mathf.Clamp(position.x, c.x - size.x / 2, c.x + size.x / 2), Mathf.Clamp(position.y, c.y - size.y / 2, c.y + size.y / 2));
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 c = centre;
            return Math.Abs(point.x - c.x) <= size.x / 2 && Math.Abs(point.y - c.y) <= size.y / 2;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 d = centre - other.centre;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2;
        }

        /// <summary>
        /// Along the axis of least overlap, pointing away from the other box.
        /// </summary>
        internal Vector2 NormalAwayFrom(Collider2D other)
        {
            Vector2 d = centre - other.centre;
            float overlapX = (size.x + other.size.x) / 2 - Math.Abs(d.x);
            float overlapY = (size.y + other.size.y) / 2 - Math.Abs(d.y);
            return overlapX < overlapY ? new Vector2(d.x < 0 ? -1 : 1, 0) : new Vector2(0, d.y < 0 ? -1 : 1);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public ContactPoint2D[] contacts;

        internal Collision2D(Vector2 normal)
        {
            contacts = new[] { new ContactPoint2D { normal = normal } };
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first enabled collider of an active object on a layer in the mask that holds the point.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return OverlapPoint(point, layerMask, Colliders());
        }

        /// <summary>
        /// The same query over colliders gathered once, for many points in one frame.
        /// </summary>
        internal static Collider2D OverlapPoint(Vector2 point, int layerMask, List<Collider2D> colliders)
        {
            foreach (Collider2D collider in colliders)
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Contains(point))
                    return collider;
            }
            return null;
        }

        internal static List<Collider2D> Colliders()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject obj in Scene.Objects())
            {
                if (!obj.activeInHierarchy)
                    continue;
                foreach (Component component in obj.components)
                {
                    if (component is Collider2D collider && collider.enabled)
                        colliders.Add(collider);
                }
            }
            return colliders;
        }
    }
}
