// Stand-in for the Unity engine: the base object, with the engine's null semantics, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal string NameValue = "";
        internal bool Destroyed;

        public string name
        {
            get => this is Component component ? component.gameObject.NameValue : NameValue;
            set
            {
                if (this is Component component)
                {
                    component.gameObject.NameValue = value;
                }
                else
                {
                    NameValue = value;
                }
            }
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>A destroyed object compares equal to null, as in the engine; `is null` stays a plain reference test.</summary>
        public static bool operator ==(Object a, Object b)
        {
            var aNull = a is null || a.Destroyed;
            var bNull = b is null || b.Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o is not null && !o.Destroyed;

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Instantiate(original, null, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Instantiate(original, parent, position, rotation);

        /// <summary>Deferred to the end of the frame, or to `t` seconds of game time from now.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var gameObject in Engine.SceneObjects.Where(o => o.activeInHierarchy))
            {
                found.AddRange(gameObject.Components.OfType<T>());
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillNullSerializedFields(instance);
            return instance;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Stand-in: the scripts only name this namespace.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Stand-in: the scripts only name this namespace.</summary>
    public class SpriteAtlas : Object
    {
    }
}
