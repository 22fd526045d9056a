/*
 * Shakes the camera by jittering its x and y at random around the position captured in Awake,
 * keeping z. The jitter range shrinks linearly each frame and the camera snaps back once it
 * reaches zero.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public float ShakeDampen = 1.5f;
    public float ShakeMax = 1;

    private Vector3 targetPos;
    private float shake = 0;

    private void Awake() {
        targetPos = transform.position;
    }

    private void LateUpdate() {
        if (shake > 0) {
            float shakeX = targetPos.x + UnityEngine.Random.Range(-shake, shake);
            float shakeY = targetPos.y + UnityEngine.Random.Range(-shake, shake);
            transform.position = new Vector3(shakeX, shakeY, transform.position.z);
            // With the defaults, Shake() starts at 0.5, which decays in about 0.5 / 1.5 ≈ 0.33
            // seconds.
            shake -= ShakeDampen * Time.deltaTime;

            if (shake <= 0) {
                shake = 0;
                transform.position = new Vector3(targetPos.x, targetPos.y, transform.position.z);
            }
        }
    }

    public void Shake() {
        AddShake(ShakeMax / 2);
    }

    public void AddShake(float shakeAmount) {
        // This replaces any running shake rather than adding to it; the sign is dropped and the
        // amount is capped at ShakeMax.
        shake = Mathf.Abs(shakeAmount);
        if (shake > ShakeMax) {
            shake = ShakeMax;
        }
    }
}
