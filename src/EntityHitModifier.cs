using UnityEngine;

/// <summary>
/// Base class that represents a component on the monster/character which can modify
/// damage inflicted unto the character.
/// </summary>
public abstract class EntityHitModifier : EntityComponent {
    
    /// <summary>
    /// The priority of the modifier.
    /// </summary>
    [SerializeField]
    private int _prio;
    
    /// <summary>
    /// Modifies the 'Damage' inflicted unto the character.
    /// </summary>
    public abstract bool Modify(ref Damage data);
    
    /// <summary>
    /// Read-only priority used to order this modifier against the owner's other hit modifiers.
    /// </summary>
    public int Prio {
        get {
            return _prio;
        }
    }
}
