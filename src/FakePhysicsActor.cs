/*
 * Drives a player character without a physics body, using a coroutine loop that runs each frame.
 * Each pass does several steps in turn. It casts short rays down to test for ground and walks
 * right at a speed taken from a held key or a forced mode, or falls straight down when no ground
 * is hit. Then it casts a short ray forward to hit triggers and traps. A trigger that has an
 * interaction animation pauses the loop until the animator reports that the animation has
 * finished. Death stops the loop, plays effects, shakes the camera and asks GameController to end
 * the level as lost.
 */
using UnityEngine;
using System.Collections;

public class FakePhysicsActor : MonoBehaviour {
    [Header("Utility")]
    [SerializeField] private Animator m_animator;
    [SerializeField] private AudioSource m_audioSource;

    [SerializeField] private Transform[] m_groundedRayOrigin;
    [SerializeField] private KeyCode m_speedModKeyCode;
    [SerializeField] private SimpleKeyIndicator m_keyIndicatorUI;
    [SerializeField] float m_speed = 1;
    [SerializeField] float m_boostedSpeed = 3;
    [SerializeField] float m_fallSpeed = 3;

    [SerializeField] ParticleSystem m_deathParticles;
    [SerializeField] AudioClip[] m_deathSounds;
    [SerializeField] AudioClip[] m_interactionSounds;
    [SerializeField] AudioClip[] m_speedBoostSounds;

    /// <summary>
    /// Handle of the running UpdateRoutine; null means the actor is stopped, and EnableUpdates uses
    /// it to keep at most one loop alive.
    /// </summary>
    private Coroutine m_updateRoutine;
    private bool m_resumeAfterInterruption;
    /// <summary>
    /// Fall distance accumulated since the last grounded check, which decides whether a landing
    /// kills.
    /// </summary>
    private float m_traveledDistanceY = 0;
    private bool m_blockInput;

    /// <summary>
    /// None lets the key decide the speed; any other value is forced by a SpeedModObject and
    /// ignores the key.
    /// </summary>
    private SpeedModObject.EModType m_constantModType;
    private bool m_isDead = false;
    private float m_speedMod = 1;

    public bool IsDead { get { return m_isDead; } }
    public SpeedModObject.EModType ConstantModType {
        get { return m_constantModType; }
        set { m_constantModType = value; }
    }
    public float Speed { get { return m_speed; } }

    public bool BlockInput {
        get { return m_blockInput; }
        set { m_blockInput = value; }
    }

    private void Start() {
        EnableUpdates(true);
        // Any key other than Alpha1 to Alpha3 is labelled "4".
        m_keyIndicatorUI.SetSymbol(KeycodeToString(m_speedModKeyCode));
    }

    private string KeycodeToString(KeyCode keycode) {
        switch (keycode) {
            case KeyCode.Alpha1:
                return "1";
                
            case KeyCode.Alpha2:
                return "2";
                
            case KeyCode.Alpha3:
                return "3";
                
            default:
                return "4";
        }
    }

    /// <summary>
    /// Calling this with true while already running, or with false while stopped, does nothing.
    /// </summary>
    public void EnableUpdates(bool enable) {
        if (enable) {
            if (m_updateRoutine == null) {
                m_updateRoutine = StartCoroutine(UpdateRoutine());
            }
            return;
        }
        if (m_updateRoutine != null) {
            StopCoroutine(m_updateRoutine);
            m_updateRoutine = null;
        }
    }

    private IEnumerator UpdateRoutine() {
        while (true) {
            var grounded = IsGrounded();

            // m_speedMod still holds the previous frame's value here, because UpdateSpeedMod runs
            // below. While blocked, the actor walks at m_speed, which is the same speed a
            // MovableObject is pushed at.
            float speedMod = m_blockInput ? m_speed : m_speedMod; // block input when something animates

            Vector2 velocity = Vector2.right * speedMod;

            // A fall replaces the whole velocity, so the actor has no sideways motion in the air.
            if (!grounded) {
                velocity = Vector2.down * m_fallSpeed;
            }

            UpdateSpeedMod();
            DoFakeMotion(velocity);

            var interrupted = DoTriggerInteraction();

            // Only a trigger with its interaction animation enabled returns true; traps never
            // pause the loop.
            if (interrupted) {
                yield return StartCoroutine(InteractRoutine());
            }

            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator InteractRoutine() {
        m_resumeAfterInterruption = false;
        m_animator.SetTrigger("Interact");

        // Each interaction waits for its own animation to finish.
        while (!m_resumeAfterInterruption) {
            yield return new WaitForEndOfFrame();
        }
    }

    private void DoFakeMotion(Vector2 velocity) {
        transform.position += (Vector3)velocity * Time.deltaTime;
        // Only downward travel adds, since walking has a zero y velocity; it is reset on ground.
        m_traveledDistanceY += -velocity.y * Time.deltaTime;
    }

    private bool DoTriggerInteraction() {
        string[] mask = { LayerNameVendor.c_activeTrigger, LayerNameVendor.c_trap };
        // The ray reaches 0.1 units right of the pivot. The mask limits it to the ActiveTrigger
        // and Trap layers, so objects moved to InactiveTrigger are no longer hit.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right, 0.1f, LayerMask.GetMask(mask));
        if (hit.collider != null) {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer(LayerNameVendor.c_activeTrigger)) {
                SimpleTrigger trigger = hit.collider.GetComponent<SimpleTrigger>();
                trigger.SetOff();

                if (m_interactionSounds.Length > 0) {
                    PlayAudioClip(m_interactionSounds[Random.Range(0, m_interactionSounds.Length)]);
                }

                // SetOff only starts the trigger's activation, and the return value tells
                // UpdateRoutine whether to wait in InteractRoutine.
                return trigger.InteractAnimEnabled;
            }
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer(LayerNameVendor.c_trap)) {
                SimpleTrap trap = hit.collider.GetComponent<SimpleTrap>();
                trap.OnCharacterEnter(this);

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Called by traps and by a hard landing; it sets IsDead, stops the movement loop and starts
    /// the lose sequence, which waits 1 second.
    /// </summary>
    public void Die() {
        m_isDead = true;

        EnableUpdates(false);
        m_animator.SetTrigger("Die");

        if (m_deathParticles) Instantiate(m_deathParticles, transform.position, Quaternion.identity);
        Camera.main.GetComponent<CameraController>().Shake();
        if (m_deathSounds.Length > 0) {
            PlayAudioClip(m_deathSounds[Random.Range(0, m_deathSounds.Length)]);
        }

        GameController.Singleton.Lose(1f);
    }

    private bool IsGrounded() {
        bool grounded = false;

        // The actor counts as grounded if any origin's 0.01-unit downward ray hits the Ground
        // layer.
        for (int i = 0; i < m_groundedRayOrigin.Length; i++) {
            RaycastHit2D hit = Physics2D.Raycast(m_groundedRayOrigin[i].position, Vector2.down, 0.01f, LayerMask.GetMask(LayerNameVendor.c_groundLayer));
            if (hit.collider != null) {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer(LayerNameVendor.c_groundLayer)) {
                    grounded = true;

                    // Landing after a fall over 0.5 units kills; with the default fall speed
                    // of 3 that is about 0.17 seconds of falling. Only the first ray that hits
                    // calls Die.
                    if (m_traveledDistanceY > 0.5f && !m_isDead) {
                        Die();
                    }
                }
            }
        }
        // Resetting only on ground lets the distance build up over a whole fall.
        if (grounded) m_traveledDistanceY = 0;

        return grounded;
    }

    private void UpdateSpeedMod() {
        // A forced mode disables the key indicator, and ConstBoosted uses m_boostedSpeed while any
        // other forced mode uses m_speed.
        if (m_constantModType != SpeedModObject.EModType.None) {
            m_speedMod = m_constantModType == SpeedModObject.EModType.ConstBoosted ? m_boostedSpeed : m_speed;
            m_keyIndicatorUI.SetIndicatorState(SimpleKeyIndicator.EKeyState.Disabled);
        } else {
            // The keyboard key and its mapped joystick button both count as the boost key.
            var boosted = Input.GetKey(m_speedModKeyCode) || Input.GetKey(SimpleVirtualKeys.GetJoystickKey(m_speedModKeyCode));
            m_speedMod = boosted ? m_boostedSpeed : m_speed;
            m_keyIndicatorUI.SetIndicatorState(boosted ? SimpleKeyIndicator.EKeyState.Pressed : SimpleKeyIndicator.EKeyState.Normal);
        }
        // The boost sound is tied to the key press itself, so it plays even while a forced mode
        // ignores the key.
        if (Input.GetKeyDown(m_speedModKeyCode) || Input.GetKeyDown(SimpleVirtualKeys.GetJoystickKey(m_speedModKeyCode))) {
            if (m_speedBoostSounds.Length > 0) {
                PlayAudioClip(m_speedBoostSounds[Random.Range(0, m_speedBoostSounds.Length)]);
                Debug.Log("Speed boost should play");
            }
        }
            
        // The animator gets the speed as a fraction of the boosted speed; with the defaults,
        // walking gives 1 / 3 ≈ 0.33 and boosting gives 1.
        float moveSpeed = m_speedMod / m_boostedSpeed;
        m_animator.SetFloat("MoveSpeed", moveSpeed);
    }

    private void PlayAudioClip(AudioClip clip) {
        // Each new clip cuts off the one playing, and without an AudioSource sounds are skipped.
        if (!m_audioSource) return;
        if (m_audioSource.isPlaying) {
            m_audioSource.Stop();
        }

        m_audioSource.clip = clip;
        m_audioSource.Play();
    }

    // -----------------------------------------------------------------------
    //      Messages from animator
    // -----------------------------------------------------------------------

    private void OnInterruptingAnimFinished() {
        // Sets the flag that ends InteractRoutine's wait, so UpdateRoutine resumes on its next
        // pass.
        m_resumeAfterInterruption = true;
    }
}
