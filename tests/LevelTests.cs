/*
 * Checks level mechanics on the example level and on small built scenes: a timed lever and the
 * spikes it holds, death effects and the failure panel, a pushed block that fills a gap, the
 * success panel and speech bubbles. Time passes only through Run, so each checked moment is the
 * sum of the Run calls before it. When a check fails at one moment and passes at the next, the
 * effect is known to have begun between them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Runs through the example's level.
/// </summary>
public class LevelTests : SceneTest {
    [Fact]
    public void TimedLeverGoesInactiveAtOnceAndSwitchesBackAfterItsTimeout() {
        LoadExample(1);
        var lever = Find<TimeoutTrigger>("Timed lever");
        var spikes = Find<BoxCollider2D>("Repeating spikes");
        // Actor2 touches it at 1.8; the spikes, open since 1.8, stay open while the cycle is held.
        Run(1.8f);
        Assert.Equal(LayerMask.NameToLayer("InactiveTrigger"), lever.gameObject.layer);
        // The lever goes inactive at once, but its Switch animation comes later: none by 1.8 s,
        // one by 4.0 s.
        Assert.Equal(0, Printed("Timed lever: animation Switch"));
        Run(2.2f);
        Assert.Equal(1, Printed("Timed lever: animation Switch"));
        Assert.InRange(Find<UnityEngine.UI.Image>("Timed lever").fillAmount, 0.3f, 0.5f);
        Assert.False(spikes.enabled);

        // By 5.2 s the timeout has run out, SwitchBack has played once and the spikes' collider is
        // on again.
        Run(1.2f);
        Assert.Equal(1, Printed("Timed lever: animation SwitchBack"));
        Assert.True(spikes.enabled);
    }

    [Fact]
    public void DeathsShakeTheCameraLeaveParticlesForTheirTimeAndOneFailurePanel() {
        Load(() => {
            Program.Floor(-1, 5, 0);
            Program.Actor("Actor1", 0, 0, KeyCode.Alpha1);
            Program.Actor("Actor2", 0.5f, 0, KeyCode.Alpha2);
            Program.Spikes("Spikes", 2, 0, false);
        });
        var camera = Find<Camera>("Camera").transform;
        var start = camera.position;
        // Both actors reach the spikes within 2 s, and each death leaves one TimerDestroyer; the
        // camera has moved, but no panel is shown yet.
        Run(2);
        Assert.True(Find<FakePhysicsActor>("Actor1").IsDead && Find<FakePhysicsActor>("Actor2").IsDead);
        Assert.Equal(2, Object.FindObjectsOfType<TimerDestroyer>().Length);
        Assert.NotEqual(start.x, camera.position.x);
        Assert.Empty(Object.FindObjectsOfType<LevelEndScreen>());

        // The camera's x stays the same from 2.5 to 3.0 s, so the shake has ended; by then the
        // particles are gone and the failure panel is up, and two more seconds bring no second
        // panel for the second death.
        Run(0.5f);
        var shaken = camera.position;
        Run(0.5f);
        Assert.Equal(shaken.x, camera.position.x);
        Assert.Empty(Object.FindObjectsOfType<TimerDestroyer>());
        Assert.Equal("Failure panel", Object.FindObjectOfType<LevelEndScreen>().gameObject.name);
        Run(2);
        Assert.Single(Object.FindObjectsOfType<LevelEndScreen>());
    }

    [Fact]
    public void PushedBlockFillsTheGapAtBaseSpeedWhateverTheKey() {
        LoadExample(1);
        var actor = Find<FakePhysicsActor>("Actor2");
        var block = Find<MovableObject>("Block").transform;
        // From 4.5 s Actor2 pushes the block and, though Alpha2 is held, gains only 0.5 in 0.5 s,
        // with the block 1.1 ahead of it.
        Run(4.5f, KeyCode.Alpha2);
        float x = actor.transform.position.x;
        Run(0.5f, KeyCode.Alpha2);
        Assert.Equal(x + 0.5, actor.transform.position.x, 0.02);
        Assert.Equal(x + 1.1, block.position.x, 0.05);

        // By 6.5 s the block sits in the gap at (10.5, -3.5) on the Ground layer, and by 7.5 s the
        // actor has crossed it alive past x 12.
        Run(1, KeyCode.Alpha2);
        Assert.Equal(10.5, block.position.x, 0.01);
        Assert.Equal(-3.5, block.position.y, 0.01);
        Assert.Equal(LayerMask.NameToLayer("Ground"), block.gameObject.layer);
        Run(1, KeyCode.Alpha2);
        Assert.False(actor.IsDead);
        Assert.True(actor.transform.position.x > 12);
    }

    [Fact]
    public void ABlockWhoseStepOutrunsTheToleranceStillLandsOnItsTarget() {
        MovableObject block = null;
        Load(() => {
            Program.Floor(-1, 3, 0);
            Program.Floor(3, 4, -1);
            Program.Actor("Actor", 0, 0, KeyCode.Alpha1).Set("m_speed", 2f);
            block = Program.Block(1.75f, 0, 3.5f, -1);
        });
        // At speed 2 the block moves about 0.033 a frame, yet it must still end within 0.01 of
        // (3.5, -0.5).
        Run(2);
        Assert.Equal(3.5, block.transform.position.x, 0.01);
        Assert.Equal(-0.5, block.transform.position.y, 0.01);
    }

    [Fact]
    public void SuccessPanelShowsASecondAfterEveryActorHasFinished() {
        LoadExample(1);
        // Actor2, the last to its exit, reaches it at about 6.55.
        Run(7.5f, KeyCode.Alpha1, KeyCode.Alpha2);
        Assert.Empty(Object.FindObjectsOfType<LevelEndScreen>());
        Run(0.1f);
        Assert.Equal("Success panel", Object.FindObjectOfType<LevelEndScreen>().gameObject.name);
    }

    [Fact]
    public void BubblesPopUpAboveALivingActorWithALineFromThePool() {
        LoadExample(1);
        // The first bubble pops up at 1.53 and takes 0.25 to fade and scale in.
        Run(1.6f);
        var bubble = Object.FindObjectOfType<SimpleBubbleText>();
        // At 1.6 s the bubble is about 0.07 into its 0.25 fade, so its alpha is at most 0.5; by
        // 1.9 it sits exactly 0.75 above a living actor, fully shown and scaled to about 1.15.
        Assert.InRange(bubble.GetComponent<CanvasGroup>().alpha, 0, 0.5f);
        Run(0.3f);
        var place = bubble.transform.position;
        Assert.Contains(Object.FindObjectsOfType<FakePhysicsActor>(), actor =>
            actor.transform.position.x == place.x && actor.transform.position.y + 0.75f == place.y);
        Assert.Contains(bubble.GetComponent<UnityEngine.UI.Text>().text, new[] { "Hurry!", "Wait for me", "Is that a lever?" });
        Assert.Equal(1, bubble.GetComponent<CanvasGroup>().alpha, 0.1);
        Assert.Equal(1.15, bubble.transform.localScale.x, 0.1);
        Run(1.7f);
        Assert.Empty(Object.FindObjectsOfType<SimpleBubbleText>());
    }

    [Fact]
    public void ADeadActorGetsNoBubble() {
        Load(() => {
            Program.Floor(-1, 5, 0);
            Program.Actor("Actor", 0, 0, KeyCode.Alpha1);
            Program.Spikes("Spikes", 0.5f, 0, false);
        });
        // The spikes at x 0.5 kill the actor early, so no bubble is created for it in 10 s.
        Run(10);
        Assert.True(Find<FakePhysicsActor>("Actor").IsDead);
        Assert.Equal(0, Printed("instantiate Bubble"));
    }
}
