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
}
