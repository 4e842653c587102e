using UnityEngine;
using Xunit;

public class PickupTests : SceneTest
{
  static Entity Hero(float hp, Weapon gun = null)
  {
    GameObject go = Make("Hero");
    go.AddComponent<SphereCollider>().radius = 0.5f;
    Add<EntityHittable>(go, "_maxHp", hp);
    if(gun != null)
      Add<EntityWeaponHolder>(go, "_weapon", gun);
    return Activate(go.AddComponent<Entity>());
  }

  static T Lying<T>(params object[] fields) where T : Pickup
  {
    GameObject go = Make("Pickup", new Vector3(0, 0, 0.5f));
    SphereCollider col = go.AddComponent<SphereCollider>();
    col.radius = 0.5f;
    col.isTrigger = true;
    return Activate(Add<T>(go, fields));
  }

  static Weapon Gun(string name)
  {
    return Host.Prefab(name).AddComponent<ShooterWeapon>();
  }

  /// A hurt entity touching a health pickup heals, the pickup's effect plays there and the pickup goes.
  [Fact]
  public void HealthPickupHealsAndGoes()
  {
    EntityHittable hp = Hero(3).GetComponent<EntityHittable>();
    hp.DoDamage(Dmg(2));
    QuickEffect fx = Host.Prefab("Sparkle").AddComponent<QuickEffect>();
    PickupHealth p = Lying<PickupHealth>("_add", 1f, "_pickupEffect", fx);
    Host.Step(0.1f);
    Assert.Equal(2, hp.CurrentHp);
    Assert.True(p == null);
    Assert.True(Object.FindObjectOfType<QuickEffect>().transform.position == new Vector3(0, 0, 0.5f));
  }

  /// Pickups with nothing to give stay: health for a full entity, the weapon already held; another weapon is taken.
  [Fact]
  public void PickupsStayWhenNothingToGain()
  {
    Weapon gun = Gun("Gun");
    Hero(3, gun);
    PickupHealth health = Lying<PickupHealth>();
    PickupWeapon same = Lying<PickupWeapon>("_weapon", gun);
    Host.Step(0.1f);
    Assert.True(health != null && same != null);
    PickupWeapon other = Lying<PickupWeapon>("_weapon", Gun("Rifle"));
    Host.Step(0.1f);
    Assert.True(other == null);
  }
}
