/*
 * Entity part with an inspector-set priority and an abstract Died check for subclasses.
 */
using UnityEngine;

public abstract class EntityDeathListener : EntityComponent
{
  [SerializeField] private int _prio;

  public int Prio { get { return _prio; } }
  public abstract bool Died();
}
