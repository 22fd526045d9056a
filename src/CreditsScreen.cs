/*
 * Returns to the scene named TitleScreen when OnAnimationFinished is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsScreen : MonoBehaviour {
	public void OnAnimationFinished() {
        SceneManager.LoadScene("TitleScreen");
    }
}
