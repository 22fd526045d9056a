/*
 * Block that an actor pushes. On contact it slides right at the actor's base speed while the actor
 * is held to that same speed. When it reaches its target x, it eases onto the exact target in 0.15
 * seconds and turns into ground.
 */
using UnityEngine;
using System.Collections;

public class MovableObject : SimpleTrap {
    [SerializeField] Transform m_targetPosition;
    [SerializeField] Animator m_animator;

    private FakePhysicsActor m_affectedActor;

    public override void OnCharacterEnter(FakePhysicsActor actor) {
        StartCoroutine(MovementRoutine(actor.Speed));
        // Leaving the Trap layer stops the actor's forward ray from starting a second push.
        gameObject.layer = LayerMask.NameToLayer(LayerNameVendor.c_inactiveTrigger);
        actor.BlockInput = true;
        m_affectedActor = actor;
    }

    private IEnumerator MovementRoutine(float speed) {
        while (true) {
            // At a speed of 1 and 60 frames per second, each step covers about 0.017 units.
            transform.position += Vector3.right * speed * Time.deltaTime;

            // The block moves right, so a step past the target lands it too.
            if (m_targetPosition.position.x - transform.position.x < 0.01f) {
                StartCoroutine(StartLandingRoutine(0.15f));
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator StartLandingRoutine(float time) {
        m_animator.SetTrigger("Land");

        float elapsed = 0;
        float normalTime = 0;

        Vector3 originPos = transform.position;
        Vector3 endPos = m_targetPosition.position;

        // Putting the block on the Ground layer lets the actors' downward rays stand on it once it
        // has landed.
        gameObject.layer = LayerMask.NameToLayer(LayerNameVendor.c_groundLayer);

        while (elapsed <= time) {
            transform.position = Vector3.Lerp(originPos, endPos, normalTime);

            yield return new WaitForEndOfFrame();

            elapsed += Time.deltaTime;
            normalTime = elapsed / time;
        }

        // This sets the exact target position after the loop, and releasing BlockInput gives speed
        // control back to the actor.
        transform.position = endPos;
        m_affectedActor.BlockInput = false;
    }
}
