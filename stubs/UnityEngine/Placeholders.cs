// Stand-in only: no prefab or art is on disk, so loads give blank placeholders (not Unity's code).
//
// A placeholder GameObject stands in for a prefab (or a part of one). It carries a RectTransform and:
//  - answers GetComponent for a component it lacks by adding that component;
//  - Transform.Find makes a named child it lacks;
//  - when a component is added to it, the fields Unity would fill from the prefab (public or
//    [SerializeField] fields, not [HideInInspector]) that are still empty are filled, all of them
//    (children's too) before the first Awake:
//    GameObject / Transform / component fields with the child named after the field (a part of the
//    prefab's layout, see Layouts) or else a placeholder child named after the field
//    (carrying the declared component; a component of that type already on this object or a
//    placeholder ancestor within the same copy is reused instead), Sprite / AudioClip / Texture fields with a blank asset
//    named after the field; strings become "", arrays and lists empty, [Serializable] classes new.
//    Children are made at most MaxDepth levels below the placeholder root.
// Copies of a placeholder made by Instantiate are placeholders too, each its own root (a pooled item
// made from a template gets its own parts, not its pool's).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        private const int MaxDepth = 6;

        private static readonly Dictionary<Type, Type> concreteCache = new Dictionary<Type, Type>();
        private static readonly Dictionary<string, Type> byNameCache = new Dictionary<string, Type>();

        internal static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true, true, true);
        }

        internal static GameObject CreateChild(GameObject parent, string name)
        {
            var child = new GameObject(name, parent.isAsset, true, true);
            child.transform.Attach(parent.transform);
            return child;
        }

        private static int Depth(GameObject go)
        {
            int depth = 0;
            for (var t = go.transform; !t.m_GameObject.isCopyRoot && t.m_Parent != null && t.m_Parent.m_GameObject.isPlaceholder; t = t.m_Parent)
            {
                depth++;
            }
            return depth;
        }

        internal static void Fill(Component component, List<GameObject> made)
        {
            var go = component.gameObject;
            foreach (var f in Serialization.Fields(component.GetType()))
            {
                var ft = f.FieldType;
                var current = f.GetValue(component);
                var currentObject = current as Object;
                if (!ReferenceEquals(currentObject, null) ? !Object.IsNull(currentObject) : current != null)
                {
                    continue;
                }
                object value = null;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (!f.IsDefined(typeof(HideInInspector), true))
                    {
                        value = MakeReference(go, ft, FieldName(f.Name), made);
                    }
                }
                else if (ft == typeof(string))
                {
                    value = string.Empty;
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1)
                {
                    value = Array.CreateInstance(ft.GetElementType(), 0);
                }
                else if (Serialization.IsList(ft) || Serialization.IsSerializableClass(ft))
                {
                    value = Serialization.Create(ft);
                }
                if (value != null)
                {
                    f.SetValue(component, value);
                }
            }
        }

        private static string FieldName(string field)
        {
            return field.StartsWith("m_", StringComparison.Ordinal) && field.Length > 2 ? field.Substring(2) : field;
        }

        // A blank Sprite / AudioClip / Texture named so; null for other types.
        internal static Object BlankArt(Type type, string name)
        {
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = name };
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D { name = name };
            }
            return null;
        }

        // The part itself, its transform, or its component of that type.
        internal static Object PartAs(Transform part, Type type)
        {
            return type == typeof(GameObject) ? part.m_GameObject : typeof(Transform).IsAssignableFrom(type) ? part : part.m_GameObject.FindOrPlaceholder(type);
        }

        private static Object MakeReference(GameObject owner, Type type, string name, List<GameObject> made)
        {
            var art = BlankArt(type, name);
            if (art != null)
            {
                return art;
            }
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            foreach (var child in owner.transform.children)
            {
                if (!child.destroyed && child.name == name)
                {
                    // A part of the prefab's layout named after the field.
                    return PartAs(child, type);
                }
            }
            bool roomForChild = Depth(owner) + 1 <= MaxDepth;
            if (type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type))
            {
                var child = roomForChild ? MadeChild(owner, name, made) : null;
                return child == null ? null : type == typeof(GameObject) ? (Object)child : child.transform;
            }
            var concrete = ConcreteComponentType(type);
            if (concrete == null)
            {
                return null;
            }
            for (var g = owner; g != null; g = g.transform.m_Parent != null ? g.transform.m_Parent.m_GameObject : null)
            {
                var existing = g.FindComponent(type);
                if (existing != null)
                {
                    return existing;
                }
                if (!g.isPlaceholder || g.isCopyRoot)
                {
                    break;
                }
            }
            return roomForChild ? MadeChild(owner, name, made).AddUnwoken(concrete, made) : null;
        }

        private static GameObject MadeChild(GameObject owner, string name, List<GameObject> made)
        {
            var child = CreateChild(owner, name);
            made.Add(child);
            return child;
        }

        // The component type a placeholder adds when asked for type: the type itself, or for an abstract
        // type its only concrete subclass (none when there are several). Transforms, interfaces and the
        // bare base classes are never added.
        internal static Type ConcreteComponentType(Type type)
        {
            if (type.IsInterface || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type)
                || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type.ContainsGenericParameters)
            {
                return null;
            }
            if (!type.IsAbstract)
            {
                return type;
            }
            Type result;
            if (!concreteCache.TryGetValue(type, out result))
            {
                foreach (var t in ComponentTypes())
                {
                    if (!t.IsAbstract && type.IsAssignableFrom(t))
                    {
                        if (result != null)
                        {
                            result = null;
                            break;
                        }
                        result = t;
                    }
                }
                concreteCache[type] = result;
            }
            return result;
        }

        // GetComponent("ScrollRect"): the component class with that name.
        internal static Type ComponentTypeByName(string name)
        {
            Type result;
            if (!byNameCache.TryGetValue(name, out result))
            {
                foreach (var t in ComponentTypes())
                {
                    if (t.Name == name)
                    {
                        result = t;
                        break;
                    }
                }
                byNameCache[name] = result;
            }
            return result;
        }

        private static IEnumerable<Type> ComponentTypes()
        {
            var engine = typeof(Component).Assembly;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm != engine && !References(asm, engine))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (var t in types)
                {
                    if (t != null && typeof(Component).IsAssignableFrom(t))
                    {
                        yield return t;
                    }
                }
            }
        }

        private static bool References(Assembly asm, Assembly engine)
        {
            var engineName = engine.GetName().Name;
            foreach (var r in asm.GetReferencedAssemblies())
            {
                if (r.Name == engineName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
