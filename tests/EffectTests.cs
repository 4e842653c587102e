using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
  static QuickEffect Fx<T>(string name, params object[] fields) where T : QuickEffectComp
  {
    GameObject go = Host.Prefab(name);
    QuickEffect fx = go.AddComponent<QuickEffect>();
    Add<T>(go, fields);
    return fx;
  }

  static QuickEffect[] Live(QuickEffect prefab)
  {
    return Object.FindObjectsOfType<QuickEffect>().Where(q => q.name == prefab.name + "(Clone)").ToArray();
  }

  static void Play(QuickEffect fx)
  {
    EffectFactory.Instance.PlayEffect(fx, Vector3.zero, Vector3.forward);
  }

  static EffectFactory.EffectTag Start(BaseEffect fx, GameObject target)
  {
    return EffectFactory.Instance.StartEffect(fx, new BaseEffect.Data(target.transform));
  }

  static GameObject Target()
  {
    GameObject t = Make("T");
    t.SetActive(true);
    return t;
  }

  /// Entity.PlayNamedEffect plays every entry of that name at the entity, its prefab turn taken in
  /// the entity's facing, and a particle burst hides once its particles die.
  [Fact]
  public void NamedEffectPlaysUntilParticlesDie()
  {
    QuickEffect burst = Fx<ParticleQuickEffect>("Burst");
    Set(burst, "_rotateToDir", true);
    burst.transform.localRotation = Quaternion.Euler(90, 0, 0);
    ParticleSystem ps = burst.gameObject.AddComponent<ParticleSystem>();
    ps.duration = ps.startLifetime = 0.25f;
    QuickEffect other = Fx<DelayedQuickEffect>("Other", "_time", 1f);
    Entity.NamedEffect[] named = { new Entity.NamedEffect { name = "hit", effect = burst },
      new Entity.NamedEffect { name = "die", effect = other }, new Entity.NamedEffect { name = "hit", effect = burst } };
    Entity ent = Activate(Add<Entity>(Make("E", new Vector3(2, 0, 0)), "_namedEffects", named));
    ent.transform.rotation = Quaternion.Euler(0, 90, 0);
    ent.PlayNamedEffect("hit");
    Assert.Empty(Live(other));
    Assert.Equal(2, Live(burst).Length);
    Assert.True(Live(burst)[0].transform.position == new Vector3(2, 0, 0));
    Assert.Equal(-1, Live(burst)[0].transform.forward.y, 3);
    Run(0.25f);
    Assert.Equal(2, Live(burst).Length);
    Run(0.75f);
    Assert.Empty(Live(burst));
  }

  /// The pool reuses a finished copy before making a new one and drops destroyed copies; a
  /// BaseEffect handle reads inactive once the factory frees it, so it cannot stop a reuse.
  [Fact]
  public void FactoryReusesCopiesAndClearsHandles()
  {
    QuickEffect fx = Fx<DelayedQuickEffect>("D", "_time", 0.1f);
    Play(fx);
    QuickEffect first = Live(fx)[0];
    Run(0.25f);
    Assert.Empty(Live(fx));
    Play(fx);
    Play(fx);
    Assert.Contains(first, Live(fx));
    Assert.Equal(2, Live(fx).Length);
    Run(0.25f);
    Object.Destroy(first.gameObject);
    Host.Step(0.05f);
    Play(fx);
    Play(fx);
    Assert.Equal(2, Live(fx).Length);

    BaseEffect be = Host.Prefab("B").AddComponent<BaseEffect>();
    GameObject t = Target();
    EffectFactory.EffectTag old = Start(be, t);
    t.SetActive(false);
    Run(0.25f);
    Assert.False(old.IsActive);
    t.SetActive(true);
    EffectFactory.EffectTag next = Start(be, t);
    old.Stop();
    Host.Step(0.05f);
    Assert.True(next.IsActive);
    Assert.Equal(1, EffectFactory.Instance.transform.GetChild(1).childCount);
  }

  /// A BaseEffect follows its target, its prefab turn taken in the target's, ramps its sprite
  /// colour and spawns its quick effect each interval; when the target goes it stops, and is freed
  /// once its particles die.
  [Fact]
  public void BaseEffectPartsRunUntilTargetGoes()
  {
    QuickEffect mark = Fx<DelayedQuickEffect>("M", "_time", 10f);
    GameObject p = Host.Prefab("B");
    BaseEffect be = Add<BaseEffect>(p, "_rotate", true);
    p.transform.localRotation = Quaternion.Euler(90, 0, 0);
    SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
    Gradient g = new Gradient();
    g.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1) }, new GradientAlphaKey[0]);
    Add<ColorRampEffect>(p, "_ramp", g, "_target", sr);
    Add<RepeatingEffect>(p, "_interval", 0.25f, "_effect", mark);
    p.AddComponent<ParticleSystem>().startLifetime = 0.5f;
    p.AddComponent<ParticleEffect>();
    GameObject t = Target();
    t.transform.rotation = Quaternion.Euler(0, 90, 0);
    EffectFactory.EffectTag tag = Start(be, t);
    SpriteRenderer copy = Object.FindObjectOfType<SpriteRenderer>();
    t.transform.position = new Vector3(4, 0, 0);
    Run(0.5f, 0.125f);
    Assert.Equal(0.5f, copy.color.r, 3);
    Assert.Equal(2, Live(mark).Length);
    Assert.True(copy.transform.position == t.transform.position);
    Assert.Equal(-1, copy.transform.forward.y, 3);
    t.SetActive(false);
    Run(0.25f, 0.125f);
    Assert.True(tag.IsActive);
    Assert.Equal(2, Live(mark).Length);
    Run(0.5f, 0.125f);
    Assert.False(tag.IsActive);
  }

  /// Delayed plays after its time, Interval spawns each interval over its time, Combined plays
  /// all and Random one of its list and both end at once, and Move runs along its curve and snaps
  /// to its end.
  [Fact]
  public void QuickPartsPlayForTheirTime()
  {
    QuickEffect mark = Fx<DelayedQuickEffect>("M", "_time", 10f);
    QuickEffect delayed = Fx<DelayedQuickEffect>("D", "_time", 0.5f, "_effect", mark);
    Play(delayed);
    Run(0.375f, 0.125f);
    Assert.Empty(Live(mark));
    Host.Step(0.125f);
    Assert.Single(Live(mark));
    Assert.Empty(Live(delayed));
    QuickEffect interval = Fx<IntervalQuickEffect>("I", "_interval", 0.25f, "_randomStart", false, "_effect", mark);
    Play(interval);
    Run(1f, 0.125f);
    Assert.Equal(5, Live(mark).Length);
    Assert.Empty(Live(interval));
    QuickEffect combined = Fx<CombinedQuickEffect>("C", "_effects", new[] { mark, mark });
    QuickEffect random = Fx<RandomQuickEffect>("R", "_effects", new[] { mark });
    Play(combined);
    Play(random);
    Host.Step(0.125f);
    Assert.Equal(8, Live(mark).Length);
    Assert.Empty(Live(combined).Concat(Live(random)));

    GameObject mp = Host.Prefab("Mv");
    QuickEffect move = mp.AddComponent<QuickEffect>();
    Transform part = new GameObject("P").transform;
    part.SetParent(mp.transform, false);
    part.localPosition = Vector3.up;
    Add<MoveQuickEffect>(mp, "_target", part, "_endOff", 2 * Vector3.up, "_curve", AnimationCurve.Linear(0, 0, 1, 0.5f));
    Play(move);
    Transform moved = Live(move)[0].transform.GetChild(0);
    Run(0.5f, 0.125f);
    Assert.Equal(1.5f, moved.localPosition.y, 3);
    Run(0.5f, 0.125f);
    Assert.Equal(3f, moved.localPosition.y, 3);
    Assert.Empty(Live(move));
  }

  /// An EffectObject plays its one-shot on enable, keeps its BaseEffect running while enabled and
  /// stops it on disable.
  [Fact]
  public void EffectObjectRunsWhileEnabled()
  {
    QuickEffect once = Fx<DelayedQuickEffect>("O", "_time", 0.1f);
    BaseEffect be = Host.Prefab("B").AddComponent<BaseEffect>();
    GameObject go = Make("Obj");
    Activate(Add<EffectObject>(go, "_enableEffect", once, "_effect", be));
    Assert.Single(Live(once));
    Run(1f);
    BaseEffect copy = Object.FindObjectOfType<BaseEffect>();
    Assert.True(copy.IsActive);
    go.SetActive(false);
    Host.Step(0.05f);
    Assert.False(copy.IsActive);
  }
}
