/*
 * A ranged weapon asset whose instance plays a shoot effect and spawns a projectile from the fire
 * point along the aim direction whenever SimpleWeaponInst's reload timer allows a shot.
 */
using UnityEngine;

public class ShooterWeapon : Weapon {
  [SerializeField]
  private float _reloadTime = 0.5f;
  [SerializeField]
  private Projectile _projectile;
  [SerializeField]
  private QuickEffect _shootEffect;

  public override WeaponInst MakeInst ()
  {
    return new ShooterInst (this);
  }

  private class ShooterInst : SimpleWeaponInst {
    private Projectile proj;
    private QuickEffect effect;
    public ShooterInst (ShooterWeapon weapon) : base (weapon, weapon._reloadTime)
    {
      proj = weapon._projectile;
      effect = weapon._shootEffect;
    }

    protected override void DoFire (Vector3 P, Vector3 dir)
    {
      EffectFactory.Instance.PlayEffect (effect, P, dir, SoundCtx);
      // Dereferences Owner for its base trace layer, so Owner must be set before the first shot.
      Projectile.Make (proj, P, dir, Owner, Owner.BaseTraceLayer);
    }
  }
}
