// Stand-in for the Unity engine: objects, components and the transform hierarchy, with Unity's
// names and plain behaviour. No rendering, no physics, no layout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only null gives false here; Unity also gives false for an object that has been destroyed,
    /// which this stub cannot do.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null);
        }

        /// <summary>
        /// Deep copy of a GameObject, its children and their components; references between
        /// components inside the copied tree point at the copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here, and any other Object fails the cast; Unity's
            // Instantiate also clones a component, copying its whole GameObject and returning the
            // matching component.
            var copy = ((GameObject)original).CopyTree(null, map);
            foreach (var pair in map) {
                if (pair.Value is Component component) {
                    for (var type = component.GetType(); type != typeof(Component); type = type.BaseType) {
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                            if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped)) {
                                field.SetValue(component, mapped);
                            }
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            Player.AddRoot(copy);
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Player.Keep(target as GameObject ?? ((Component)target).gameObject);
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;

        /// <summary>A RectTransform in the list takes the Transform's place.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (var type in components.Where(t => t != typeof(RectTransform))) {
                AddComponent(type);
            }
            Player.AddRoot(this);
        }

        private GameObject() {}

        public Transform transform { get; private set; }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active != value) {
                m_active = value;
                NotifyActiveChanged();
            }
        }

        internal void NotifyActiveChanged()
        {
            foreach (var component in GetComponentsInChildren<Component>(true)) {
                component.OnActiveChanged();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// What [RequireComponent] asks for is added first; a required transform is left to the
        /// scene, which builds UI objects with a RectTransform as Unity's UI does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (!typeof(Transform).IsAssignableFrom(require.m_Type0) && GetComponent(require.m_Type0) == null) {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            component.OnActiveChanged();
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            m_components.Add(component);
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Depth-first in child order; without includeInactive, objects not active in the
        /// hierarchy are skipped.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy) {
                found.AddRange(m_components.OfType<T>());
                foreach (var child in transform.m_children) {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject { name = name, m_active = m_active };
            map[this] = copy;
            foreach (var component in m_components) {
                // Components are copied member by member, so a list or array field is shared by
                // the original and the copy; Unity gives the clone new copies of serialized lists
                // and arrays.
                var componentCopy = (Component)component.Copy();
                map[component] = componentCopy;
                copy.Attach(componentCopy);
            }
            copy.transform = (Transform)map[transform];
            copy.transform.m_parent = parent;
            copy.transform.m_children = new List<Transform>();
            parent?.m_children.Add(copy.transform);
            foreach (var child in transform.m_children) {
                child.gameObject.CopyTree(copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal virtual void OnActiveChanged() {}
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only stores the value; Unity also sends OnEnable or OnDisable to
        /// the behaviour.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        /// <summary>
        /// A plain stored value: it does not follow the parent as Unity's world position does, and
        /// moving a parent leaves its children's positions as they were.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return m_parent; } }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        /// <summary>
        /// worldPositionStays is ignored, since positions here never depend on the parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (m_parent != null) {
                m_parent.m_children.Remove(this);
            }
            else {
                Player.RemoveRoot(gameObject);
            }
            m_parent = newParent;
            if (newParent != null) {
                newParent.m_children.Add(this);
            }
            else {
                Player.AddRoot(gameObject);
            }
            gameObject.NotifyActiveChanged();
        }

        public void SetAsLastSibling()
        {
            if (m_parent != null) {
                m_parent.m_children.Remove(this);
                m_parent.m_children.Add(this);
            }
        }
    }

    /// <summary>Positions are what the scene sets; no layout is computed.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }

        /// <summary>Centred on the pivot.</summary>
        public Rect rect {
            get { return new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class PropertyAttribute : Attribute {}

    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
