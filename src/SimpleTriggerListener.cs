/*
 * Contract for objects that triggers switch on or off through OnTriggerEvent.
 */
using UnityEngine;

public abstract class SimpleTriggerListener : MonoBehaviour {
    public abstract void OnTriggerEvent(bool on);
}
