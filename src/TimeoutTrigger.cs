/*
 * Switch that undoes itself. After activating, it waits for OnPullAnimFinished and drains its
 * indicator over m_timeout seconds. It then sends the opposite value to its listeners and plays
 * "SwitchBack".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeoutTrigger : SimpleTrigger {
    [SerializeField] private float m_timeout = 2;
    [SerializeField] private Image m_indicator;

    private bool m_back;

    public override void SetOff() {
        // It leaves the Trap and ActiveTrigger mask at once rather than after the delay, and
        // Activate below never changes the layer, so each of these switches is used only once.
        gameObject.layer = LayerMask.NameToLayer(LayerNameVendor.c_inactiveTrigger);
        StartCoroutine(ActivationRoutine());
    }

    public override void Activate(bool enable) {
        m_listener.OnTriggerEvent(enable);
        for (int i = 0; i < m_additionalListeners.Length; i++) {
            m_additionalListeners[i].OnTriggerEvent(enable);
        }

        m_animator.SetTrigger(m_back ? "SwitchBack" : "Switch");
    }

    private IEnumerator TimeoutRoutine() {
        float elapsed = 0;
        float normalTime = 0;

        while (elapsed <= m_timeout) {
            // With m_timeout 2, the fill drops from 1 to about 0.5 after one second and to 0 at
            // the end.
            m_indicator.fillAmount = 1 - normalTime;
            yield return new WaitForEndOfFrame();

            elapsed += Time.deltaTime;
            normalTime = elapsed / m_timeout;
        }

        // Setting m_back before Activate makes it pick the "SwitchBack" animation.
        m_back = true;
        Activate(!m_enableOnTrigger);
    }

    private void OnPullAnimFinished() {
        StartCoroutine(TimeoutRoutine());
    }
}
