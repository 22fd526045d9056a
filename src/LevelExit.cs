/*
 * Level goal: the first actor to reach it reports to GameController, and the exit then leaves the
 * Trap layer so no later ray hits it again.
 */
using UnityEngine;

public class LevelExit : SimpleTrap {
    public override void OnCharacterEnter(FakePhysicsActor actor) {
        GameController.Singleton.OnPlayerFinished();
        gameObject.layer = LayerMask.NameToLayer(LayerNameVendor.c_inactiveTrigger);
    }
}
