/*
 * Runs a level as the scene's singleton. It counts the actors at Start and shows a success screen
 * after the last actor finishes. A loss shows the failure screen, and Escape or R leave or restart
 * the level. Actors report through Singleton, so the instance must have woken up before they call
 * it; OnDestroy clears it when the scene unloads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Scene loads that move to the next level wrap their build index modulo this count.
    /// </summary>
    public const int c_levelCount = 10;

    [SerializeField] private LevelEndScreen m_levelEndUIFailurePrefab;
    [SerializeField] private LevelEndScreen m_levelEndUISuccessPrefab;

    private static GameController m_instance = null;

    private Camera m_mainCam;
    private Coroutine m_loseGameRoutine;
    /// <summary>
    /// Stays -1 until Start counts the actors; each finished actor lowers it by one.
    /// </summary>
    private int m_playersInLevel = -1;

    public static GameController Singleton {
        get { return m_instance; }
    }

    private void Awake() {
        m_instance = this;
    }

    private void Start() {
        m_mainCam = FindObjectOfType<Camera>();
        m_playersInLevel = FindObjectsOfType<FakePhysicsActor>().Length;
    }

    private void OnDestroy() {
        m_instance = null;
    }

    private void Update() {
        // GetKey fires on every frame the key is held, and the return skips the restart check.
        if (Input.GetKey(KeyCode.Escape)) {
            SceneManager.LoadScene("TitleScreen");
            return;
        }

        if (Input.GetKeyDown(KeyCode.R)) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    public void Lose(float time) {
        // Only the first loss in a level starts the countdown; later calls return here.
        if (m_loseGameRoutine != null) return;

        m_loseGameRoutine = StartCoroutine(LoseGameRoutine(time));
    }

    private IEnumerator LoseGameRoutine(float time) {
        float elapsed = 0;

        // Elapsed time grows after each end-of-frame wait; with time 1 at 60 frames per second
        // this takes about 60 frames.
        while (elapsed < time) {
            yield return new WaitForEndOfFrame();

            elapsed += Time.deltaTime;
        }

        SpawnGameOverScreen();
    }

    private LevelEndScreen SpawnGameOverScreen() {
        var newUi = Instantiate(m_levelEndUIFailurePrefab);
        // Both end screens are placed at the origin at z -1.5 and given the main camera, so their
        // canvas can take UI events.
        newUi.transform.position = new Vector3(0, 0, -1.5f);
        newUi.transform.localRotation = Quaternion.identity;
        newUi.SetEventCamera(m_mainCam);
        return newUi;
    }



    private IEnumerator WinGameRoutine(float time) {
        float elapsed = 0;

        while (elapsed < time) {
            yield return new WaitForEndOfFrame();

            elapsed += Time.deltaTime;
        }

        SpawnLevelCompletedScreen();
    }

    private LevelEndScreen SpawnLevelCompletedScreen() {
        var newUi = Instantiate(m_levelEndUISuccessPrefab);
        newUi.transform.position = new Vector3(0, 0, -1.5f);
        newUi.transform.localRotation = Quaternion.identity;
        newUi.SetEventCamera(m_mainCam);
        return newUi;
    }

    public void OnPlayerFinished() {
        // With two actors, the first finish leaves 1 and the second leaves 0, which starts the win
        // screen after 1 second.
        m_playersInLevel--;

        if (m_playersInLevel <= 0) {
            StartCoroutine(WinGameRoutine(1f));
        }
    }
}
