/*
 * Opens and closes a TriggeredCollider by itself every m_interval seconds. It starts from that
 * collider's m_startOpen state and flips it on each tick. A trigger event of false restarts the
 * cycle, and true stops it.
 */
using UnityEngine;
using System.Collections;

public class RepeatingSpikes : SimpleTriggerListener {
    [SerializeField] private float m_interval = 2;
    [SerializeField] private bool m_loopOnStart = true;
    [SerializeField] private TriggeredCollider m_trigger;

    private Coroutine m_spikesRoutine;
    private bool m_openState;

    private void Start() {
        m_openState = m_trigger.m_startOpen;
        if (m_loopOnStart) {
            m_spikesRoutine = StartCoroutine(RepeatSpikesRoutine());
        }
    }

    public override void OnTriggerEvent(bool on) {
        if (!on) {
            // A running cycle is stopped first, so only one routine ever toggles the spikes.
            if (m_spikesRoutine != null) StopCoroutine(m_spikesRoutine);
            m_spikesRoutine = StartCoroutine(RepeatSpikesRoutine());
        }
        else {
            // This stops the handle last stored; if no cycle was ever started, that handle is
            // null.
            StopCoroutine(m_spikesRoutine);
        }
    }

    private IEnumerator RepeatSpikesRoutine() {
        while (true) {
            yield return new WaitForSeconds(m_interval);

            // For example, starting closed with an interval of 2, the spikes open at 2 seconds and
            // close again at 4.
            m_openState = !m_openState;
            m_trigger.OnTriggerEvent(m_openState);
        }
    }
}
