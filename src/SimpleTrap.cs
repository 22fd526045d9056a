/*
 * Contract for objects an actor's forward ray hits on the Trap layer; FakePhysicsActor calls
 * OnCharacterEnter with itself.
 */
using UnityEngine;

public abstract class SimpleTrap : MonoBehaviour {
    public abstract void OnCharacterEnter(FakePhysicsActor actor);
}
