using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProjectileTests : CombatTest
{
  public class Hit : MonoBehaviour, IHittable
  {
    public static readonly List<string> Log = new List<string>();
    public bool DoDamage(Damage dmg) { Log.Add(name); return true; }
  }

  static void Target(string name, float z)
  {
    GameObject go = Make(name, new Vector3(0, 0, z));
    go.layer = 9;
    go.AddComponent<SphereCollider>();
    Activate(Add<Hit>(go));
  }

  /// A projectile flies at its speed along its direction, damages the target it reaches and is
  /// removed there.
  [Fact]
  public void ProjectileFliesHitsAndIsRemoved()
  {
    Entity foe = Activate(Body("Foe", new Vector3(0, 0, 3), 9, 0));
    Projectile p = Projectile.Make(Bullet(2, 10, 5), Vector3.zero, new Vector3(0, 0, 2), null, 1 << 9);
    Host.Step(0.1f);
    Assert.Equal(1, p.transform.position.z, 3);
    Run(0.2f, 0.1f);
    Assert.Equal(8, Hp(foe));
    Assert.True(p == null);
  }

  /// A pass-through projectile hits every collider on its path nearest first; a normal one stops
  /// at the nearest; both skip their owner.
  [Fact]
  public void ProjectileHitsInPathOrderPassesThroughAndSkipsOwner()
  {
    Target("Far", 4);
    Target("Near", 2);
    Entity owner = Activate(Body("Owner", Vector3.zero, 9, 0));
    Hit.Log.Clear();
    Projectile.Make(Bullet(1, 100, 1, "_radius", 0.1f, "_destroyOnHit", false), Vector3.zero, Vector3.forward, owner, 1 << 9);
    Host.Step(0.1f);
    Assert.Equal(new[] { "Near", "Far" }, Hit.Log);
    Hit.Log.Clear();
    Projectile.Make(Bullet(1, 100, 1, "_radius", 0.1f), Vector3.zero, Vector3.forward, owner, 1 << 9);
    Host.Step(0.1f);
    Assert.Equal(new[] { "Near" }, Hit.Log);
    Assert.Equal(10, Hp(owner));
  }

  /// At the end of its lifetime a projectile fires its despawn chain where it is: the explosion
  /// damages, scaled by power, hittables within its radius on the owner's layers, the counter
  /// steps and the object spawns.
  [Fact]
  public void LifetimeEndFiresExplodeCounterSpawnChain()
  {
    GameCounter booms = Asset<GameCounter>("booms");
    Projectile bullet = Bullet(1, 1, 2, "_despawnPower", 1.5f);
    GameObject chain = new GameObject("Chain");
    chain.transform.SetParent(bullet.transform, false);
    GameObject debris = Host.Prefab("Debris");
    Add<FollowerTag>(debris, "_name", "debris");
    GameActionSpawn spawn = Add<GameActionSpawn>(chain, "_object", debris);
    GameActionCounter count = Add<GameActionCounter>(chain, "_counter", "booms", "_next", spawn);
    Explosion boom = Add<Explosion>(chain, "_damage", Dmg(2), "_radius", 1f);
    Set(bullet, "_onDespawn", Add<GameActionExplode>(chain, "_explo", boom, "_powerMul", 2f, "_next", count));
    Entity owner = Activate(Body("Owner", new Vector3(0, 0, -5), 8, 1 << 9));
    Entity inside = Activate(Body("In", new Vector3(1.2f, 0, 2), 9, 0));
    Entity outside = Activate(Body("Out", new Vector3(2, 0, 2), 9, 0));
    Projectile.Make(bullet, Vector3.zero, Vector3.forward, owner, 0);
    Run(1.9f);
    Assert.Equal(0, booms.Value);
    Run(0.2f);
    Assert.Equal(new float[] { 4, 10, 10 }, new[] { Hp(inside), Hp(outside), Hp(owner) });
    Assert.Equal(1, booms.Value);
    Assert.InRange(FollowerTag.GetTagByName("debris").transform.position.z, 1.9f, 2.1f);
  }
}
