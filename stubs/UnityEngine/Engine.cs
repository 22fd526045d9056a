// Stand-in for the Unity engine: the frame loop, coroutines, scene loading, instantiation and the
// serialized fields that the host sets. Not part of Unity's API; the host (example/, tests/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        /// <summary>
        /// The build list: scene names in index order, each with the code that creates its objects.
        /// </summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        /// <summary>
        /// Where the lines of what a player would see or hear go.
        /// </summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool HasQuit;

        internal static List<GameObject> s_live = new List<GameObject>();
        internal static List<GameObject> s_pending = new List<GameObject>();
        internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysBefore = new HashSet<KeyCode>();
        internal static int s_frame, s_scene = -1, s_sceneToLoad = -1;
        internal static double s_time;
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static List<GameObject> s_dying = new List<GameObject>();
        private static List<Coroutine> s_coroutines = new List<Coroutine>();
        private static bool s_endOfFrame;
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags c_declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The keys held from the next frame on.
        /// </summary>
        public static void Hold(params KeyCode[] keys) {
            s_held = new HashSet<KeyCode>(keys);
        }

        /// <summary>
        /// Keeps an object that the host builds out of the scene, as a prefab.
        /// </summary>
        public static GameObject Prefab(GameObject prefab) {
            prefab.m_prefab = true;
            return prefab;
        }

        /// <summary>
        /// Sets a serialized field by name, private ones of base classes too.
        /// </summary>
        public static T Set<T>(this T target, string field, object value) where T : Component {
            Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);
            return target;
        }

        /// <summary>
        /// Ends every object and coroutine and starts the clock, keys, random numbers and build list anew.
        /// </summary>
        public static void Reset() {
            s_dying.AddRange(s_live);
            Finish(false);
            s_pending.Clear();
            s_coroutines.Clear();
            Scenes.Clear();
            s_held.Clear();
            s_keys.Clear();
            s_frame = 0;
            s_time = 0;
            s_scene = s_sceneToLoad = -1;
            HasQuit = false;
            Random.s_random = new System.Random(1);
        }

        public static void Frame() {
            s_frame++;
            s_time = s_frame * (double)Time.deltaTime;
            s_keysBefore = s_keys;
            s_keys = new HashSet<KeyCode>(s_held);
            if (s_sceneToLoad >= 0) {
                LoadScene();
            }
            ForEachBehaviour("Start");
            ForEachBehaviour("Update");
            RunCoroutines();
            foreach (var animator in Living().OfType<Animator>()) {
                animator.Advance();
            }
            ForEachBehaviour("LateUpdate");
            s_endOfFrame = true;
            RunCoroutines();
            s_endOfFrame = false;
            Finish(true);
        }

        internal static void Print(string line) {
            Output($"{s_time:0.00} {line}");
        }

        internal static void Call(Component target, string method) {
            var key = (target.GetType(), method);
            if (!s_methods.TryGetValue(key, out var info)) {
                for (var type = key.Item1; info == null && type != typeof(Component); type = type.BaseType) {
                    info = type.GetMethod(method, c_declared, null, Type.EmptyTypes, null);
                }
                s_methods[key] = info;
            }
            try {
                info?.Invoke(target, null);
            }
            catch (TargetInvocationException e) {
                Print($"error: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var coroutine = new Coroutine { m_owner = owner, m_routine = routine };
            s_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static T Instantiate<T>(T original) where T : Object {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject ?? (original as Component).gameObject, map);
            copy.transform.m_parent = null;
            var objects = Tree(copy).ToList();
            foreach (var component in objects.SelectMany(g => g.m_components)) {
                foreach (var field in Fields(component.GetType())) {
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped)) {
                        field.SetValue(component, mapped);
                    }
                }
            }
            Print($"instantiate {copy.name}");
            Activate(objects);
            return (T)map[original];
        }

        internal static void Destroy(GameObject target) {
            foreach (var g in Tree(target)) {
                g.m_dying = true;
                s_dying.Add(g);
            }
        }

        internal static void EmptyArrays(Component component) {
            foreach (var field in Fields(component.GetType())) {
                if (field.FieldType.IsArray && field.IsDefined(typeof(SerializeField)) && field.GetValue(component) == null) {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type) {
            for (; type != typeof(Object); type = type.BaseType) {
                foreach (var field in type.GetFields(c_declared)) {
                    yield return field;
                }
            }
        }

        private static IEnumerable<GameObject> Tree(GameObject root) {
            return root.transform.m_children.SelectMany(child => Tree(child.gameObject)).Prepend(root);
        }

        private static GameObject Root(GameObject g) {
            return g.transform.m_parent is null ? g : Root(g.transform.m_parent.gameObject);
        }

        private static List<Component> Living() {
            return s_live.Where(g => !g.m_dying).SelectMany(g => g.m_components).ToList();
        }

        private static void ForEachBehaviour(string method) {
            foreach (var behaviour in Living().OfType<MonoBehaviour>()) {
                // Whether a behaviour is enabled is not checked here, whereas Unity skips Start,
                // Update and LateUpdate on a disabled MonoBehaviour.
                if (behaviour.gameObject.m_dying || behaviour.m_started != (method != "Start")) continue;
                behaviour.m_started = true;
                Call(behaviour, method);
            }
        }

        private static void RunCoroutines() {
            foreach (var c in s_coroutines.ToList()) {
                if (c.m_done || c.m_owner.gameObject.m_dying) {
                    c.m_done = true;
                    s_coroutines.Remove(c);
                    continue;
                }
                bool ready = c.m_wait is WaitForSeconds ? s_time >= c.m_until - 1e-6
                    : c.m_wait is Coroutine inner ? inner.m_done
                    : s_frame >= c.m_frame;
                if (ready && c.m_wait is WaitForEndOfFrame == s_endOfFrame) {
                    Step(c);
                }
            }
        }

        private static void Step(Coroutine c) {
            try {
                if (c.m_done || c.m_owner.gameObject.m_dying || !c.m_routine.MoveNext()) {
                    c.m_done = true;
                    return;
                }
            }
            catch (Exception e) {
                c.m_done = true;
                Print($"error: {e.GetType().Name}: {e.Message}");
                return;
            }
            c.m_wait = c.m_routine.Current;
            c.m_frame = s_frame + (c.m_wait is WaitForEndOfFrame && !s_endOfFrame ? 0 : 1);
            if (c.m_wait is WaitForSeconds wait) {
                c.m_until = s_time + wait.m_seconds;
            }
        }

        private static void LoadScene() {
            s_scene = s_sceneToLoad;
            s_sceneToLoad = -1;
            s_dying.AddRange(s_live.Where(g => !Root(g).m_keep));
            Finish(false);
            Print($"scene {s_scene} {Scenes[s_scene].name} loaded");
            s_pending.Clear();
            Scenes[s_scene].build();
            Activate(s_pending.Where(g => !Root(g).m_prefab).ToList());
            s_pending.Clear();
        }

        private static void Activate(List<GameObject> objects) {
            foreach (var g in objects) {
                g.m_live = true;
                s_live.Add(g);
            }
            foreach (var component in objects.SelectMany(g => g.m_components).ToList()) {
                Call(component, "Awake");
            }
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map) {
            var copy = (GameObject)source.Clone();
            map[source] = copy;
            copy.m_live = copy.m_keep = copy.m_prefab = false;
            copy.m_components = source.m_components.Select(c => {
                var component = (Component)c.Clone();
                map[c] = component;
                if (component is MonoBehaviour behaviour) behaviour.m_started = false;
                return component;
            }).ToList();
            copy.transform.m_children = source.transform.m_children.Select(child => Copy(child.gameObject, map).transform).ToList();
            return copy;
        }

        /// <summary>
        /// Ends the objects that are to go: OnDestroy, then they count as null.
        /// </summary>
        private static void Finish(bool print) {
            var dying = s_dying.Distinct().ToList();
            s_dying.Clear();
            foreach (var g in dying) {
                g.m_dying = true;
                if (print) Print($"destroy {g.name}");
                foreach (var component in g.m_components) {
                    Call(component, "OnDestroy");
                    component.m_destroyed = true;
                }
                g.m_destroyed = true;
                s_live.Remove(g);
                g.transform.m_parent?.m_children.Remove(g.transform);
            }
        }
    }
}
