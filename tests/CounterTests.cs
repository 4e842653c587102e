using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CounterTests : SceneTest
{
  /// Counter actions step a counter; its trigger fires its observers once at the target and the HUD shows value/target.
  [Fact]
  public void ActionsFillCounterToTarget()
  {
    Asset<GameCounter>("kills");
    GameObject gate = Make("Gate");
    GameObject hud = Make("HUD");
    DisableObserver open = Add<DisableObserver>(hud, "_target", gate, "_value", true);
    Add<CounterTrigger>(hud, "_counter", GameCounter.GetCounter("kills"), "_targetValue", 2, "_observer", open);
    TextMesh text = hud.AddComponent<TextMesh>();
    Add<CounterHUD>(hud, "_counter", "kills", "_text", text);
    GameActionCounter count = Activate(Add<GameActionCounter>(hud, "_counter", "kills"));
    count.Fire(new GameAction.Data());
    Host.Step(0.1f);
    Assert.Equal("1/2", text.text);
    Assert.False(gate.activeSelf);
    count.Fire(new GameAction.Data());
    Host.Step(0.1f);
    Assert.Equal("2/2", text.text);
    Assert.True(gate.activeSelf);
    gate.SetActive(false);
    count.Fire(new GameAction.Data());
    Assert.False(gate.activeSelf);
  }

  /// Add tells every listener, one may stop its own tag while told, Reset(false) tells none; GetCounter finds by name until destroyed.
  [Fact]
  public void CounterListenersAndLookup()
  {
    GameCounter c = Asset<GameCounter>("kills", "_startValue", 2);
    c.Reset(false);
    List<int> seen = new List<int>();
    GameCounter.Tag once = null;
    once = c.RegisterListener((g, v) => { seen.Add(-v); once.Stop(); });
    c.RegisterListener((g, v) => seen.Add(v));
    c.Add(1);
    c.Add(1);
    c.Reset(false);
    Assert.Equal(new[] { -3, 3, 4 }, seen);
    Assert.Equal(2, c.Value);
    Assert.Same(c, GameCounter.GetCounter("kills"));
    Object.Destroy(c);
    Host.Step(0.1f);
    Assert.Null(GameCounter.GetCounter("kills"));
  }

  /// A zero value steps by the counter's own increase; a multiplier counter scales the value, truncated.
  [Fact]
  public void ActionCounterIncreaseAndMultiplier()
  {
    GameCounter score = Asset<GameCounter>("score", "_increase", 5);
    Asset<GameCounter>("combo").Add(3);
    GameObject go = Make("Actions");
    GameActionCounter mul = Add<GameActionCounter>(go, "_counter", "score", "_value", 3, "_mulCounter", "combo", "_mulScale", 0.3f);
    Add<GameActionCounter>(go, "_counter", "score", "_next", mul).Fire(new GameAction.Data());
    Assert.Equal(7, score.Value);
  }

  /// TimedCounter adds per interval, catching up on a long frame; TimedResetCounter resets only after a quiet spell.
  [Fact]
  public void TimedCountersAddAndReset()
  {
    GameCounter ticks = Asset<GameCounter>("ticks");
    GameCounter combo = Asset<GameCounter>("combo");
    GameObject go = Make("Timers");
    Add<TimedCounter>(go, "_counter", ticks, "_time", 0.5f, "_add", 1);
    Activate(Add<TimedResetCounter>(go, "_counter", combo, "_time", 1f));
    Host.Step(0.1f);
    Assert.Equal(1, ticks.Value);
    Host.Step(1.2f);
    Assert.Equal(3, ticks.Value);
    combo.Add(4);
    Run(0.8f);
    combo.Add(1);
    Run(0.8f);
    Assert.Equal(5, combo.Value);
    Run(0.4f);
    Assert.Equal(0, combo.Value);
  }
}
