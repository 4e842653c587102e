/*
 * A pickup that grants _weapon through Entity.AddWeapon and returns its result.
 */
using UnityEngine;

public class PickupWeapon : Pickup {
  [SerializeField]
  private Weapon _weapon;


  public override bool ApplyEffects(Entity ent) {
    return ent.AddWeapon(_weapon);
  }
} // PickupWeapon
