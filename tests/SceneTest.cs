using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new world whose printed lines it keeps, and builds its scenes with the
/// example's pieces.
/// </summary>
public abstract class SceneTest {
    protected readonly List<string> m_lines = new List<string>();

    protected SceneTest() {
        Engine.Reset();
        Engine.Output = m_lines.Add;
    }

    protected static int ActiveScene {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    /// <summary>
    /// Loads a scene of the stage and the given objects and runs its first frame.
    /// </summary>
    protected static void Load(System.Action build) {
        Engine.Scenes.Add(("Test", () => {
            Program.Stage();
            build();
        }));
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Loads a scene of the example's build list and runs its first frame.
    /// </summary>
    protected static void LoadExample(int scene) {
        Program.BuildList();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static void Run(float seconds, params KeyCode[] keys) {
        Engine.Hold(keys);
        for (int frames = (int)System.Math.Round(seconds * 60); frames > 0; frames--) {
            Engine.Frame();
        }
    }

    protected static T Find<T>(string name) where T : Component {
        return Object.FindObjectsOfType<T>().First(c => c.gameObject.name == name);
    }

    protected int Printed(string line) {
        return m_lines.Count(l => l.EndsWith(" " + line));
    }
}

public class CountingListener : SimpleTriggerListener {
    public int m_events;
    public bool m_lastEvent;

    public override void OnTriggerEvent(bool on) {
        m_events++;
        m_lastEvent = on;
    }
}
