/*
 * Title screen input: Escape quits, and any other key loads the next build index, wrapped modulo
 * c_levelCount.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreen : MonoBehaviour {
    private void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
            // Escape also counts as anyKey, so the return keeps it from loading a level.
            return;
        }

        if (Input.anyKey) {
            var nextScene = SceneManager.GetActiveScene().buildIndex + 1;
            nextScene %= GameController.c_levelCount;
            SceneManager.LoadScene(nextScene);
        }
    }
}
