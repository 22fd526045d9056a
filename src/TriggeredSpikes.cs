/*
 * Trap that kills any actor whose forward ray hits it.
 */
using UnityEngine;

public class TriggeredSpikes : SimpleTrap {
    public override void OnCharacterEnter(FakePhysicsActor actor) {
        actor.Die();
    }
}
