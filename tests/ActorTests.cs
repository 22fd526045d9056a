/*
 * Checks how an actor walks, falls, dies from a fall, pauses at levers and changes speed under a
 * held key, a gamepad button or a speed zone. Each test builds a scene with Load or takes the
 * example's level with LoadExample, then advances time with Run at 60 frames a second and checks
 * positions, flags, layers, sprites and printed lines. The distances assume 1 unit a second at
 * base speed and 3 when boosted.
 */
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

        // By 2.5 s the actor has walked off the floor's end, so over the next half second x must
        // stay fixed while y drops by 1.5, and it is not dead while still in the air.
        Run(1.5f);
        var edge = actor.transform.position;
        Run(0.5f);
        Assert.Equal(edge.x, actor.transform.position.x);
        Assert.Equal(edge.y - 1.5, actor.transform.position.y, 0.02);
        Assert.False(actor.IsDead);
    }

    /// <summary>
    /// Two drops of 0.3 make 0.6 in all but are two falls, each under half a unit, so the actor
    /// lives; one drop of 0.6 followed by a drop of 0 kills it.
    /// </summary>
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
        CountingListener first = null, second = null, additional = null;
        Load(() => {
            actor = Program.Actor("Actor", 0, 0, KeyCode.Alpha1);
            Program.Floor(-1, 10, 0);
            first = new GameObject("First").AddComponent<CountingListener>();
            second = new GameObject("Second").AddComponent<CountingListener>();
            additional = new GameObject("Additional").AddComponent<CountingListener>();
            Program.Lever<SimpleTrigger>("Lever 1", 1, 0, first);
            Program.Lever<SimpleTrigger>("Lever 2", 3, 0, second, additional);
        });
        // The actor touches lever 1 at 0.8; its listener hears nothing before the delay of 0.5.
        Run(1.2f);
        Assert.Equal(0, first.m_events);
        // At 1.4 s the delayed event has arrived as true, and lever 1 has been moved to the
        // InactiveTrigger layer.
        Run(0.2f);
        Assert.True(first.m_lastEvent);
        Assert.Equal(LayerMask.NameToLayer("InactiveTrigger"), Find<SimpleTrigger>("Lever 1").gameObject.layer);

        Run(3.6f);
        // Walked 3 of the 5 seconds, paused 1 at each lever.
        Assert.Equal(3, actor.transform.position.x, 0.1);
        // Lever 2 has two listeners, and each hears exactly one event.
        Assert.Equal(1, first.m_events);
        Assert.Equal(1, second.m_events);
        Assert.Equal(1, additional.m_events);
    }

    [Fact]
    public void HeldKeyOrGamepadButtonBoostsItsActorAndShowsOnItsIndicator() {
        LoadExample(1);
        var actor1 = Find<FakePhysicsActor>("Actor1");
        var actor2 = Find<FakePhysicsActor>("Actor2");
        float x1 = actor1.transform.position.x, x2 = actor2.transform.position.x;
        // Holding Alpha1 takes Actor1 1.5 in 0.5 s, 3 units a second, while the unboosted Actor2
        // goes 0.5.
        Run(0.5f, KeyCode.Alpha1);
        Assert.Equal(x1 + 1.5, actor1.transform.position.x, 0.05);
        Assert.Equal(x2 + 0.5, actor2.transform.position.x, 0.05);
        Assert.Equal("1", Find<UnityEngine.UI.Text>("Actor1 key").text);
        Assert.Equal("key pressed", Find<UnityEngine.UI.Image>("Actor1 key").sprite.name);
        Assert.Equal(1, Printed("Actor1: sound boost"));
        Assert.Equal(1, actor1.GetComponent<Animator>().GetFloat("MoveSpeed"));

        // Gamepad button 2 boosts Actor2, 0.5 before plus 0.9 in 0.3 s, and with Alpha1 no longer
        // passed Actor1's indicator returns to its plain sprite.
        Run(0.3f, KeyCode.Joystick1Button2);
        Assert.Equal(x2 + 1.4, actor2.transform.position.x, 0.05);
        Assert.Equal("key", Find<UnityEngine.UI.Image>("Actor1 key").sprite.name);
    }

    [Fact]
    public void SpeedZonesFixTheSpeedWhateverTheKeyUntilAZoneOfNone() {
        FakePhysicsActor actor = null;
        Load(() => {
            actor = Program.Actor("Actor", 0, 0, KeyCode.Alpha1);
            Program.Floor(-1, 20, 0);
            Program.Zone(0.5f, 0, SpeedModObject.EModType.ConstNormal);
            Program.Zone(2, 0, SpeedModObject.EModType.ConstBoosted);
            Program.Zone(6, 0, SpeedModObject.EModType.None);
        });
        Run(0.5f, KeyCode.Alpha1);
        float x = actor.transform.position.x;
        // Inside the ConstNormal zone the held key is ignored, giving 1 in 1 s rather than 3, and
        // the indicator shows it disabled.
        Run(1, KeyCode.Alpha1);
        Assert.Equal(x + 1, actor.transform.position.x, 0.05);
        Assert.Equal("key disabled", Find<UnityEngine.UI.Image>("Actor key").sprite.name);

        Run(0.5f);
        x = actor.transform.position.x;
        // Past the ConstBoosted zone the actor goes 1.5 in 0.5 s with no key held.
        Run(0.5f);
        Assert.Equal(x + 1.5, actor.transform.position.x, 0.05);

        Run(1.5f);
        x = actor.transform.position.x;
        // After the None zone the key works again, giving 1.5 in 0.5 s and the pressed sprite.
        Run(0.5f, KeyCode.Alpha1);
        Assert.Equal(x + 1.5, actor.transform.position.x, 0.05);
        Assert.Equal("key pressed", Find<UnityEngine.UI.Image>("Actor key").sprite.name);
    }
}
