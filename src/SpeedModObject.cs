/*
 * Trap that forces the speed mode of an actor that touches it; setting None gives control back to
 * the actor's key.
 */
using UnityEngine;

public class SpeedModObject : SimpleTrap {
    [SerializeField] EModType m_modType;

    public override void OnCharacterEnter(FakePhysicsActor actor) {
        actor.ConstantModType = m_modType;
    }

    /// <summary>
    /// ConstBoosted forces the boosted speed, ConstNormal forces the base speed, and None leaves
    /// the choice to the key.
    /// </summary>
    public enum EModType {
        None,
        ConstBoosted,
        ConstNormal,
    }
}
