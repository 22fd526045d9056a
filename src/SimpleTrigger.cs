/*
 * Switch the actor sets off by walking into it. After m_activationDelay it sends m_enableOnTrigger
 * to its main listener and then to each additional listener. It then drops to the inactive layer
 * and plays its "Switch" animation.
 */
using UnityEngine;
using System.Collections;

public class SimpleTrigger : MonoBehaviour {
    [SerializeField] protected SimpleTriggerListener m_listener;
    [SerializeField] protected SimpleTriggerListener[] m_additionalListeners;
    [SerializeField] protected Animator m_animator;
    [SerializeField] protected bool m_enableOnTrigger = true;
    [SerializeField] private bool m_interactAnimationEnabled = true;

    [SerializeField] protected float m_activationDelay = 0.5f;

    public bool InteractAnimEnabled {
        get { return m_interactAnimationEnabled; }
    }

    public virtual void SetOff() {
        StartCoroutine(ActivationRoutine());
    }

    public virtual void Activate(bool enable) {
        m_listener.OnTriggerEvent(enable);
        for (int i = 0; i < m_additionalListeners.Length; i++) {
            m_additionalListeners[i].OnTriggerEvent(enable);
        }
        // On the InactiveTrigger layer the actor's forward ray no longer hits the switch.
        gameObject.layer = LayerMask.NameToLayer(LayerNameVendor.c_inactiveTrigger);
        m_animator.SetTrigger("Switch");
    }

    protected IEnumerator ActivationRoutine() {
        yield return new WaitForSeconds(m_activationDelay);
        Activate(m_enableOnTrigger);
    }
}
