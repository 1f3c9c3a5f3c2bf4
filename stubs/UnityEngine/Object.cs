// Stand-in of the Unity engine, not the engine: objects, components and their hierarchy, as src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Clones the original's whole hierarchy as an active root: components are made anew, then their
        /// public and [SerializeField] fields are copied, pointing at the copies inside the hierarchy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject root = Copy(source, null, copies);
            foreach (var pair in copies.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every public or [SerializeField] field is copied, and any value other
                        // than an engine object or a list keeps the same instance. Unity copies
                        // only serializable types and gives the clone its own copy of a plain
                        // [Serializable] class value.
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                        {
                            field.SetValue(pair.Value, Copied(field.GetValue(pair.Key), copies));
                        }
                    }
                }
            }
            root.name = source.name + "(Clone)";
            // The clone is made active even when the original was inactive, while Unity gives the
            // clone the original's activeSelf.
            root.activeSelf = true;
            root.transform.position = position;
            root.transform.rotation = rotation;
            Host.Awake(root);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.parent = parent;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                copies[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (var child in source.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static object Copied(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object original && copies.ContainsKey(original))
            {
                return copies[original];
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType(), list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    if (copy.IsFixedSize) copy[i] = Copied(list[i], copies);
                    else copy.Add(Copied(list[i], copies));
                }
                return copy;
            }
            return value;
        }

        public static void Destroy(Object target)
        {
            // Destruction happens at once here and sends no OnDestroy, while Unity delays it to
            // the end of the frame. Because == is not overloaded, a reference to a destroyed
            // object still differs from null, unlike Unity, where it compares equal to null.
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            if (target is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                foreach (var child in gameObject.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                gameObject.components.ForEach(c => c.destroyed = true);
                Host.objects.Remove(gameObject);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Host.Awake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public void SetActive(bool value)
        {
            // Unity also sends OnEnable or OnDisable when the active state changes; this stub
            // sends neither and, on activation only, runs Awake for behaviours not yet awoken.
            activeSelf = value;
            if (value) Host.Awake(this);
        }

        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Host.Run(this, routine);
        }
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; rotation and scale are not applied to children.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }
    }
}
