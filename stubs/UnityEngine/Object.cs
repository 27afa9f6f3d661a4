// Stand-in for Unity's UnityEngine.Object (written for this project from Unity's public API; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Set once the object is destroyed; == null is then true (Unity's "fake null").
        internal bool destroyed;
        private string m_Name = string.Empty;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? string.Empty; }

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            var o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate: Instantiate(original, parent) keeps local values (instantiateInWorldSpace false);
        // without a parent the copy is placed at the original's world position.
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, true);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        // ---- Destroy: at the end of the current frame (at once outside EngineLoop.Step).
        public static void Destroy(Object obj)
        {
            Lifecycle.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Lifecycle.DestroyNow(obj);
        }

        // ---- Searches over live scene objects whose GameObject is active in the hierarchy, as Unity's
        // FindObjectOfType does (inactive objects and prefab assets are not found).
        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Lifecycle.LiveComponents(type))
            {
                return c;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>(Lifecycle.LiveComponents(type));
            // The array has the requested element type, so "as Button[]" works on the result.
            var result = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = found[i];
            }
            return result;
        }
    }
}
