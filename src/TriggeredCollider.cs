/*
 * Gate that a trigger opens or closes. It plays an on or off animation and a random sound, and the
 * collider itself changes only when the animation calls back. The open callback disables it and
 * the close callback enables it.
 */
using UnityEngine;

public class TriggeredCollider : SimpleTriggerListener {
    [SerializeField] private Animator m_animator;
    [SerializeField] private BoxCollider2D m_colliderToDisable;
    /// <summary>
    /// This field is public so RepeatingSpikes can read the starting state.
    /// </summary>
    [SerializeField]public bool m_startOpen;
    [SerializeField] private AudioSource m_audioSource;
    [SerializeField] private AudioClip[] m_enableSounds;
    [SerializeField] private AudioClip[] m_disableSounds;

    private void Start() {
        if (m_startOpen) {
            OnTriggerEvent(true);
        }
    }

    public override void OnTriggerEvent(bool enable) {
        // This returns early when the collider already matches the request. For example, enable is
        // true and the collider is already disabled, so the gate is already open and nothing
        // plays.
        if (m_colliderToDisable.enabled == !enable)
            return;

        m_animator.SetTrigger(enable ? "TriggerAnimOn" : "TriggerAnimOff");

        // The animation is still triggered when no AudioSource is set; only the sound is skipped.
        if (m_audioSource == null) return;

        if (enable) {
            if (m_enableSounds.Length == 0) return;
            PlayAudioClip(m_enableSounds[Random.Range(0, m_enableSounds.Length)]);
        }
        else {
            if (m_disableSounds.Length == 0) return;
            PlayAudioClip(m_disableSounds[Random.Range(0, m_disableSounds.Length)]);
        }
    }

    public void OnAnimationFinishedOpen() {
        m_colliderToDisable.enabled = false;
    }

    public void OnAnimationFinishedClose() {
        m_colliderToDisable.enabled = true;
    }

    private void PlayAudioClip(AudioClip clip) {
        if (!m_audioSource) return;
        if (m_audioSource.isPlaying) {
            m_audioSource.Stop();
        }

        m_audioSource.clip = clip;
        m_audioSource.Play();
    }
}
