// Stand-in for Unity's UnityEngine.Component and Behaviour (written for this project from Unity's public API; not Unity's code).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        /// <summary>
        /// A destroyed component still returns its GameObject here, and its Transform below,
        /// because destruction never clears m_GameObject. Unity throws a MissingReferenceException
        /// instead.
        /// </summary>
        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        // A component's name is its GameObject's name.
        internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null)
                {
                    Lifecycle.EnabledChanged(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }
}
