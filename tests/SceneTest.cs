using System;
using System.Collections.Generic;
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

    /// <summary>
    /// Loads a scene of the stage and the given objects and runs its first frame.
    /// </summary>
    protected static void Load(Action build) {
        Engine.Scenes.Add(("Test", () => {
            Program.Stage();
            build();
        }));
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    protected static void Run(float seconds, params KeyCode[] keys) {
        Engine.Hold(keys);
        for (int frames = (int)Math.Round(seconds * 60); frames > 0; frames--) {
            Engine.Frame();
        }
    }
}
