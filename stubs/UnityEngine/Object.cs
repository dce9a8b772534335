// Stand-in for the Unity engine (not Unity; it draws nothing): objects, their lifetimes and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == follows the engine: a destroyed object equals null
    /// <summary>
    /// Imitates Unity's object identity, scene lookup, cloning and destruction over the host's
    /// Engine lists, with destroyed objects comparing equal to null.
    /// </summary>
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        public string name;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Clones a GameObject (or a component's object) with its children into the scene;
        // a public field that points inside the original points at the clone's counterpart
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var clones = new Dictionary<Object, Object>();
            GameObject clone = source.Clone(null, clones);
            foreach (var pair in clones)
            {
                for (Type type = pair.Key.GetType(); pair.Key is Component && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object obj && clones.TryGetValue(obj, out Object counterpart) ? counterpart : value);
                    }
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)clones[original];
        }

        // Removes a GameObject with its children at the end of the frame, or after t seconds
        public static void Destroy(Object obj, float t = 0.0f) => Engine.destroys.Add(((GameObject)obj, Time.time + t));

        // The active objects (or components) of the loaded scene
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, null)
        {
        }

        GameObject(string name, Transform parent)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (parent == null)
                Engine.roots.Add(this);
            else
                transform.parent = parent;
        }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, whereas Unity would also call OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // The host keeps a prefab out of the scene; Instantiate clones it in
        public GameObject MakePrefab()
        {
            Engine.roots.Remove(this);
            return this;
        }

        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => FindObjectsOfType<GameObject>().Where(o => o.tag == tag).ToArray();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity calls Awake on a newly added script, but this stub does not.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method of that name on each script of the object, as the engine's messages do
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName, value == null ? new object[0] : new[] { value });
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(name, parent) { tag = tag, activeSelf = activeSelf };
            clones[this] = copy;
            clones[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform, clones);
            return copy;
        }
    }
}
