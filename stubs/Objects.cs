// Stand-in for Unity's object model: Object, GameObject, Component, MonoBehaviour and Transform, with
// only the members that the game's scripts and player/ use. A child is active only while its parent
// is, and its position is its parent's position plus its localPosition.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The first component of type T on an active object of the loaded scene.</summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Components.OfType<T>().FirstOrDefault(component => component.gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public Collider collider { get { return GetComponent<Collider>(); } }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>The components of type T on this object and the active objects under it.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Engine.Objects.Where(found => found.activeInHierarchy && found.transform.IsChildOf(transform))
                .SelectMany(found => found.components.OfType<T>()).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Components.Add(component);
            return component;
        }

        /// <summary>The active object of the loaded scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.Find(found => found.name == name && found.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public Collider collider { get { return gameObject.collider; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>True for this transform and every transform under it.</summary>
        public bool IsChildOf(Transform ancestor)
        {
            for (Transform found = this; found != null; found = found.parent)
                if (found == ancestor)
                    return true;
            return false;
        }
    }
}
