using UnityEngine;

/// <summary>
/// Component that plays effects when entity takes damage.
/// </summary>
public class EntityHitEffect : EntityHitModifier {
    [SerializeField]
    private QuickEffect _effect;
    
    /// <summary>
    /// Plays the effect upon taking damage.
    /// </summary>
    public override bool Modify(ref Damage data) {
        // Zero or negative total damage, such as a fully absorbed hit, plays no effect.
        if( data.TotalDamage() > 0.0f ) {
            EffectFactory.Instance.PlayEffect( _effect, Owner.MakeQuickEffectData() );
        }
        
        // Always true, whether or not the effect played.
        return true;
    }
}
