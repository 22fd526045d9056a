using UnityEngine;
using Xunit;

public class ActorTests : SceneTest {
    [Fact]
    public void WalksRightOnGroundAndFallsStraightDownOffIt() {
        FakePhysicsActor actor = null;
        Load(() => {
            actor = Program.Actor("Actor", 0, 0, KeyCode.Alpha1);
            Program.Floor(-1, 2, 0);
        });
        var start = actor.transform.position;
        Run(1);
        Assert.Equal(start.x + 1, actor.transform.position.x, 0.02);
        Assert.Equal(start.y, actor.transform.position.y);

        Run(1.5f);
        var edge = actor.transform.position;
        Run(0.5f);
        Assert.Equal(edge.x, actor.transform.position.x);
        Assert.Equal(edge.y - 1.5, actor.transform.position.y, 0.02);
        Assert.False(actor.IsDead);
    }

    [Theory]
    [InlineData(0.3f, 0.3f, false)]
    [InlineData(0.6f, 0, true)]
    public void DiesOnlyFromOneFallOfMoreThanHalfAUnit(float firstDrop, float secondDrop, bool dies) {
        FakePhysicsActor actor = null;
        Load(() => {
            actor = Program.Actor("Actor", 0, 0, KeyCode.Alpha1);
            Program.Floor(-1, 1, 0);
            Program.Floor(1, 2, -firstDrop);
            Program.Floor(2, 5, -firstDrop - secondDrop);
        });
        Run(4);
        Assert.Equal(dies, actor.IsDead);
    }

    [Fact]
    public void EachLeverPausesTheActorForItsAnimationAndFiresOnce() {
        FakePhysicsActor actor = null;
        CountingListener first = null, second = null;
        Load(() => {
            actor = Program.Actor("Actor", 0, 0, KeyCode.Alpha1);
            Program.Floor(-1, 10, 0);
            first = new GameObject("First").AddComponent<CountingListener>();
            second = new GameObject("Second").AddComponent<CountingListener>();
            Program.Lever<SimpleTrigger>("Lever 1", 1, 0, first);
            Program.Lever<SimpleTrigger>("Lever 2", 3, 0, second);
        });
        Run(5);
        // Walked 3 of the 5 seconds, paused 1 at each lever.
        Assert.Equal(3, actor.transform.position.x, 0.1);
        Assert.Equal(1, first.m_events);
        Assert.Equal(1, second.m_events);
    }

    public class CountingListener : SimpleTriggerListener {
        public int m_events;

        public override void OnTriggerEvent(bool on) {
            m_events++;
        }
    }
}
