using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DamageTests : CombatTest
{
  public class Mod : EntityHitModifier
  {
    public static readonly List<int> Log = new List<int>();
    public bool pass = true;
    public override bool Modify(ref Damage data) { Log.Add(Prio); return pass; }
  }

  public class Keeper : EntityDeathListener
  {
    public bool keep, told;
    public override bool Died() { told = true; return keep; }
  }

  /// Damage lowers hit points, plays the hit effect and shows on the HUD; at zero the entity is
  /// killed and takes no more damage.
  [Fact]
  public void HittableTakesDamageShowsHpAndDies()
  {
    Entity ent = Body("Hero", Vector3.zero, 8, 0, 5);
    Add<EntityHitEffect>(ent.gameObject, "_effect", Add<QuickEffect>(Host.Prefab("Flash")));
    TextMesh text = ent.gameObject.AddComponent<TextMesh>();
    Add<HealthHUD>(ent.gameObject, "_text", text);
    EntityHittable hp = Activate(ent).GetComponent<EntityHittable>();
    Assert.True(hp.DoDamage(Dmg(2)));
    Assert.NotNull(Object.FindObjectOfType<QuickEffect>());
    Host.Step(0.1f);
    Assert.Equal("3", text.text);
    Assert.True(hp.DoDamage(Dmg(3)));
    Assert.False(hp.DoDamage(Dmg(1)));
    Host.Step(0.1f);
    Assert.True(ent == null);
  }

  /// Hit modifiers run highest Prio first and one returning false refuses the hit; every death
  /// listener is told, and one returning true keeps the dying entity.
  [Fact]
  public void ModifiersByPrioRefuseHitsAndListenersKeepEntity()
  {
    Entity ent = Body("Hero", Vector3.zero, 8, 0, 2);
    Add<Mod>(ent.gameObject, "_prio", 1);
    Mod high = Add<Mod>(ent.gameObject, "_prio", 5);
    Keeper low = Add<Keeper>(ent.gameObject, "_prio", 1);
    Add<Keeper>(ent.gameObject, "_prio", 2, "keep", true);
    EntityHittable hp = Activate(ent).GetComponent<EntityHittable>();
    Mod.Log.Clear();
    high.pass = false;
    Assert.False(hp.DoDamage(Dmg(5)));
    Assert.Equal(2, hp.CurrentHp);
    high.pass = true;
    Assert.True(hp.DoDamage(Dmg(5)));
    Assert.Equal(new[] { 5, 5, 1 }, Mod.Log);
    Assert.True(low.told);
    Host.Step(0.1f);
    Assert.True(ent != null && ent.IsDeadOrDying());
  }

  /// Scaling gives scaled damage and leaves the original as it was.
  [Fact]
  public void ScaleLeavesOriginalAsItWas()
  {
    Damage d = Dmg(2);
    Assert.Equal(6, d.Scale(3).TotalDamage());
    Assert.Equal(2, d.TotalDamage());
  }
}
