// Stand-in for the Unity engine: the objects of a scene, their components and scripts, as the scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroying.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = (original as GameObject).Clone();
            copy.name = original.name + "(Clone)";
            Engine.Activate(copy.Scripts());
            return copy as T;
        }

        static bool Dead(Object obj) => obj is null || obj.destroyed;

        // A destroyed object equals null.
        public static bool operator ==(Object a, Object b) => a is null || b is null ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object obj ? this == obj : other is null && destroyed;

        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        /// <summary>
        /// A new object of the scene; a Transform type among components, such as RectTransform, becomes its transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.roots.Add(this);
            Type transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            foreach (Type type in components.Where(type => type != transformType).Prepend(transformType))
            {
                Add((Component)Activator.CreateInstance(type));
            }
        }

        public Transform transform => (Transform)components[0];

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(Scripts());
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// This object's components first, then those of its active children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(obj => obj.components.OfType<T>()).ToArray();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        /// <summary>
        /// The first active object of the scene with that name, else null.
        /// </summary>
        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(obj => obj.name == name);

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf))
            {
                foreach (GameObject obj in child.gameObject.Tree())
                {
                    yield return obj;
                }
            }
        }

        internal List<MonoBehaviour> Scripts() => Tree().SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();

        Component Add(Component component)
        {
            Attach(component);
            if (component is MonoBehaviour script)
            {
                Engine.Activate(new List<MonoBehaviour> { script });
            }
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component component in components)
            {
                copy.Attach(component.Clone());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Marks this object, its components and all its children destroyed.
        /// </summary>
        internal void Kill()
        {
            destroyed = true;
            components.ForEach(component => component.destroyed = true);
            transform.children.ForEach(child => child.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// A direct child with that name, active or not.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(child => child.name == n);

        public void SetParent(Transform p)
        {
            Detach();
            parent = p;
            if (p == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                p.children.Add(this);
            }
        }

        internal void Detach()
        {
            if (parent == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
        }

        internal override Component Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the coroutine to its first yield now; it ends when this object is destroyed or deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Calls the method, private or not, time seconds of game time later.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add((this, methodName, Engine.time + time));
        }

        /// <summary>
        /// Calls the message method of that name, private or not, when the script has one.
        /// </summary>
        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Engine.Try(() => method.Invoke(this, null));
            }
        }

        /// <summary>
        /// A new script with the public fields copied, as Unity serialises them.
        /// </summary>
        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(GetType());
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                field.SetValue(copy, field.GetValue(this));
            }
            return copy;
        }
    }
}
