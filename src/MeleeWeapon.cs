/*
 * A melee weapon asset whose per-owner instance damages the colliders found at and in front of the
 * fire point. The reload timer and hit delay in SimpleWeaponInst call DoPlayFire when the swing
 * starts and DoFire when the delay runs out. Each shot gathers colliders overlapping the fire
 * point plus every collider along a ray of the configured range, then hands each one to its
 * IHittable, skipping the owner. Setting the owner widens the trace mask with the owner's base
 * trace layer. A hit effect plays once if at least one target accepted damage.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeleeWeapon : Weapon {
  [SerializeField]
  private float _range = 1.0f;
  [SerializeField]
  private float _reloadTime = 1.0f;
  [SerializeField]
  private float _hitDelay = 0;
  [SerializeField]
  private Damage _damage = new Damage();
  [SerializeField]
  private QuickEffect _fireEffect;
  [SerializeField]
  private QuickEffect _hitEffect;
  [SerializeField]
  private LayerMask _traceLayer;

  public override WeaponInst MakeInst ()
  {
    return new MeleeWeaponInst (this);
  }

  private class MeleeWeaponInst : SimpleWeaponInst {
    private float range;
    private Damage damage;
    /// <summary>
    /// Starts as the asset's layer mask; GotOwner ORs the owner's base trace layer into it, so the
    /// shown code only ever adds layers.
    /// </summary>
    private int traceLayer;
    private QuickEffect fireEffect;
    private QuickEffect hitEffect;

    /// <summary>
    /// The reload time and hit delay go to the base class, which drives the fire timing; the other
    /// settings are read from the asset.
    /// </summary>
    public MeleeWeaponInst (MeleeWeapon weapon) : base (weapon, weapon._reloadTime, weapon._hitDelay)
    {
      range = weapon._range;
      damage = weapon._damage;
      traceLayer = weapon._traceLayer;
      fireEffect = weapon._fireEffect;
      hitEffect = weapon._hitEffect;
    }

    private struct HitData {
      public Collider collider;
      public Vector3 normal;

      public HitData (Collider col, Vector3 normal)
      {
	this.collider = col;
	this.normal = normal;
      }
    }

    /// <summary>
    /// Skips a collider whose Entity is the owner, so the wielder can't hit itself. With no owner
    /// set, colliders lacking an Entity are skipped too, since null equals null. Otherwise it
    /// returns whether the IHittable on the same object accepted the damage.
    /// </summary>
    private bool HandleHit (HitData hit)
    {
      Entity ent = hit.collider.GetComponent<Entity>();
      if (ent == Owner) {
	return false;
      }
      IHittable hittable = hit.collider.GetComponent (typeof(IHittable)) as IHittable;
      if (hittable != null) {
	return hittable.DoDamage (damage);
      }
      return false;
    }

    protected override void GotOwner (Entity ent)
    {
      traceLayer |= ent.BaseTraceLayer;
    }

    protected override void DoPlayFire (Vector3 P, Vector3 dir)
    {
      EffectFactory.Instance.PlayEffect (fireEffect, P, dir);
    }

    /// <summary>
    /// Combines a tiny box overlap at P with every ray hit up to range. The overlap catches
    /// colliders that P starts inside, which a raycast does not report; those entries use -D as
    /// their normal. Returns null, not an empty list, when both queries find nothing.
    /// </summary>
    private static List<HitData> RealRayCast (Vector3 P, Vector3 D, float range, int layer)
    {
      List<HitData> hits = null;
      Collider[] overlaps = Physics.OverlapBox(P, Vector3.one * 0.001f, Quaternion.identity, layer);
      if (overlaps != null && overlaps.Length > 0) {
	hits = new List<HitData>(overlaps.Length);
	for (int i = 0; i < overlaps.Length; ++i) {
	  hits.Add(new HitData(overlaps[i], -D));
	}
      }
      RaycastHit[] hit = Physics.RaycastAll (P, D.normalized, range, layer);
      if (hit != null && hit.Length > 0) {
        if (hits == null) {
          hits = new List<HitData>(hit.Length);
        }
        for (int i = 0; i < hit.Length; ++i) {
	  hits.Add(new HitData(hit[i].collider, hit[i].normal));
        }
      }
      return hits;
    }

    protected override void DoFire (Vector3 P, Vector3 dir)
    {
      // Damages every collected collider, not just the nearest. didHit is OR-ed, so one accepted
      // hit is enough to play the hit effect, which plays at the fire point rather than at the
      // target.
      var hits = RealRayCast(P, dir.normalized, this.range, this.traceLayer);
      if (hits != null) {
	bool didHit = false;
	for (int i = 0; i < hits.Count; ++i) {
	  didHit |= HandleHit (hits[i]);
	}
	if (didHit) {
	  EffectFactory.Instance.PlayEffect (hitEffect, P, dir);
	}
      }
    }
  }
}
