using UnityEngine;

/// <summary>
/// Plays its effect and damages every hittable within the radius, scaled by the power.
/// </summary>
public class Explosion : MonoBehaviour
{
    [SerializeField]
    private QuickEffect _effect;
    [SerializeField]
    private Damage _damage;
    [SerializeField]
    private LayerMask _traceLayer;
    [SerializeField]
    private float _radius = 1;

    /// <summary>
    /// The owner's base trace layers are added to the mask; owner may be null.
    /// </summary>
    public void Fire(Vector3 pos, Entity owner, float power)
    {
        // An explosion has no direction; its effect is played facing up.
        EffectFactory.Instance.PlayEffect(_effect, pos, Vector3.up, null);

        int layer = _traceLayer.value;
        if (owner != null) {
            layer |= owner.BaseTraceLayer;
        }
        Damage dmg = _damage.Scale(power);
        Collider[] cols = Physics.OverlapSphere(pos, _radius, layer);
        for (int i = 0; i < cols.Length; ++i) {
            IHittable hittable = cols[i].GetComponent(typeof(IHittable)) as IHittable;
            if (hittable != null) {
                hittable.DoDamage(dmg);
            }
        }
    }
}
