// Stand-in for a prefab the game's data ships (Unity keeps it as a scene-like asset file). Here such a prefab, under the
// Resources root with the extension .prefab, is JSON: each key of an object names a component type (its value: the
// component's serialized field values: text, enum names, lists and objects of them) or else a child object (its value:
// the same again). A field that holds an object of the prefab gives that object's path ("" the prefab itself, "A/B"
// the child B of its child A). Whatever a component needs beyond that is wired as on any placeholder (see
// PlaceholderWiring), a field taking the child of its name that the file ships.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        internal static void Apply(GameObject root, string file)
        {
            var references = new List<Action>();
            using (var document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                Build(root, root, document.RootElement, references);
            }
            foreach (var setReference in references) setReference();
        }

        static void Build(GameObject root, GameObject go, JsonElement element, List<Action> references)
        {
            foreach (var property in element.EnumerateObject())
            {
                var type = ComponentType(property.Name);
                if (type == null)
                {
                    var child = PlaceholderWiring.NewChild(go, property.Name);
                    child.m_Shipped = true;
                    Build(root, child, property.Value, references);
                    continue;
                }
                var component = go.GetComponentNoAdd(type) ?? PlaceholderWiring.AddWired(go, type);
                Fill(root, component, property.Value, references);
            }
        }

        static Type ComponentType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        static void Fill(GameObject root, object target, JsonElement element, List<Action> references)
        {
            foreach (var property in element.EnumerateObject())
            {
                FieldInfo field = null;
                for (var t = target.GetType(); field == null && t != null; t = t.BaseType)
                    field = t.GetField(property.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (field == null) throw new ArgumentException(target.GetType().Name + " has no field " + property.Name);
                if (typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    string path = property.Value.GetString();
                    references.Add(() => field.SetValue(target, Find(root, path, field.FieldType)));
                }
                else
                {
                    field.SetValue(target, Value(root, property.Value, field.FieldType, references));
                }
            }
        }

        static object Value(GameObject root, JsonElement element, Type type, List<Action> references)
        {
            if (type == typeof(string)) return element.GetString();
            if (type.IsEnum) return Enum.Parse(type, element.GetString());
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in element.EnumerateArray()) list.Add(Value(root, item, type.GetGenericArguments()[0], references));
                return list;
            }
            var value = ObjectCloner.NewInstance(type);
            Fill(root, value, element, references);
            return value;
        }

        static Object Find(GameObject root, string path, Type type)
        {
            var at = root.transform;
            foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                at = at.Find(name);
            return type == typeof(GameObject) ? (Object)at.gameObject : at.gameObject.GetComponentNoAdd(type);
        }
    }
}
