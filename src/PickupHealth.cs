/*
 * A pickup that adds _add HP through the entity's first EntityHittable child, returning AddHp's
 * result, or false when there is none.
 */
using UnityEngine;

public class PickupHealth : Pickup {
  [SerializeField]
  private float _add = 1;


  public override bool ApplyEffects(Entity ent) {
    var hittable = ent.GetComponentInChildren<EntityHittable>();
    if (hittable != null) {
      return hittable.AddHp(_add);
    }
    return false;
  }
} // PickupHealth
