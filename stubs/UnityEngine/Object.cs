// Stand-in for the Unity engine: objects, components, the transform hierarchy and coroutine handles,
// with only the members that the game's scripts and the host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Takes only a GameObject and no delay, while Unity's Destroy accepts any Object and an
    /// optional delay in seconds.
    /// </summary>
    public class Object {
        public string name;
        internal bool m_destroyed;

        internal Object Clone() {
            return (Object)MemberwiseClone();
        }

        public static implicit operator bool(Object obj) {
            return !(obj is null) && !obj.m_destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object {
            return Engine.Instantiate(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            T copy = Engine.Instantiate(original);
            var transform = (copy as GameObject ?? (copy as Component).gameObject).transform;
            transform.position = position;
            // Sets localRotation, where Unity's Instantiate sets the world rotation; the two
            // differ for a copy under a rotated parent.
            transform.localRotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject obj) {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(GameObject target) {
            target.m_keep = true;
        }

        public static T FindObjectOfType<T>() where T : Component {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Component {
            return Engine.s_live.SelectMany(g => g.m_components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object {
        internal List<Component> m_components = new List<Component>();
        internal bool m_live, m_dying, m_keep, m_prefab;
        public int layer;

        /// <summary>
        /// Made by the host while it builds a scene; the scene's objects go live together once it is built.
        /// </summary>
        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
            Engine.s_pending.Add(this);
        }

        public Transform transform {
            get { return (Transform)m_components[0]; }
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            Engine.EmptyArrays(component);
            m_components.Add(component);
            if (m_live) {
                Engine.Call(component, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public void SendMessage(string methodName) {
            foreach (var component in m_components.ToArray()) {
                Engine.Call(component, methodName);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// World position is only the sum of the parents' local positions, ignoring their rotation
        /// and scale, unlike Unity, where a parent's rotation and scale also place its children.
        /// </summary>
        public Vector3 position {
            get { return m_parent is null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent is null ? value : value - m_parent.position; }
        }

        public void SetParent(Transform parent) {
            var world = position;
            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Component {
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) {
            if (routine != null) {
                routine.m_done = true;
            }
        }
    }

    public sealed class Coroutine {
        internal IEnumerator m_routine;
        internal MonoBehaviour m_owner;
        internal bool m_done;
        internal object m_wait;
        internal int m_frame;
        internal double m_until;
    }

    public sealed class WaitForSeconds {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame {
    }
}
