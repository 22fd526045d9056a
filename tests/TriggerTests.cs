/*
 * Calls OnTriggerEvent directly on a gate and on repeating spikes and checks when their
 * BoxCollider2D turns on and off.
 */
using UnityEngine;
using Xunit;

public class TriggerTests : SceneTest {
    [Fact]
    public void GateStartsOpenClosesOnOffAndSkipsARequestThatMatchesItsState() {
        TriggeredCollider gate = null;
        Load(() => gate = Program.Spikes("Gate", 5, 0, true));
        var box = gate.GetComponent<BoxCollider2D>();
        Assert.True(box.enabled);
        Run(0.4f);
        Assert.False(box.enabled);

        // A false request prints its sound at once, but the collider comes back on only within 0.4
        // s.
        gate.OnTriggerEvent(false);
        Assert.Equal(1, Printed("Gate: sound spikes close"));
        Assert.False(box.enabled);
        Run(0.4f);
        Assert.True(box.enabled);

        int printed = m_lines.Count;
        // This matches the gate's state, so nothing more prints.
        gate.OnTriggerEvent(false);
        Run(0.4f);
        Assert.Equal(printed, m_lines.Count);
    }

    [Fact]
    public void RepeatingSpikesToggleEachIntervalUntilALeverStopsThem() {
        RepeatingSpikes repeating = null;
        Load(() => {
            var spikes = Program.Spikes("Spikes", 5, 0, false);
            repeating = spikes.gameObject.AddComponent<RepeatingSpikes>().Set("m_interval", 1f).Set("m_trigger", spikes);
        });
        var box = repeating.GetComponent<BoxCollider2D>();
        // With an interval of 1 the collider is off by 1.4 s and on by 2.4; true holds it on, and
        // false restarts the toggling.
        Run(1.4f);
        Assert.False(box.enabled);
        Run(1);
        Assert.True(box.enabled);

        repeating.OnTriggerEvent(true);
        Run(2);
        Assert.True(box.enabled);
        repeating.OnTriggerEvent(false);
        Run(1.4f);
        Assert.False(box.enabled);
    }
}
