using UnityEngine;
using Xunit;

public class TriggerTests : SceneTest
{
  static void Listen(GameObject target, string ev)
  {
    GameObject go = Make("Trigger");
    DisableObserver show = Add<DisableObserver>(go, "_target", target, "_value", true);
    Activate(Add<GenericTrigger>(go, "_event", ev, "_observer", show));
  }

  /// A sent generic event fires the trigger listening for it, which runs its observer chain once.
  [Fact]
  public void GenericEventFiresTriggerOnce()
  {
    GameObject door = Make("Door");
    Listen(door, "open");
    SendGenericEventObserver send = Add<SendGenericEventObserver>(Make("Send"), "_event", "open");
    send.Fire();
    Assert.True(door.activeSelf);
    door.SetActive(false);
    send.Fire();
    Assert.False(door.activeSelf);
  }

  /// A trigger releasing its listener during the event's call leaves the next listener called; other events are untouched.
  [Fact]
  public void ReleaseDuringEventIsSafe()
  {
    GameObject a = Make("A"), b = Make("B"), c = Make("C");
    Listen(a, "open");
    Listen(b, "open");
    Listen(c, "close");
    GenericGameEvents.Instance.SendEvent("open", null);
    Assert.True(a.activeSelf && b.activeSelf);
    Assert.False(c.activeSelf);
  }

  /// A delegate runs its other chain and its own next: a disable and an effect at the observer's place.
  [Fact]
  public void DelegateRunsBothChains()
  {
    GameObject lamp = new GameObject("Lamp");
    QuickEffect fx = Host.Prefab("Flash").AddComponent<QuickEffect>();
    EffectObserver flash = Add<EffectObserver>(Make("Fx", new Vector3(1, 2, 3)), "_effect", fx);
    DisableObserver off = Add<DisableObserver>(Make("Off"), "_target", lamp, "_value", false);
    Add<DelegateObserver>(Make("D"), "_observer", off, "_next", flash).Fire();
    Assert.False(lamp.activeSelf);
    Assert.True(Object.FindObjectOfType<QuickEffect>().transform.position == new Vector3(1, 2, 3));
  }

  /// MoveObserver moves its object by a local offset over its time, along its curve, each time it
  /// is fired.
  [Fact]
  public void MoveObserverFollowsCurve()
  {
    GameObject go = Make("Lift", new Vector3(1, 0, 0));
    go.transform.localRotation = Quaternion.Euler(0, 90, 0);
    go.transform.localScale = new Vector3(2, 2, 2);
    AnimationCurve ease = AnimationCurve.EaseInOut(0, 0, 1, 1);
    MoveObserver move = Activate(Add<MoveObserver>(go, "_offset", Vector3.forward, "_time", 1f, "_moveCurve", ease));
    move.Fire();
    Host.Step(0.25f);
    Assert.Equal(1.3125f, go.transform.position.x, 3);
    Run(1);
    Assert.True(go.transform.position == new Vector3(3, 0, 0));
    move.Fire();
    Host.Step(0.25f);
    Assert.Equal(3.3125f, go.transform.position.x, 3);
  }
}
