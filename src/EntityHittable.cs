using UnityEngine;

/// <summary>
/// Hit points of an entity. Damage passes the owner's hit modifiers first; at zero the owner's
/// death listeners are told and the entity is killed.
/// </summary>
public class EntityHittable : EntityComponent, IHittable
{
    [SerializeField]
    private float _maxHp = 1;

    private float hp;
    private EntityHitModifier[] modifiers;
    private EntityDeathListener[] deathListeners;

    public float CurrentHp {
        get {
            return hp;
        }
    }

    public float Percent {
        get {
            return hp / _maxHp;
        }
    }

    protected override void DoInit(Entity ent)
    {
        hp = _maxHp;

        // Both lists run highest priority first.
        modifiers = ent.GetComponentsInChildren<EntityHitModifier>();
        System.Array.Sort(modifiers,
            (EntityHitModifier a, EntityHitModifier b) => b.Prio.CompareTo(a.Prio));
        deathListeners = ent.GetComponentsInChildren<EntityDeathListener>();
        System.Array.Sort(deathListeners,
            (EntityDeathListener a, EntityDeathListener b) => b.Prio.CompareTo(a.Prio));
    }

    public bool DoDamage(Damage dmg)
    {
        if(Owner.IsDeadOrDying())
            return false;

        // Any modifier returning false stops the hit before the ones after it run.
        for(int i = 0; i < modifiers.Length; i++) {
            if(!modifiers[i].Modify(ref dmg))
                return false;
        }

        hp -= dmg.TotalDamage();
        if(hp <= 0) {
            Die();
        }

        return true;
    }

    /// <summary>
    /// Refused when dead or dying or already full; the result is clamped to the maximum.
    /// </summary>
    public bool AddHp(float add)
    {
        if(Owner.IsDeadOrDying() || hp >= _maxHp)
            return false;

        hp = Mathf.Min(hp + add, _maxHp);
        return true;
    }

    private void Die()
    {
        Owner.SignalDeath();

        // Every listener is told; one returning true keeps the entity alive, as EntityGameOver
        // does so its own Update can change the scene.
        bool keep = false;
        for(int i = 0; i < deathListeners.Length; i++) {
            if(deathListeners[i].Died())
                keep = true;
        }

        if(!keep) {
            Owner.Kill();
        }
    }
}
