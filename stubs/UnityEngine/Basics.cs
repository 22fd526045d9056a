// Stand-in for the Unity engine: vectors, maths, time, random numbers, input, layers and 2D raycasts,
// with only the members that the game's scripts and the host call.
using System;
using System.Linq;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }

        internal float this[int axis] {
            // Here any axis other than 0 reads y, and the indexer has no setter. Unity's Vector2
            // indexer can be set, and it throws IndexOutOfRangeException for any index other than
            // 0 and 1.
            get { return axis == 0 ? x : y; }
        }

        public static Vector2 operator *(Vector2 v, float d) {
            return new Vector2(v.x * d, v.y * d);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return a + b * -1;
        }

        public static Vector3 operator *(Vector3 v, float d) {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion {
        /// <summary>
        /// This identity has all four components at zero, whereas Unity's Quaternion.identity is
        /// (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Mathf {
        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    /// <summary>
    /// Seeded the same on every run, so that a run can be repeated.
    /// </summary>
    public static class Random {
        internal static System.Random s_random = new System.Random(1);

        public static float Range(float minInclusive, float maxInclusive) {
            // NextDouble stays below 1, so this never returns maxInclusive, though Unity's float
            // Range can.
            return minInclusive + (float)s_random.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive) {
            return maxExclusive > minInclusive ? s_random.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }

    /// <summary>
    /// Every frame lasts a fixed 1/60 s.
    /// </summary>
    public static class Time {
        public static float deltaTime { get { return 1 / 60f; } }
        public static float time { get { return (float)Engine.s_time; } }
        public static int frameCount { get { return Engine.s_frame; } }
    }

    public enum KeyCode {
        None,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        R,
        Escape,
        Joystick1Button0,
        Joystick1Button1,
        Joystick1Button2,
        Joystick1Button3,
    }

    /// <summary>
    /// Reads the keys that the host holds with Engine.Hold.
    /// </summary>
    public static class Input {
        public static bool anyKey { get { return Engine.s_keys.Count > 0; } }

        public static bool GetKey(KeyCode key) {
            return Engine.s_keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key) {
            return GetKey(key) && !Engine.s_keysBefore.Contains(key);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Engine.Print($"log: {message}");
        }
    }

    public static class Application {
        public static void Quit() {
            Engine.Print("quit");
            Engine.HasQuit = true;
        }
    }

    /// <summary>
    /// Unity's Default layer, then the project's layers, index = layer.
    /// </summary>
    public static class LayerMask {
        private static readonly string[] s_layers = { "Default", "Ground", "ActiveTrigger", "InactiveTrigger", "Trap" };

        public static int NameToLayer(string layerName) {
            return Array.IndexOf(s_layers, layerName);
        }

        public static int GetMask(params string[] layerNames) {
            return layerNames.Select(NameToLayer).Where(layer => layer >= 0).Sum(layer => 1 << layer);
        }
    }

    public struct RaycastHit2D {
        public BoxCollider2D collider;
    }

    public static class Physics2D {
        /// <summary>
        /// The nearest enabled box on a layer of the mask that the ray meets within distance; a ray
        /// that starts inside a box hits it.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>()) {
                if (!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0) continue;
                Vector2 centre = box.transform.position;
                float enter = 0, exit = distance;
                for (int axis = 0; axis < 2; axis++) {
                    float half = box.size[axis] / 2, offset = centre[axis] - origin[axis];
                    if (direction[axis] == 0) {
                        if (Math.Abs(offset) > half) exit = -1;
                        continue;
                    }
                    float t1 = (offset - half) / direction[axis], t2 = (offset + half) / direction[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest) {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }
    }
}
