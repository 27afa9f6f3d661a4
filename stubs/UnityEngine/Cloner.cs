// Stand-in for Unity's Instantiate copy and its serialized-field rules (written for this project from
// Unity's documented behaviour; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Which fields Unity serializes: instance fields that are public or [SerializeField], not
    // [NonSerialized], not readonly; of a type Unity can store.
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.ContainsGenericParameters;
        }

        internal static bool IsSerializableType(Type t)
        {
            // Every struct passes here, while Unity stores only its built-in structs and structs
            // marked [Serializable], leaving other struct fields as the constructor made them.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // An array or list of arrays or lists passes here too (int[][] has element type
                // int[], rank 1), though Unity does not serialize nested containers and leaves
                // such a field as constructed.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            return IsSerializableClass(t);
        }

        internal static object Create(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var srcGo = original as GameObject;
            if (srcGo == null && original is Component)
            {
                srcGo = ((Component)original).gameObject;
            }
            if (srcGo == null)
            {
                // An asset (Sprite, TextAsset, ...): a copy of the object itself.
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CopyTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            root.isCopyRoot = true;
            foreach (var pair in pairs)
            {
                foreach (var f in Serialization.Fields(pair.Key.GetType()))
                {
                    if (Serialization.IsSerializableType(f.FieldType))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map, 0));
                    }
                }
            }

            var src = srcGo.transform;
            var dst = root.transform;
            if (parent == null || worldPositionStays)
            {
                dst.Attach(parent);
                dst.position = src.position;
                dst.rotation = src.rotation;
            }
            else
            {
                dst.Attach(parent);
            }
            if (!root.isAsset && root.activeInHierarchy)
            {
                Lifecycle.BecameActive(root);
            }
            return original is GameObject ? root : map[original];
        }

        // Copies the object, its components (new instances, enabled state) and its children; no messages yet.
        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var srcT = src.transform;
            var dst = new GameObject(src.name, false, src.isPlaceholder, srcT is RectTransform);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            var dstT = dst.transform;
            dstT.m_LocalPosition = srcT.m_LocalPosition;
            dstT.m_LocalRotation = srcT.m_LocalRotation;
            dstT.m_LocalScale = srcT.m_LocalScale;
            if (srcT is RectTransform)
            {
                ((RectTransform)dstT).m_Size = ((RectTransform)srcT).m_Size;
            }
            map[src] = dst;
            map[srcT] = dstT;
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(nc);
                var b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)nc).m_Enabled = b.m_Enabled;
                }
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in srcT.children.ToArray())
            {
                if (!child.destroyed)
                {
                    CopyTree(child.gameObject, map, pairs).transform.Attach(dstT);
                }
            }
            return dst;
        }

        // Engine objects inside the copied hierarchy are remapped to their copies; arrays, lists and
        // [Serializable] classes are copied by value, as Unity's serialization does.
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                // A null stays null here, whereas Unity's serializer gives a null array, list or
                // [Serializable] class field an empty or new instance in the copy.
                return null;
            }
            var uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            var t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (t.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    arr.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                }
                return arr;
            }
            if (Serialization.IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            var copy = Serialization.Create(t);
            foreach (var f in Serialization.Fields(t))
            {
                if (Serialization.IsSerializableType(f.FieldType))
                {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                }
            }
            return copy;
        }
    }
}
