// Stand-in for the Unity engine (UnityEngine): objects, components, the hierarchy and
// Instantiate. Not Unity: only what the game's scripts call, written from those calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(source, parent, map);
            foreach (var pair in map)
            {
                if (pair.Value is Component component && !(component is Transform))
                {
                    Remap(component, map);
                }
            }
            Host.Awaken();
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the source's name, whereas Unity names the root copy after the
            // original with "(Clone)" added.
            var copy = new GameObject(source.name, parent) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
                if (clone is MonoBehaviour behaviour) Host.Register(behaviour);
                if (clone is Collider2D collider) Host.Register(collider);
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // Points every reference into the original tree at its copy; lists and dictionaries get
        // their own copies so that no two objects share state.
        static void Remap(Component component, Dictionary<object, object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is IList list && !(value is Array))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list) copy.Add(item != null && map.TryGetValue(item, out object mapped) ? mapped : item);
                        field.SetValue(component, copy);
                    }
                    else if (value is IDictionary dictionary)
                    {
                        field.SetValue(component, Activator.CreateInstance(value.GetType(), value));
                    }
                    else if (value != null && map.TryGetValue(value, out object mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }
            if (component is MonoBehaviour behaviour) behaviour.ResetLifecycle();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, while Unity's constructor gives a plain
            // Transform and takes no parent.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            transform.SetParent(parent);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive == activeInHierarchy) return;
            foreach (GameObject g in transform.Walk())
            {
                if (!g.activeInHierarchy && value) continue;
                foreach (Component c in g.components)
                {
                    if (value && c is Animator animator) animator.Clear();
                    if (!value && c is MonoBehaviour behaviour) behaviour.StopAllCoroutines();
                }
            }
            if (value) Host.Awaken();
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is Collider2D collider) Host.Register(collider);
            if (component is MonoBehaviour behaviour)
            {
                Host.Register(behaviour);
                Host.Awaken();
            }
            return component;
        }

        public IEnumerable<Component> Components => components;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is only the sum of local positions up the parent chain, so parent
            // scale and rotation are ignored, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? Host.roots.IndexOf(gameObject) : parent.children.IndexOf(this);

        public void SetAsLastSibling()
        {
            // A root object keeps its place in the roots list here, whereas Unity also moves root
            // objects to the end of the scene's order.
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        public void SetParent(Transform newParent)
        {
            // Only localPosition is kept, so the world position shifts with the new parent;
            // Unity's one-argument SetParent keeps the world position instead.
            if (parent != null) parent.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else Host.roots.Add(gameObject);
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        // Children are read live by index, so children added during the loop are visited too.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        internal IEnumerable<GameObject> Walk()
        {
            yield return gameObject;
            foreach (Transform child in children.ToArray())
            {
                foreach (GameObject g in child.Walk()) yield return g;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
