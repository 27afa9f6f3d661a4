// Stand-in only: the layout of a prefab that is not on disk (not Unity's code).
//
// dataPath/Layouts/<asset name>.json lists just the parts of the prefab that the game's code looks up
// (a child by index or name, an element of a serialized array, a component on a part), in its plainest form:
//   {"<path>": {"<Component>": {"<field>": <value>, ...}, ...}, ...}
// "" is the prefab's root, "a/b" a part under a; parts are made in the file's order, so GetChild follows it;
// "active": false in place of a component leaves the part inactive in the prefab.
// A field value is read as JSON, except for engine-object fields: a number N on an array field makes the
// parts <field>0 .. <field>N-1 under the part (carrying the element component), and a string names blank
// art (Sprite, AudioClip, Texture) or the part at that path under the part ("/<path>": under the prefab's
// root). What the file leaves out stays a blank placeholder (see Placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Layouts
    {
        internal static void Apply(GameObject prefab)
        {
            var file = Path.Combine(Application.dataPath, "Layouts", prefab.name + ".json");
            if (!File.Exists(file))
            {
                return;
            }
            var parts = JObject.Parse(File.ReadAllText(file)).Properties();
            foreach (var part in parts)
            {
                prefab.transform.Find(part.Name);
            }
            var made = new List<GameObject>();
            foreach (var part in parts)
            {
                var go = prefab.transform.Find(part.Name).gameObject;
                foreach (var c in ((JObject)part.Value).Properties())
                {
                    if (c.Name == "active")
                    {
                        go.m_ActiveSelf = (bool)c.Value;
                        continue;
                    }
                    var type = Placeholders.ComponentTypeByName(c.Name);
                    if (type == null)
                    {
                        throw new InvalidOperationException("Layout " + file + ": no component " + c.Name);
                    }
                    var component = go.FindComponent(type) ?? go.AddUnwoken(type, made);
                    foreach (var value in ((JObject)c.Value).Properties())
                    {
                        Set(component, value.Name, value.Value);
                    }
                }
            }
        }

        private static void Set(Component component, string name, JToken value)
        {
            var type = component.GetType();
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var property = field == null ? type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public) : null;
            if (field == null && property == null)
            {
                throw new InvalidOperationException("Layout: " + type.Name + " has no field " + name);
            }
            var memberType = field != null ? field.FieldType : property.PropertyType;
            object result;
            if (memberType.IsArray && typeof(Object).IsAssignableFrom(memberType.GetElementType()) && value.Type == JTokenType.Integer)
            {
                var elements = Array.CreateInstance(memberType.GetElementType(), (int)value);
                for (int i = 0; i < elements.Length; i++)
                {
                    elements.SetValue(Reference(component.gameObject, memberType.GetElementType(), name + i), i);
                }
                result = elements;
            }
            else if (typeof(Object).IsAssignableFrom(memberType) && value.Type == JTokenType.String)
            {
                result = Reference(component.gameObject, memberType, (string)value);
            }
            else
            {
                result = value.ToObject(memberType);
            }
            if (field != null)
            {
                field.SetValue(component, result);
            }
            else
            {
                property.SetValue(component, result);
            }
        }

        // Blank art named so, or the part at that path under the owner or, for "/<path>", under the prefab's root
        // (its component of the given type).
        private static Object Reference(GameObject owner, Type type, string name)
        {
            var art = Placeholders.BlankArt(type, name);
            if (art != null)
            {
                return art;
            }
            var from = owner.transform;
            while (name.StartsWith("/") && from.m_Parent != null)
            {
                from = from.m_Parent;
            }
            return Placeholders.PartAs(from.Find(name), type);
        }
    }
}
