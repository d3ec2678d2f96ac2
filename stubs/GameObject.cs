// Stand-in for Unity's UnityEngine.GameObject: a plain implementation so the game runs without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true, isPrefab, pending;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag set is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this(typeof(Transform), "New Game Object") { }
        public GameObject(string name) : this(typeof(Transform), name) { }
        public GameObject(string name, params Type[] components)
            : this(Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)) ? typeof(RectTransform) : typeof(Transform), name)
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        GameObject(Type transformType, string name)
        {
            m_Name = name;
            isPrefab = Engine.MakingPrefabs;
            pending = Engine.Building;
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            Attach(m_Transform);
            Engine.AllObjects.Add(this);
            if (!isPrefab) Engine.RootList.Add(this);
        }

        internal static GameObject Create(string name, Type transformType) => new GameObject(transformType, name);

        // Messages go only to scene objects that are not waiting for a scene build to end.
        internal bool CanMessage => !isPrefab && !pending && !destroyed;

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0, rc.m_Type1 })
                    if (r != null && !r.IsAbstract && !typeof(Transform).IsAssignableFrom(r) && GetComponent(r) == null)
                        AddComponent(r);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour b && CanMessage && activeInHierarchy) Engine.WakeOne(b);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in m_Transform.children)
            {
                T found = child.m_GameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            foreach (GameObject g in Engine.Subtree(this, true))
                foreach (Component c in g.components)
                    if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>
        /// The name is compared whole against each active scene object here. Unity's Find also
        /// reads a name containing '/' as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.SceneObjects(true))
                if (g.m_Name == name) return g;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Engine.SceneObjects(true))
                if (g.tag == tag) list.Add(g);
            return list.ToArray();
        }
    }
}
