// Stand-in for the Unity engine's Transform: the parent and children, and the local and world
// position. A rotation is kept as a value only and does not move the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        Vector3 euler_angles;

        // As in Unity, each angle reads back between 0 and 360.
        public Vector3 localEulerAngles
        {
            get { return euler_angles; }
            set { euler_angles = new Vector3(Degrees(value.x), Degrees(value.y), Degrees(value.z)); }
        }

        static float Degrees(float angle)
        {
            return ((angle % 360) + 360) % 360;
        }

        /// <summary>
        /// Setting the parent keeps the world position, as in Unity.
        /// </summary>
        public Transform parent
        {
            get { return parent_transform; }
            set
            {
                Vector3 world_position = position;
                if (parent_transform != null)
                {
                    parent_transform.children.Remove(this);
                }
                parent_transform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world_position;
                gameObject.AwakeTree();
            }
        }

        public Vector3 lossyScale
        {
            get { return parent_transform == null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parent_transform == null)
                {
                    return localPosition;
                }
                return parent_transform.position + Vector3.Scale(parent_transform.lossyScale, localPosition);
            }
            set
            {
                if (parent_transform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parent_transform.lossyScale;
                Vector3 offset = value - parent_transform.position;
                localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        static float Divide(float value, float scale)
        {
            return scale == 0 ? 0 : value / scale;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
