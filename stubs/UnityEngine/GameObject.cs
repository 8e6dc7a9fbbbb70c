// Stand-in for the Unity engine's GameObject: components, activation (which runs Awake) and
// SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        // Set on the prefabs that Resources holds: builds a new, inactive copy.
        internal Func<GameObject> builder;
        bool active_self = true;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf
        {
            get { return active_self; }
        }

        public bool activeInHierarchy
        {
            get { return active_self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            AwakeTree();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Activating runs Awake on the scripts that become active for the first time; deactivating
        /// stops the coroutines of every script below, as in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was_active = activeInHierarchy;
            active_self = value;
            if (!was_active)
            {
                AwakeTree();
            }
            else if (!value)
            {
                foreach (MonoBehaviour behaviour in Tree().SelectMany(go => go.components.OfType<MonoBehaviour>()))
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Tree().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Tree())
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Calls the named method, public or not, on each script of this object.
        /// </summary>
        public void SendMessage(string method_name, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(method_name, value);
            }
        }

        internal override void DestroyNow()
        {
            foreach (GameObject go in Tree().ToList())
            {
                foreach (Component component in go.components)
                {
                    (component as MonoBehaviour)?.StopAllCoroutines();
                    component.destroyed = true;
                }
                go.destroyed = true;
                all.Remove(go);
            }
            transform.parent = null;
        }
    }
}
