// Stand-in for the Unity engine: the hierarchy of scene objects and their UI placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Objects without a parent, in creation order.
        /// </summary>
        internal static readonly List<Transform> roots = new List<Transform>();

        readonly List<Transform> children = new List<Transform>();
        Transform parentRef;

        public Vector3 localPosition;

        public Transform parent => parentRef;

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// worldPositionStays is ignored here and localPosition never changes, unlike Unity, which
        /// adjusts the local position when it is true so that the world position stays the same.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Attach(p);
            PlayerLoop.Awaken(gameObject);
        }

        internal void Attach(Transform p)
        {
            Siblings.Remove(this);
            parentRef = p;
            Siblings.Add(this);
        }

        internal List<Transform> Siblings => parentRef == null ? roots : parentRef.children;

        public void SetSiblingIndex(int index)
        {
            Siblings.Remove(this);
            Siblings.Insert(Math.Clamp(index, 0, Siblings.Count), this);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }
}
