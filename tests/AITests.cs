using UnityEngine;
using Xunit;

public class AITests : CombatTest
{
  static Entity Target(Vector3 pos)
  {
    Entity ent = Body("Target", pos, 8, 0);
    Add<FollowerTag>(ent.gameObject, "_name", "player");
    return Activate(ent);
  }

  static AIFiringPattern.StateInst Pattern(float loop, float start, float end)
  {
    return new AIFiringPattern.StateInst(Add<AIFiringPattern>(Host.Prefab("Fire"), "_loopTime", loop, "_shootStart", start, "_shootEnd", end));
  }

  /// The range selector sends an entity near its target into the move state, which walks and
  /// turns it toward the target while the state's firing pattern shoots once.
  [Fact]
  public void ControllerMovesNearEntityToTargetAndFires()
  {
    Target(new Vector3(4, 0, 0));
    Entity ent = Activate(Shooter(Vector3.zero, 0.1f));
    GameObject brain = Host.Prefab("Brain");
    AIMoveState move = Add<AIMoveState>(brain, "_moveTime", new Range(5, 5), "_firingPattern", Add<AIFiringPattern>(brain));
    AIIdleState idle = Add<AIIdleState>(brain, "_time", new Range(5, 5));
    AIRangeSelector near = Add<AIRangeSelector>(brain, "_pass", move, "_fail", idle, "_range", 6f);
    ControllerFactory.Instance.GetController(Add<AIController>(brain, "_start", near)).ControlEntity(ent);
    Run(0.5f);
    Assert.Equal(0.5f, ent.transform.position.x, 3);
    Assert.Equal(1, ent.transform.forward.x, 3);
    Assert.Equal(1, Shots());
  }

  /// A zero-length window fires one shot, a window fires from its start until its end, a looping
  /// pattern fires again each loop, from a start at zero too, and never ends, and non-looping ones
  /// end after their window.
  [Fact]
  public void FiringPatternWindowsAndLoops()
  {
    Entity ent = Activate(Shooter(Vector3.zero, 0.3f));
    Assert.False(Pattern(0, 0.1f, 0.1f).Update(ent, 0.2f));
    Run(1);
    Assert.Equal(1, Shots());
    AIFiringPattern.StateInst window = Pattern(0, 0.1f, 0.5f);
    Assert.True(window.Update(ent, 0.2f));
    Run(1);
    int n = Shots();
    Assert.True(n >= 4);
    Assert.False(window.Update(ent, 0.4f));
    Run(1);
    Assert.Equal(n, Shots());
    AIFiringPattern.StateInst loop = Pattern(1, 0, 0);
    for(int i = 0; i < 5; i++)
    {
      Assert.True(loop.Update(ent, 0.3f));
      Run(0.5f);
    }
    Assert.Equal(n + 2, Shots());
  }

  /// A next state sharing the pattern keeps it, firing on through the switch until the window
  /// ends; with reset it stops at the switch and fires a new window.
  [Fact]
  public void SharedFiringPatternCarriesAcrossStatesUnlessReset()
  {
    int ShotsAfterSwitch(bool reset)
    {
      Host.Clear();
      Entity ent = Activate(Shooter(Vector3.zero, 0.1f));
      GameObject brain = Host.Prefab("Brain");
      AIFiringPattern window = Add<AIFiringPattern>(brain, "_shootStart", 0.1f, "_shootEnd", 0.6f);
      AIIdleState b = Add<AIIdleState>(brain, "_time", new Range(5, 5), "_firingPattern", window, "_resetPattern", reset);
      AIIdleState a = Add<AIIdleState>(brain, "_time", new Range(0.3f, 0.3f), "_firingPattern", window, "_next", b);
      ControllerFactory.Instance.GetController(Add<AIController>(brain, "_start", a)).ControlEntity(ent);
      Run(1);
      return Shots();
    }
    Assert.Equal(5, ShotsAfterSwitch(false));
    Assert.Equal(7, ShotsAfterSwitch(true));
  }

  /// GetNext walks a random selector and a range selector to a state: pass within range with a
  /// clear line, fail when another collider blocks the line or the target is out of range.
  [Fact]
  public void SelectorChainPicksStateByRangeAndLine()
  {
    Entity ent = Activate(Body("Enemy", Vector3.zero, 9, 0));
    Entity target = Target(new Vector3(0, 0, 5));
    GameObject brain = Host.Prefab("Brain");
    AIIdleState pass = Add<AIIdleState>(brain), fail = Add<AIIdleState>(brain);
    AIRangeSelector near = Add<AIRangeSelector>(brain, "_pass", pass, "_fail", fail, "_range", 6f, "_checkLine", true, "_traceLayer", (LayerMask)(3 << 8));
    AIRandomSelector pick = Add<AIRandomSelector>(brain, "_result", new AISelector[] { near });
    Assert.Same(pass, AISelector.GetNext(pick, ent));
    GameObject wall = Make("Wall", new Vector3(0, 0, 2.5f));
    wall.layer = 9;
    Activate(wall.AddComponent<SphereCollider>());
    Assert.Same(fail, AISelector.GetNext(pick, ent));
    wall.transform.position = new Vector3(3, 0, 2.5f);
    Assert.Same(pass, AISelector.GetNext(pick, ent));
    target.transform.position = new Vector3(0, 0, 6.3f);
    Assert.Same(fail, AISelector.GetNext(pick, ent));
  }
}
