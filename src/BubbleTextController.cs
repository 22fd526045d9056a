/*
 * Shows a speech bubble above a randomly chosen living actor at random intervals, for as long as
 * this component runs. One coroutine waits a random time and picks a target. It spawns the bubble
 * prefab as that target's child with a random line from the pool, waits the lifespan, then
 * destroys the bubble, so at most one bubble from this controller exists at a time.
 */
using UnityEngine;
using System.Collections;

public class BubbleTextController : MonoBehaviour {
    [SerializeField] private FakePhysicsActor[] m_targets;
    [SerializeField] private SimpleBubbleText m_bubblePrefab;
    [SerializeField] private string[] m_bubbleTextPool;
    [SerializeField] private float m_intervalMin = 1;
    [SerializeField] private float m_intervalMax = 3;
    [SerializeField] private float m_bubbleLifespan = 2;

    /// <summary>
    /// StartCoroutine runs the routine only up to its first wait, so m_targets is replaced by every
    /// actor in the scene before any index into it is taken.
    /// </summary>
    private void Start() {
        StartCoroutine(ShowBubblesRoutine());
        m_targets = FindObjectsOfType<FakePhysicsActor>();
    }

    private IEnumerator ShowBubblesRoutine() {
        while (true) {
            // With the defaults of 1 and 3, the gap between bubbles is a random float between 1
            // and 3 seconds, on top of the 2 second lifespan.
            float nextBubbleInterval = Random.Range(m_intervalMin, m_intervalMax);
            yield return new WaitForSeconds(nextBubbleInterval);

            var nextBubbleTargetIndex = Random.Range(0, m_targets.Length);
            // A dead pick skips both the spawn and the lifespan wait; the next pass draws a fresh
            // interval and target.
            if (m_targets[nextBubbleTargetIndex].IsDead) continue;

            var nextSpawnedBubble = SpawnNextBubble(m_targets[nextBubbleTargetIndex].transform);

            yield return new WaitForSeconds(m_bubbleLifespan);
            Destroy(nextSpawnedBubble.gameObject);
        }
    }

    private SimpleBubbleText SpawnNextBubble(Transform target) {
        var newBubble = Instantiate(m_bubblePrefab);
        // Parenting makes the bubble follow the actor, and its local offset below places it 0.75
        // units above the actor's origin.
        newBubble.transform.SetParent(target);
        newBubble.transform.localPosition = Vector3.up * 0.75f;
        newBubble.transform.localRotation = Quaternion.identity;

        var nextBubbleTextIndex = Random.Range(0, m_bubbleTextPool.Length);
        var nextBubbleText = m_bubbleTextPool[nextBubbleTextIndex];

        newBubble.SetText(nextBubbleText);
        return newBubble;
    }
}
