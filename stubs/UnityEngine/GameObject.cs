// Stand-in for Unity's UnityEngine.GameObject (written for this project from Unity's public API; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        // A prefab or other loaded asset: not part of the scene, receives no messages, is not found by searches.
        internal bool isAsset;
        // Stands in for a prefab (or a part of one) that is not on disk; see Placeholders.
        internal bool isPlaceholder;
        // Made by Instantiate: a placeholder copy is its own prefab root (see Placeholders).
        internal bool isCopyRoot;
        private int m_Layer;
        private string m_Tag = "Untagged";
        private readonly Transform m_Transform;

        public GameObject(string name) : this(name, false, false, false)
        {
        }

        internal GameObject(string name, bool asset, bool placeholder, bool rectTransform)
        {
            this.name = name;
            isAsset = asset;
            isPlaceholder = placeholder;
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (!asset)
            {
                Lifecycle.sceneObjects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf)
                {
                    return false;
                }
                var parent = m_Transform.m_Parent;
                return parent == null || parent.m_GameObject.activeInHierarchy;
            }
        }

        public int layer
        {
            get { return m_Layer; }
            // This stub stores any int. Unity accepts only layers 0 to 31 and logs an error for
            // any other value.
            set { m_Layer = value; }
        }

        public string tag
        {
            get { return m_Tag; }
            // This stub accepts any string, even a tag that is not defined. Unity throws a
            // UnityException for an undefined tag.
            set { m_Tag = value; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            Lifecycle.ActiveChanged(this, wasActive);
        }

        // ---- Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform))
                {
                    return m_Transform;
                }
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            // This stub adds no types named by [RequireComponent] and does not check
            // [DisallowMultipleComponent]. Unity adds the required components first and refuses a
            // second copy of a disallowed one.
            var made = new List<GameObject>();
            var c = AddUnwoken(componentType, made);
            if (!isAsset && activeInHierarchy)
            {
                // As after loading a prefab: every field is filled before the first Awake.
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Lifecycle.Wake(mb);
                }
                foreach (var child in made)
                {
                    if (!child.destroyed && child.activeInHierarchy)
                    {
                        Lifecycle.BecameActive(child);
                    }
                }
            }
            return c;
        }

        // Adds the component (a placeholder fills its fields, making children into made) without messages.
        internal Component AddUnwoken(Type componentType, List<GameObject> made)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (isPlaceholder)
            {
                Placeholders.Fill(c, made);
            }
            return c;
        }

        // Adds the component to the list without any message (used by AddComponent and Instantiate).
        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !isAsset)
            {
                Lifecycle.behaviours.Add(mb);
            }
        }

        internal Component FindComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // A placeholder answers for a component it lacks by adding it (see Placeholders).
        internal Component FindOrPlaceholder(Type type)
        {
            var c = FindComponent(type);
            if (c == null && isPlaceholder)
            {
                var concrete = Placeholders.ConcreteComponentType(type);
                if (concrete != null)
                {
                    c = AddComponent(concrete);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)FindOrPlaceholder(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return FindOrPlaceholder(type);
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components)
            {
                if (!c.destroyed && c.GetType().Name == type)
                {
                    return c;
                }
            }
            if (isPlaceholder)
            {
                var t = Placeholders.ComponentTypeByName(type);
                if (t != null)
                {
                    return FindOrPlaceholder(t);
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = FindInChildren(typeof(T), includeInactive);
            if (found == null && isPlaceholder)
            {
                found = FindOrPlaceholder(typeof(T));
            }
            return (T)(object)found;
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            var own = FindComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (var child in m_Transform.children)
            {
                var c = child.m_GameObject.FindInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var c in components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (var child in m_Transform.children)
            {
                child.m_GameObject.CollectInChildren(list, includeInactive);
            }
        }

        // Active scene objects by name; a "/" path goes from a root object down through direct children.
        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') < 0)
            {
                foreach (var go in Lifecycle.sceneObjects)
                {
                    if (!go.destroyed && go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in Lifecycle.sceneObjects)
            {
                if (go.destroyed || go.m_Transform.m_Parent != null || go.name != rootName)
                {
                    continue;
                }
                var t = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
                if (t != null && t.m_GameObject.activeInHierarchy)
                {
                    return t.m_GameObject;
                }
            }
            return null;
        }
    }
}
