// Stand-in for the Unity engine: Instantiate's copy of a prefab or object, with the engine's serialisation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> SerializedFieldCache = new Dictionary<Type, FieldInfo[]>();

        public static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            // Only components and game objects can be cloned here: any other Object, such as a
            // ScriptableObject, fails this cast and throws, whereas Unity's Instantiate copies it.
            var sourceObject = original is Component component ? component.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var root = CopyHierarchy(sourceObject, map);
            root.name = sourceObject.name + "(Clone)";
            foreach (var pair in map.Where(pair => pair.Key is Component && pair.Key is not Transform).ToList())
            {
                CopySerializedFields(pair.Key, pair.Value, map);
            }

            if (parent is not null)
            {
                root.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            Engine.Adopt(root, map.Values.OfType<Component>().OrderBy(c => c.CreationIndex));
            return (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true)
            {
                tag = source.tag,
                layer = source.layer
            };
            copy.SetActiveWithoutMessages(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sourceRect && copy.transform is RectTransform copyRect)
            {
                copyRect.sizeDelta = sourceRect.sizeDelta;
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.Components.Where(c => c is not Transform))
            {
                var componentCopy = copy.Attach(component.GetType());
                Engine.Number(componentCopy);
                map[component] = componentCopy;
            }
            foreach (var child in source.transform.Children)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        /// <summary>Serialised lists, strings and plain serialisable classes are never null on a live object.</summary>
        public static void FillNullSerializedFields(object target)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                var type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(target, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (IsList(type) || (IsPlainSerializable(type) && type.GetConstructor(Type.EmptyTypes) != null))
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            if (SerializedFieldCache.TryGetValue(type, out var cached))
            {
                return cached;
            }
            var fields = new List<FieldInfo>();
            for (var current = type; current != null && current != typeof(Object); current = current.BaseType)
            {
                fields.AddRange(current.GetFields(InstanceFields).Where(field =>
                    !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) &&
                    (field.IsPublic || field.IsDefined(typeof(SerializeField))) &&
                    IsSerializableType(field.FieldType)));
            }
            return SerializedFieldCache[type] = fields.ToArray();
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return IsSerializableType(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            return IsPlainSerializable(type);
        }

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsPlainSerializable(Type type) =>
            type.IsClass && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>References into the copied hierarchy point at the copies; lists and serialisable classes are deep-copied.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object unityObject:
                    return map.TryGetValue(unityObject, out var mapped) ? mapped : unityObject;
                case string:
                    return value;
                case Delegate call:
                    return call.Target is Object target && map.TryGetValue(target, out var newTarget)
                        ? Delegate.CreateDelegate(call.GetType(), newTarget, call.Method)
                        : call;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
            }
            var type = value.GetType();
            if (IsList(type))
            {
                var listCopy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            if (!IsPlainSerializable(type))
            {
                return value;
            }
            // Unlike Unity, which carries over only the serialised fields of a nested serialisable
            // class, this copies every instance field, including private, readonly and
            // NonSerialized ones, onto an object made without running its constructor or field
            // initialisers.
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            for (var current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (var field in current.GetFields(InstanceFields))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(value), map));
                }
            }
            return copy;
        }
    }
}
