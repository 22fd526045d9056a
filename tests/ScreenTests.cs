/*
 * Checks scene flow between the title (0), the level (1) and the credits (2): quitting, loading,
 * restarting, the end panels and the music that persists across loads. Loads are counted through
 * the "loaded" lines the game prints.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest {
    [Fact]
    public void TitleQuitsOnEscapeAndLoadsTheLevelOnAnyOtherKey() {
        LoadExample(0);
        Run(0.1f, KeyCode.Escape);
        Assert.True(Engine.HasQuit);
        Assert.Equal(0, ActiveScene);
        Run(0.1f, KeyCode.Alpha3);
        Assert.Equal(1, ActiveScene);
    }

    [Fact]
    public void MusicStartsOnceAndPlaysOnThroughSceneLoads() {
        LoadExample(0);
        Run(0.1f, KeyCode.Alpha1);
        // A single frame of Escape in the level returns to the title, which loads a second time,
        // while the one music object plays on and its sound prints only once.
        Run(1 / 60f, KeyCode.Escape);
        Run(0.1f);
        Assert.Equal(0, ActiveScene);
        Assert.Equal(2, Printed("scene 0 TitleScreen loaded"));
        Assert.Equal(1, Printed("Music: sound title music"));
        Assert.True(Object.FindObjectOfType<PersistentMusicSource>().GetComponent<AudioSource>().isPlaying);
        Assert.Single(Object.FindObjectsOfType<PersistentMusicSource>());
    }

    [Fact]
    public void RestartsTheLevelOnRAndGoesToTheTitleOnEscape() {
        LoadExample(1);
        Run(1 / 60f, KeyCode.R);
        Run(0.1f);
        Assert.Equal(2, Printed("scene 1 Level1 loaded"));
        Run(1 / 60f, KeyCode.Escape);
        Run(0.1f);
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void SuccessPanelTakesAKeyOnlyAfterItsEntryAndLoadsTheNextScene() {
        LoadExample(1);
        // The panel appears at about 7.55 s while Alpha1 is still held, yet the level stays; a key
        // in the next 0.4 s, after the panel's entry, loads scene 2.
        Run(7.8f, KeyCode.Alpha1, KeyCode.Alpha2);
        Assert.NotNull(Object.FindObjectOfType<LevelEndScreen>());
        Assert.Equal(1, ActiveScene);
        Run(0.4f, KeyCode.Alpha1);
        Assert.Equal(2, ActiveScene);
    }

    [Fact]
    public void FailurePanelReplaysTheLevel() {
        LoadExample(1);
        Run(8.5f);
        Assert.True(Find<FakePhysicsActor>("Actor2").IsDead);
        Run(0.1f, KeyCode.Alpha1);
        Assert.Equal(2, Printed("scene 1 Level1 loaded"));
        Assert.False(Find<FakePhysicsActor>("Actor2").IsDead);
    }

    [Fact]
    public void PanelButtonsReplayAndGoOnWrappingAfterTheLastLevel() {
        LevelEndScreen panel = null;
        for (int i = 0; i < GameController.c_levelCount; i++) {
            // Each load of a registered scene makes a new panel and reassigns panel, so NextLevel
            // runs on the reloaded scene's panel.
            Engine.Scenes.Add(("Level" + i, () => panel = new GameObject("Panel").AddComponent<LevelEndScreen>()));
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(GameController.c_levelCount - 1);
        Engine.Frame();
        panel.OnReplayClicked();
        Engine.Frame();
        Assert.Equal(2, Printed("scene 9 Level9 loaded"));
        // From the last level, index c_levelCount - 1, the next level wraps to scene 0.
        panel.NextLevel();
        Engine.Frame();
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void CreditsLoadTheTitleWhenTheirAnimationEnds() {
        LoadExample(2);
        // The credits animation ends between 2.9 and 3.1 s.
        Run(2.9f);
        Assert.Equal(2, ActiveScene);
        Run(0.2f);
        Assert.Equal(0, ActiveScene);
    }
}
