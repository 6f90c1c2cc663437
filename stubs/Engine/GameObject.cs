// Stand-in for Unity's GameObject: name, tag, layer, active state, components and children; the
// lifecycle messages its changes cause are sent by Engine (Engine.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Engine.SceneData _scene;
        internal bool _isAsset;
        internal int _order;
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Register(this);
            if (Array.IndexOf(components, typeof(RectTransform)) >= 0)
            {
                AddComponent(typeof(RectTransform));
            }
            else
            {
                AddComponent(typeof(Transform));
            }
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => (Transform)_components[0];

        public GameObject gameObject => this;

        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Scene scene => new Scene(transform.root.gameObject._scene);

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            if (value)
            {
                _activeSelf = true;
                Engine.OnHierarchyActivated(this);
            }
            else
            {
                Engine.OnHierarchyDeactivating(this);
                _activeSelf = false;
            }
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (required.m_Type0 != null && GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            if (type == typeof(RectTransform) && _components.Count > 0 && !(_components[0] is RectTransform))
            {
                // As in Unity, a RectTransform takes the place of the plain Transform.
                var rect = new RectTransform();
                rect._gameObject = this;
                rect.CopyFrom(transform);
                _components[0] = rect;
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(type) && _components.Count > 0)
            {
                return transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = this;
            _components.Add(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components)
            {
                if (c is T t && !c._destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform._children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && !c._destroyed)
                {
                    Engine.Invoke(mb, methodName, value == null ? null : new[] { value });
                }
            }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
