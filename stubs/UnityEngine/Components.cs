// Stand-in for the Unity engine: the built-in components, assets, UI and scene manager that the
// game's scripts call. Nothing is drawn or heard: what a player would see or hear is printed.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
    }

    public class Sprite : Object {
    }

    public class ParticleSystem : Component {
    }

    public class Camera : Component {
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public class Canvas : Component {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component {
        public float alpha = 1;
    }

    public class BoxCollider2D : Component {
        public Vector2 size = new Vector2(1, 1);
        private bool m_enabled = true;

        public bool enabled {
            get { return m_enabled; }
            set {
                if (value != m_enabled) Engine.Print($"{gameObject.name}: collider {(value ? "on" : "off")}");
                m_enabled = value;
            }
        }
    }

    public class AudioSource : Component {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
            Engine.Print($"{gameObject.name}: sound {clip?.name}");
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public class AnimationCurve {
        private float m_timeStart, m_valueStart, m_timeEnd, m_valueEnd;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            return new AnimationCurve { m_timeStart = timeStart, m_valueStart = valueStart, m_timeEnd = timeEnd, m_valueEnd = valueEnd };
        }

        public float Evaluate(float time) {
            return Mathf.Lerp(m_valueStart, m_valueEnd, (time - m_timeStart) / (m_timeEnd - m_timeStart));
        }
    }

    /// <summary>
    /// Plays one clip at a time: the "Entry" clip when it starts, and the clip of a trigger when it is
    /// set. A clip's event is sent to the animator's GameObject when the clip ends.
    /// </summary>
    public class Animator : Component {
        private Dictionary<string, (float length, string endEvent)> m_clips = new Dictionary<string, (float, string)>();
        private Dictionary<string, float> m_floats;
        private string m_playing;
        private float m_elapsed;
        private bool m_entered;

        /// <summary>
        /// What the animator controller asset holds: a clip for a trigger name or for "Entry".
        /// </summary>
        public void AddClip(string name, float length, string endEvent) {
            m_clips[name] = (length, endEvent);
        }

        public void SetTrigger(string name) {
            Engine.Print($"{gameObject.name}: animation {name}");
            Play(name);
        }

        public void SetFloat(string name, float value) {
            (m_floats ??= new Dictionary<string, float>())[name] = value;
        }

        public float GetFloat(string name) {
            return m_floats[name];
        }

        private void Play(string name) {
            if (m_clips.ContainsKey(name)) {
                m_playing = name;
                m_elapsed = 0;
            }
        }

        internal void Advance() {
            if (!m_entered) {
                m_entered = true;
                Play("Entry");
            }
            if (m_playing == null) return;
            var clip = m_clips[m_playing];
            m_elapsed += Time.deltaTime;
            if (m_elapsed >= clip.length - 1e-4f) {
                m_playing = null;
                if (clip.endEvent != null) gameObject.SendMessage(clip.endEvent);
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        private string m_text;

        public string text {
            get { return m_text; }
            set {
                m_text = value;
                Engine.Print($"{gameObject.name}: text \"{value}\"");
            }
        }
    }

    public class Image : Component {
        private Sprite m_sprite;
        public float fillAmount = 1;

        public Sprite sprite {
            get { return m_sprite; }
            set {
                m_sprite = value;
                Engine.Print($"{gameObject.name}: sprite {value?.name}");
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the start of the next frame.
    /// </summary>
    public static class SceneManager {
        public static Scene GetActiveScene() {
            return new Scene { buildIndex = Engine.s_scene };
        }

        public static void LoadScene(int sceneBuildIndex) {
            Load(sceneBuildIndex, sceneBuildIndex.ToString());
        }

        public static void LoadScene(string sceneName) {
            Load(Engine.Scenes.FindIndex(scene => scene.name == sceneName), sceneName);
        }

        private static void Load(int index, string asked) {
            if (index < 0 || index >= Engine.Scenes.Count) {
                Engine.Print($"error: scene {asked} is not in the build list");
                return;
            }
            Engine.s_sceneToLoad = index;
        }
    }
}
