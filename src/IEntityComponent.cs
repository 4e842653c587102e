/*
 * Declares contracts for components set up by an entity and for objects that accept damage.
 */
using UnityEngine;

public interface IEntityComponent {
  void Init (Entity ent);
  void Enable ();
}

public interface IHittable {
  bool DoDamage (Damage dmg);
}
