/*
 * Keeps one music player alive across scene loads. The first instance marks itself
 * DontDestroyOnLoad, and any later copy destroys itself in Awake, so loading a scene again does
 * not restart the music.
 */
using UnityEngine;

public class PersistentMusicSource : MonoBehaviour {
    private static PersistentMusicSource m_instance = null;

    [SerializeField] private AudioClip m_musicClip;
    [SerializeField] private AudioSource m_audioSource;

    public static PersistentMusicSource Singleton {
        get { return m_instance; }
    }

    private void Awake() {
        if (m_instance != null) {
            Destroy(gameObject);
            return;
        }

        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start() {
        m_audioSource.clip = m_musicClip;
        m_audioSource.Play();
    }
}
