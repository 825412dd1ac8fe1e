// Stands in for the Unity engine: its objects, components and transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Copy(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Copy(original, position, rotation, parent);
        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inWorld, gone;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            inWorld = true;
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>Active in a scene that is running: not a template, not destroyed.</summary>
        internal bool live => !gone && Root.inWorld && activeInHierarchy;
        GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake runs here, unlike Unity, which runs Awake at once on an active object. In
            // this stub Awake comes only from Engine.Wake, on load, copy or SetActive(true).
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var c in components) if (c is T t) return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            // Inactive children are searched too, unlike Unity's default, which skips components
            // on inactive objects.
            var t = GetComponent<T>();
            for (int i = 0; t == null && i < transform.children.Count; i++)
                t = transform.children[i].gameObject.GetComponentInChildren<T>();
            return t;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentT;
            set
            {
                if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
                parentT = value;
                if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
            }
        }

        /// <summary>The parent's position plus localPosition.</summary>
        public Vector3 position
        {
            // Only the parent's position is added; parent rotation and scale are ignored, unlike
            // Unity's world position.
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public void Rotate(Vector3 eulers) => localEulerAngles = localEulerAngles + eulers;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }
}
