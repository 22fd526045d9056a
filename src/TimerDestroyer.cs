/*
 * Destroys its own GameObject after TimeToDestroy seconds, counted down by frame time.
 */
using UnityEngine;

public class TimerDestroyer : MonoBehaviour {
    public float TimeToDestroy = 1;
    private float counter;
    private void Awake() {
        // The time is copied once in Awake, so changing TimeToDestroy afterwards does not change
        // the countdown.
        counter = TimeToDestroy;
    }
    // Update is called once per frame
    void Update () {
        counter -= Time.deltaTime;
        if (counter <= 0)
        {
            Destroy(this.gameObject);
        }
	}
}
