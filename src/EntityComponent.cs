/*
 * Base for entity parts: the explicit interface calls store the owning Entity and forward to
 * overridable DoInit and DoEnable hooks.
 */
using UnityEngine;

public class EntityComponent : MonoBehaviour, IEntityComponent
{
  private Entity owner;

  void IEntityComponent.Init(Entity ent)
  {
    // The owner is set before DoInit, so overrides can already use Owner.
    owner = ent;
    DoInit(ent);
  }
  void IEntityComponent.Enable()
  {
    DoEnable();
  }

  protected Entity Owner { get {return owner;}}

  virtual protected void DoInit(Entity ent){}
  virtual protected void DoEnable(){}
}
