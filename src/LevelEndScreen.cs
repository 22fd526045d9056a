/*
 * End-of-level screen that ignores input until OnAnimationFinished is called. After that, any key
 * either moves on to the next build index or reloads the current scene, depending on m_success.
 * OnReplayClicked and NextLevel do the same loads when called directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEndScreen : MonoBehaviour {
    [SerializeField] private Animator m_animator;
    [SerializeField] private Canvas m_canvas;
    [SerializeField] private bool m_success;

    private bool m_receiveInput;

    public void OnAnimationFinished() {
        m_receiveInput = true;
    }

    private void Update() {
        if (!m_receiveInput)
            return;

        if (Input.anyKey) {
            if (m_success) {
                // The index wraps modulo c_levelCount, so index 9 goes to 0.
                int nextScene = SceneManager.GetActiveScene().buildIndex + 1;
                nextScene %= GameController.c_levelCount;
                SceneManager.LoadScene(nextScene);
            }
            else {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }
    }

    public void SetEventCamera(Camera cam) {
        m_canvas.worldCamera = cam;
    }

    public void OnReplayClicked() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void NextLevel() {
        int nextScene = SceneManager.GetActiveScene().buildIndex + 1;
        nextScene %= GameController.c_levelCount;
        SceneManager.LoadScene(nextScene); 
    }
}
