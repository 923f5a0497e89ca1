// Stand-in for the Unity engine: game objects with their components, tag, layer and active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool IsAsset;
        internal bool SceneReady;
        private bool _activeSelf = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components)
        {
        }

        internal GameObject(string name, bool asset, params Type[] components)
        {
            NameValue = name;
            IsAsset = asset;
            var transformType = components != null && components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            transform = (Transform)Attach(transformType);
            if (!asset)
            {
                Engine.AddSceneObject(this);
            }
            foreach (var type in components ?? Type.EmptyTypes)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>True once the object is in the running scene, active, and not destroyed.</summary>
        internal bool IsLive => !IsAsset && SceneReady && !Destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.SyncHierarchy(this);
        }

        internal void SetActiveWithoutMessages(bool value)
        {
            _activeSelf = value;
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Bind(this);
            Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = Attach(type);
            Cloner.FillNullSerializedFields(component);
            Engine.ComponentCreated(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInParent<T>()
        {
            for (var current = transform; current is not null; current = current.parent)
            {
                var found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// This is a plain string comparison with no check that the tag is defined, unlike Unity,
        /// which reports an error for a tag missing from its tag list.
        /// </summary>
        public bool CompareTag(string otherTag) => tag == otherTag;
    }
}
