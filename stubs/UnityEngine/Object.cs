// Stand-in for the Unity engine's UnityEngine.Object: name, instance id, Instantiate and Destroy.
// As in Unity, a destroyed object compares equal to null.
namespace UnityEngine
{
    public class Object
    {
        static int next_instance_id;
        readonly int instance_id = ++next_instance_id;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return instance_id;
        }

        /// <summary>
        /// Builds a fresh copy of a prefab from Resources.Load and activates it, so its Awake has run
        /// before the copy is returned.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject copy = ((GameObject)original).builder();
            copy.SetActive(true);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return instance_id;
        }
    }
}
