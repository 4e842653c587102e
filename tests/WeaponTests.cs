using UnityEngine;
using Xunit;

/// <summary>
/// Base for the combat tests: entity bodies, guns and bullets built as a loaded scene would.
/// </summary>
public abstract class CombatTest : SceneTest
{
  /// An inactive entity on layer with a 0.5 collider and hp, whose weapons hit the layers in mask.
  protected static Entity Body(string name, Vector3 pos, int layer, int mask, float hp = 10)
  {
    GameObject go = Make(name, pos);
    go.layer = layer;
    go.AddComponent<SphereCollider>();
    Add<EntityHittable>(go, "_maxHp", hp);
    return Add<Entity>(go, "_baseTraceLayer", (LayerMask)mask);
  }

  protected static Projectile Bullet(float dmg, float speed, float life, params object[] fields)
  {
    Projectile p = Add<Projectile>(Host.Prefab("Bullet"), "_damage", Dmg(dmg), "_speed", speed, "_lifetime", life);
    Set(p, fields);
    return p;
  }

  /// A gun whose bullets barely move and stay, so Shots counts every shot.
  protected static ShooterWeapon Gun(float reload, Projectile bullet = null)
  {
    return Add<ShooterWeapon>(Host.Prefab("Gun"), "_reloadTime", reload, "_projectile", bullet ?? Bullet(1, 0.01f, 100));
  }

  protected static Entity Shooter(Vector3 pos, float reload)
  {
    Entity ent = Body("Shooter", pos, 9, 1 << 8);
    Add<Moveable>(ent.gameObject, "_speed", 1f);
    Add<EntityWeaponHolder>(ent.gameObject, "_weapon", Gun(reload));
    return ent;
  }

  protected static int Shots() { return Object.FindObjectsOfType<Projectile>().Length; }
  protected static float Hp(Entity ent) { return ent.GetComponent<EntityHittable>().CurrentHp; }
}

public class WeaponTests : CombatTest
{
  public class Anim : BaseAnimation
  {
    public string last;
    public override void PlayAnim(string name) { last = name; }
    public override bool IsPlaying() { return false; }
    public override AnimState PushAnim(string name, bool matchOffset) { return new AnimState(); }
    public override void PopAnim(AnimState state) { }
  }

  /// The holder's shooter fires from the entity at a target in front, damaging it, and the
  /// weapon's model plays its fire animation.
  [Fact]
  public void HolderFiresShooterAtTargetWithFireAnim()
  {
    GameObject model = Host.Prefab("GunGfx");
    ShooterWeapon gun = Gun(1, Bullet(3, 20, 1));
    Set(gun, "_gfx", Add<WeaponGfx>(model, "_baseAnimator", Add<Anim>(model)));
    Entity me = Body("Me", Vector3.zero, 8, 1 << 9);
    Add<EntityWeaponHolder>(me.gameObject, "_weapon", gun);
    Entity foe = Activate(Body("Foe", new Vector3(0, 0, 4), 9, 0));
    Activate(me).StartFire();
    Run(0.5f);
    Assert.Equal(7, Hp(foe));
    Assert.Equal("fire", me.GetComponentInChildren<Anim>().last);
  }

  /// Fire1 held for a second with a reload of five frames fires four shots.
  [Fact]
  public void HeldFireShootsOncePerReload()
  {
    Entity me = Shooter(Vector3.zero, 0.22f);
    Add<PlayerController>(me.gameObject, "_ent", me);
    Activate(me);
    Host.SetButton("Fire1", true);
    Run(1);
    Assert.Equal(4, Shots());
  }

  /// A melee swing lands after its hit delay on targets overlapping the muzzle and along the ray
  /// within range, never on the wielder or beyond the range; a one-shot, even one asked for while
  /// reloading, swings once.
  [Fact]
  public void MeleeHitsTargetsInRangeAfterDelaySkippingWielder()
  {
    MeleeWeapon sword = Add<MeleeWeapon>(Host.Prefab("Sword"), "_range", 3f, "_reloadTime", 0.3f, "_hitDelay", 0.12f, "_damage", Dmg(1));
    Entity me = Body("Me", Vector3.zero, 8, (1 << 8) | (1 << 9));
    Add<EntityWeaponHolder>(me.gameObject, "_weapon", sword);
    Entity close = Activate(Body("Close", new Vector3(0.3f, 0, 0), 9, 0));
    Entity near = Activate(Body("Near", new Vector3(0, 0, 2), 9, 0));
    Entity far = Activate(Body("Far", new Vector3(0, 0, 4), 9, 0));
    Activate(me).OneShotFire();
    Run(0.15f);
    Assert.Equal(10, Hp(near));
    Run(0.05f);
    Assert.Equal(new float[] { 10, 9, 9, 10 }, new[] { Hp(me), Hp(close), Hp(near), Hp(far) });
    me.OneShotFire();
    Run(1);
    Assert.Equal(new float[] { 10, 8, 8, 10 }, new[] { Hp(me), Hp(close), Hp(near), Hp(far) });
  }

  /// Adding a new weapon replaces the held one and its model and keeps firing; the weapon already
  /// held is refused.
  [Fact]
  public void AddWeaponSwapsModelAndRefusesHeldWeapon()
  {
    ShooterWeapon a = Gun(10), b = Gun(10);
    Set(a, "_gfx", Add<WeaponGfx>(Host.Prefab("ModelA")));
    Set(b, "_gfx", Add<WeaponGfx>(Host.Prefab("ModelB")));
    Entity me = Body("Me", Vector3.zero, 8, 0);
    Add<EntityWeaponHolder>(me.gameObject, "_weapon", a);
    Activate(me).StartFire();
    Host.Step(0.05f);
    WeaponGfx old = me.GetComponentInChildren<WeaponGfx>();
    Assert.False(me.AddWeapon(a));
    Assert.True(me.AddWeapon(b));
    Host.Step(0.05f);
    Assert.True(old.gameObject == null);
    Assert.Equal("ModelB(Clone)", me.GetComponentInChildren<WeaponGfx>().name);
    Assert.Equal(2, Shots());
  }
}
